/*
 * Relays a DevExpress SpinEdit's events to the view model in its DataContext. Spin buttons step
 * the counter, edited values are passed on as text, and losing focus or pressing Return asks the
 * model to apply the change.
 */
using System.Windows.Controls;
using System.Windows.Input;
using NumericCounterControlModel = BELROBEX.GuiRD.NumericUpDownControlViewModel;
using DevExpress.Xpf.Editors;
using System.Windows;
using BELROBEX.GuiRD;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// Interaction logic for NumericCounterControl.xaml
    /// </summary>
    public partial class NumericCounterControl : UserControl
    {
        public NumericCounterControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Handled is set only after the model has stepped the counter; with no model the spin
        /// event is left unhandled.
        /// </summary>
        private void Spin(object sender, SpinEventArgs e)
        {
            SpinEdit spinEdit = sender as SpinEdit;
            if (spinEdit == null)
                return;
            // This direct cast throws InvalidCastException if the DataContext is another type, but
            // a null DataContext passes through to the check below.
            var vm = (BELROBEX.GuiRD.NumericSpinBase)spinEdit.DataContext;
            if (vm != null)
            {
                if (e.IsSpinUp)
                {
                    vm.IncreaseCounter();
                }
                else
                {
                    vm.DecreaseCounter();
                }
                e.Handled = true;
            }
        }

        private void EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            SpinEdit spinEdit = sender as SpinEdit;
            if (spinEdit == null)
                return;
            var vm = (BELROBEX.GuiRD.NumericSpinBase)spinEdit.DataContext;
            if (vm != null)
            {
                vm.StringValue = e.NewValue.ToString();
            }
            e.Handled = true;
        }
       
        private void CheckLostFocus(object sender, RoutedEventArgs e)
        {
            SpinEdit spinEdit = sender as SpinEdit;
            if (spinEdit == null)
                return;

            // Unlike the casts in Spin and EditValueChanged, a DataContext of another type is
            // skipped here instead of throwing.
            var vm = spinEdit.DataContext as NumericCounterControlModel;
            if (vm != null)
            {
                vm.OnRequestChange();
            }
        }

        private void CheckKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            SpinEdit spinEdit = sender as SpinEdit;
            if (spinEdit == null)
                return;

            var vm = spinEdit.DataContext as NumericCounterControlModel;
            if (vm != null)
            {
                // Only Return applies the change; other keys wait until focus is lost.
                if (e.Key.Equals(System.Windows.Input.Key.Return))
                {
                    vm.OnRequestChange();
                }
            }
        }
    }




}
