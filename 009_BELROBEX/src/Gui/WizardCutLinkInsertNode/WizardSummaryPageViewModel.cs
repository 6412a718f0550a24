/*
 * Shows a read-only graph preview of the cut-link insert-node change and applies it when the user
 * moves on. When the graph model finishes initialising, the page fetches the nodes that may have
 * their LSP labels modified. It then redraws the involved nodes, the cut link marked with a red
 * cross, and the new port-termination links, and fills the three address labels. NextPage sends
 * the apply step to the model. On failure it shows the translated errors; on success it stores the
 * returned wizard data and saves the summary image. All access to wizard state goes through
 * DataHandler, which is rebuilt whenever the wizard's data object is replaced.
 */
using BELROBEX.Common;
using BELROBEX.CutLinkInsertNode.NetworkConfigurator.Wizard;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using System;
using System.Windows;
using yWorks.Canvas.Input;
using yWorks.Canvas.Model;
using yWorks.yFiles.UI.Model;

namespace BELROBEX.Gui.WizardCutLinkInsertNode {
    /// <summary>
    /// Wizard page to generated the configuration data with a preview
    /// </summary>
    public class WizardSummaryPageViewModel : WizardBasePageViewModel {
        /// <summary>
        /// Cached handler; read it only through the DataHandler property so it is never stale.
        /// </summary>
        private CutLinkInsertNodeWizardDataHandler dataHandler;
        private FakeEdgeDrawer myEdges;
        /// <summary>
        /// The address fields start empty, so the bound labels show nothing until the graph
        /// initialisation fills them.
        /// </summary>
        private string insertNodeAddress = string.Empty;
        private string cutLinkAddress = string.Empty;
        private string modifyNodeAddress = string.Empty;

        /// <summary>
        /// Wizard label cut link
        /// </summary>
        public string CutLinkInsertNodeWizardLabelCutLink {
            get {
                return GuiTranslation.Translate("CutLinkInsertNodeWizardLabelCutLink", ModuleType.Wizard);
            }
        }

        /// <summary>
        /// Wizard label nserted node
        /// </summary>
        public string CutLinkInsertNodeWizardLabelInsertNode {
            get {
                return GuiTranslation.Translate("CutLinkInsertNodeWizardLabelInsertNode", ModuleType.Wizard);
            }
        }

        /// <summary>
        /// Wizard label modified node
        /// </summary>
        public string CutLinkInsertNodeWizardLabelModifyNode {
            get {
                return GuiTranslation.Translate("CutLinkInsertNodeWizardLabelModifyNode", ModuleType.Wizard);
            }
        }

        /// <summary>
        /// view model for showing the selected cut link address
        /// </summary>
        public string CutLinkAddress {
            get {
                return cutLinkAddress;
            }
            set {
                cutLinkAddress = value;
                OnPropertyChanged(nameof(CutLinkAddress));
            }
        }

        /// <summary>
        /// view model for showing the selected inserted node
        /// </summary>
        public string InsertNodeAddress {
            get {
                return insertNodeAddress;
            }
            set {
                insertNodeAddress = value;
                OnPropertyChanged(nameof(InsertNodeAddress));
            }
        }

        /// <summary>
        /// view model for showing the selected node which will be modified
        /// </summary>
        public string ModifyNodeAddress {
            get {
                return modifyNodeAddress;
            }
            set {
                modifyNodeAddress = value;
                OnPropertyChanged(nameof(ModifyNodeAddress));
            }
        }

        /// <summary>
        /// Reference to the graph
        /// </summary>
        public IMyGraphBase MyGraphBase {
            get {
                return this.MyGraph;
            }
        }

        /// <summary>
        /// Reference to the graph
        /// </summary>
        public IMyGraphBase MyGraph { get; private set; }

        /// <summary>
        /// Reference to the graph
        /// </summary>
        public IGraph ItsGraphVM => this.MyGraph.ItsGraphVM;

        /// <summary>
        /// DataHandler to control the wizard
        /// </summary>
        private CutLinkInsertNodeWizardDataHandler DataHandler {
            get {
                // Wizard steps replace ItsGuiWizard.WizardData with a new object. A handler
                // wrapping the previous object is therefore discarded and rebuilt around the
                // current one.
                if (this.dataHandler == null || this.dataHandler.WizardData != base.ItsGuiWizard.WizardData) {
                    this.dataHandler = new CutLinkInsertNodeWizardDataHandler(base.ItsGuiWizard.WizardData);
                }
                return this.dataHandler;
            }
        }

        /// <summary>
        ///  Constructor
        /// </summary>
        /// <param name="gWiz">Reference to the used wizard</param>        
        public WizardSummaryPageViewModel(GuiWizard gWiz) : base(gWiz) {
            IsSummaryPage = true;
            // The handler is subscribed before anything else, because all drawing and data loading
            // for this page happen in Graph_InitGraphModelDone.
            this.MyGraph = new GraphDefaultLayerVM(false);
            MyGraph.InitGraphModelDone += Graph_InitGraphModelDone;
            this.ConfigureInteraction();
        }

        /// <summary>
        /// Releases the graph
        /// </summary>
        protected override void OnDispose() {
            try {
                // The handler is unsubscribed before the graph is disposed. Any exception is
                // logged and not rethrown, so disposal of the page continues.
                MyGraph.InitGraphModelDone -= Graph_InitGraphModelDone;
                this.MyGraph.Dispose();
            } catch (Exception ex) {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "OnDispose {0}: {1}", this.GetType().Name, ex.ToString());
            }
        }

        /// <summary>
        /// Wizard page title
        /// </summary>
        public override string DisplayName {
            get {
                return GuiTranslation.Translate("TitleWizardSummaryPage");
            }
        }

        /// <summary>
        /// Since it is the end of the wizard it is valid
        /// </summary>
        /// <returns>state</returns>
        public override bool IsValid() {
            return true;
        }

        public override bool IsPreviousPageValid() {
            return true;
        }

        public override bool IsSuccess() {
            return true;
        }

        public override void LoadPage() {
            // The result of IsPageContentLoaded is not used here.
            base.ItsGuiWizard.IsPageContentLoaded(base.ItsGuiWizard.GetWizardPageNumber(this.GetType().Name));
        }

        public override void PageLoaded() {
            System.Windows.Input.Mouse.OverrideCursor = null;
        }

        public override void NextPage() {
            this.DataHandler.WizardStep = CutLinkInsertNodeWizardStep.ApplyCutLinkInsertNodeConfig;
            MethodResult methodResult;
            // The failure message lists one translated error text per line. For example, two error
            // codes give two lines, each ending in a newline. After the message, ControlValid is
            // set to false.
            WCFWizardData newWizardData = Statics.ItsIModel.WizardStep(base.ItsGuiWizard.WizardData, out methodResult);
            if (!methodResult.Success) {
                string caption = GuiTranslation.Translate(ItsGuiWizard.WizardName) + " " + GuiTranslation.Translate("TitleActionResultFailed");
                string errorDescription = string.Empty;
                foreach (ErrorCode error in methodResult.ErrorCodes) {
                    errorDescription += GuiTranslation.Translate(error.ErrorText) + Environment.NewLine;
                }
                DevExpress.Xpf.Core.DXMessageBox.Show(System.Windows.Application.Current.MainWindow, errorDescription, caption, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            if (methodResult.Success) {
                base.ItsGuiWizard.WizardData = newWizardData;
                // Only a successful apply saves the preview image. The image goes into a "Views"
                // location tied to the local database file setting.
                ImageHelpMethods.SaveJpgImage(base.SummaryImageArray, "INSERT NODE IN EXISTING LINK", DashBoardVM.GetLocalConnectionSettings().DatabaseFile, "Views");
            } else {
                ControlValid = false;
            }
        }

        public override void PrevPage() {
            // Shows a wait cursor during navigation. PageLoaded clears the override again once
            // this page is shown.
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
        }


        #region graph

        private void Graph_InitGraphModelDone(object sender, EventArgs e) {
            try {
                // The editor input mode is added only now because the graph control is ready at
                // this point.
                this.MyGraph.ItsGraphControl.InputModes.Add(this.MyGraph.EditorInputMode);

                // This step runs even if it fails, and drawing then continues with the existing
                // wizard data. On success the data object changes, so the next DataHandler read
                // builds a new handler.
                DataHandler.WizardStep = CutLinkInsertNodeWizardStep.RetrieveAvaiableModifyLspLabelNodes;
                MethodResult methodResult;
                WCFWizardData newWizardData = Statics.ItsIModel.WizardStep(DataHandler.WizardData, out methodResult);
                if (methodResult.Success) {
                    base.ItsGuiWizard.WizardData = newWizardData;
                }
                // Icons, highlights and the previous model are cleared so the preview contains
                // only the elements drawn below.
                MyGraphBase.GraphRemoveAllIcons();
                this.MyGraphBase.ItsGraphControl.HighlightPaintManager.ClearHighlights();
                MyGraphBase.RemoveGraphModel();

                // After the step above, this read has already refreshed the cached handler. The
                // dataHandler field used further down therefore matches the current wizard data.
                this.myEdges = new FakeEdgeDrawer(this.MyGraphBase, this.DataHandler.CutLinkAddress);

                this.InsertNodeAddress = this.DataHandler.InsertNodeAddress.ToString();
                this.CutLinkAddress = this.DataHandler.CutLinkAddress.ToString();
                this.ModifyNodeAddress = this.DataHandler.ModifyLspLabelNodeAddress.ToString();

                // Involved nodes that the model cannot resolve to a ConfiguredNode are skipped.
                // Only the insert node is marked as selected.
                foreach (var item in this.DataHandler.InvolvedNodes) {
                    ConfiguredNode node = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(item);
                    if (node != null) {
                        this.AddNodeInGraph(node, item.Equals(this.DataHandler.InsertNodeAddress), item.Equals(this.DataHandler.ModifyLspLabelNodeAddress));
                    }
                }

                // The cut link is drawn with false and overlaid with a red cross. The
                // port-termination links are then drawn with true.
                var cutLinkMapping = new PortMapping(this.DataHandler.CutLinkAddress as LinkAddress);
                myEdges.AddLink(cutLinkMapping, false);
                myEdges.AddRedCross(cutLinkMapping);
                myEdges.AddLink(this.dataHandler.PortTerminationList, true);

                this.MyGraph.DrawDefaultView(true);
            } catch (Exception ex) {
                DevExpress.Xpf.Core.DXMessageBox.Show("InitGraphModel: " + ex.Message);
                Logging.LogException(ex, KnownTracer.GUI);
            }
        }

        private void ConfigureInteraction() {
            // Nothing in the preview can be clicked or selected.
            this.MyGraph.EditorInputMode.ClickableItems = GraphItemTypes.None;
            this.MyGraph.EditorInputMode.SelectableItems = GraphItemTypes.None;
        }

        private void AddNodeInGraph(IElement node, bool nodeIsInserted, bool nodeWillBeLoaded) {
            this.MyGraph.GraphAddElement(node);
            IModelItem item = null;
            // Tag flags are set only when the element is found in the graph with a NetworkNodeTag.
            // Each node is shown as enabled but cannot be selected. The nodeWillBeLoaded argument
            // does not affect the result.
            if (this.MyGraph.GetElementFromGraph(node, ref item)) {
                NetworkNodeTag tag = item.Tag as NetworkNodeTag;
                if (tag != null) {
                    tag.NodeEnabledStatus = true;
                    tag.CanSelectThisNode = false;
                    tag.ElementSelectedStatus = nodeIsInserted;
                }
            }
        }
        #endregion
    }
}
