/*
 * Drives the wizard page that changes the IP addresses of the protocols that depend on a VRF
 * service. LoadPage fetches the current configuration for the wizard's element, lists its virtual
 * LANs as selectable services and fills the protocol table for the first one. Choosing another
 * service reloads that table through a further wizard step. Editing one protocol's address copies
 * its network address and subnet mask onto the other rows. NextPage sends the edited table back as
 * the ModifyServiceIP step, and the VrfDataHandler created in LoadPage carries state across all of
 * these calls.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

using GalaSoft.MvvmLight.Command;

using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.VRFWizard;
using BELROBEX.WizardVRF;

namespace BELROBEX.Gui.WizardVRF
{
    public class WizardModifyServiceIPViewModel : WizardBasePageViewModel
    {
        #region Fields
        private bool isSuccess;

        /// <summary>
        /// Created by LoadPage and used by both the SelectedService setter and NextPage, so
        /// LoadPage must run before either of them.
        /// </summary>
        private VrfDataHandler vrfDataHandler;

        private string pageMessage;
        #endregion

        public ObservableCollection<Address> AvailableAddresses { get; set; } = new ObservableCollection<Address>();

        /// <summary>
        /// Starts as an empty Address rather than null, so the first comparison in the setter can
        /// call Equals on it.
        /// </summary>
        private Address selectedService = new Address();
        public Address SelectedService
        {
            get
            {
                return this.selectedService;
            }
            set
            {
                // Setting the same service again is ignored, which avoids reloading the protocol
                // table for nothing.
                if (!this.SelectedService.Equals(value))
                {
                    this.selectedService = value;
                    this.OnPropertyChanged("SelectedService");
                    this.FillProtocolsTable();
                }
            }
        }

        public ObservableCollection<ExtraInfoStringRowTag> ProtocolList { get; private set; } = new ObservableCollection<ExtraInfoStringRowTag>();

        private Dictionary<Address, string> DependentProtocols
        {
            get
            {
                Dictionary<Address, string> addressStringDict = new Dictionary<Address, string>();

                foreach (ExtraInfoStringRowTag rowTag in this.ProtocolList)
                {
                    // Each display name is turned back into an address to serve as a key, and
                    // Dictionary.Add throws if two rows produce the same key.
                    addressStringDict.Add(Address.FromString(rowTag.DisplayName), rowTag.ExtraInfo);
                }

                return addressStringDict;
            }
        }

        public WizardModifyServiceIPViewModel(GuiWizard gWiz)
            : base(gWiz)
        {

        }

        public override string DisplayName
        {
            get { return GuiTranslation.Translate("TitleWizardModifyPage"); }
        }

        public override bool IsSuccess()
        {
            return this.isSuccess;
        }

        public override bool IsValid()
        {
            return true;
        }

        public override bool IsPreviousPageValid()
        {
            return true;
        }

        public override void LoadPage()
        {
            this.vrfDataHandler = new VrfDataHandler(ItsGuiWizard.WizardData);
            this.vrfDataHandler.CreatedVRFInstance = this.ItsGuiWizard.ElementAddress;
            this.vrfDataHandler.WizardStep = VrfDataHandler.VrfWizardStep.retrieveCurrentConfiguration;

            MethodResult result;

            WCFWizardData data = Statics.ItsIModel.WizardStep(this.vrfDataHandler.WizardData, out result);
            
            // If the step fails, the page stays empty, with no services and no protocol rows.
            if (!result.Success)
            {
                return;
            }
            this.vrfDataHandler.LoadWizardData(data);

            foreach (Address availableService in this.vrfDataHandler.InsertedVirtualLans)
            {
                this.AvailableAddresses.Add(availableService);
            }

            if (AvailableAddresses.Any())
            {
                // Assigning the field directly selects the first service without the setter's
                // change notification, so the table is filled explicitly on the next line.
                this.selectedService = AvailableAddresses.First();
                this.FillProtocolsTable();
            }
        }

        public override void PageLoaded()
        {
            this.Loaded = true;
            Mouse.OverrideCursor = null;
        }

        public override void NextPage()
        {
            Mouse.OverrideCursor = Cursors.Wait;

            // The edited table is copied into the handler and the handler's data is handed back to
            // the wizard before the step runs, so the step sees the new addresses.
            this.vrfDataHandler.DependentProtocolsForService = this.DependentProtocols;
            this.ItsGuiWizard.WizardData = this.vrfDataHandler.WizardData;
            
            this.isSuccess = (this.ItsGuiWizard as GuiServiceIPModifyWizard).DoValidStep(VrfDataHandler.VrfWizardStep.ModifyServiceIP, ref this.pageMessage, true);

            if (!this.isSuccess)
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Fills the table with protocol rows
        /// </summary>
        private void FillProtocolsTable()
        {
            MethodResult result = MethodResult.OK;

            this.ProtocolList.Clear();

            this.vrfDataHandler.SelectedService = this.SelectedService;
            this.vrfDataHandler.WizardStep = VrfDataHandler.VrfWizardStep.GetProtocolIPAddressesForService;
            // The returned data is loaded into the handler whatever the step's result, and only
            // then are the rows built.
            this.vrfDataHandler.LoadWizardData(Statics.ItsIModel.WizardStep(this.vrfDataHandler.WizardData, out result));

            foreach (var entry in this.vrfDataHandler.DependentProtocolsForService)
            {
                ExtraInfoStringRowTag rowTag = new ExtraInfoStringRowTag(entry.Key.ToString());

                // ExtraInfo is set before the handler below is attached, so filling the table does
                // not push addresses onto other rows.
                rowTag.ExtraInfo = entry.Value;

                rowTag.PropertyChanged += (rt, args) =>
                    {
                        ExtraInfoStringRowTag rowTg = rt as ExtraInfoStringRowTag;

                        if (rowTg == null)
                        {
                            return;
                        }

                        MethodResult methResult = MethodResult.OK;
                        // The edited text is parsed before the property name is checked. If it
                        // does not parse, nothing is passed on to the other rows.
                        IPAddressHelper changedAddress = IPAddressHelper.FromString(rowTg.ExtraInfo, ref methResult);
                        
                        if (!methResult.Success)
                        {
                            return;
                        }

                        if (args.PropertyName.Equals("ExtraInfo"))
                        {
                            // Each other row takes the edited row's network address and is then
                            // rebuilt from its resulting IP with the edited row's subnet mask. The
                            // first other row that fails to parse stops the loop, and any later
                            // rows are left unchanged.
                            foreach (ExtraInfoStringRowTag otherRowTag in this.ProtocolList.Where(p => !p.DisplayName.Equals(rowTg.DisplayName)))
                            {
                                IPAddressHelper matchAddress = IPAddressHelper.FromString(otherRowTag.ExtraInfo, ref methResult);
                                
                                if (!methResult.Success)
                                {
                                    return;
                                }
                                
                                matchAddress.NetworkAddress = changedAddress.NetworkAddress;

                                otherRowTag.ExtraInfo = IPAddressHelper.FromIPAddress(matchAddress.IP, changedAddress.SubnetMask, ref result).ToString();
                            }
                        }
                    };

                this.ProtocolList.Add(rowTag);
            }
        }
    }
}
