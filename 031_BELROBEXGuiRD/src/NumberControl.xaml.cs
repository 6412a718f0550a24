/*
 * Filters typing in a numeric text box that holds one IpNumber or PortNumber part, and moves focus
 * to the next box once the part is complete. CheckTextInput sees each typed character first: it
 * lets digits through and records them in lastNumber, blocks everything else, and treats "." or
 * "/" as a jump to the next box. CheckKeyUp runs when the key is released. Only if a digit was
 * just accepted does it check the text against the view model's NumberType, clearing an
 * out-of-range value or advancing focus. The two handlers share lastNumber, so this
 * TextInput-then-KeyUp order matters.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace BELROBEX.GuiRD
{
	/// <summary>
	/// Interaction logic for NumberControl.xaml.
	/// </summary>
	public partial class NumberControl : UserControl, System.Windows.Markup.IComponentConnector
	{
	    /// <summary>
	    /// int.MinValue means no digit was accepted since the last KeyUp. CheckKeyUp only
	    /// validates length after a digit was accepted, and then resets it.
	    /// </summary>
	    private int lastNumber = int.MinValue; 

		public NumberControl()
		{
			this.InitializeComponent();
		}

        private void CheckKeyUp(object sender, KeyEventArgs e)
        {
            var textBox = sender as TextBox;
            if (textBox != null)
            {
                var viewModel = (NumberControlViewModel) textBox.DataContext;
                if (viewModel != null)
                {
                    // Enter advances focus without any range check, so a short value such as "25"
                    // stays as typed.
                    if (e.Key.Equals(Key.Enter))
                    {
                        textBox.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                    }
                    else
                    {
                        switch (viewModel.NumberType)
                        {
                                case NumberControlViewModel.NumberControlType.IpNumber :
                                // Example: typing "2", "5", "6" reaches length 3 on the third
                                // KeyUp; 256 > 255 clears the box, while "192" moves on. The
                                // lastNumber test keeps keys like arrows or Shift from re-checking
                                // a box that already holds three digits.
                                if (textBox.Text.Length == 3 && lastNumber != int.MinValue)
                                {
                                    if (int.Parse(textBox.Text) > 255)
                                    {
                                        textBox.Text = "";
                                    }
                                    else
                                    {
                                        textBox.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                                    }
                                }
                                break;
                                case NumberControlViewModel.NumberControlType.PortNumber:
                                    // Two digits are checked against 1 to 32: "33" or "00" is
                                    // cleared, "08" parses as 8 and moves on. A single digit stays
                                    // until Enter, "." or "/".
                                    if (textBox.Text.Length == 2 && lastNumber != int.MinValue)
                                    {
                                        if (int.Parse(textBox.Text) > 32 || int.Parse(textBox.Text) < 1)
                                        {
                                            textBox.Text = "";
                                        }
                                        else
                                        {
                                            textBox.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                                        }
                                    }
                                break;
                        }
                    }
                    // Reset after every key so that the next KeyUp validates only if a fresh digit
                    // arrived in between.
                    lastNumber = int.MinValue;
                }
            }
        }

        private void CheckTextInput(object sender, TextCompositionEventArgs e)
        {
            var textBox = sender as TextBox;
            if (textBox != null && e.Text.Length > 0)
            {
 	            int n = 0;
                // A digit is left unhandled so the TextBox inserts it, and it arms the length
                // check in CheckKeyUp.
                if (int.TryParse(e.Text, out n))
                {
                    e.Handled = false;
                    lastNumber = n;
                }
                else
                {
                    // In a non-empty box, "." or "/" jumps to the next part and is swallowed. In
                    // an empty box it falls through and is simply blocked.
                    if (e.Text == "." || e.Text == "/")
                    {
                        if (textBox.Text.Length > 0)
                        {
                            textBox.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));     
                            e.Handled = true;
                            return;
                        }
                    }
                    e.Handled = true;
                    lastNumber = int.MinValue;
                }
            }
        }

        /// <summary>
        /// Selecting everything on focus makes typing replace the old part instead of appending to
        /// it.
        /// </summary>
        private void IpPartTextBoxGotFocus(object sender, RoutedEventArgs e)
        {
            var textBox = sender as TextBox;
            if (textBox != null)
            {
                textBox.SelectAll();
            }
        }

        /// <summary>
        /// Space is blocked at key-down, so it never reaches the box.
        /// </summary>
        private void IpPartTextBoxPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Space)
            {
                e.Handled = true;
            }
        }
	}
}
