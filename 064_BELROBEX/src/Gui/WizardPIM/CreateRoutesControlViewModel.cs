/*
 * Lists the address ranges of one selected PIMRvPoint and lets the user add or delete ranges. Each
 * change goes to the IPIMDataHandler first, and the displayed AddressCollection changes only when
 * the handler reports success. The constructor copies the point's Ranges into AddressCollection.
 * AddCommand and DeleteCommand are built lazily, and their can-execute checks read NetworkAdress
 * and AddressCollectionSelection.
 */
using GalaSoft.MvvmLight.Command;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.PIM;
using BELROBEX.NetworkConfigurator.Wizard;
using System.Collections.ObjectModel;
using System.Windows.Input;
using DevExpress.Xpf.Core;

namespace BELROBEX.Gui.WizardPIM
{
    public class CreateRoutesControlViewModel : BaseControl
    {
        private bool formLoaded = false;

        /// <summary>
        /// The page is never blocked by this control, whatever the address list holds.
        /// </summary>
        public override bool ControlValid => true;

        private string networkAdress;
        public string NetworkAdress
        {
            get { return networkAdress; }
            set { networkAdress = value; this.OnPropertyChanged("NetworkAdress"); }
        }

        private string message = string.Empty;
        public string Message
        {
            get { return message; }
            set { message = value; this.OnPropertyChanged("Message"); }
        }

        /// <summary>
        /// One row per range of the selected point, both those loaded at construction and those
        /// added successfully.
        /// </summary>
        public ObservableCollection<StringRowTag> AddressCollection { get; set; } = new ObservableCollection<StringRowTag>();

        /// <summary>
        /// Rows the user has selected in the table; only the first one is used by DeleteAddress.
        /// </summary>
        public ObservableCollection<StringRowTag> AddressCollectionSelection { get; set; } = new ObservableCollection<StringRowTag>();
        /// <summary>
        /// Set values from Configurator
        /// </summary>
        /// 
        private IPIMDataHandler dataHandler;
        private PIMRvPoint selectedRvPoint;

        /// <summary>
        /// Builds the table directly from selectedRvPoint.Ranges, so a null point or null Ranges
        /// fails here.
        /// </summary>
        public CreateRoutesControlViewModel(IPIMDataHandler dataHandler, PIMRvPoint selectedRvPoint)
        {
            this.selectedRvPoint = selectedRvPoint;
            this.dataHandler = dataHandler;

            //fill address table
            foreach (string range in this.selectedRvPoint.Ranges)
            {
                var newAddress = new StringRowTag(range);
                this.AddressCollection.Add(newAddress);
            }
        }

        private ICommand addCommand;
        /// <summary>
        /// Response to AddCommand event
        /// </summary>
        public ICommand AddCommand
        {
            // The RelayCommand is created on first access and the same instance is returned
            // afterwards.
            get { return this.addCommand ?? (this.addCommand = new RelayCommand(() => this.AddAddress(), () => this.CanAddAddress)); }
        }

        /// <summary>
        /// Add address logic
        /// </summary>
        private void AddAddress()
        {
            MethodResult result = MethodResult.OK;
            Message = string.Empty;
            // The range is registered under the selected point's VRF and interface addresses, and
            // any failure is reported through result.
            dataHandler.AddRvPointRange(selectedRvPoint.VrfAddress, selectedRvPoint.InterfaceAddress, NetworkAdress, ref result);
            if (!result.Success)
            {
                // On failure the aggregated, localized errors are shown in a dialog and the list
                // is left unchanged.
                DXMessageBox.Show(result.GetAggregatedLocalizedErrorMessages(),
                GuiTranslation.Translate("PIMWizardInvalidRange", ModuleType.Wizard), System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                return;
            }

            //Add Address
            StringRowTag newAddress = new StringRowTag(NetworkAdress);
            this.AddressCollection.Add(newAddress);
            // Resetting to the placeholder text disables Add, because CanAddAddress rejects that
            // value, until a new address is typed.
            NetworkAdress = "_._._._/_";
        }

        /// <summary>
        /// Check if Add is enabled
        /// </summary>
        private bool CanAddAddress
        {
            get
            {
                if (string.IsNullOrEmpty(NetworkAdress) || NetworkAdress == "0.0.0.0/0" || NetworkAdress == "_._._._/_")
                {
                    return false;
                }

                MethodResult result = MethodResult.OK;
                // Only the result of the multicast parse matters here; the parsed value is
                // discarded.
                IPAddressHelper.FromStringMulticastAddress(this.NetworkAdress, ref result);
                if (!result.Success)
                {
                    return false;
                }
                return true;
            }
        }

        private ICommand deleteCommand;

        /// <summary>
        /// Response to DeleteCommand event.
        /// </summary>
        public ICommand DeleteCommand
        {
            get { return this.deleteCommand ?? (this.deleteCommand = new RelayCommand(() => this.DeleteAddress(), () => this.CanDeleteAddress)); }
        }

        /// <summary>
        /// Delete address logic. Set values to Configurator
        /// </summary>
        private void DeleteAddress()
        {
            MethodResult result = MethodResult.OK;
            Message = string.Empty;

            // Only the first selected row is removed, so with several rows selected the others
            // stay.
            dataHandler.RemoveRvPointRange(selectedRvPoint.VrfAddress, selectedRvPoint.InterfaceAddress, AddressCollectionSelection[0].DisplayName, ref result);
            if (!result.Success)
            {
                // Unlike add failures, delete failures go to the Message text rather than a
                // dialog.
                Message = result.ToString();
                return;
            }
            AddressCollection.Remove(AddressCollectionSelection[0]);
            NetworkAdress = "0.0.0.0/0";
        }

        /// <summary>
        /// Check delete address enabled
        /// </summary>
        private bool CanDeleteAddress
        {
            get
            {
                // Delete is enabled only while at least one row is selected, which guarantees
                // AddressCollectionSelection[0] exists.
                if (AddressCollectionSelection.Count == 0)
                {
                    return false;
                }

                return true;
            }
        }

        public void FormLoaded()
        {
            if (!this.formLoaded)
                this.formLoaded = true;
        }
    }
}
