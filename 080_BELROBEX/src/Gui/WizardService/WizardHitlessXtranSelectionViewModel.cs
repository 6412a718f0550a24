/*
 * Wizard page where the user picks one existing tunnel to carry hitless switching for a TDM
 * service, alongside the tunnels already selected for it. When modifying a service, loading first
 * runs the FindConnections wizard step with hitless checks on and stores its result as the wizard
 * data, then rebuilds the node and connection tables in single-select mode. Clicking a row toggles
 * the hitless tunnel. SelectHitlessTunnel and ClearHitlessTunnel keep hitlessTunnelSelected, the
 * row checkbox, the graph and the wizard data's hitless connection in step. Each change marks
 * later pages for reloading, and the page is valid once a hitless connection is set.
 */
using System;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.WizardService;
using System.Linq;
using yWorks.Canvas;

namespace BELROBEX.Gui.WizardService
{
    public class WizardHitlessXtranSelectionViewModel : WizardXtranSelectionViewModel
    {
        private ElementRowTag hitlessTunnelSelected = null;
        private bool isSuccess;
        private string pageMessage;

        public WizardHitlessXtranSelectionViewModel(GuiWizard gWiz)
            : base(gWiz)
        {
        }

        public override string DisplayName
        {
            get
            {
                return GuiTranslation.Translate("TitleWizardHitlessXtranSelection");
            }
        }

        public override void LoadPage()
        {
            // Check if wizard page is already loaded
            if (ItsGuiWizard.IsPageContentLoaded(ItsGuiWizard.GetWizardPageNumber(this.GetType().Name))) return;

            // Initialize local variables
            if (ItsGuiWizard.ModifyAction)
            {
                var result = new MethodResult(MethodResult.OK);
                // Get the modeling info from the c# part
                TdmWizardDataHandler dataHandler = new TdmWizardDataHandler(ItsGuiWizard.WizardData);
                // Hitless checks must be on before the step runs so that FindConnections takes
                // them into account.
                dataHandler.HitlessChecksEnabled = true;
                dataHandler.WizardData.WizardStep = (int)ServiceWizardDataHandler.ServiceWizardStep.FindConnections;
                WCFWizardData stepData = Statics.ItsIModel.WizardStep(ItsGuiWizard.WizardData, out result);
                // On failure only the first error is logged and the page is left unfilled.
                if (!result.Success)
                {
                    Logging.Write(Common.KnownTracer.GUI, TracingLevel.Error, "Service Wizard FindConnections step failure: {0}.", result.Errors[0].ErrorText);
                    return;
                }
                // The returned data becomes the wizard data and is loaded into the handler before
                // ModifyTunnelsAllowed is read from it.
                ItsGuiWizard.WizardData = stepData;
                dataHandler.LoadWizardData(stepData);
                ModifyTunnelsAllowed = dataHandler.ModifyTunnelsAllowed;
            }

            ClearPage();
            FillNodeTable();     /* Prepare nodes to be displayed */
            FillConnectionTable();    /* Load connections */
            SingleSelect = true; /* Only one element should be selected at the same time */
        }

        public override bool IsSuccess()
        {
            return isSuccess;
        }

        public override bool IsValid()
        {
            TdmWizardDataHandler handler = new TdmWizardDataHandler(ItsGuiWizard.WizardData);
            // Valid only once a hitless connection has been recorded in the wizard data.
            return (handler.UsedConnectionForHitlessSwitching != null);
        }

        public override void NextPage()
        {
            // Stores the outcome of the connection-selection check for IsSuccess. Any message from
            // the check is written into pageMessage.
            isSuccess = (ItsGuiWizard as GuiServiceWizard).
                DoValidStep(ServiceWizardDataHandler.ServiceWizardStep.checkValidConnectionSelection, ref pageMessage, true);
        }

        public override void PrevPage()
        {
            base.PrevPage();

            TdmWizardDataHandler dataHandler = new TdmWizardDataHandler(ItsGuiWizard.WizardData);
            // Hitless checks are switched off again when the user leaves backwards.
            dataHandler.HitlessChecksEnabled = false;
        }

        protected override void ClearPage()
        {
            // Forgets the chosen row before the tables are rebuilt, so the field never points at a
            // discarded row.
            hitlessTunnelSelected = null;
            base.ClearPage();
        }

        protected override void SelectCommandExecute(object param)
        {
            if (param is ElementRowTag ert && ert.ItsElement != null)
            {
                // Clicking the row that is already the hitless tunnel deselects it, and any other
                // row replaces the previous choice. Parameters that are not rows, or rows without
                // an element, are ignored.
                if (hitlessTunnelSelected != null && hitlessTunnelSelected == ert)
                {
                    // Unselect tunnel
                    ClearHitlessTunnel();
                }
                else
                {
                    // Clear previous tunnel and select this one instead
                    ClearHitlessTunnel();
                    hitlessTunnelSelected = ert;
                    SelectHitlessTunnel();
                }
 
                if (MyGraphXtranSelection.ItsGraphControl != null)
                {
                    MyGraphXtranSelection.ItsGraphControl.UpdateVisual();
                }

                // The generic selection list is cleared because the choice is held only in
                // hitlessTunnelSelected.
                XtranSelectionElementsSelection.Clear();

                ReloadOtherPages();
            }
        }

        protected override ElementRowTag AddConnectionTable(Connection conn)
        {
            // Tunnels already chosen for the service are left out, so they cannot also be offered
            // as the hitless tunnel.
            if (new ServiceWizardDataHandler(ItsGuiWizard.WizardData).SelectedConnections.Contains(conn.ElementAddress))
            {
                // This connection corresponds to the tunnel selected => don't add (it will be added as hitless tunnel)
                return null;
            }
            return base.AddConnectionTable(conn);
        }

        protected override void AddSelectedConnection(ServiceWizardDataHandler dataHandler)
        {
            if (dataHandler.SelectedConnections != null)
            {
                // With no selected connections nothing is drawn, and the stored hitless tunnel is
                // not restored either.
                if (dataHandler.SelectedConnections.Count == 0)
                {
                    return;
                }

                // Add non-hitless tunnels
                foreach(Address ca in dataHandler.SelectedConnections)
                {
                    var tunnel = Statics.ItsIModel.ModelGetConfiguredElement<Connection>(ca) as Connection;
                    // The first address that does not resolve to a connection stops the loop, and
                    // later addresses are not drawn.
                    if (tunnel == null)
                        break;

                    AddTunnelInGraph(tunnel, false);
                }
                
                // Add hitless tunnel
                TdmWizardDataHandler tdmDataHandler = new TdmWizardDataHandler(ItsGuiWizard.WizardData);
                // The hitless tunnel is restored only when hitless switching is on and its address
                // resolves to a connection.
                if (!tdmDataHandler.HitlessSwitching) return;
                if (tdmDataHandler.UsedConnectionForHitlessSwitching == null) return;
                var hitlessTunnel = Statics.ItsIModel.ModelGetConfiguredElement<Connection>(tdmDataHandler.UsedConnectionForHitlessSwitching) as Connection;
                if (hitlessTunnel == null) return;
                // If this tunnel is also among the selected connections, no row is returned and it
                // is not marked.
                ElementRowTag ert = AddConnectionTable(hitlessTunnel);
                if (ert != null)
                {
                    ert.RowHighlighted = true;  // For the colour in the table
                    AddTunnelInGraph(hitlessTunnel, true);
                    ert.ElementSelected = true; // For the selection checkbox in the table
                    hitlessTunnelSelected = ert; // For the other selection method methods in this menu
                }
            }
        }

        protected override void ReloadOtherPages()
        {
            // These three pages depend on the chosen tunnel, so they are flagged as not loaded and
            // rebuild their content on the next visit.
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(typeof(WizardTdmParamsPageViewModel).Name), false);
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(typeof(WizardTdmPseudoWireLabelSelectionViewModel).Name), false);
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(typeof(WizardTdmSummaryPageViewModel).Name), false);
        }

        private void SelectHitlessTunnel()
        {
            if (hitlessTunnelSelected == null)
                return;
            
            hitlessTunnelSelected.ElementSelected = true;
            AddTunnelInGraph(hitlessTunnelSelected.ItsElement, true);
            // Records the chosen tunnel's address in the wizard data, which IsValid and
            // AddSelectedConnection read.
            new TdmWizardDataHandler(ItsGuiWizard.WizardData).UsedConnectionForHitlessSwitching = hitlessTunnelSelected.ItsElement.ElementAddress;
        }

        private void ClearHitlessTunnel()
        {
            if (hitlessTunnelSelected == null)
                return;

            hitlessTunnelSelected.ElementSelected = false;
            RemoveTunnelFromGraph(hitlessTunnelSelected.ItsElement);
            // Clears the address in the wizard data as well, so IsValid turns false until a new
            // tunnel is picked.
            new TdmWizardDataHandler(ItsGuiWizard.WizardData).UsedConnectionForHitlessSwitching = null;
            hitlessTunnelSelected = null;
        }
    }
}
