/*
 * Drives the VRF wizard page where IP addresses are entered for the chosen virtual LANs and router
 * ports. LoadPage rebuilds one row per element from the wizard data. Each row carries the shared
 * SetIpAddressCommand, which hands an edited address to a new VrfDataHandler. IsValid blocks
 * moving on while any row reports an error. NextPage asks the GuiVRFWizard to run the
 * CheckIpAddresses step, and IsSuccess reports that step's outcome.
 */
using GalaSoft.MvvmLight.Command;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.VRFWizard;
using BELROBEX.WizardVRF;
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace BELROBEX.Gui.WizardVRF
{
    public class WizardConfigVRFPageViewModel : WizardBasePageViewModel
    {
        #region Fields

        /// <summary>
        /// Holds the result of the last CheckIpAddresses step and stays false until NextPage has
        /// run.
        /// </summary>
        private bool isSuccess;

        /// <summary>
        /// Passed by reference to DoValidStep, which can write a message into it.
        /// </summary>
        private string pageMessage;

        private ICommand setIpAddressCommand;

        #endregion

        #region Properties

        public ObservableCollection<VrfRowTag> L3EntriesElements { get; private set; }

        public String IpHelpText { get { return GuiTranslation.Translate("IpHelpText"); } }

        #endregion Properties

        public WizardConfigVRFPageViewModel(GuiWizard gWiz)
            : base(gWiz)
        {
            this.InitTables();
        }

        protected override void OnDispose()
        {

        }

        public override string DisplayName
        {
            get { return GuiTranslation.Translate("TitleWizardConfigurationPage"); }
        }

        public override bool IsValid()
        {
            // A single invalid row fails the whole page, while an empty table counts as valid.
            foreach (var input in L3EntriesElements)
            {
                string error;

                if (input.RowInvalid(out error))
                {
                    return false;
                }
            }
            return true;
        }

        public override bool IsPreviousPageValid()
        {
            return true;
        }

        public override bool IsSuccess()
        {
            return isSuccess;
        }

        public override void LoadPage()
        {
            this.FillTable();
        }

        public override void PageLoaded()
        {
            Mouse.OverrideCursor = null;
            Loaded = true;
        }

        public override void NextPage()
        {
            // On success the wait cursor stays in place and PageLoaded clears it once the next
            // page loads. A failed step clears it here, since the page does not change.
            Mouse.OverrideCursor = Cursors.Wait;

            // The wizard must be a GuiVRFWizard; otherwise the as-cast gives null and this call
            // throws.
            isSuccess = (this.ItsGuiWizard as GuiVRFWizard).DoValidStep(VrfDataHandler.VrfWizardStep.CheckIpAddresses, ref pageMessage, true);

            if (!isSuccess)
            {
                Mouse.OverrideCursor = null;
            }
        }

        public override void PrevPage()
        {
            Mouse.OverrideCursor = Cursors.Wait;
        }

        #region VRF Management

        private void InitTables()
        {
            this.L3EntriesElements = new ObservableCollection<VrfRowTag>();
        }

        private VrfDataHandler GetDataHandler()
        {
            return new VrfDataHandler(ItsGuiWizard.WizardData);
        }

        private void FillTable()
        {
            // Clearing first stops a repeated LoadPage from adding each element twice.
            this.L3EntriesElements.Clear();

            VrfDataHandler handler = this.GetDataHandler();

            // Virtual LAN rows come before router port rows. An address whose element is not found
            // in the configured model is skipped and gets no row.
            foreach (var addr in handler.InsertedVirtualLans)
            {
                GUIModel.Service s = Statics.ItsIModel.ModelGetConfiguredElement<GUIModel.Service>(addr);
                if (s != null)
                {
                    VrfRowTag tag = new VrfRowTag(s, handler.VirtualLanSettings[addr], SetIpAddressCommand);
                    this.L3EntriesElements.Add(tag);
                }
            }

            foreach (var addr in handler.InsertedRouterPorts)
            {
            IElement pPort = Statics.ItsIModel.ModelGetConfiguredElement<IElement>(addr);
            if (pPort != null)
            {
                VrfRowTag tag = new VrfRowTag(pPort, handler.RouterPortSettings[addr], SetIpAddressCommand);
                this.L3EntriesElements.Add(tag);
            }
        }

        }

        #endregion

        public ICommand SetIpAddressCommand
        {
            get
            {
                // The command is created on first use and then reused, so every row shares one
                // instance.
                if (setIpAddressCommand == null)
                {
                    setIpAddressCommand = new RelayCommand<object>(param =>
                    {
                        this.SetIpAddress(param);
                    });
                }

                return setIpAddressCommand;
            }
        }

        private void SetIpAddress(object param)
        {
            VrfRowTag parameter = param as VrfRowTag;

            // A call with anything other than a row bound to an element does nothing.
            if (parameter == null || parameter.ItsElement == null)
            {
                return;
            }

            MethodResult setResult = new MethodResult(MethodResult.OK);

            VrfDataHandler handler = new VrfDataHandler(this.ItsGuiWizard.WizardData);

            // Service elements are virtual LANs and go to the virtual LAN setter; every other
            // element is treated as a router port.
            if (parameter.ItsElement is GUIModel.Service)
            {
                handler.SetVirtualLanIPAddress(parameter.ItsElement.ElementAddress, parameter.IpAddress);
            }
            else
            {
                handler.SetPortIPAddress(parameter.ItsElement.ElementAddress, parameter.IpAddress);
            }
        }
    }
}
