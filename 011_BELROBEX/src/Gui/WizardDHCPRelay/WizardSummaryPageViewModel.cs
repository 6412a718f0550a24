/*
 * Shows the relay name, VRF, information-option flag, DHCP servers and reforward policies read
 * from the wizard data, then commits them. NextPage sends a create-or-modify step to the model and
 * opens a result window on failure or warnings. On success it stores the returned WizardData and
 * sets the flag that IsSuccess reports. Apart from that flag and the two row collections, the page
 * keeps no state of its own.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.DHCPRelay;

namespace BELROBEX.Gui.WizardDHCPRelay
{
    public class WizardSummaryPageViewModel : WizardBasePageViewModel
    {
        /// <summary>
        /// Stays false until a NextPage call gets a successful result, and is reset to false at the
        /// start of every attempt.
        /// </summary>
        private bool success;

        public ObservableCollection<StringRowTag> DHCPServers { get; } = new ObservableCollection<StringRowTag>();
        public ObservableCollection<ElementRowTag> ReforwardPolicies { get; set; } = new ObservableCollection<ElementRowTag>();
        private DHCPRelayDataHandler dataHandler;

        /// <summary>
        /// Follows the same rule as the select page: a new handler is built whenever WizardData has
        /// been replaced.
        /// </summary>
        public DHCPRelayDataHandler DataHandler
        {
            get
            {
                if (dataHandler == null || dataHandler.WizardData != ItsGuiWizard.WizardData)
                    dataHandler = new DHCPRelayDataHandler(ItsGuiWizard.WizardData as DHCPRelayWizardData);
                return dataHandler;
            }
        }

        public string Name { get { return DataHandler.Name; } }

        /// <summary>
        /// Requires a selected router; the select page's IsValid does not pass without one.
        /// </summary>
        public string SelectedVRF { get { return DataHandler.SelectedRouter.Name; } }

        public bool RelayInformationOption { get { return DataHandler.RelayInformationOption; } }


        public WizardSummaryPageViewModel(GuiWizard gWiz)
            : base(gWiz)
        {
        }

        protected override void OnDispose()
        {
            // nothing to dispose
        }

        public override string DisplayName { get { return GuiTranslation.Translate("TitleWizardSummaryPage"); } }

        public override bool IsValid()
        {
            return true;
        }

        public override bool IsPreviousPageValid()
        {
            return true;
        }

        public override bool IsSuccess()
        {
            return success;
        }

        public override void LoadPage()
        {
            // There is no already-loaded check, so the tables are rebuilt from the current data
            // every time the page loads.
            FillTables();
        }

        public override void NextPage()
        {
            using (var waitCursor = new OverrideCursor(Cursors.Wait))
            {
                success = false;
                DataHandler.WizardStep = DHCPRelayWizardStep.CreateModifyDHCPRelay;
                DataHandler.IsModifying = ItsGuiWizard.ModifyAction;
                DataHandler.LoadBehavior = LoadBehavior.None;
                var result = MethodResult.OK;
                var ret = Statics.ItsIModel.WizardStep(DataHandler.WizardData, out result);
                
                // Warnings alone still open the result window. For example, a successful result
                // with warnings shows the window and still commits the returned data below.
                if (!result.Success || result.HasWarnings)
                {
                    ToolWindowViewModel tw = new ToolWindowViewModel(
                        GuiTranslation.Translate(ItsGuiWizard.WizardName)
                        + " " + GuiTranslation.Translate(ItsGuiWizard.ModifyAction ? "TitleActionModify" : "TitleActionCreate")
                        + " " + GuiTranslation.Translate("TitleActionResultFailed"), result, Statics.Icon, null, null, null);
                    tw.ShowWindow(Statics.MainWindow);
                }

                if (result.Success)
                {
                    ItsGuiWizard.WizardData = ret;
                    success = true;
                    return;
                }
                // A failed step leaves WizardData untouched.
                success = false;
            }
        }

        public override void PageLoaded()
        {
            Loaded = true;
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name), true);
            Mouse.OverrideCursor = null;
        }

        public override void PrevPage()
        {
            Mouse.OverrideCursor = Cursors.Wait;
        }

        public override int GetPrevPageDiff()
        {
            return 1;
        }

        private void FillTables()
        {
            DHCPServers.Clear();
            ReforwardPolicies.Clear();

            foreach (var dhcpServer in DataHandler.DHCPServers)
            {
                // Each server row holds only its IP address string.
                var rowTag = new StringRowTag(dhcpServer.IpAddress);
                DHCPServers.Add(rowTag);
            }

            // Policies whose key matches no service from GetServices are dropped from the table
            // without notice. Each kept row shows the policy value as text.
            foreach (var policy in DataHandler.ReforwardPolicy)
            {
                var elem = Statics.ItsIModel.GetServices().FirstOrDefault(s => s.ElementAddress.Equals(policy.Key));
                if (elem != null)
                {
                    var rowTag = new ElementRowTag(elem, null)
                    {
                        ElementExtraInfo = policy.Value.ToString()
                    };
                    ReforwardPolicies.Add(rowTag);
                }
            }
        }
    }
}
