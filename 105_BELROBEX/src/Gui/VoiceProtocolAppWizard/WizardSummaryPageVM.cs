/*
 * Backs the wizard's summary page: it shows a graph preview of the configured voice protocol
 * application and, on Next, asks the model to apply it. The page owns a graph view model. Its
 * init-done event fills the graph from the current wizard data and marks the page content loaded,
 * and its layout event lays the graph out. NextPage sends the ApplyVoiceProtocolApp step and keeps
 * the returned wizard data only on success, which IsSuccess then reports.
 */
using System;
using DevExpress.Xpf.Core;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.VoiceProtocolAppWizard;
using BELROBEX.NetworkConfigurator.VoiceServiceWizard;
using System.Windows.Input;
using System.Windows;
using yWorks.yFiles.UI.Model;
namespace BELROBEX.Gui.VoiceProtocolAppWizard
{
    public class WizardSummaryPageVM : WizardBasePageViewModel
    {
        private static readonly KnownTracer tracer = KnownTracer.GUI;

        /// <summary>
        /// IVoiceProtocolAppWizardDataHandler
        /// </summary>
        private IVoiceProtocolAppWizardDataHandler dataHandler;
        public IVoiceProtocolAppWizardDataHandler DataHandler
        {
            get
            {
                // Rebuilt when the wizard has swapped in a new data object (a reference
                // comparison), for example after a wizard step returns fresh data, so the handler
                // never wraps an outdated instance.
                if (dataHandler == null || dataHandler.WizardData != ItsGuiWizard.WizardData)
                {
                    dataHandler = new VoiceProtocolAppWizardDataHandler(ItsGuiWizard.WizardData as VoiceProtocolAppWizardData);
                }
                return dataHandler;
            }
        }

        /// <summary>
        /// The same object as MyGraph, exposed under the base interface name.
        /// </summary>
        public IMyGraphBase MyGraphBase => MyGraph;

        public IMyGraphBase MyGraph { get; private set; }
        public IGraph ItsGraphVM => MyGraph.ItsGraphVM;

        #region private data

        // application info
        protected GuiVoiceProtocolAppInfo ItsVoiceProtocolAppInfo { get; set; }

        /// <summary>
        /// Stays false until the apply step in NextPage succeeds.
        /// </summary>
        private bool isSuccess = false;

        #endregion private data

        public WizardSummaryPageVM(GuiWizard gWiz)
            : base(gWiz)
        {
            this.IsSummaryPage = true;
            // The graph is created once per page view model; the handlers attached here are
            // detached in OnDispose.
            this.MyGraph = new GraphDefaultVM(true, false);
            this.MyGraph.InitGraphModelDone += Graph_InitGraphModelDone;
            this.MyGraphBase.LayoutEvent += this.MyGraphBase_LayoutEvent;
            ItsVoiceProtocolAppInfo = new GuiVoiceProtocolAppInfo();
        }

        protected override void OnDispose()
        {
            try
            {
                // Teardown errors are logged rather than rethrown, so disposal of the surrounding
                // wizard goes on.
                MyGraph.Dispose();
                MyGraph.InitGraphModelDone -= Graph_InitGraphModelDone;
                MyGraphBase.LayoutEvent -= this.MyGraphBase_LayoutEvent;
            }
            catch (Exception ex)
            {
                Logging.Write(tracer, TracingLevel.Error, "OnDispose {0}: {1}", this.GetType().Name, ex.ToString());
            }
        }

        public override string WizardPageSubTitle
        {
            get { return DataHandler.SelectedServiceMode.ToLocalizedLabel(); }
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
            return isSuccess;
        }

        public override void LoadPage()
        {
            // Clears the current graph model. The page is marked loaded only later, in
            // Graph_InitGraphModelDone, once the graph has been filled.
            MyGraphBase.RemoveGraphModel();
        }

        public override void NextPage()
        {
            DataHandler.WizardStep = VoiceProtocolAppWizardStep.ApplyVoiceProtocolApp;
            DataHandler.LoadBehavior = LoadBehavior.None;
            MethodResult retVal;
            // On failure the returned data is discarded, and ItsGuiWizard.WizardData keeps its
            // previous value.
            var wizardData = Statics.ItsIModel.WizardStep(ItsGuiWizard.WizardData, out retVal);
            if (retVal.Success)
            {
                ItsGuiWizard.WizardData = wizardData;
                isSuccess = true;
            }
            else
            {
                isSuccess = false;
                string caption = GuiTranslation.Translate(ItsGuiWizard.WizardName) + " " + GuiTranslation.Translate("TitleActionFailed") + " ";
                DXMessageBox.Show(retVal.GetAggregatedLocalizedErrorMessages(4), caption, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        public override void PrevPage()
        {
            // Shows a wait cursor while moving back; PageLoaded methods reset it to null.
            Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
        }

        public override void PageLoaded()
        {
            Mouse.OverrideCursor = null;
        }
        #region Graph
        private void Graph_InitGraphModelDone(object sender, EventArgs e)
        {
            try
            {
                ((WizardToMiniAppInfo)ItsVoiceProtocolAppInfo).RetrieveGraph(MyGraphBase, ItsGuiWizard.WizardData);
                // Marks this page loaded only after the graph has been filled. Any exception is
                // shown to the user and logged instead of escaping the event handler.
                ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(this.GetType().Name), true);
            }
            catch (Exception ex)
            {
                DXMessageBox.Show(Application.Current.MainWindow, "InitGraphModel: " + ex.Message);
                Logging.LogException(ex, tracer);
            }
        }

        private void MyGraphBase_LayoutEvent(object sender, EventArgs e)
        {
            ((WizardToMiniAppInfo)ItsVoiceProtocolAppInfo).LayoutGraph();
        }

        #endregion Graph
    }
}
