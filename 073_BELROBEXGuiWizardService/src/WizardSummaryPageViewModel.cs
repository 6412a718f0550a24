/*
 * Final page of the service wizard: it shows what will be built and then commits it. The
 * constructor and each fresh LoadPage create a graph view model. When the graph raises
 * InitGraphModelDone, the handler copies name, type and remarks from the wizard data and draws the
 * service once. NextPage sends the create or modify step to the model, reports errors or warnings,
 * and on success keeps the returned data and saves an image. GetPrevPageDiff chooses how far Back
 * goes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using DevExpress.Xpf.Core;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.WizardService;
using yWorks.yFiles.UI.Drawing;
using yWorks.yFiles.UI.Model;

namespace BELROBEX.Gui.WizardService
{
    public class WizardSummaryPageViewModel : WizardBasePageViewModel
    {
        #region some private members

        private string selectedType = string.Empty;
        private string serviceName = string.Empty;
        private List<ErrorCode> serviceWizardRemarks = new List<ErrorCode>();
        /// <summary>
        /// Set only by NextPage; IsSuccess returns it, so it stays false until a create or modify
        /// step has succeeded.
        /// </summary>
        private bool success = false;

        #endregion //private


        #region public members

        


        public string ServiceWizardLabelServiceName => GuiTranslation.Translate("ServiceWizardLabelServiceName", ModuleType.Wizard);

        public List<ErrorCode> ServiceWizardRemarks
        {
            get { return serviceWizardRemarks; }
            set
            {
                serviceWizardRemarks = value;
                // Notifies the two derived properties, ServiceWizardRemark and ShowWarning, which
                // are computed from this list on each read.
                OnPropertyChanged("ServiceWizardRemark");
                OnPropertyChanged("ShowWarning");
            }
        }

        public string ServiceWizardRemark => string.Join("\r\n", ServiceWizardRemarks.Select(x => x.ErrorText));

        public bool ShowWarning => ServiceWizardRemarks.Any();

        public string ServiceWizardLabelTypeSelect => GuiTranslation.Translate("ServiceWizardLabelTypeSelect", ModuleType.Wizard);


        public string ServiceName
        {
            get { return serviceName; }
            set
            {
                serviceName = value;
                OnPropertyChanged("ServiceName");
            }
        }

        public string SelectedType
        {
            get { return GuiTranslation.Translate(selectedType); }
            set
            {
                selectedType = value;
                OnPropertyChanged("SelectedType");
            }
        }
        #endregion



        #region public methods

        public WizardSummaryPageViewModel(GuiWizard gWiz)
            : base(gWiz)
        {
            IsSummaryPage = true;
            MyGraph = new GraphDefaultLayerVM(true);
            // Routes the graph's InitGraphModelDone event to Graph_InitGraphModelDone, which fills
            // the page fields and draws the service.
            MyGraph.InitGraphModelDone += Graph_InitGraphModelDone;
            MyGraph.PortLabelStyle = new NetworkLabelStyle(new SimpleLabelStyle(new System.Windows.Media.Typeface("Arial"), 10, System.Windows.Media.Brushes.White));

            ItsServiceInfo = gWiz.GetWizardInfo() as IServiceWizardToMiniAppInfo;
        }

        /// <summary>
        /// Disposes the graph and detaches the handler; any exception is logged as a warning and
        /// not rethrown, so LoadPage can call this on a graph in any state.
        /// </summary>
        protected override void OnDispose()
        {
            try
            {
                MyGraph.Dispose();
                MyGraph.InitGraphModelDone -= Graph_InitGraphModelDone;
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Warning, "OnDispose {0}: {1}", GetType().Name, ex.ToString());
            }
        }

        public override string DisplayName
        {
            get { return GuiTranslation.Translate("TitleWizardSummaryPage"); }
        }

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
            MethodResult mres = new MethodResult(MethodResult.OK);

            // Returns early while the page content is marked loaded, keeping the current graph;
            // Graph_InitGraphModelDone sets that mark after drawing, so the graph is rebuilt only
            // while the mark is false.
            if (ItsGuiWizard.IsPageContentLoaded(ItsGuiWizard.GetWizardPageNumber(this.GetType().Name)))
                return;

            // Cleanup old ItsGraphVM
            MyGraphBase.RemoveGraphModel();

            // Removing the model and then disposing detaches the old graph and its handler before
            // the replacement is created.
            OnDispose();
            
            // Builds a fresh graph with the same settings as the constructor; keep both places in
            // step.
            MyGraph = new GraphDefaultLayerVM(true);
            MyGraph.InitGraphModelDone += Graph_InitGraphModelDone;
            MyGraph.PortLabelStyle = new NetworkLabelStyle(new SimpleLabelStyle(new System.Windows.Media.Typeface("Arial"), 10, System.Windows.Media.Brushes.White));
            // MyGraph has a private setter that raises no notification, so these three calls make
            // the view rebind to the new graph and its wrappers.
            OnPropertyChanged("MyGraph");
            OnPropertyChanged("MyGraphBase");
            OnPropertyChanged("ItsGraphVM");
        }

        public override void NextPage()
        {
            MethodResult mRes;

            // In modify mode a checkValidService step runs first; its errors or warnings only
            // produce a message box and do not stop the modify step below.
            if (ItsGuiWizard.ModifyAction)
            {

                MethodResult mr = new MethodResult(MethodResult.OK);

                ServiceWizardDataHandler handlerApply = new ServiceWizardDataHandler(ItsGuiWizard.WizardData);
                // The step is set through a handler over the wizard data, and then
                // ItsGuiWizard.WizardData itself is sent to the model.
                handlerApply.WizardData.WizardStep = (int)ServiceWizardDataHandler.ServiceWizardStep.checkValidService;
                Statics.ItsIModel.WizardStep(ItsGuiWizard.WizardData, out mr);
                if (!mr.Success)
                {
                    string sError = GuiTranslation.Translate("TitleActionResultFailed");
                    string message = string.Empty;
                    foreach (ErrorCode erc in mr.ErrorCodes)
                        message += GuiTranslation.Translate(erc.ErrorText) + "\r\n";

                    DXMessageBox.Show(message, sError, MessageBoxButton.OK, MessageBoxImage.Error);
                }
                else if (mr.HasWarnings)
                {
                    string sWarning = GuiTranslation.Translate("TitleActionResultWarning");
                    string message = string.Empty;
                    foreach (ErrorCode erw in mr.Warnings)
                        message += GuiTranslation.Translate(erw.ErrorText) + "\r\n";
                    DXMessageBox.Show(message, sWarning, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }
            }
            // Chooses modifyService or createService, with LoadToNetwork, before the one model
            // call that commits the service.
            ServiceWizardDataHandler handler = new ServiceWizardDataHandler(ItsGuiWizard.WizardData);
            if (ItsGuiWizard.ModifyAction)
                handler.WizardData.WizardStep = (int) ServiceWizardDataHandler.ServiceWizardStep.modifyService;
            else
                handler.WizardData.WizardStep = (int) ServiceWizardDataHandler.ServiceWizardStep.createService;
            handler.LoadBehavior = LoadBehavior.LoadToNetwork;
            WCFWizardData wizData = Statics.ItsIModel.WizardStep(ItsGuiWizard.WizardData, out mRes);

            if (!mRes.Success)
            {
                // The title joins the translated wizard name, action and result with spaces, e.g.
                // the translations of the wizard name, "TitleActionModify" and
                // "TitleActionResultFailed".
                string displayName = GuiTranslation.Translate(ItsGuiWizard.WizardName) + " " + 
                GuiTranslation.Translate(ItsGuiWizard.ModifyAction ? "TitleActionModify" : "TitleActionCreate") + " " + 
                GuiTranslation.Translate("TitleActionResultFailed");

                string message = string.Empty;
                foreach (ErrorCode er in mRes.ErrorCodes)
                    message += GuiTranslation.Translate(er.ErrorText) + "\r\n";

                DXMessageBox.Show(Application.Current.MainWindow, message, displayName, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            else if (mRes.HasWarnings)
            {
                string displayName = GuiTranslation.Translate(ItsGuiWizard.WizardName) + " " +
                GuiTranslation.Translate(ItsGuiWizard.ModifyAction ? "TitleActionModify" : "TitleActionCreate") + " " + 
                GuiTranslation.Translate("TitleActionResultWarning");
                string message = string.Empty;
                foreach (ErrorCode er in mRes.Warnings)
                    message += GuiTranslation.Translate(er.ErrorText) + "\r\n";
                DXMessageBox.Show(message,displayName, MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }

            // Warnings were shown above but still count as success here; only mRes.Success decides
            // the outcome.
            if (mRes.Success)
            {
                // Keeps the data returned by the model as the wizard's data, replacing what was
                // sent.
                ItsGuiWizard.WizardData = wizData;
                success = true;
                // The image name is the translated action, " SERVICE " and the service name, e.g.
                // "<translated TitleActionCreate> SERVICE S1" for a service named S1; it is saved
                // with the local database file path and "Views".
                string bmp = GuiTranslation.Translate(ItsGuiWizard.ModifyAction ? "TitleActionModify" : "TitleActionCreate") + " SERVICE " + handler.ServiceName;
                ImageHelpMethods.SaveJpgImage(SummaryImageArray, bmp, DashBoardVM.GetLocalConnectionSettings().DatabaseFile, "Views");
                Statics.UpdateServiceMiniAppElementCreatedByThisClient = true;
            }
            else
            {
                // On failure the page is marked invalid and success stays false, so IsSuccess
                // reports false.
                ControlValid = false;
                success = false;
            }

        }

        /// <summary>
        /// Returns how many pages Back should move from this page. PagesBackTo subtracts the target
        /// page's number from this page's number, e.g. if this page is number 9 and the VLAN tag
        /// page is number 6, it returns 3.
        /// </summary>
        public override int GetPrevPageDiff()
        {
            // How many pages back the given page of the wizard lies.
            int PagesBackTo(System.Type page) => ItsGuiWizard.GetWizardPageNumber(GetType().Name) - ItsGuiWizard.GetWizardPageNumber(page.Name);

            ServiceWizardDataHandler handler = new ServiceWizardDataHandler(ItsGuiWizard.WizardData);

            GuiServiceWizard module = ItsGuiWizard as GuiServiceWizard;

            // Wizards that are not a GuiServiceWizard keep the base class behavior.
            if (module == null)
                return base.GetPrevPageDiff();


            // Any MSTP modification sends Back to the MSTP region page. Without one, one node with
            // one card, or several nodes with a local service, go to the VLAN tag page; one node
            // with several cards always goes to the MSTP region page; all other services go to the
            // QoS page.
            if (module.OnlyOneNode)
            {
                if (module.OnlyOneCard)
                {
                    if (!handler.MstpModifications.Any())
                        return PagesBackTo(typeof(WizardVlanTagUntagSelectionViewModel));
                    else
                        return PagesBackTo(typeof(WizardMstpRegionSelectionVM));
                }
                else
                    return PagesBackTo(typeof(WizardMstpRegionSelectionVM));
            }
            else
                if (handler.IsLocalService)
            {
                if (!handler.MstpModifications.Any())
                    return PagesBackTo(typeof(WizardVlanTagUntagSelectionViewModel));
                else
                    return PagesBackTo(typeof(WizardMstpRegionSelectionVM));
            }
            if (!handler.MstpModifications.Any())
                return PagesBackTo(typeof(WizardQosParamsPageViewModel));
            else
                return PagesBackTo(typeof(WizardMstpRegionSelectionVM));
        }

        public override void PageLoaded()
        {
            System.Windows.Input.Mouse.OverrideCursor = null;
        }

        public override void PrevPage()
        {
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
        }

        #endregion
        #region private methods

        /// <summary>
        /// Name, type and remarks are refreshed on every call. The graph is drawn only while the
        /// page is not marked loaded, and the mark is set right after, so repeated events do not
        /// draw twice. Exceptions are shown in a message box and logged.
        /// </summary>
        protected virtual void Graph_InitGraphModelDone(object sender, EventArgs e)
        {
            try
            {
                ServiceWizardDataHandler handler = new ServiceWizardDataHandler(ItsGuiWizard.WizardData);
                ServiceName = handler.ServiceName;
                // The SelectedType getter translates this text again when it is read.
                SelectedType = GuiTranslation.Translate(handler.ServiceType, ModuleType.IWCF);
                ServiceWizardRemarks = handler.Remarks;
                if (ItsGuiWizard.IsPageContentLoaded(ItsGuiWizard.GetWizardPageNumber(this.GetType().Name)))
                    return;

                ItsServiceInfo.RetrieveGraph(MyGraphBase, ItsGuiWizard.WizardData);
                ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(this.GetType().Name), true);
             }
            catch (Exception ex)
            {
                DXMessageBox.Show("InitGraphModel: " + ex.Message);
                Logging.LogException(ex, KnownTracer.GUI);
            }
        }

        #endregion

        /// <summary>
        /// MyGraphBase and ItsGraphVM read through MyGraph, so they change with it; LoadPage raises
        /// notifications for all three.
        /// </summary>
        public IMyGraphBase MyGraphBase => MyGraph;
        public IMyGraphBase MyGraph { get; private set; }
        public IGraph ItsGraphVM => MyGraph.ItsGraphVM;

        /// <summary>
        /// Set once in the constructor from the wizard's info object and used to draw the service
        /// into the graph.
        /// </summary>
        protected IServiceWizardToMiniAppInfo ItsServiceInfo { get; set; }
    }
}
