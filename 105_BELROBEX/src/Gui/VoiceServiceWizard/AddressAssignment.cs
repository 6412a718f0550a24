/*
 * Keeps one card address's editable IP text for the voice service wizard and writes each parsed
 * value into the data handler's card-to-IP dictionary under that address. A valid entry also
 * pushes its subnet mask to the parent view model and sets the parent's
 * UserSpecifiedCustomIpAddress flag. Whenever the parent reports a change of
 * IpAssignmentRangeNetworkMask, the text is rebuilt from the stored address and the handler's
 * mask.
 */
using GalaSoft.MvvmLight.Command;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.VoiceServiceWizard;

namespace BELROBEX.Gui.VoiceServiceWizard
{
    public class AddressAssignment : BaseControl
    {
        public Address Address { get; set; }

        private IVoiceServiceWizardDataHandler DataHandler => parentViewModel.DataHandler;

        private readonly WizardVoiceServiceAddressAssignmentsViewModel parentViewModel;

        private string ipAddress;
        public string IpAddress
        {
            get { return ipAddress; }
            set
            {
                // Unchanged text returns early, so nothing is written to the dictionary and no
                // notification is raised.
                if (value.Equals(IpAddress)) return;
                ipAddress = value;
                MethodResult result = MethodResult.OK;

                // Parse success is read from result, not from the returned helper, so the helper
                // is only used after result.Success is checked.
                var ipAddressHelper = IPAddressHelper.FromString(IpAddress, ref result);
                if (result.Success)
                {
                    DataHandler.CardIpAddressAssignmentDictionary[Address] = ipAddressHelper.IP;
                    parentViewModel.IpAssignmentRangeNetworkMask = ipAddressHelper.SubnetMask;
                    parentViewModel.UserSpecifiedCustomIpAddress = true;
                }
                else
                {
                    // Unparseable text keeps the dictionary key but stores null, which
                    // InitIpAddress later treats as having nothing to rebuild.
                    DataHandler.CardIpAddressAssignmentDictionary[Address] = null;
                }
                OnPropertyChanged(nameof(IpAddress));
            }
        }
        public AddressAssignment(WizardVoiceServiceAddressAssignmentsViewModel parentViewModel, Address address)
        {
            this.parentViewModel = parentViewModel;
            Address = address;
            InitIpAddress();
            // Every instance subscribes to the parent, so a mask change rebuilds the text of every
            // address row.
            parentViewModel.PropertyChanged += (sender, args) =>
            {
                if (args.PropertyName == nameof(parentViewModel.IpAssignmentRangeNetworkMask))
                {
                    InitIpAddress();
                    OnPropertyChanged(nameof(IpAddress));
                }
            };
        }

        private void InitIpAddress()
        {
            // The text is rebuilt only when the address has an entry and both the stored IP and
            // the handler mask are non-null; otherwise ipAddress keeps its previous value.
            if (DataHandler.CardIpAddressAssignmentDictionary.ContainsKey(Address))
            {
                var addressValue = DataHandler.CardIpAddressAssignmentDictionary[Address];
                var maskValue = DataHandler.IpAssignmentRangeNetworkMask;

                if (addressValue != null && maskValue != null)
                {
                    var result = MethodResult.OK;

                    // Assigns the backing field rather than the setter, so the rebuild does not
                    // write back into the dictionary or touch the parent's mask.
                    ipAddress = IPAddressHelper.FromIPAddress(addressValue, maskValue, ref result).ToString();

                }
            }
        }
    }
}
