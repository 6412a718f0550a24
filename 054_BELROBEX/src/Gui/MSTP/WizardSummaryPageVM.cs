/*
 * Shows the summary step of the wizard that creates or modifies an MSTP instance, and commits the
 * wizard data when the user moves on. The constructor builds a graph view model and hooks its
 * events, and OnDispose unhooks them. LoadPage clears the graph model. When the graph reports that
 * its model is ready, GuiMstpInfo fills and lays out the graph from the wizard data, and the
 * wizard is told that the page content is loaded. NextPage sends the wizard data to the model as a
 * create or modify step. It then stores the returned data and saves the summary image, or shows
 * the errors.
 */
using System;
using System.Windows;
using System.Windows.Input;
using BELROBEX.MSTP.Wizard;
using BELROBEX.GuiRD;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;


namespace BELROBEX.Gui.MSTP
{

    public class WizardSummaryPageVM: WizardBasePageViewModel
    {
        /// <summary>
        /// Starts false and is set only by NextPage: true after a successful wizard step, false
        /// after a failed one. IsSuccess reports it.
        /// </summary>
        private bool success;
        #region Properties


        #region MyGraph
        public IMyGraphBase MyGraphBase { get { return (IMyGraphBase)MyGraph;}}
        public IMyGraphBase MyGraph { get; private set; }
        #endregion


        #region ItsGraphVM
        public yWorks.yFiles.UI.Model.IGraph ItsGraphVM { get { return MyGraph.ItsGraphVM; } }
        #endregion


        protected GuiMstpInfo ItsMstpInfo { get; set; }

        #endregion


        #region Constructor

        // Constructor
        public WizardSummaryPageVM(GuiWizard gWiz): base(gWiz)
        {
            IsSummaryPage = true;
            // One graph view model serves the page for its whole life. The two handlers attached
            // here are removed again in OnDispose.
            MyGraph = new GraphDefaultVM(true, false);
            MyGraph.InitGraphModelDone += Graph_InitGraphModelDone;
            MyGraphBase.LayoutEvent += MyGraphBase_LayoutEvent;

            // Holds the MSTP-specific logic that fills and lays out the graph. Both event handlers
            // below use it.
            ItsMstpInfo = new GuiMstpInfo();
        }
        #endregion

        #region Methods

        protected override void OnDispose()
        {
            try
            {

                // Exceptions from disposing the graph or detaching handlers are caught and written
                // to the debug log, not passed to the caller.
                MyGraph.Dispose();
                MyGraph.InitGraphModelDone -= Graph_InitGraphModelDone;
                MyGraphBase.LayoutEvent -= MyGraphBase_LayoutEvent;

            }
            catch (Exception e)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "OnDispose {0}: {1}",
                  GetType().Name, e.ToString());
            }
        }

        #region override IsValid

        public override string DisplayName
        {
            get
            {
                return GuiTranslation.Translate("TitleWizardSummaryPage");
            }
        }

        /// <summary>
        /// The summary page has no inputs, so this check and the previous-page check always pass.
        /// </summary>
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
            // Clears any graph model left from an earlier visit. The graph content is built again
            // in Graph_InitGraphModelDone.
            MyGraphBase.RemoveGraphModel();
        }

        public override void NextPage()
        {
            MethodResult mres = new MethodResult(MethodResult.OK);
            WCFWizardData wData = null;

            MstpDataHandler w = new MstpDataHandler((MstpWizardData)ItsGuiWizard.WizardData);
            w.LoadBehavior = LoadBehavior.None;
            // The wizard's ModifyAction chooses the server step: ModifyMstpInstance for an
            // existing instance, CreateMstpInstance otherwise.
            if (ItsGuiWizard.ModifyAction)
            {
                w.WizardStep = MstpDataHandler.WizardSteps.ModifyMstpInstance;
            }
            else
            {
                w.WizardStep = MstpDataHandler.WizardSteps.CreateMstpInstance;
            }
            // The out parameter replaces mres, so the OK result built above is only an initial
            // value.
            wData = Statics.ItsIModel.WizardStep(w.WizardData, out mres);

            // Both a successful result and non-null returned data are needed. A success with null
            // data takes the error branch.
            if ((mres.Success == true) && (wData != null))
            {
                ItsGuiWizard.WizardData = wData;
                success = true;
                string aType = GuiTranslation.Translate(ItsGuiWizard.ModifyAction ? "TitleActionModify" : "TitleActionCreate") + "MSTP";
                // The image name is the translated action title followed directly by "MSTP". The
                // local connection's database file and the string "Views" are also passed.
                ImageHelpMethods.SaveJpgImage(SummaryImageArray, aType, DashBoardVM.GetLocalConnectionSettings().DatabaseFile, "Views");
            }
            else
            {
                success = false;
                string s0 = GuiTranslation.Translate(ItsGuiWizard.WizardName) + " " + GuiTranslation.Translate(ItsGuiWizard.ModifyAction ? "TitleActionModify" : "TitleActionCreate") + " " + GuiTranslation.Translate("TitleActionResultFailed");
                // For example, simple code 5 with two errors gives the translated ErrorCode label
                // with ": 5", a blank line, then one translated line for each error text.
                string s1 = GuiTranslation.Translate("ErrorCode", ModuleType.MainApp) + ": " + mres.SimpleCode.ToString() + "\r\n\r\n";
                foreach (ErrorCode err in mres.ErrorCodes)
                {
                    s1 = s1 + GuiTranslation.Translate(err.ErrorText) + "\r\n";
                }
                DevExpress.Xpf.Core.DXMessageBox.Show(s1, s0, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        public override void PrevPage()
        {
            // The wait cursor set here stays until a PageLoaded call sets the override back to
            // null.
            Mouse.OverrideCursor = Cursors.Wait;
        }

        public override void PageLoaded()
        {
            Mouse.OverrideCursor = null;
        }

        #endregion

        #region events
        // E V E N T S  //

        void Graph_InitGraphModelDone(object sender, EventArgs e)
        {
            try
            {
                // Only after filling and layout both succeed is the wizard told the page is
                // loaded. The page number is looked up by this class's name.
                ItsMstpInfo.RetrieveGraph(MyGraphBase, ItsGuiWizard.WizardData);
                ItsMstpInfo.LayoutGraph();
                ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(this.GetType().Name), true);
            }
            catch (Exception ex)
            {
                // On failure the message is shown and logged, and PageContentLoaded is not called.
                DevExpress.Xpf.Core.DXMessageBox.Show(Application.Current.MainWindow, "InitGraphModel: " + ex.Message);
                Logging.LogException(ex, KnownTracer.GUI);
            }
        }

        private void MyGraphBase_LayoutEvent(object sender, EventArgs e)
        {
            // Lays out the graph again each time the graph raises LayoutEvent.
            ItsMstpInfo.LayoutGraph();
        }
        #endregion
        #endregion
    }
}
