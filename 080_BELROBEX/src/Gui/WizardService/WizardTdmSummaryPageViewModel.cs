/*
 * Summary page of the TDM wizard. When the graph model finishes initialising, it refreshes the
 * service name and translated type from the wizard data every time. Remarks and the service graph
 * are loaded only while the page is not yet marked as loaded, and the page is then marked loaded.
 * Any exception is shown in a message box and logged rather than rethrown.
 */
using System;
using System.Windows;
using DevExpress.Xpf.Core;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using BELROBEX.WizardService;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.Common;


namespace BELROBEX.Gui.WizardService
{
    public class WizardTdmSummaryPageViewModel : WizardSummaryPageViewModel
    {

        public WizardTdmSummaryPageViewModel(GuiWizard gWiz)
            : base(gWiz)
        {
            // GuiTdmServiceInfo is what later draws the TDM service into the summary graph.
            ItsServiceInfo = new GuiTdmServiceInfo();
        }

        protected override void Graph_InitGraphModelDone(object sender, EventArgs e)
        {
            try
            {
                TdmWizardDataHandler wizardDataH = new TdmWizardDataHandler(ItsGuiWizard.WizardData);
                ServiceName = wizardDataH.ServiceName;
                SelectedType = GuiTranslation.Translate(wizardDataH.ServiceType, ModuleType.IWCF);
                // Name and type are refreshed on every call, but remarks and graph load only once,
                // until another page such as the transport selection page clears this page's
                // loaded flag.
                if (ItsGuiWizard.IsPageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name)))
                {
                    return;
                }
                ServiceWizardRemarks = wizardDataH.Remarks;

                ItsServiceInfo.RetrieveGraph(MyGraphBase, ItsGuiWizard.WizardData);
                ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name), true);
            }
            catch (Exception myException)
            {
                // Because the loaded flag is set only after RetrieveGraph succeeds, a failed load
                // is retried on the next init.
                DXMessageBox.Show("InitGraphModel: " + myException.Message);
                Logging.LogException(myException, KnownTracer.GUI);
            }
        }
    }
}
