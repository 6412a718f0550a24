/*
 * Hosts a text box for decimal numbers whose edits go to a NumericTextBoxControlViewModel taken
 * from the DataContext. The constructor may replace the text binding's converter with the view
 * model's own converter and keep the rest of the XAML binding. Typed characters are filtered
 * before they reach the box. The text is pushed through ChangeProperty only on Return or on losing
 * focus, and only when it differs from the view model's TextValue.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace BELROBEX.GuiRD
{
    /// <summary>
    /// Interaction logic for numerictextboxcontrol.xaml
    /// </summary>
    public partial class NumericTextBoxControl : UserControl
    {
        /// <summary>
        /// Create new NumericTextBoxControl - control with textbox for decimal numbers
        /// </summary>
        public NumericTextBoxControl()
        {
            InitializeComponent();
            NumericTextBoxControlViewModel viewmodelTxbx = this.DataContext as NumericTextBoxControlViewModel;
            // This runs only if the DataContext is already this view model with a ValueConverter
            // when the constructor runs; otherwise the XAML binding stays unchanged.
            if (viewmodelTxbx?.ValueConverter != null)
            {
                var parentBinding = this.UserTextBox.GetBindingExpression(TextBox.TextProperty).ParentBinding;
                // A binding in use cannot be edited, so a new one copies the path, mode, trigger
                // and converter parameter and swaps in the view model's converter.
                var binding = new Binding
                {
                    Path = parentBinding.Path,
                    Mode = parentBinding.Mode,
                    UpdateSourceTrigger = parentBinding.UpdateSourceTrigger,
                    ConverterParameter = parentBinding.ConverterParameter,
                    Converter = viewmodelTxbx.ValueConverter
                };
                this.UserTextBox.SetBinding(TextBox.TextProperty, binding);
            }
        }

        private void CheckLostFocus(object sender, RoutedEventArgs e)
        {
            TextBox txb = sender as TextBox;
            if (txb == null) return;
            NumericTextBoxControlViewModel viewmodel = txb.DataContext as NumericTextBoxControlViewModel;
            // Comparing with TextValue skips ChangeProperty when the text was not edited.
            if (viewmodel != null && viewmodel.TextValue != txb.Text)
            {
                viewmodel.ChangeProperty(txb.Text);
            }
        }

        private void CheckKeyDown(object sender, KeyEventArgs e)
        {
            TextBox txb = sender as TextBox;
            if (txb == null) return;
            NumericTextBoxControlViewModel viewmodel = txb.DataContext as NumericTextBoxControlViewModel;
            if (viewmodel != null)
            {
                // Return commits the same way as losing focus does; other keys are ignored here.
                if (e.Key.Equals(Key.Return) && viewmodel.TextValue != txb.Text)
                {
                    viewmodel.ChangeProperty(txb.Text);
                }
            }
        }

        /// <summary>
        /// Text preview char. 
        /// Allows entering only digits or "." that is separator of decimal part.
        /// </summary>
        /// <param name="sender">Sendero of event</param>
        /// <param name="e">Event source</param>
        private void CheckTextInput(object sender, TextCompositionEventArgs e)
        {
            // Empty composition text is left to the default handling.
            if (e.Text.Length <= 0) return;

            int i = 0;
            // Check whether it's an integer
            if (int.TryParse(e.Text, out i))
            {
                // For example, "7" parses and passes, and "." passes through the dot check below.
                e.Handled = false;
                return;
            }
            // Check whether it is a special character
            if (e.Text.Contains("."))
            {
                e.Handled = false;
                return;
            }

            // Anything else, such as "a" or a comma, sets Handled, so the character never reaches
            // the text box.
            e.Handled = true;
        }
    }
}
