/*
 * Runs the last page of the glue-link wizard. It shows a read-only graph of the nodes and links
 * the change involves, and on Next it sends the wizard data to the model to apply the
 * configuration. The graph is built only when the graph model raises InitGraphModelDone. The
 * selection is read through GlueLinkWizardDataHandler, which is rebuilt whenever the wizard's data
 * object is replaced. On success the returned data replace the wizard data and a summary image is
 * saved; on failure the errors are shown and the page is marked invalid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

using DevExpress.Xpf.Core;

using yWorks.Canvas;
using yWorks.Canvas.Model;
using yWorks.yFiles.UI.Model;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.EvveLia.ViewModel.HelperClasses;
using BELROBEX.GuiRD;
using BELROBEX.GlueLinkWizard.NetworkConfigurator.Wizard;

namespace BELROBEX.Gui.WizardGlueLink
{
    public class WizardSummaryPageViewModel : WizardBasePageViewModel
    {
        #region Members
        private string modifyNodeAddress = string.Empty;

        private GlueLinkWizardDataHandler dataHandler;
        #endregion

        public WizardSummaryPageViewModel(GuiWizard gWiz)
            : base(gWiz)
        {
            IsSummaryPage = true;

            MyGraph = new GraphDefaultLayerVM(false); // do not deliver icons event!!! 
            // Graph building waits for this event; OnDispose removes the handler again.
            MyGraph.InitGraphModelDone += Graph_InitGraphModelDone;
           
            // Clicking and selecting are switched off before any graph is shown, so the summary
            // cannot be edited.
            ConfigureInteraction();
        }

        protected override void OnDispose()
        {
            // Errors during teardown are logged and swallowed, so disposing the page does not
            // throw.
            try
            {
                MyGraph.InitGraphModelDone -= Graph_InitGraphModelDone;
                MyGraph.Dispose();
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "OnDispose {0}: {1}", this.GetType().Name, ex.ToString());
            }
        }

        public override string DisplayName 
        {
            get 
            {
                return GuiTranslation.Translate("TitleWizardSummaryPage");
            }
        }

        /// <summary>
        /// performs check on user input bound to models
        /// </summary>
        /// <returns></returns>
        public override bool IsValid()
        {
            // The summary has no input to check, so the validity, previous-page and success checks
            // all pass.
            return true;
        }

        public override bool IsPreviousPageValid()
        {
            return true;
        }

        public override bool IsSuccess()
        {
            return true;
        }

        public string GlueLinkWizardLabelCutLink
        {
            get { return GuiTranslation.Translate("GlueLinkWizardLabelCutLink", ModuleType.Wizard); }
        }

        public string GlueLinkWizardLabelInsertNode
        {
            get { return GuiTranslation.Translate("GlueLinkWizardLabelInsertNode", ModuleType.Wizard); }
        }

        public string GlueLinkWizardLabelModifyNode
        {
            get { return GuiTranslation.Translate("GlueLinkWizardLabelModifyNode", ModuleType.Wizard); }
        }

        public string ModifyNodeAddress
        {
            get { return modifyNodeAddress; }
            set
            {
                modifyNodeAddress = value;
                OnPropertyChanged("ModifyNodeAddress");
            }
        }

        public IMyGraphBase MyGraphBase
        {
            get { return MyGraph; }
        }

        public IMyGraphBase MyGraph { get; private set; }

        public IGraph ItsGraphVM
        {
            get 
            { 
                return MyGraph.ItsGraphVM; 
            }
        }

        private GlueLinkWizardDataHandler DataHandler
        {
            get
            {
                // The handler is compared by reference. When NextPage assigns the object the model
                // returned, the next access builds a fresh handler over that object instead of
                // reading the old one.
                if (dataHandler == null || !ReferenceEquals(dataHandler.WizardData, ItsGuiWizard.WizardData))
                {
                    dataHandler = new GlueLinkWizardDataHandler(ItsGuiWizard.WizardData);
                }
                return dataHandler;
            }
        }

        public override void LoadPage()
        {
            ItsGuiWizard.IsPageContentLoaded(ItsGuiWizard.GetWizardPageNumber(this.GetType().Name));
        }

        public override void PageLoaded()
        {
            Mouse.OverrideCursor = null;  // return mouse cursor to normal
        }

        public override void NextPage()
        {
            // The handler wraps the same object as ItsGuiWizard.WizardData, as the reference check
            // in DataHandler ensures. Setting the step here therefore changes what WizardStep
            // receives.
            DataHandler.WizardStep = GlueLinkWizardStep.ApplyGlueLinkWizardConfig;

            MethodResult result;
            WCFWizardData summaryData = Statics.ItsIModel.WizardStep(ItsGuiWizard.WizardData, out result);
            
            if (!result.Success)
            {

                var error = GuiTranslation.Translate(ItsGuiWizard.WizardName) + " " + GuiTranslation.Translate("TitleActionResultFailed");

                var errorText = string.Empty;

                // Each error text is translated and ended with a line break, so two errors give
                // two lines under a title made of the wizard name and a failure text.
                foreach (var errorCode in result.ErrorCodes)
                {
                    errorText += GuiTranslation.Translate(errorCode.ErrorText) + "\r\n";
                }

                DXMessageBox.Show(Application.Current.MainWindow, errorText, error, MessageBoxButton.OK, MessageBoxImage.Error);
            }

            if (result.Success)
            {
                // Replacing the wizard data also makes DataHandler rebuild on its next use.
                ItsGuiWizard.WizardData = summaryData;

                ImageHelpMethods.SaveJpgImage(SummaryImageArray, "INSERT NODE IN EXISTING LINK",
                    DashBoardVM.GetLocalConnectionSettings().DatabaseFile, "Views");
            }

            else
            {
                // On failure the data that were sent stay in place; only the control is marked
                // invalid.
                ControlValid = false;
            }
        }

        public override void PrevPage()
        {          
            Mouse.OverrideCursor = Cursors.Wait;
        }

        #region GlueLinkWizard

        void Graph_InitGraphModelDone(object sender, System.EventArgs e)
        {
            try
            {
                // The editor input mode is added only once the graph model exists; clicking and
                // selecting were already turned off in ConfigureInteraction.
                MyGraph.ItsGraphControl.InputModes.Add(MyGraph.EditorInputMode);

                // Icons, highlights and the old model are cleared, so running the event again does
                // not stack old items under the new drawing.
                MyGraphBase.GraphRemoveAllIcons();
                MyGraphBase.ItsGraphControl.HighlightPaintManager.ClearHighlights();

                MyGraphBase.RemoveGraphModel();

                ModifyNodeAddress = DataHandler.ModifyLspLabelNodeAddress.ToString();

                // Add the configured Nodes to the graph

                foreach(var address in DataHandler.InvolvedNodes)
                {
                    // Addresses with no configured node in the model are skipped.
                    var node = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(address);

                    if (node != null)
                    {
                        AddNodeInGraph(node, address.Equals(DataHandler.CommonNodeAddress), address.Equals(DataHandler.ModifyLspLabelNodeAddress));
                    }
                }

                // Add fake links to the graph
                
                var fakeEdgeDrawer = new FakeEdgeDrawer(MyGraphBase, DataHandler.GlueLinkList.First());
                // The drawer is seeded with the first glue link, so an empty GlueLinkList makes
                // First throw, which the catch below reports. It then draws an edge for
                // NewLinkAddress.
                fakeEdgeDrawer.AddLink(DataHandler.NewLinkAddress, true);

                // Links come after the nodes because AddLinkInGraph draws a link only when both of
                // its end nodes are already in the graph.
                var linksToDisplayOnGraph = GetLinksToDisplayOnGraph();

                foreach (var link in linksToDisplayOnGraph)
                {
                    AddLinkInGraph(link);
                }

                // The red crosses go on the same existing links that were just drawn.
                fakeEdgeDrawer.AddRedCross(linksToDisplayOnGraph);

                // Draw the graph
                MyGraph.DrawDefaultView(true);

            }
            catch (Exception ex2)
            {
                // Any failure while building the graph is shown and logged rather than thrown out
                // of the event handler.
                DXMessageBox.Show("InitGraphModel: " + ex2.Message);
                Logging.LogException(ex2, KnownTracer.GUI);
            }
        }

        /// <summary>
        /// Set the features available for the user inside the network graph
        /// </summary>
        private void ConfigureInteraction()
        {
            MyGraph.EditorInputMode.ClickableItems = GraphItemTypes.None;
            MyGraph.EditorInputMode.SelectableItems = GraphItemTypes.None;
        }

        /// <summary>
        /// Add a node and its connection points to the graph
        /// </summary>
        /// <param name="node">The node</param>
        private void AddNodeInGraph(IElement node, bool nodeIsInserted, bool nodeWillBeLoaded)
        {
            MyGraph.GraphAddElement(node);
            IModelItem modelItem = null;

            if (MyGraph.GetElementFromGraph(node, ref modelItem))
            {
                var nodeTag = modelItem.Tag as NetworkNodeTag;
                if (nodeTag != null)
                {
                    // For example, the common node is drawn enabled but not selected, the modified
                    // node is enabled and selected, and any other node is drawn disabled. The user
                    // can select none of them.
                    nodeTag.NodeEnabledStatus = nodeIsInserted || nodeWillBeLoaded;
                    nodeTag.CanSelectThisNode = false;
                    nodeTag.ElementSelectedStatus = nodeWillBeLoaded;
                }
            }
        }

        /// <summary>
        /// Add a link to the graph
        /// </summary>
        /// <param name="link">The link</param>
        private void AddLinkInGraph(IElement link)
        {
            // Elements that are not configured links, or whose address is not a LinkAddress, are
            // ignored.
            if (!(link is ConfiguredLink))
            {
                return;
            }
            
            var linkAddress = link.ElementAddress as LinkAddress;

            if (linkAddress == null)
            {
                return;
            }

            //add port of link if its node is in graph too
            var end1 = Statics.ItsIModel.ModelGetConfiguredElement<Port>(linkAddress.FirstEndPoint);
            var end2 = Statics.ItsIModel.ModelGetConfiguredElement<Port>(linkAddress.SecondEndPoint);

            // Ports and the link are added only when both endpoint ports exist and both of their
            // nodes are already drawn.
            if (end1 != null && MyGraphBase.ElementInGraph(end1.GetNode()) &&
                    end2 != null && MyGraphBase.ElementInGraph(end2.GetNode()))
            {
                MyGraphBase.GraphAddElements(end1.GetNode(), new List<IElement> { end1 });
                MyGraphBase.GraphAddElements(end2.GetNode(), new List<IElement> { end2 });
                MyGraphBase.GraphAddElement(link);
            }

            // The edge status is set even when the link was not added above.
            link.SetEdgeStatus(MyGraphBase, NetworkLinkTag.EnumEdgeStatus.eLink);
        }

        /// <summary>
        /// Returns the configured links that belong to the glue link list
        /// </summary>
        /// <returns></returns>
        private List<IElement> GetLinksToDisplayOnGraph()
        {
            // The query's result code is not checked. Links are kept by GlueLinkList.Contains, and
            // an address that is not a LinkAddress is tested as null.
            MethodResult result = MethodResult.OK;

            return 
                Statics.ItsIModel.GetConfiguredLinks(ref result).Where(link => DataHandler.GlueLinkList.Contains(link.ElementAddress as LinkAddress))
                    .ToList();            
        }
 
        #endregion
    }
}
