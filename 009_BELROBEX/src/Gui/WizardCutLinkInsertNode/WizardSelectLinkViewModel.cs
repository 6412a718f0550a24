/*
 * Drives the cut-link wizard page where the user picks the single link to cut, from either a table
 * of rows or edges clicked in a graph view. LoadPage asks the model which links are available and
 * builds one LinkRowTag per non-external configured link, keyed by element in linkRowTag. When the
 * graph model finishes initialising, the same links are drawn as edges whose status reflects those
 * rows. Clicks on an edge and the row SelectCommand both go through LinkSelected, which writes the
 * choice into the shared wizard data and marks the later pages for reload. IsValid lets the wizard
 * advance only once a cut link address is set.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using GalaSoft.MvvmLight.Command;
using BELROBEX.Common;
using BELROBEX.CutLinkInsertNode.NetworkConfigurator.Wizard;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.EvveLia.ViewModel.HelperClasses;
using BELROBEX.GuiRD;
using yWorks.Canvas;
using yWorks.Canvas.Input;
using yWorks.Canvas.Model;
using yWorks.Support;
using yWorks.yFiles.UI;
using yWorks.yFiles.UI.Model;

namespace BELROBEX.Gui.WizardCutLinkInsertNode
{
    public class WizardSelectLinkViewModel : WizardBasePageViewModel
    {
        private CutLinkInsertNodeWizardDataHandler dataHandler;

        public IMyGraphBase MyGraphBase
        {
            get
            {
                return MyGraphLinkSelection;
            }
        }

        public IMyGraphBase MyGraphLinkSelection { get; private set; }
        public IGraph ItsLinkSelectionGraphVM
        {
            get { return MyGraphLinkSelection.ItsGraphVM; }
        }


        public ObservableCollection<LinkRowTag> LinkSelectionElements { get; private set; }

        /// <summary>
        /// Maps each link element to its table row; LinkSelected and the graph build both index it
        /// directly, so it must be filled by LoadPage before either runs.
        /// </summary>
        private readonly Dictionary<IElement, ElementRowTag> linkRowTag = new Dictionary<IElement, ElementRowTag>();

        private ElementRowTag linkRowFollowMe;
        private IElement linkFollowMe;

        /// <summary>
        /// Setting a non-null row highlights its element in the graph; setting null only clears the
        /// field.
        /// </summary>
        public ElementRowTag LinkRowFollowMe
        {
            get { return linkRowFollowMe; }
            set
            {
                linkRowFollowMe = value;
                if (linkRowFollowMe != null)
                {
                    LinkFollowMe(linkRowFollowMe.ItsElement);
                }
            }
        }

        public bool IsAnyLinkAvaiable { get; private set; }

        /// <summary>
        /// Rebuilds the handler whenever the wizard's data object differs from the one it wraps,
        /// which happens after a successful WizardStep stores new data, so reads and writes always
        /// target the current wizard data.
        /// </summary>
        private CutLinkInsertNodeWizardDataHandler DataHandler
        {
            get
            {
                if (dataHandler == null || dataHandler.WizardData != ItsGuiWizard.WizardData)
                {
                    dataHandler = new CutLinkInsertNodeWizardDataHandler(ItsGuiWizard.WizardData);
                }

                return dataHandler;
            }
        }

        /// <summary>
        /// The graph and its edge click handler are wired before the row collection exists; rows
        /// are only filled later by LoadPage.
        /// </summary>
        public WizardSelectLinkViewModel(GuiWizard gWiz):base(gWiz)
        {
            MyGraphLinkSelection = new GraphDefaultLayerVM(false);
            MyGraphLinkSelection.InitGraphModelDone += LinkSelectionGraph_InitGraphModelDone;
            ConfigureInteraction();
            InitTables();
        }

        /// <summary>
        /// Unhooks both graph events before disposing the graph, then disposes every row tag; any
        /// exception is logged and not rethrown so closing the wizard continues.
        /// </summary>
        protected override void OnDispose()
        {
            try
            {
                MyGraphLinkSelection.InitGraphModelDone -= LinkSelectionGraph_InitGraphModelDone;
                MyGraphLinkSelection.EditorInputMode.ItemClicked -= EditorInputMode_ItemClicked;
                MyGraphLinkSelection.Dispose();
                foreach (KeyValuePair<IElement, ElementRowTag> keyValuePair in linkRowTag)
                {
                    keyValuePair.Value.Dispose();
                }
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "OnDispose {0}: {1}", this.GetType().Name, ex.ToString());
            }
        }

        public override string DisplayName
        {
            get { return GuiTranslation.Translate("TitleWizardCutLinkInsertNodeSelectLink", ModuleType.Wizard); }
        }

        public override bool IsValid()
        {
            return this.DataHandler.CutLinkAddress != null;
        }

        public override bool IsPreviousPageValid()
        {
            return true;
        }

        public override bool IsSuccess()
        {
            return true;
        }

        /// <summary>
        /// Does nothing if this page's content is already flagged as loaded, so returning to the
        /// page keeps the rows and the current choice. LinkSelected clears that flag on later
        /// pages, not on this one.
        /// </summary>
        public override void LoadPage()
        {
            if (ItsGuiWizard.IsPageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name)))
            {
                return;
            }
            ClearPage();
            LinkSelectionElements.Clear();
            linkRowTag.Clear();
            // The step must be set before the WizardStep call, which asks the model for the links
            // the cut can be applied to; the new wizard data is kept only on success, otherwise
            // AvailableLinks comes from the previous data.
            DataHandler.WizardStep = CutLinkInsertNodeWizardStep.RetrieveAvailableLinks;
            MethodResult methodResult;
            WCFWizardData pWizardData = Statics.ItsIModel.WizardStep(DataHandler.WizardData, out methodResult);
            if (methodResult.Success)
            {
                ItsGuiWizard.WizardData = pWizardData;
            }
            // methodResult, already assigned by WizardStep, is passed by ref and may be
            // overwritten by this call.
            foreach (IElement element in Statics.ItsIModel.GetConfiguredLinks(ref methodResult))
            {
                ConfiguredLink link = element as ConfiguredLink;
                // External links get no row; the graph build skips them too, so every link it
                // draws has an entry in linkRowTag.
                if (link != null && !link.IsExternalElement)
                {
                    LinkRowTag row = new LinkRowTag(link, null) { ElementDisplayName = link.GetElementName() };
                    row.SelectCommand = this.SelectCommand;
                    // A row is ticked only when its address equals the stored cut link and can be
                    // ticked only when the model listed it as available; for example, a link
                    // absent from AvailableLinks is shown but disabled.
                    row.ElementSelected = link.ElementAddress.Equals(DataHandler.CutLinkAddress);
                    row.ElementSelectedEnable = DataHandler.AvailableLinks.Contains(link.ElementAddress);
                    LinkSelectionElements.Add(row);
                    linkRowTag.Add(link,row);                   
                }
            }

            // Raised by hand because the property has no change notification of its own.
            IsAnyLinkAvaiable = DataHandler.AvailableLinks.Any();
            OnPropertyChanged("IsAnyLinkAvaiable");
        }

        public override void PageLoaded()
        {
            System.Windows.Input.Mouse.OverrideCursor = null;
        }

        public override void NextPage()
        {
        }

        private void InitTables()
        {
            LinkSelectionElements = new ObservableCollection<LinkRowTag>();
        }

        /// <summary>
        /// Also removes the graph model, which is rebuilt in LinkSelectionGraph_InitGraphModelDone.
        /// </summary>
        protected virtual void ClearPage()
        {
            LinkSelectionElements.Clear();
            linkRowTag.Clear();
            linkRowFollowMe = null;
            MyGraphLinkSelection.RemoveGraphModel();
        }

        /// <summary>
        /// Runs each time the graph model is initialised. The input configuration and the editor
        /// input mode are applied every time, before the loaded check, so clicks work even when the
        /// drawing is reused.
        /// </summary>
        private void LinkSelectionGraph_InitGraphModelDone(object sender, EventArgs e)
        {
            try
            {
                EditModeCommandExecute();
                MyGraphLinkSelection.ItsGraphControl.InputModes.Add(MyGraphLinkSelection.EditorInputMode);
                if (ItsGuiWizard.IsPageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name)))
                {
                    return;
                }
                // Icons, highlights and the old model are cleared so the graph is redrawn from
                // scratch rather than layered on the previous one.
                MyGraphLinkSelection.GraphRemoveAllIcons();
                MyGraphLinkSelection.ItsGraphControl.HighlightPaintManager.ClearHighlights();
                MyGraphLinkSelection.RemoveGraphModel();
                MethodResult methodResult;
                // Nodes are added before links because AddLinkInGraph only draws a link when both
                // endpoint nodes are already in the graph.
                foreach (IElement element in Statics.ItsIModel.GetConfiguredNodes())
                {
                    AddNodeInGraph(element);
                }

                methodResult = MethodResult.OK;
                foreach (IElement element in Statics.ItsIModel.GetConfiguredLinks(ref methodResult))
                {
                    ConfiguredLink link = element as ConfiguredLink;
                    if (link != null && !link.IsExternalElement)
                    {
                        // Whether the edge can be picked is read from the row built in LoadPage,
                        // so table and graph agree on which links are enabled.
                        AddLinkInGraph(element, element.ElementAddress.Equals(DataHandler.CutLinkAddress), linkRowTag[element].ElementSelectedEnable);
                    }
                }
                
                MyGraphLinkSelection.DrawDefaultView(true);
                // Marking the page as loaded here makes later LoadPage calls and graph
                // initialisations keep the existing content.
                ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name), true);
            }
            catch (Exception ex)
            {
                DXMessageBox.Show("InitGraphModel: " + ex.Message);
                Logging.LogException(ex, KnownTracer.GUI);
            }
        }

        /// <summary>
        /// Only clicks on edges whose tag is a ModelItemTag carrying an element are turned into a
        /// selection; nodes and untagged edges are ignored.
        /// </summary>
        private void EditorInputMode_ItemClicked(object sender, ItemInputEventArgs<IModelItem> e)
        {
            try
            {
                IEdge edge = e.Item as IEdge;
                if (edge == null)
                {
                    return;
                }

                ModelItemTag moddelItemTag = edge.Tag as ModelItemTag;
                if (moddelItemTag == null || moddelItemTag.ItsElement == null)
                {
                    return;
                }

                LinkSelected(moddelItemTag.ItsElement);                
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "CutLinkInsertNodeWizard.WizardSelectPortViewModel.Selection_ItemSelected: {0}", ex.ToString());
            }
        }

        private ICommand selectCommand;
        public ICommand SelectCommand
        {
            get
            {
                return selectCommand ?? (selectCommand = new RelayCommand<object>(SelectCommandExecute));
            }
        }

        /// <summary>
        /// The command parameter is the clicked row; anything that is not an ElementRowTag with an
        /// element is ignored.
        /// </summary>
        private void SelectCommandExecute(object param)
        {
            ElementRowTag elementRowTag = param as ElementRowTag;
            if (elementRowTag == null || elementRowTag.ItsElement == null)
            {
                return;
            }
            LinkSelected(elementRowTag.ItsElement);
        }

        private ICommand editModeCommand;
        public ICommand EditModeCommand
        {
            get { return editModeCommand ?? (editModeCommand = new RelayCommand<object>(param => EditModeCommandExecute())); }
        }

        /// <summary>
        /// Sets the graph to a click-only mode: nothing can be moved, marquee-selected or selected,
        /// panning stays on, and only edges raise clicks. With selection painting off, the chosen
        /// link is shown only through its edge status set in AddLinkInGraph and LinkSelected.
        /// </summary>
        private void EditModeCommandExecute()
        {
            MyGraphLinkSelection.EditIsChecked = true;
            MyGraphLinkSelection.ViewerInputMode.MarqueeSelectionInputMode.Enabled = false;
            MyGraphLinkSelection.ViewerInputMode.MarqueeSelectableItems = GraphItemTypes.None;
            MyGraphLinkSelection.ViewerInputMode.MoveViewportInputMode.Enabled = true;
            MyGraphLinkSelection.EditorInputMode.MovableItems = GraphItemTypes.None;
            MyGraphLinkSelection.EditorInputMode.ClickableItems = GraphItemTypes.Edge;
            MyGraphLinkSelection.EditorInputMode.SelectableItems = GraphItemTypes.None;
            MyGraphLinkSelection.ItsGraphControl.SelectionPaintManager.Enabled = false;
        }

        /// <summary>
        /// Installs the follow-me highlight for nodes and a follow-me brush for edges, which
        /// LinkFollowMe relies on, and subscribes to edge clicks.
        /// </summary>
        private void ConfigureInteraction()
        {            
            MyGraphLinkSelection.EditModeCommand = EditModeCommand;
            ItsLinkSelectionGraphVM.GetDecorator().NodeDecorator.HighlightDecorator.SetImplementation(new NodeHighlightFollowMeInstaller());
            ItsLinkSelectionGraphVM.GetDecorator().EdgeDecorator.HighlightDecorator.AddChainLink(new MyEdgeLookupChainLink(MyBrushes.FollowMeBrush()));
            MyGraphLinkSelection.EditorInputMode.ItemClicked += EditorInputMode_ItemClicked;
        }

        private void AddNodeInGraph(IElement node)
        {
            MyGraphLinkSelection.GraphAddElement(node);
        }

        /// <summary>
        /// Draws one link and sets how its edge looks and whether it reacts to clicks. Anything
        /// that is not a ConfiguredLink with a LinkAddress is skipped.
        /// </summary>
        private void AddLinkInGraph(IElement link, bool edgeSelected, bool canSelectEdge)
        {
            if (!(link is ConfiguredLink))
            {
                return;
            }
            if (!(link.ElementAddress is LinkAddress))
            {
                return;
            }
            // Both endpoint ports are resolved from the link address; the ports are attached to
            // their nodes and the link is drawn only when both ports exist and both their nodes
            // are already in the graph.
            Port dataNode1 = Statics.ItsIModel.ModelGetConfiguredElement<Port>(((LinkAddress)link.ElementAddress).FirstEndPoint);
            Port dataNode2 = Statics.ItsIModel.ModelGetConfiguredElement<Port>(((LinkAddress)link.ElementAddress).SecondEndPoint);

            if (dataNode1 != null && (MyGraphBase.ElementInGraph(dataNode1.GetNode())) && dataNode2 != null && (MyGraphBase.ElementInGraph(dataNode2.GetNode())))
            {
                MyGraphBase.GraphAddElements(dataNode1.GetNode(), new List<IElement>() { dataNode1 });
                MyGraphBase.GraphAddElements(dataNode2.GetNode(), new List<IElement>() { dataNode2 });
                MyGraphBase.GraphAddElement(link);
            }

            IModelItem edgeModelItem = null;
            // The status is applied to whatever edge the graph holds for this link, including one
            // drawn earlier, and is skipped if no edge exists.
            if (MyGraphLinkSelection.GetElementFromGraph(link, ref edgeModelItem))
            {
                NetworkLinkTag edgeTag = edgeModelItem.Tag as NetworkLinkTag;
                if (edgeTag != null)
                {
                    // External links are never selectable and use the plain link status.
                    if (((ConfiguredLink)link).IsExternalElement)
                    {
                        edgeTag.CanSelectEdge = false;
                        edgeTag.EdgeStatus = NetworkLinkTag.EnumEdgeStatus.eLink;
                    }
                    else
                    {
                        // Status follows from the two flags: selectable and not chosen gives
                        // eSelectableLink, while chosen or not selectable gives eLink. For
                        // example, canSelectEdge true and edgeSelected false gives
                        // eSelectableLink.
                        edgeTag.CanSelectEdge = canSelectEdge;
                        edgeTag.EdgeStatus =
                            canSelectEdge
                                ? (edgeSelected
                                    ? NetworkLinkTag.EnumEdgeStatus.eLink
                                    : NetworkLinkTag.EnumEdgeStatus.eSelectableLink)
                                : NetworkLinkTag.EnumEdgeStatus.eLink;
                    }
                }
            }
        }

        /// <summary>
        /// Changes the single chosen cut link. With nDeselectSelect null, clicking the current link
        /// clears it and clicking another selects it. True always selects, and false only clears,
        /// and only when element is the current link. Elements whose row is disabled are ignored.
        /// </summary>
        private void LinkSelected(IElement element, bool? nDeselectSelect = null)
        {
            if (!linkRowTag[element].ElementSelectedEnable)
            {
                return;
            }
            // Every enabled row is unticked and its edge reset to selectable first, so at most one
            // link ends up chosen.
            foreach (KeyValuePair<IElement, ElementRowTag> keyValuePair in linkRowTag)
            {
                if (keyValuePair.Value.ElementSelectedEnable)
                {
                    keyValuePair.Value.ElementSelected = false;
                    keyValuePair.Key.SetEdgeStatus(MyGraphLinkSelection, NetworkLinkTag.EnumEdgeStatus.eSelectableLink);
                }
            }

            if (element.ElementAddress.Equals(DataHandler.CutLinkAddress) && nDeselectSelect != true)
            {
                // Dropping the cut link also empties the port termination list, which belongs to
                // the previous choice.
                DataHandler.PortTerminationList.Clear();
                DataHandler.CutLinkAddress = null;
            }
            else
            {
                if (nDeselectSelect != false)
                {
                    if (linkRowTag.ContainsKey(element))
                    {
                        linkRowTag[element].ElementSelected = true;
                    }
                    element.SetEdgeStatus(MyGraphLinkSelection, NetworkLinkTag.EnumEdgeStatus.eLink);
                    // A new cut link resets the port terminations, the LSP label node and the
                    // insert node, because those choices depend on the link that was picked
                    // before.
                    DataHandler.PortTerminationList.Clear();
                    DataHandler.CutLinkAddress = element.ElementAddress;
                    DataHandler.ModifyLspLabelNodeAddress = null;
                    DataHandler.InsertNodeAddress = null;
                }
            }
                
            // Edge statuses are changed on tags, so the views are redrawn explicitly to show them.
            MyGraphLinkSelection.ItsGraphVM.InvalidateDisplays();

            // The following pages are flagged as not loaded so they reload from the new choice the
            // next time they are shown.
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(typeof(WizardSelectNodeViewModel).Name), false);
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(typeof(WizardSelectPortViewModel).Name), false);
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(typeof(WizardSelectModifyLspNodeViewModel).Name), false);
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(typeof(WizardSelectLspLabelViewModel).Name), false);
        }

        /// <summary>
        /// Passes the previously highlighted element so ElementFollowMe can move the highlight, and
        /// keeps the element it returns for the next call.
        /// </summary>
        private void LinkFollowMe(IElement element)
        {
            if (element == null)
            {
                return;
            }
            linkFollowMe = element.ElementFollowMe(linkFollowMe, linkRowTag, MyGraphBase, false, true);
        }
    }
}
