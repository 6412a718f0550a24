/*
 * Drives a wizard page that draws an L3 card beside the CSM card of the same node in a yFiles
 * graph, with a link and a bandwidth label for each matching back-end port pair. The owning
 * WizardL3BackEndPortSelectionViewModel pushes content in through UpdateNodeCardCombination and
 * SelectDeselectPort, and receives port and label clicks back through ClickInputMode_Clicked.
 * LoadPage empties the graph and resets input modes; the graph's InitGraphModelDone event applies
 * the same setup and then raises InitbackEndPortSelectionControlDone. The page never blocks
 * navigation, as all three validity checks return true.
 */
using DevExpress.XtraEditors;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using GalaSoft.MvvmLight.Command;
using yWorks.Canvas;
using yWorks.Canvas.Geometry.Structs;
using yWorks.Canvas.Input;
using yWorks.Canvas.Model;
using yWorks.yFiles.UI;
using yWorks.yFiles.UI.LabelModels;
using yWorks.yFiles.UI.Model;

namespace BELROBEX.Gui.WizardService
{
    public class L3BePortSelectionControlVM : WizardBasePageViewModel, IL3BackendPortSelection
    {
        #region Fields

        /// <summary>
        /// Receives every port and label click made in edit mode.
        /// </summary>
        private WizardL3BackEndPortSelectionViewModel baseVm;
        /// <summary>
        /// One label model and one style instance, created in InitStyles, are shared by all
        /// bandwidth labels.
        /// </summary>
        private RotatedSliderEdgeLabelModel edgeLabelModel;
        private MyBandwdithOverviewLabelStyle edgeBwLabelStyle;
        private ICommand editModeCommand;

        #endregion Fields

        #region Properties
        public GraphTwoStylesVM MyGraphBase => MyGraphPortSelection;
        public override string DisplayName { get; } 

        #endregion

        private string nodeCardCombination = string.Empty;

        /// <summary>
        /// Maps each link element to its bandwidth label; FillGraph clears it together with the
        /// graph, and it stops a second label being added to the same link.
        /// </summary>
        private Dictionary<IElement, ILabel> linkBwLabels = new Dictionary<IElement, ILabel>();

        public string NodeCardCombination
        {
            get { return nodeCardCombination; }
            set
            {
                nodeCardCombination = value;
                OnPropertyChanged("NodeCardCombination");
            }
        }

        private double greenValue = 30;
        private double orangeValue = 60;
        private double redValue = 80;

        /// <summary>
        /// Created once in the constructor; the decorators, commands and click handler below all
        /// hang off this instance.
        /// </summary>
        public GraphTwoStylesVM MyGraphPortSelection { get; private set; }

        public IGraph ItsPortSelectionGraphVM => MyGraphPortSelection.ItsGraphVM;

        /// <summary>
        /// Raised at the end of PortSelectionGraph_InitGraphModelDone, after input modes are in
        /// place, and only if no exception occurred before it.
        /// </summary>
        public event EventHandler InitbackEndPortSelectionControlDone;

        /// <summary>
        /// Order matters: the graph must exist before ConfigureInteraction touches its decorators
        /// and EditorInputMode.
        /// </summary>
        public L3BePortSelectionControlVM(GuiWizard gWiz, WizardL3BackEndPortSelectionViewModel baseVm) : base(gWiz)
        {
            MyGraphPortSelection = new GraphTwoStylesVM(DllInfo.EnumInfoFor.eL3Layout);
            MyGraphPortSelection.InitGraphModelDone += PortSelectionGraph_InitGraphModelDone;
            this.baseVm = baseVm;
            InitStyles();
            ConfigureInteraction();
        }

        /// <summary>
        /// The graph is disposed first and its handlers are detached afterwards; any exception is
        /// logged as a warning and not rethrown.
        /// </summary>
        protected override void OnDispose()
        {
            try
            {
                MyGraphPortSelection.Dispose();
                MyGraphPortSelection.InitGraphModelDone -= PortSelectionGraph_InitGraphModelDone;
                MyGraphPortSelection.EditorInputMode.ClickInputMode.Clicked -= ClickInputMode_Clicked;
            }
            catch (Exception exception)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Warning, "OnDispose {0}: {1}", GetType().Name, exception.ToString());
            }
        }



        private void InitStyles()
        {
            edgeBwLabelStyle = new MyBandwdithOverviewLabelStyle();
            edgeLabelModel = new RotatedSliderEdgeLabelModel(0, 0, false, true);
        }

        private void ConfigureInteraction()
        {
            MyGraphPortSelection.EditModeCommand = EditModeCommand;
            // For ports whose tag is a TwoStylesPortTag with CropEdgeOnPort set, the
            // edge-intersection implementation is hidden from lookup; other ports keep the
            // default.
            ItsPortSelectionGraphVM.GetDecorator().PortDecorator.EdgeIntersectionDecorator.HideImplementation(port =>
                    port.Tag is TwoStylesPortTag && ((TwoStylesPortTag)port.Tag).CropEdgeOnPort
            );
            ItsPortSelectionGraphVM.GetDecorator().NodeDecorator.HighlightDecorator.SetImplementation(
                new NodeHighlightFollowMeInstaller());
            // Subscribed here and removed again in OnDispose.
            MyGraphPortSelection.EditorInputMode.ClickInputMode.Clicked += ClickInputMode_Clicked;
        }

        /// <summary>
        /// Called by LoadPage on an emptied graph. It applies edit-mode settings, adds
        /// EditorInputMode only once, and brings edges to the front with
        /// DrawEdgesBehindGroupedNodes false, whereas the init-done handler sets that flag to true.
        /// </summary>
        private void InitGraph()
        {
            try
            {
                MethodResult mResult = MethodResult.OK;
                //mouse input command
                EditModeCommandExecute();

                //add input mode
                if (!MyGraphPortSelection.ItsGraphControl.InputModes.Contains(MyGraphPortSelection.EditorInputMode))
                    MyGraphPortSelection.ItsGraphControl.InputModes.Add(MyGraphPortSelection.EditorInputMode);



                MyGraphPortSelection.ItsGraphControl.GraphModelManager.EdgeGroup.ToFront();
                MyGraphPortSelection.ItsGraphControl.GraphModelManager.DrawEdgesBehindGroupedNodes = false;
                //refresh graph
                MyGraphPortSelection.ItsGraphControl.InvalidateVisual();
            }
            catch (Exception e)
            {
                DevExpress.Xpf.Core.DXMessageBox.Show("InitGraphModel: " + e.Message);
                Logging.LogException(e, KnownTracer.GUI);
            }
        }

        /// <summary>
        /// Rebuilds the graph from scratch: the L3 card at the origin with port actions, the CSM
        /// card found among its siblings with temporary partner ports, and a link from each L3
        /// back-end port to its partner. Errors are shown in a message box and logged rather than
        /// thrown.
        /// </summary>
        private void FillGraph(IElement l3Card, List<IElement> fePorts, List<IElement> bePorts, Dictionary<Address, Tuple<double, int>> backEndPortsUsedBandwidthPercentageAndVailableBandwidth)
        {
            try
            {
                MyGraphPortSelection.RemoveGraphModel();
                linkBwLabels.Clear();

                var mResult = MethodResult.OK;
                // The children of the L3 card's parent are its siblings on the node; the CSM is
                // searched among them.
                List<IElement> backEndPortChilds = l3Card.Parent.GetListChildren(ref mResult);
                ConfiguredCard csmCard = null;

                if (!mResult.Success)
                {
                    Logging.Write(KnownTracer.GUI, TracingLevel.Warning, "InitGraph: CSM not found: {0}", mResult.Errors);
                    return;
                }

                var l3CardNode = l3Card.Parent as ConfiguredNode;


                // The first card whose address is a CSM address wins; later ones are ignored.
                foreach (var child in backEndPortChilds)
                {
                    if (child is ConfiguredCard && child.ElementAddress.IsCsmAddress)
                    {
                        csmCard = child as ConfiguredCard;
                        break;
                    }
                }
                
                // The pattern test is also false for null, so this returns when no CSM card was
                // found as well as when the card is not an ICSM.
                if (csmCard is ICSM == false)
                {
                    Logging.Write(KnownTracer.GUI, TracingLevel.Warning, "InitGraph: CSM not found");
                    return;
                }

                AddCardInGraph(l3Card, fePorts, bePorts, new PointD(), true);

                // Temporary partner ports are created on the CSM for the given back-end ports and
                // paired with them below by database id.
                List<IElement> backEndPortsPartnerCardBackEndPorts = ((ICSM)csmCard).CreateTempBePorts(bePorts, ref mResult);
                var backEndPortsPartnerCardOffset = new PointD(400, 0);
                // The CSM is placed 400 units to the right of the L3 card, or 400 units below it
                // on a high-capacity node, so (400,0) becomes (0,400).
                if (l3CardNode != null && l3CardNode.SlotContainer.IsHighCapacityNode)
                {
                    backEndPortsPartnerCardOffset.X = 0;
                    backEndPortsPartnerCardOffset.Y = 400;
                }
                AddCardInGraph(csmCard, new List<IElement>(), backEndPortsPartnerCardBackEndPorts, backEndPortsPartnerCardOffset);

                List<IElement> links = new List<IElement>();
                // Each L3 back-end port is paired with the partner port that has the same database
                // id; a port without a partner gets no link.
                foreach (IElement backendPort in bePorts)
                {
                    IElement backEndPortPartner = null;
                    foreach (var port in backEndPortsPartnerCardBackEndPorts)
                    {
                        if (port.ElementDatabaseId == backendPort.ElementDatabaseId)
                        {
                            backEndPortPartner = port;
                            break;
                        }
                    }
                    if (backEndPortPartner is not null)
                    {
                        // The link runs from the L3 back-end port as source to the CSM partner
                        // port, which is why the bandwidth lookup below uses SourcePort.
                        var link = new ConfiguredLink(new LinkAddress(backendPort.ElementAddress, backEndPortPartner.ElementAddress), "L3CARD1GLink", "Link");
                        links.Add(link);
                    }
                }

                foreach (IElement link in links)
                {
                    MyGraphPortSelection.GraphAddElement(link);

                    // A label is attached only once per link, and only when the graph returns an
                    // edge whose tag is a BanwidthOverviewLinkTag.
                    if (!linkBwLabels.ContainsKey(link))
                    {
                        IModelItem graphElement = null;
                        if (MyGraphPortSelection.GetElementFromGraph(link, ref graphElement))
                        {
                            var m = graphElement.Tag as BanwidthOverviewLinkTag;
                            var edge = graphElement as IEdge;

                            if (edge is not null && m is not null)
                            {
                                m.ClickEnabled = true;
                                Port sourcePort = (link as ConfiguredLink).SourcePort;

                                // Only source ports present in the bandwidth dictionary get a
                                // label; Item1 of the tuple is fed to the link tag before the
                                // label is created with that tag.
                                if (sourcePort is not null && backEndPortsUsedBandwidthPercentageAndVailableBandwidth.ContainsKey(sourcePort.ElementAddress))
                                {
                                    m.SetBandwidth(backEndPortsUsedBandwidthPercentageAndVailableBandwidth[sourcePort.ElementAddress].Item1);
                                    // The label sits on the first segment counted from the source,
                                    // halfway along it, with empty text.
                                    ILabel linkBwLabel = MyGraphPortSelection.ItsGraphVM.AddLabel(edge, edgeLabelModel.CreateParameterFromSource(0, 0.5), edgeBwLabelStyle,
                                        string.Empty, m);
                                    linkBwLabels.Add(link, linkBwLabel);
                                }
                            }
                        }
                    }
                }

                MyGraphPortSelection.InvalidateDisplays();
                // Fit runs after the invalidate so the view frames both cards and all links.
                MyGraphPortSelection.FitCommand.Execute(null);
            }
            catch (Exception e)
            {
                DevExpress.Xpf.Core.DXMessageBox.Show("InitGraphModel: " + e.Message);
                Logging.LogException(e, KnownTracer.GUI);
            }
        }

        /// <summary>
        /// Adds a card with its front-end and back-end ports, positions it at the offset and makes
        /// it enabled and selectable. A card already in the graph is left as it is.
        /// </summary>
        private void AddCardInGraph(IElement card, List<IElement> fePorts, List<IElement> bePorts, PointD offset = default, bool allowPortActions = false)
        {
            if (MyGraphPortSelection.ElementInGraph(card))
                return;

            MyGraphPortSelection.AddDetailL3CardInGraph(card, fePorts, bePorts, allowPortActions);

            IModelItem cardModel = null;
            // Without a model item there is nothing to position, so the method stops here.
            if (!MyGraphPortSelection.GetElementFromGraph(card, ref cardModel))
                return;

            var cardTag = cardModel.Tag as TwoStylesTag;

            MyGraphPortSelection.ShowCard(cardTag, offset);

            if (cardTag != null)
            {
                cardTag.NodeEnabledStatus = true;
                cardTag.CanSelectThisNode = true;
            }

            if (cardModel is not INode cardModelNode)
                return;

            foreach (IPort port in cardModelNode.Ports)
            {
                if (port.Tag is TwoStylesPortTag portTag)
                {
                    Port elementPort = portTag?.ItsElement as Port;
                }
            }
        }

        #region Commands

        /// <summary>
        /// Created once on first access; the command parameter is ignored.
        /// </summary>
        public ICommand EditModeCommand
        {
            get
            {
                if (editModeCommand == null)
                {
                    editModeCommand = new RelayCommand<object>(param => EditModeCommandExecute());
                }
                return editModeCommand;
            }
        }

        /// <summary>
        /// Turns the graph into a click-only view: no marquee, movement, selection or keyboard
        /// input, viewport panning allowed, and only nodes and ports clickable so
        /// ClickInputMode_Clicked still fires.
        /// </summary>
        private void EditModeCommandExecute()
        {
            MyGraphPortSelection.EditIsChecked = true;
            // disable drag selection input mode
            MyGraphPortSelection.ViewerInputMode.MarqueeSelectionInputMode.Enabled = false;
            MyGraphPortSelection.ViewerInputMode.MarqueeSelectableItems = GraphItemTypes.None;
            // move viewport
            MyGraphPortSelection.ViewerInputMode.MoveViewportInputMode.Enabled = true;
            // disable beginning of edge creation
            MyGraphPortSelection.EditorInputMode.MovableItems = GraphItemTypes.None;
            MyGraphPortSelection.EditorInputMode.ClickableItems = GraphItemTypes.Node | GraphItemTypes.Port; //needed to execute click event
            MyGraphPortSelection.EditorInputMode.SelectableItems = GraphItemTypes.None;
            //Tool tips (selection paint show link name and thin kbyte)
            MyGraphPortSelection.ItsGraphControl.SelectionPaintManager.Enabled = false;
            MyGraphPortSelection.EditorInputMode.KeyboardInputMode.Enabled = false;
        }

        #endregion

        #region Event Handler

        /// <summary>
        /// Repeats the input setup from InitGraph once the graph model is ready, but draws edges
        /// behind grouped nodes, then signals listeners that the control is initialised.
        /// </summary>
        private void PortSelectionGraph_InitGraphModelDone(object sender, EventArgs e)
        {
            try
            {
                EditModeCommandExecute();

                //add input mode
                if (!MyGraphPortSelection.ItsGraphControl.InputModes.Contains(MyGraphPortSelection.EditorInputMode))
                    MyGraphPortSelection.ItsGraphControl.InputModes.Add(MyGraphPortSelection.EditorInputMode);



                MyGraphPortSelection.ItsGraphControl.GraphModelManager.EdgeGroup.ToFront();
                MyGraphPortSelection.ItsGraphControl.GraphModelManager.DrawEdgesBehindGroupedNodes = true;
                //refresh graph
                MyGraphPortSelection.ItsGraphControl.InvalidateVisual();

                OnInitbackEndPortSelectionControlDone();
            }
            catch (Exception ex)
            {
                DevExpress.Xpf.Core.DXMessageBox.Show("InitGraphModel: " + ex.Message);
                Logging.LogException(ex, KnownTracer.GUI);
            }
        }

        private void OnInitbackEndPortSelectionControlDone()
        {
            InitbackEndPortSelectionControlDone?.Invoke(this, EventArgs.Empty);
        }

        #endregion

        /// <summary>
        /// Clicks are ignored outside edit mode. Node, port and label are each looked up at the
        /// click location, so one click can report both a port and a label. A port is passed on
        /// together with whatever node was found, which may be null. Exceptions are logged as
        /// errors and swallowed.
        /// </summary>
        private void ClickInputMode_Clicked(object sender, ClickEventArgs e)
        {
            try
            {
                // only select ports in edit mode
                if (!MyGraphPortSelection.EditIsChecked)
                    return;

                var node = MyGraphPortSelection.EditorInputMode.FindItem(e.Location, GraphItemTypes.Node) as INode;
                var port = MyGraphPortSelection.EditorInputMode.FindItem(e.Location, GraphItemTypes.Port) as IPort;
                var label = MyGraphPortSelection.EditorInputMode.FindItem(e.Location, GraphItemTypes.NodeLabel | GraphItemTypes.EdgeLabel) as ILabel;

                if (port != null)
                {
                    baseVm.PortSelection(node, port);
                }

                if (label != null)
                {
                    baseVm.LabelSelection(label);
                }

            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "ClickException {0})", ex.ToString());
            }
        }

        #region IWizardBasePageViewModel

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
            return true;
        }

        /// <summary>
        /// Only clears and sets up the graph; the cards and links arrive later through
        /// UpdateNodeCardCombination.
        /// </summary>
        public override void LoadPage()
        {
            MyGraphPortSelection.RemoveGraphModel();
            InitGraph();
        }

        public override void NextPage()
        {
        }

        public override void PageLoaded()
        {

        }

        #endregion

        #region IL3BackendPortSelection

        public void UpdateNodeCardCombination(IElement l3Card, List<IElement> fechilds, List<IElement> bechilds, Dictionary<Address, Tuple<double, int>> backEndPortsBandwidths)
        {
            FillGraph(l3Card, fechilds, bechilds, backEndPortsBandwidths);
        }

        /// <summary>
        /// Elements not found in the graph, or whose tag is not a TwoStylesPortTag, are ignored;
        /// otherwise the selection flag is set and the graph redrawn.
        /// </summary>
        public void SelectDeselectPort(IElement element, bool select)
        {
            IModelItem port = null;
            if (MyGraphBase.GetElementFromGraph(element, ref port))
            {
                if (port.Tag is TwoStylesPortTag portTag)
                {
                    portTag.PortIsSelected = select;
                    MyGraphPortSelection.ItsGraphVM.InvalidateDisplays();
                }
            }
        }

        /// <summary>
        /// Returns the same instance as MyGraphBase and MyGraphPortSelection.
        /// </summary>
        public GraphTwoStylesVM GetMyGraphBase()
        {
            return MyGraphPortSelection;
        }

        #endregion

    }
}
