/*
 * Summary page of the link aggregation wizard. Construction creates a two-style graph view model,
 * subscribes to its init-done event and sets up a port decorator. When the graph is ready, the
 * page shows the remarks, draws only the selected parent node, marks inserted ports as selected
 * and, when modifying, crosses members that are dropped. NextPage sends the wizard data to the
 * model as a create or modify step. On success it stores the returned data and warns about
 * affected protocols; on failure it blocks the page and lists the translated errors. IsValid and
 * IsSuccess report flags set by NextPage and PrevPage.
 */
using System;
using BELROBEX.GUIModel;
using BELROBEX.Common;
using BELROBEX.GuiRD;
using yWorks.yFiles.UI.Model;
using BELROBEX.EvveLia;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using System.Windows;
using BELROBEX.NetworkConfigurator.LinkAggregation.Wizard;
using yWorks.Canvas.Model;
using yWorks.yFiles.UI;
using System.Collections.Generic;
using System.Linq;
using yWorks.Support;

namespace BELROBEX.Gui.WizardLinkAggregation
{
    public class WizardSummaryPageViewModel : WizardBasePageViewModel
    {
        /// <summary>
        /// Starts true, becomes false only after a failed NextPage, and PrevPage sets it back to
        /// true.
        /// </summary>
        private bool isValid = true;
        /// <summary>
        /// Set to true or false by NextPage and reported by IsSuccess.
        /// </summary>
        private bool success;
        private IViewContent content;
        private IElement element;
        private List<ErrorCode> linkAggregationWizardRemarks = new List<ErrorCode>();

        /// <summary>
        /// Gets the network graph.
        /// </summary>
        public GraphTwoStylesVM MyGraphBase { get; private set; }

        public IGraph ItsGraphVM => MyGraphBase.ItsGraphVM;

        /// <summary>
        /// The setter raises change notifications for LinkAggregationWizardRemark and ShowWarning,
        /// because both are derived from this list.
        /// </summary>
        public List<ErrorCode> LinkAggregationWizardRemarks
        {
            get => linkAggregationWizardRemarks;
            set
            {
                linkAggregationWizardRemarks = value;
                OnPropertyChanged("LinkAggregationWizardRemark");
                OnPropertyChanged("ShowWarning");
            }
        }

        /// <summary>
        /// Joins the ErrorText of each remark with CRLF, so remarks A and B give "A\r\nB"; an empty
        /// list gives an empty string.
        /// </summary>
        public string LinkAggregationWizardRemark => string.Join("\r\n", LinkAggregationWizardRemarks.Select(x => x.ErrorText));

        /// <summary>
        /// True as soon as there is at least one remark.
        /// </summary>
        public bool ShowWarning => LinkAggregationWizardRemarks.Any();

        public WizardSummaryPageViewModel(GuiWizard gWiz)
            : base(gWiz)
        {
            // The graph must exist before ConfigureInteraction, which reaches ItsGraphVM through
            // MyGraphBase.
            MyGraphBase = new GraphTwoStylesVM();
            MyGraphBase.InitGraphModelDone += BasenGraph_InitGraphModelDone;

            ConfigureInteraction();
        }

        protected override void OnDispose()
        {
        }

        /// <summary>
        /// Gets the display name.
        /// </summary>
        /// <value>The display name.</value>
        public override string DisplayName => GuiTranslation.Translate("TitleWizardSummaryPage");

        /// <summary>
        /// Determines whether this instance is valid.
        /// </summary>
        /// <returns>Returns true when the page is valie.</returns>
        public override bool IsValid()
        {
            return isValid;
        }

        /// <summary>
        /// Determines whether this instance is previous page valid.
        /// </summary>
        /// <returns> True. </returns>
        public override bool IsPreviousPageValid()
        {
            return true;
        }

        /// <summary>
		/// Loads the in page.
		/// </summary>
		public override void LoadPage() { }

        /// <summary>
        /// Wizard has finished
        /// </summary>
        public override bool IsSuccess()
        {
            return success;
        }

        /// <summary>
        /// Gives each two-style port tag in the graph a reference to this page's graph view model.
        /// </summary>
        public override void PageLoaded()
        {
            foreach (IPort port in MyGraphBase.ItsGraphVM.Ports)
            {
                if (port.Tag is TwoStylesPortTag tag)
                {
                    tag.MyGraphBase = MyGraphBase;
                }
            }
        }

        public override void NextPage()
        {
            // Shows a wait cursor while the wizard step runs; this method does not reset it.
            Mouse.OverrideCursor = Cursors.Wait;
            // The handler wraps the current wizard data; the step selection, parent and load
            // behavior set below are sent as dataHandler.WizardData.
            var dataHandler = new LinkAggregationWizardDataHandler(ItsGuiWizard.WizardData);

            if (ItsGuiWizard.ModifyAction)
            {
                dataHandler.LinkAggregationWizardStepSelection = LinkAggregationWizardDataHandler.LinkAggregationWizardStep.modifyLinkAggregationConfiguration;
            }
            else
            {
                dataHandler.LinkAggregationWizardStepSelection = LinkAggregationWizardDataHandler.LinkAggregationWizardStep.createLinkAggregationStep;

                // In create mode the first inserted port decides the parent: its parent's load
                // owner address becomes the selected parent element. If the port is not found, the
                // parent is left unchanged.
                Port port = Statics.ItsIModel.ModelGetConfiguredElement<Port>(dataHandler.InsertedPorts[0]);
                if(port != null)
                {
                    dataHandler.SelectedParentElement = port.Parent.GetLoadOwner().ElementAddress;
                }
            }

            dataHandler.LoadBehavior = LoadBehavior.None;

            MethodResult methodResult;
            // The model runs the step on the wizard data and reports success and error codes
            // through methodResult.
            var result = Statics.ItsIModel.WizardStep(dataHandler.WizardData, out methodResult);

            if (methodResult.Success)
            {
                // The returned data replaces the wizard's data and is loaded back into the
                // handler, so AffectedProtocols reflects the result of the step.
                ItsGuiWizard.WizardData = result;
                dataHandler.LoadWizardData(result);
                if (dataHandler.AffectedProtocols.Count > 0)
                {
                    // CreateLagWarning or ModifyLagWarning is passed as the box title; the text
                    // lists each affected protocol on its own line between two translated
                    // paragraphs.
                    var infoTranslationKey = "CreateLagWarning";
                    if (ItsGuiWizard.ModifyAction)
                    { infoTranslationKey = "ModifyLagWarning"; }

                    var caption = GuiTranslation.Translate("LagActionWarning") +
                                  Environment.NewLine +
                                  Environment.NewLine +
                                  dataHandler.AffectedProtocols.ToSeparatedString("\r\n") +
                                  Environment.NewLine +
                                  Environment.NewLine +
                                  GuiTranslation.Translate("LagActionWarning2");

                    DXMessageBox.Show(caption, infoTranslationKey, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }

                // isValid keeps its value here, so a successful step leaves the page valid.
                success = true;
                return;
            }

            // After a failed step the page stays invalid until PrevPage resets it.
            isValid = false;
            success = false;

            // The title joins three translated parts with spaces: the wizard name, Modify or
            // Create, and the failed result.
            string inputBoxTitle = GuiTranslation.Translate(ItsGuiWizard.WizardName) + " " + GuiTranslation.Translate(ItsGuiWizard.ModifyAction
                                                                                                                    ? "TitleActionModify"
                                                                                                                    : "TitleActionCreate") + " " + GuiTranslation.Translate("TitleActionResultFailed");
            string errorMessage = string.Empty;
            // Each error text is translated and ends with CRLF, so two errors give two lines.
            foreach (var errorCode in methodResult.ErrorCodes)
            {
                errorMessage += GuiTranslation.Translate(errorCode.ErrorText) + "\r\n";
            }
            DXMessageBox.Show(errorMessage, inputBoxTitle, MessageBoxButton.OK, MessageBoxImage.Error);

        }

        public override void PrevPage()
        {
            Mouse.OverrideCursor = Cursors.Wait;
            // Going back clears an earlier failure, so the page can be left again.
            isValid = true;
        }

        /// <summary>
        /// Runs once the graph model is initialised. Nothing is drawn unless the wizard data names
        /// a parent element. Any exception is shown in a message box and logged, not rethrown.
        /// </summary>
        private void BasenGraph_InitGraphModelDone(object sender, EventArgs e)
        {

            try
            {
                var dataHandler = new LinkAggregationWizardDataHandler(ItsGuiWizard.WizardData);
                if(dataHandler.SelectedParentElement != null)
                {
                    LinkAggregationWizardRemarks = dataHandler.Remarks;

                    // The parent is looked up as a configured node; if none is found, only the
                    // remarks are updated.
                    IElement node = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(dataHandler.SelectedParentElement);

                    if(node != null)
                    {
                        MyGraphBase.GraphAddElement(node);

                        // Remove full graph
                        MyGraphBase.RemoveGraphModel();

                        // After the graph model is removed, AddNodeInGraph draws the node again in
                        // detail and AutomaticOpenCloseNode opens it.
                        AddNodeInGraph(node, dataHandler);
                        MyGraphBase.AutomaticOpenCloseNode(node, true);
                    }
                }
            }
            catch (Exception ex)
            {
                DXMessageBox.Show("InitGraphModel: " + ex.Message);
                Logging.LogException(ex, KnownTracer.Application);
            }
        }

        private void ConfigureInteraction()
        {
            // Hides the edge intersection decorator on ports whose tag has CropEdgeOnPort set;
            // other ports keep the default.
            ItsGraphVM.GetDecorator().PortDecorator.EdgeIntersectionDecorator.HideImplementation(
                port => port.Tag is TwoStylesPortTag portTag && portTag.CropEdgeOnPort);
        }

        /// <summary>
        /// Returns early if the node is already in the graph, or if its graph item cannot be found
        /// or is not a node.
        /// </summary>
        private void AddNodeInGraph(IElement node, LinkAggregationWizardDataHandler dataHandler)
        {
            // check if already in graph, if yes return
            if (MyGraphBase.ElementInGraph(node))
            {
                return;
            }

            MyGraphBase.AddDetailNodeInGraph(node);

            IModelItem modelItem = null;
            if (!MyGraphBase.GetElementFromGraph(node, ref modelItem))
            {
                return;
            }

            if (modelItem.Tag is TwoStylesTag tag)
            {
                tag.NodeEnabledStatus = true;
            }

            if (!(modelItem is INode graphNode))
            {
                return;
            }

            // Ports whose element address is in InsertedPorts are shown as selected.
            foreach (IPort port in graphNode.Ports)
            {
                if (port.Tag is TwoStylesPortTag tagSourcePort)
                {
                    if (tagSourcePort.ItsElement is Port tagPort)
                    {
                        if (dataHandler.InsertedPorts.Contains(tagPort.ElementAddress))
                        {
                            tagSourcePort.PortIsSelected = true;
                        }
                    }
                }
            }

            // When modifying, the existing LAG's member ports that are not in InsertedPorts get a
            // cross: members P1, P2 and P3 with P1 and P3 inserted cross P2.
            if (ItsGuiWizard.ModifyAction)
            {
                Port lag = Statics.ItsIModel.ModelGetConfiguredElement<Port>(ItsGuiWizard.ElementAddress);
                foreach (IElement memberPort in lag.GetAllChildsOfType(AddressType.PortAddress))
                {
                    if (!dataHandler.InsertedPorts.Contains(memberPort.ElementAddress))
                    {
                        IModelItem memberPortItem = null;
                        if (MyGraphBase.GetElementFromGraph(memberPort, ref memberPortItem))
                        {
                            TwoStylesPortTag portTag = memberPortItem.Tag as TwoStylesPortTag;
                            if (portTag != null)
                            {
                                portTag.PortCross = true;
                            }
                        }
                    }
                }
            }

        }
    }
}
