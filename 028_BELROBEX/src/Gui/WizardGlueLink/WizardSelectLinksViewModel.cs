/*
 * Lets the user pick exactly two configured links, either by clicking an edge in the graph or
 * through a table row's command. The constructor builds the graph view model, sets up edit mode
 * and the highlight decorators, and subscribes to edge clicks. LoadPage asks the model for all
 * available links and builds one LinkRowTag for each non-external configured link. Each row is
 * kept both in LinkSelectionElements and in the linkRowTag dictionary, keyed by element. When the
 * graph raises InitGraphModelDone, nodes and links are drawn and the page is marked loaded. Each
 * pick toggles an address in the handler's GlueLinkList, and UpdateLinkStates then recomputes
 * which of the remaining links can still be chosen.
 */
using System;
using System.Linq;
using System.Windows.Input;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight.Command;
using yWorks.Support;
using yWorks.Canvas.Model;
using yWorks.yFiles.UI.Model;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.EvveLia;
using BELROBEX.EvveLia.ViewModel.HelperClasses;
using DevExpress.Xpf.Core;
using BELROBEX.GlueLinkWizard.NetworkConfigurator.Wizard;
using static BELROBEX.EvveLia.NetworkLinkTag;
namespace BELROBEX.Gui.WizardGlueLink
{
    public class WizardSelectLinksViewModel : WizardBasePageViewModel
    {
        private GlueLinkWizardDataHandler dataHandler;

        /// <summary>
        /// Graph clicks and row commands both reach the same row through this map. LinkSelected
        /// indexes it directly, so every clickable edge's element must have an entry here.
        /// </summary>
        private readonly Dictionary<IElement, ElementRowTag> linkRowTag = new Dictionary<IElement, ElementRowTag>();

        /// <summary>
        /// Refers to the same graph instance as MyGraphLinkSelection; AddLinkInGraph and
        /// LinkFollowMe use this name.
        /// </summary>
        public IMyGraphBase MyGraphBase
        {
            get { return MyGraphLinkSelection; }
        }

        public IMyGraphBase MyGraphLinkSelection { get; private set; }

        public IGraph ItsLinkSelectionGraphVM
        {
            get { return MyGraphLinkSelection.ItsGraphVM; }
        }

        public ObservableCollection<LinkRowTag> LinkSelectionElements { get; private set; }

        IElement linkFollowMe;
        ElementRowTag linkRowFollowMe;

        /// <summary>
        /// A non-null row starts follow-me highlighting on its element; setting null only stores
        /// the value.
        /// </summary>
        public ElementRowTag LinkRowFollowMe
        {
            get { return linkRowFollowMe; }
            set
            {
                linkRowFollowMe = value;
                if (null != linkRowFollowMe)
                {
                    LinkFollowMe(linkRowFollowMe.ItsElement);
                }
            }
        }

        /// <summary>
        /// The setter is private and raises no notification, so InitGraphModelDone calls
        /// OnPropertyChanged by hand after assigning it.
        /// </summary>
        public bool IsAnyLinkAvaiable { get; private set; }

        /// <summary>
        /// A snapshot taken in LoadPage; UpdateLinkStates falls back to it when no link is
        /// selected.
        /// </summary>
        List<LinkAddress> allAvailableLinks;

        private GlueLinkWizardDataHandler DataHandler
        {
            get
            {
                if (dataHandler == null || dataHandler.WizardData != ItsGuiWizard.WizardData)
                {
                    dataHandler = new GlueLinkWizardDataHandler(ItsGuiWizard.WizardData);
                }

                return dataHandler;
            }
        }

        public WizardSelectLinksViewModel(GuiWizard gWiz)
            : base(gWiz)
        {
            // ConfigureInteraction must run after the graph is created, because it reads the
            // graph's view model and EditorInputMode. InitTables creates the row collection that
            // LoadPage later clears.
            MyGraphLinkSelection = new GraphDefaultLayerVM(false);
            MyGraphLinkSelection.InitGraphModelDone += LinkSelectionGraph_InitGraphModelDone;
            ConfigureInteraction();
            InitTables();
        }

        /// <summary>
        /// Both event handlers are removed before the graph is disposed. An exception is logged,
        /// not rethrown, and the rest of the try block is skipped; for example, if the graph's
        /// Dispose throws, the rows are not disposed.
        /// </summary>
        protected override void OnDispose()
        {
            try
            {
                MyGraphLinkSelection.InitGraphModelDone -= LinkSelectionGraph_InitGraphModelDone;

                MyGraphLinkSelection.EditorInputMode.ItemClicked -= EditorInputMode_ItemClicked;

                MyGraphLinkSelection.Dispose();

                foreach (var kvp in linkRowTag)
                {
                    kvp.Value.Dispose();
                }
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "OnDispose {0}: {1}", GetType().Name, ex.ToString());
            }
        }


        public override string DisplayName
        {
            get { return GuiTranslation.Translate("TitleWizardGlueLinkSelectLink", ModuleType.Wizard); }
        }

        public override bool IsValid()
        {
            // Next is allowed only when exactly two link addresses are chosen.
            return DataHandler.GlueLinkList.Count == 2;
        }

        public override bool IsPreviousPageValid()
        {
            return true;
        }

        public override bool IsSuccess()
        {
            return true;
        }

        public override void LoadPage()
        {
            // Revisiting the page after it has been marked loaded keeps the existing rows and
            // selections.
            if (ItsGuiWizard.IsPageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name)))
            {
                return;
            }

            ClearPage();

            LinkSelectionElements.Clear();
            linkRowTag.Clear();

            // The step result replaces the wizard data only on success. AvailableLinks is then
            // read through DataHandler, which rebuilds itself if the wizard data object changed.
            DataHandler.WizardStep = GlueLinkWizardStep.RetrieveAllAvailableLinks;

            MethodResult result;

            WCFWizardData resultWizardData = Statics.ItsIModel.WizardStep(DataHandler.WizardData, out result);

            if (result.Success)
            {
                ItsGuiWizard.WizardData = resultWizardData;
            }

            allAvailableLinks = DataHandler.AvailableLinks;

            // fill requested links node table 
            foreach (IElement element in Statics.ItsIModel.GetConfiguredLinks(ref result))
            {
                // Elements that are not ConfiguredLink, and external links, get no row and so no
                // dictionary entry.
                var link = element as ConfiguredLink;

                if (link == null || link.IsExternalElement)
                {
                    continue;
                }

                // Links missing from the available list still get a row, but it is disabled.
                // ElementSelected comes from GlueLinkList, so picks made before a reload are shown
                // again.
                bool elementSelectedEnable = allAvailableLinks.Contains(link.ElementAddress as LinkAddress);

                var linkRow = new LinkRowTag(link) {ElementDisplayName = link.GetElementName()};
                linkRow.SelectCommand = SelectCommand;
                linkRow.ElementSelected = DataHandler.GlueLinkList.Contains(link.ElementAddress as LinkAddress);
                linkRow.ElementSelectedEnable = elementSelectedEnable;                                

                LinkSelectionElements.Add(linkRow);

                // Dictionary.Add throws if the same element is returned twice.
                linkRowTag.Add(link, linkRow);
            }
        }

        public override void PageLoaded()
        {
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Unlike the other pages, this one sets no wait cursor when moving on.
        /// </summary>
        public override void NextPage()
        {
        }

        void InitTables()
        {
            LinkSelectionElements = new ObservableCollection<LinkRowTag>();
        }

        /// <summary>
        /// Resets the row-follow-me field only; linkFollowMe keeps its last element.
        /// </summary>
        protected virtual void ClearPage()
        {
            LinkSelectionElements.Clear();
            linkRowTag.Clear();

            linkRowFollowMe = null;

            MyGraphLinkSelection.RemoveGraphModel();
        }

        /// <summary>
        /// This handler runs when the graph model is ready. Edit mode and the input mode are
        /// attached on every call, while the redraw is skipped once the page has been marked
        /// loaded. The page is marked loaded only at the end of the method, so if an exception
        /// occurs earlier, the next initialization tries again.
        /// </summary>
        void LinkSelectionGraph_InitGraphModelDone(object sender, EventArgs e)
        {
            try
            {
                EditModeCommandExecute();

                MyGraphLinkSelection.ItsGraphControl.InputModes.Add(MyGraphLinkSelection.EditorInputMode);

                if (ItsGuiWizard.IsPageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name)))
                {
                    return;
                }

                MyGraphLinkSelection.GraphRemoveAllIcons();
                MyGraphLinkSelection.ItsGraphControl.HighlightPaintManager.ClearHighlights();
                MyGraphLinkSelection.RemoveGraphModel();

                /* fill network with configured nodes and links */
                MethodResult result;
                // Nodes must be added before links, because AddLinkInGraph adds a link only when
                // both of its end nodes are already in the graph.
                foreach (IElement node in Statics.ItsIModel.GetConfiguredNodes())
                {
                    AddNodeInGraph(node);
                }

                // The result is reset before it is passed by ref to GetConfiguredLinks.
                result = MethodResult.OK;
                foreach (IElement link in Statics.ItsIModel.GetConfiguredLinks(ref result))
                {
                    AddLinkInGraph(link);
                }

                IsAnyLinkAvaiable = DataHandler.AvailableLinks.Any();
                OnPropertyChanged("IsAnyLinkAvaiable");
                // Edge statuses are set before DrawDefaultView, so the first drawing already shows
                // which links are selected, selectable or disabled.
                UpdateLinkStates();
                /* draw all */
                MyGraphLinkSelection.DrawDefaultView(true);

                ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name), true);
            }
            catch (Exception ex)
            {
                DXMessageBox.Show("InitGraphModel: " + ex.Message);
                Logging.LogException(ex, KnownTracer.GUI);
            }
        }

        /// <summary>
        /// Only edges whose tag is a ModelItemTag with an element are handled; clicks on nodes or
        /// on untagged edges are ignored.
        /// </summary>
        void EditorInputMode_ItemClicked(object sender, ItemInputEventArgs<IModelItem> e)
        {
            try
            {
                var edge = e.Item as IEdge;
                if (edge == null)
                    return;

                var edgeTag = edge.Tag as ModelItemTag;
                if (null == edgeTag || null == edgeTag.ItsElement)
                    return;

                LinkSelected(edgeTag.ItsElement);
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "GlueLinkWizard.WizardSelectPortViewModel.Selection_ItemSelected: {0}", ex.ToString());
            }
        }

        ICommand selectCommand;
        public ICommand SelectCommand
        {
            // Created lazily once; every row shares this instance through its SelectCommand.
            get { return selectCommand ?? (selectCommand = new RelayCommand<object>(SelectCommandExecute)); }
        }

        /// <summary>
        /// The parameter is expected to be an ElementRowTag; anything else, or a row without an
        /// element, is ignored.
        /// </summary>
        void SelectCommandExecute(object param)
        {
            var row = param as ElementRowTag;
            if (null == row || null == row.ItsElement)
                return;

            LinkSelected(row.ItsElement);
        }

        ICommand editModeCommand;
        public ICommand EditModeCommand
        {
            get { return editModeCommand ?? (editModeCommand = new RelayCommand<object>(param => EditModeCommandExecute())); }
        }

        /// <summary>
        /// Only edges are clickable. Nothing can be moved or selected, marquee selection is off and
        /// panning stays on. Selection painting is disabled, so edge status and highlighting are
        /// the only visual cues.
        /// </summary>
        void EditModeCommandExecute()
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
        /// Installs follow-me highlighting for nodes and an edge highlight drawn with
        /// FollowMeBrush, then subscribes to clicks. OnDispose removes this subscription.
        /// </summary>
        void ConfigureInteraction()
        {
            MyGraphLinkSelection.EditModeCommand = EditModeCommand;
            
            ItsLinkSelectionGraphVM.GetDecorator().NodeDecorator.HighlightDecorator.SetImplementation(new NodeHighlightFollowMeInstaller());
            ItsLinkSelectionGraphVM.GetDecorator().EdgeDecorator.HighlightDecorator.AddChainLink(new MyEdgeLookupChainLink(MyBrushes.FollowMeBrush()));

            MyGraphLinkSelection.EditorInputMode.ItemClicked += EditorInputMode_ItemClicked;
        }

        void AddNodeInGraph(IElement node)
        {
            MyGraphLinkSelection.GraphAddElement(node);
        }

        /// <summary>
        /// A link is drawn only if both end-point ports exist and both of their nodes are already
        /// in the graph. Each port is added under its node before the link itself is added.
        /// </summary>
        void AddLinkInGraph(IElement link)
        {
            if (!(link is ConfiguredLink))
            {
                return;
            }

            var linkAddress = link.ElementAddress as LinkAddress;
            if (linkAddress == null)
            {
                return;
            }

            Port port1 = Statics.ItsIModel.ModelGetConfiguredElement<Port>(linkAddress.FirstEndPoint);
            Port port2 = Statics.ItsIModel.ModelGetConfiguredElement<Port>(linkAddress.SecondEndPoint);

            //Add ports,node and link
            if (port1 != null
                && MyGraphBase.ElementInGraph(port1.GetNode())
                && port2 != null
                && MyGraphBase.ElementInGraph(port2.GetNode()))
            {
                MyGraphBase.GraphAddElements(port1.GetNode(), new List<IElement>() { port1 });
                MyGraphBase.GraphAddElements(port2.GetNode(), new List<IElement>() { port2 });
                MyGraphBase.GraphAddElement(link);
            }
        }

        /// <summary>
        /// Toggles a link. For example, with an empty list, clicking link A adds A, sets its row as
        /// selected and draws it as eLink; clicking A again removes it and draws it as
        /// eSelectableLink. Either way the chosen modify node is cleared, and the modify-node page
        /// is marked not loaded so that it rebuilds for the new pair. A third link cannot be added,
        /// because once two are chosen UpdateLinkStates disables every unselected row.
        /// </summary>
        private void LinkSelected(IElement element)
        {
            // link not selectble
            if (!linkRowTag[element].ElementSelectedEnable)
            {
                return;
            }

            if (DataHandler.GlueLinkList.Contains(element.ElementAddress as LinkAddress))
            {
                linkRowTag[element].ElementSelected = false;

                element.SetEdgeStatus(MyGraphLinkSelection, EnumEdgeStatus.eSelectableLink);
                DataHandler.GlueLinkList.Remove(element.ElementAddress as LinkAddress);
                DataHandler.ModifyLspLabelNodeAddress = null;
            }
            else
            {
                linkRowTag[element].ElementSelected = true;

                element.SetEdgeStatus(MyGraphLinkSelection, EnumEdgeStatus.eLink);
                DataHandler.GlueLinkList.Add(element.ElementAddress as LinkAddress);
                // as the links are both changed reset modify node
                DataHandler.ModifyLspLabelNodeAddress = null;
            }

            UpdateLinkStates();

            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(typeof(WizardSelectModifyLspNodeViewModel).Name), false);
        }

        /// <summary>
        /// The conditions read the dataHandler field directly, so an earlier access to DataHandler
        /// must already have created it. With two links selected, only those two are allowed, so
        /// every other row is disabled. With one selected, the model is asked
        /// (RetrieveSecondAvailableLinks) for links that can pair with it. With none selected, the
        /// LoadPage snapshot applies.
        /// </summary>
        private void UpdateLinkStates()
        {
            List<LinkAddress> availableLinks;
            // if we already have selectd to links we can enable them back
            if (dataHandler.GlueLinkList.Count == 2)
            {
                availableLinks = DataHandler.GlueLinkList;
            }
            // if we have selected the first one then we have to retrieve the links which are selectable after it
            else if (dataHandler.GlueLinkList.Count == 1)
            {
                DataHandler.WizardStep = GlueLinkWizardStep.RetrieveSecondAvailableLinks;

                MethodResult result;

                WCFWizardData resultWizardData = Statics.ItsIModel.WizardStep(DataHandler.WizardData, out result);

                if (result.Success)
                {
                    ItsGuiWizard.WizardData = resultWizardData;
                }

                // ToList copies the list, so AddRange does not grow GlueLinkList itself.
                availableLinks = DataHandler.GlueLinkList.ToList();
                availableLinks.AddRange(DataHandler.AvailableLinks);
            }
            // if we have selected no link then we enable all
            else
            {
                availableLinks = allAvailableLinks;
            }

            foreach (var element in linkRowTag)
            {
                // Selected links are skipped, so they keep the eLink status set in LinkSelected.
                if (!DataHandler.GlueLinkList.Contains(element.Key.ElementAddress as LinkAddress))
                {
                    var selectable = availableLinks.Contains(element.Key.ElementAddress as LinkAddress);
                    element.Value.ElementSelectedEnable = selectable;
                    element.Key.SetEdgeStatus(MyGraphLinkSelection, selectable ? EnumEdgeStatus.eSelectableLink : EnumEdgeStatus.eDisabled);
                    element.Key.SetEdgeCanBeSelected(MyGraphLinkSelection, selectable);
                }
            }

            MyGraphLinkSelection.ItsGraphVM.InvalidateDisplays();
        }

        void LinkFollowMe(IElement element)
        {
            if (element == null)
                return;
            // ElementFollowMe receives the previous follow-me element and returns the new one,
            // which is stored for the next call.
            linkFollowMe = element.ElementFollowMe(linkFollowMe, linkRowTag, MyGraphBase, false, true);
        }
    }
}
