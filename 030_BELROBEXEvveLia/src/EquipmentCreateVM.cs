/*
 * Backs an equipment-creation screen where the user picks a node type, name and number, and then
 * fills that node's slots by dragging cards from a palette onto a reduced graph. CreateNode checks
 * the input and asks the model to create the node. The model's IViewModelUpdate callbacks
 * (ElementsAdded, ElementsDeleted) are marshalled to the UI thread and then draw the node, its
 * cards and its ports in the graph and in a flat tree table. ModifyNode loads an existing node the
 * same way, and a card drop calls the model's CreateCard. State shared across these paths is the
 * edited node (editableNode, editableNodeNumber), the element-to-row map, the per-type property
 * panels and the current selection. NewNode and CleanUpReferences reset that state between editing
 * sessions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using System.Threading;
using System.Xml.Serialization;
using System.Xaml;

using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;

using yWorks.Canvas.Model;
using yWorks.yFiles.UI.Model;
using yWorks.yFiles.UI.Drawing;
using yWorks.yFiles.UI.Input;
using yWorks.Canvas;
using yWorks.Canvas.Input;
using yWorks.Canvas.Geometry.Structs;
using yWorks.Support;

using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.Utils;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.TreeList;
using DevExpress.Xpf.LayoutControl;

using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.Common;
using BELROBEX.Common.Model;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// View model for creating and editing one node and its cards; it registers itself with the
    /// model as an IViewModelUpdate subscriber from its constructor.
    /// </summary>
    public class EquipmentCreateVM : BaseControl, IViewModelUpdate
    {
        #region private types
        /// <summary>
        /// Content descriptor for the node number field: a numeric up/down with step 1 and range 1
        /// to 8999. CreateNode builds a fresh instance only to read these bounds, so the range is
        /// defined here alone.
        /// </summary>
        public class GuiNodeNumber : GuiBaseContent
        {
            #region Constructor
            public GuiNodeNumber(string number)
            {
                VisibleInfoValue = number;
                GuiType = IPropertyImplementationGUI.EGuiType.NumericUpDown;
                StepValue = 1;
                MinIntValue = 1;
                MaxIntValue = 8999;
            }
            #endregion Constructor
        }
        /// <summary>
        /// The three delegates let the model callbacks be queued on the UI dispatcher with
        /// BeginInvoke; their signatures must match UpdateElement, AddElements and DeleteElements.
        /// </summary>
        private delegate void UpdateElementDelegate(IElement parent, IElement child);
        private delegate void AddElementsDelegate(IElement parent, IList<IElement> childs);
        private delegate void DeleteElementsDelegate(IElement parent, IList<IElement> childs);
        #endregion private types
        #region Private Fields
        /// <summary>
        /// Card DllInfos of the XTran family in the Ifc, Ctrl or Other palette groups, collected
        /// once by InitNodeList; InitPalette filters them again against the slot types of the
        /// edited node.
        /// </summary>
        private readonly List<DllInfo> allCardInfo = new List<DllInfo>();
        /// <summary>
        /// Int32.MinValue means no node is being edited. AddElement draws a reported node only when
        /// its id equals this value, which CreateNode sets before calling the model and ModifyNode
        /// sets from the loaded node.
        /// </summary>
        private int editableNodeNumber = System.Int32.MinValue;
        /// <summary>
        /// One table row per element; it guards AddElementToTable against duplicate rows and is how
        /// a row is found for highlighting or removal.
        /// </summary>
        private Dictionary<IElement, ElementRowTag> elementRowTag = new Dictionary<IElement, ElementRowTag>();
        /// <summary>
        /// Element types whose properties AddElementToTable has already processed; NewNode does not
        /// clear it, so that processing runs once per type.
        /// </summary>
        private List<string> equipmentTypes = new List<string>();
        /// <summary>
        /// One property panel per element type, reused for every element of that type through
        /// ChangeElement; ElementSelected makes at most the panel of the selected element visible.
        /// </summary>
        private Dictionary<string, PropertyNavBarVM> equipmentTypeProp = new Dictionary<string, PropertyNavBarVM>();
        #endregion Private Fields
        #region Properties
        #region used by XAML
        /// <summary>
        /// Bound to the name field; the value is stored untrimmed and CreateNode compares it
        /// exactly against existing node names.
        /// </summary>
        public string NodeName
        {
            get { return nodeName; }
            set
            {
                nodeName = value;
                OnPropertyChanged("NodeName");
            }
        }

        /// <summary>
        /// Assigned once in the constructor with a GuiNodeNumber default of 1; CreateNode reads its
        /// IntValue for range and duplicate checks.
        /// </summary>
        public BELROBEX.GuiRD.ContentSimpleVM NodeNumber { get { return nodeNumber; } set { nodeNumber = value; } }

        public IMyGraphBase MyGraphBase { get { return MyGraphNodeCreation; } }

        public IMyGraphBase MyGraphNodeCreation { get; private set; }
        /// <summary>
        /// Read inside NodeCreationConfigureInteraction, so MyGraphNodeCreation must be assigned
        /// before that call, as the constructor does.
        /// </summary>
        public IGraph ItsNodeCreationGraphVM { get { return MyGraphNodeCreation.ItsGraphVM; } }

        public GraphEditorInputMode DropEditorInputMode { get; private set; }

        /// <summary>
        /// Flat list of rows for nodes, cards and ports; each row carries its parent element so the
        /// view can build the tree.
        /// </summary>
        public ObservableCollection<ElementRowTag> CreatedElements { get; private set; }
        public ObservableCollection<ElementRowTag> CreatedElementsSelection { get; set; }
        public ObservableCollection<SelectTypeRowTag> NodeTypes { get; private set; }
        /// <summary>
        /// Filled by the view's selection; NodeTypeSelectionChanged accepts it only when it holds
        /// exactly one entry.
        /// </summary>
        public ObservableCollection<SelectTypeRowTag> SelectedNodesTypes { get; private set; }
        /// <summary>
        /// Property panels shown below the table, one per element type that has been selected at
        /// least once.
        /// </summary>
        public ObservableCollection<PropertyNavBarVM> EquipmentCreateDetail { get; private set; }
        public MyToolBoxVM CardCreationToolBoxVM { get; set; }
        /// <summary>
        /// Set true by ModifyNode and false by NewNode, so the graph is shown only while a node is
        /// loaded.
        /// </summary>
        public bool EquipmentGraphVisible
        {
            get { return equipmentGraphVisible; }
            set
            {
                equipmentGraphVisible = value;
                OnPropertyChanged("EquipmentGraphVisible");
            }
        }

        #endregion used by XAML

        #region Texts from Translations

        /// <summary>
        /// Labels are translated on every read, not cached.
        /// </summary>
        public string NodeNameLabel { get { return GuiTranslation.Translate("NodeName"); } }
        public string NodeTypeLabel { get { return GuiTranslation.Translate("NodeType"); } }
        public string NodeNumberLabel { get { return GuiTranslation.Translate("NodeNumber"); } }

        public string ElementTypeColumnHeader { get { return GuiTranslation.Translate("ECElementTypeColumnHeader"); } }
        public string ElementNameColumnHeader { get { return GuiTranslation.Translate("ECElementNameColumnHeader"); } }
        public string ElementAddressColumnHeader { get { return GuiTranslation.Translate("ECElementAddressColumnHeader"); } }

        #endregion Texts from Translations
        #endregion Properties
        #region Private Fields
        private BELROBEX.GuiRD.ContentSimpleVM nodeNumber;
        private string nodeName;
        private PalettePageVM ifcPage;
        private PalettePageVM controllerPage;
        private PalettePageVM otherPage;
        /// <summary>
        /// Node type chosen for CreateNode; null when zero or several types are selected.
        /// </summary>
        private SelectTypeRowTag selectedNodeType;
        /// <summary>
        /// Captured from the first usable selection event of the tree; AddElementToTable uses it to
        /// keep the root row expanded.
        /// </summary>
        private TreeListView nodeCreationtreeListView;
        /// <summary>
        /// The node that dropped cards are created in; set only by CreateNodeInGraph, and while it
        /// is null drops are ignored.
        /// </summary>
        private IElement editableNode;
        /// <summary>
        /// Element whose row and graph item are currently highlighted, or null.
        /// </summary>
        private IElement elementSelected;
        private bool equipmentGraphVisible;
        /// <summary>
        /// True while ModifyNode bulk-loads rows, so AddElementToTable does not select each added
        /// node or card.
        /// </summary>
        private bool fillTable;
        private ICommand deleteNodeCommand;
        private ICommand deleteCardCommand;
        private ICommand nodeTypeSelectionChangedCommand;
        private ICommand nodeTreeGridSelectionChangedCommand;
        private RelayCommand<ValidationEventArgs> validateNameCommand;
        #endregion Private Fields
        #region Constructor
        /// <summary>
        /// Order matters: the graph exists before its init event is hooked and before
        /// ConfigureInteraction reads its graph; InitTables creates NodeTypes before InitNodeList
        /// fills it; Subscribe runs last so model callbacks find every collection ready.
        /// </summary>
        public EquipmentCreateVM()
        {
            nodeNumber = new BELROBEX.GuiRD.ContentSimpleVM(new GuiNodeNumber("1"));
            MyGraphNodeCreation = new GraphEquipmentVM();
            // The drop input mode can be added only once the graph control exists, which is
            // signalled by this event.
            MyGraphNodeCreation.InitGraphModelDone += NodeCreation_InitGraphModelDone;
            NodeCreationConfigureInteraction();
            InitTables();
            InitNodeList();
            Subscribe();
        }
        #endregion Constructor
        #region Command Handling
        /// <summary>
        /// Unhooks both event handlers and disposes the graph and the palette; any exception is
        /// logged and not rethrown.
        /// </summary>
        protected override void OnDispose()
        {
            try
            {
                MyGraphNodeCreation.InitGraphModelDone -= NodeCreation_InitGraphModelDone;
                DropEditorInputMode.NodeDropInputMode.DragDropped -= NodeDropInputMode_DragDropped;
                MyGraphNodeCreation.Dispose();
                CardCreationToolBoxVM.Dispose();
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "OnDispose {0}: {1}", GetType().Name, ex.ToString());
            }
        }
        #endregion Command Handling
        #region Element List Handling
        /// <summary>
        /// Builds the three empty palette pages, then scans every DllInfo of the model. Only XTran
        /// equipment configs are kept: those in the Node or e3p group become selectable node types,
        /// and those in the Ifc, Ctrl or Other group are remembered as cards for InitPalette. Any
        /// other group is ignored.
        /// </summary>
        private void InitNodeList()
        {
            CardCreationToolBoxVM = new MyToolBoxVM(Orientation.Vertical);

            // define Palette tabs
            ifcPage = new PalettePageVM(GuiTranslation.Translate("ECToolBoxGroupIFM", ModuleType.MainApp), PalettePageVM.PalettePageType.Cards);
            controllerPage = new PalettePageVM(GuiTranslation.Translate("ECToolBoxGroupControllers", ModuleType.MainApp), PalettePageVM.PalettePageType.Cards);
            otherPage = new PalettePageVM(GuiTranslation.Translate("ECToolBoxGroupOthers", ModuleType.MainApp), PalettePageVM.PalettePageType.Cards);

            CardCreationToolBoxVM.AddPalettePage(ifcPage);
            CardCreationToolBoxVM.AddPalettePage(controllerPage);
            CardCreationToolBoxVM.AddPalettePage(otherPage);

            // Starts from an empty card list so the scan below decides its contents alone.
            allCardInfo.Clear();

            foreach (KeyValuePair<string, DllInfo> info in Statics.ItsIModel.GetDllInfos())
            {
                // Also points every XTran config at this graph, so later DoConfigAction calls draw
                // into the node-creation graph.
                if (info.Value.GetConfigInfo(DllInfo.EnumInfoFor.eEquipmentConfig) is EquipmentData && ((EquipmentData)info.Value.GetConfigInfo(DllInfo.EnumInfoFor.eEquipmentConfig)).ElementFamilyType == ElementFamilyType.XTran)
                {
                    ((EquipmentData)info.Value.GetConfigInfo(DllInfo.EnumInfoFor.eEquipmentConfig)).MyGraph = MyGraphNodeCreation;
                    if (((EquipmentData)info.Value.GetConfigInfo(DllInfo.EnumInfoFor.eEquipmentConfig)).InPaletteGroup == EquipmentData.EnumPaletteGroup.eNode ||
                        ((EquipmentData)info.Value.GetConfigInfo(DllInfo.EnumInfoFor.eEquipmentConfig)).InPaletteGroup == EquipmentData.EnumPaletteGroup.e3p)
                    {
                        SelectTypeRowTag nodeSelection = new SelectTypeRowTag(((EquipmentData)info.Value.GetConfigInfo(DllInfo.EnumInfoFor.eEquipmentConfig)).CreationType,
                                                                              ((EquipmentData)info.Value.GetConfigInfo(DllInfo.EnumInfoFor.eEquipmentConfig)).PaletteItemName,
                                                                              ((EquipmentData)info.Value.GetConfigInfo(DllInfo.EnumInfoFor.eEquipmentConfig)).NodeTypeSelectionNodeImage);
                        // Each node type row keeps the creation type, the palette name and the
                        // image; CreateNode later passes its Id to the model.
                        NodeTypes.Add(nodeSelection);
                        continue;
                    }

                    if (((EquipmentData)info.Value.GetConfigInfo(DllInfo.EnumInfoFor.eEquipmentConfig)).InPaletteGroup == EquipmentData.EnumPaletteGroup.eIfc ||
                        ((EquipmentData)info.Value.GetConfigInfo(DllInfo.EnumInfoFor.eEquipmentConfig)).InPaletteGroup == EquipmentData.EnumPaletteGroup.eCtrl ||
                        ((EquipmentData)info.Value.GetConfigInfo(DllInfo.EnumInfoFor.eEquipmentConfig)).InPaletteGroup == EquipmentData.EnumPaletteGroup.eOther)
                    {
                        allCardInfo.Add(info.Value);
                        continue;
                    }
                }
            }
        }
        /// <summary>
        /// Initialize Palette according Cards belonging to active NodeType and HighCapacityNode
        /// </summary>
        /// <param name="slotContainer"></param>
        private void InitPalette(ISlotContainer slotContainer)
        {
            List<SlotType> slotTypes = slotContainer != null ? slotContainer.GetAllSlotTypes() : new List<SlotType>();
            // Maps the three card groups to their pages; a card whose group is missing here is
            // skipped by the ContainsKey test.
            Dictionary<EquipmentData.EnumPaletteGroup, PalettePageVM> palettePages = new Dictionary<EquipmentData.EnumPaletteGroup, PalettePageVM>();
            palettePages.Add(EquipmentData.EnumPaletteGroup.eIfc, ifcPage);
            palettePages.Add(EquipmentData.EnumPaletteGroup.eCtrl, controllerPage);
            palettePages.Add(EquipmentData.EnumPaletteGroup.eOther, otherPage);
            
            foreach (DllInfo info in allCardInfo)
            {
                if (info.GetConfigInfo(DllInfo.EnumInfoFor.eEquipmentConfig, slotContainer != null ? slotContainer.IsHighCapacityNode : false) is EquipmentData &&
                    ((EquipmentData)info.GetConfigInfo(DllInfo.EnumInfoFor.eEquipmentConfig, slotContainer != null ? slotContainer.IsHighCapacityNode : false)).ElementFamilyType == ElementFamilyType.XTran)
                {
                    ((EquipmentData)info.GetConfigInfo(DllInfo.EnumInfoFor.eEquipmentConfig, slotContainer != null ? slotContainer.IsHighCapacityNode : false)).MyGraph = MyGraphNodeCreation;
                    if (palettePages.ContainsKey(((EquipmentData)info.GetConfigInfo(DllInfo.EnumInfoFor.eEquipmentConfig, slotContainer != null ? slotContainer.IsHighCapacityNode : false)).InPaletteGroup) &&
                        ((EquipmentData)info.GetConfigInfo(DllInfo.EnumInfoFor.eEquipmentConfig, slotContainer != null ? slotContainer.IsHighCapacityNode : false)).DropInSlotType.Any(slotType => slotTypes.Contains(slotType)))
                    {
                        CardCreationToolBoxVM.AddPaletteItem(palettePages[((EquipmentData)info.GetConfigInfo(DllInfo.EnumInfoFor.eEquipmentConfig, slotContainer != null ? slotContainer.IsHighCapacityNode : false)).InPaletteGroup],
                                                             CreatePaletteItem((EquipmentData)info.GetConfigInfo(DllInfo.EnumInfoFor.eEquipmentConfig, slotContainer != null ? slotContainer.IsHighCapacityNode : false),
                                                             slotContainer != null ? slotContainer.IsHighCapacityNode : false));
                    }
                }
            }
        }
        // Equipment palette items
        private PaletteItemVM CreatePaletteItem(EquipmentData info, bool highCapacityNode)
        {
            EquipmentItemTag tag = new EquipmentItemTag(info.CreationType, info.PaletteItemName);
            tag.ItsConstraints = info.DropInSlotType;
            tag.ItsNodeSlotConstraints = info.DropInNodeSlots;
            tag.ItsSlotContainers = info.SlotContainers;
            tag.DropPicture = info.DropImage;
            // For example, a card with UsesDoubleSlot true offered on a high capacity node gets
            // false here.
            tag.UsesDoubleSlot = info.UsesDoubleSlot && !highCapacityNode;   // there are no double slots on high capacity boards
            ShapeNodeStyle paletteShapeNodeStyle = new ShapeNodeStyle();
            SimpleNode paletteNode = new SimpleNode
            {
                Style = paletteShapeNodeStyle,
                Tag = tag
            };

            return new PaletteItemVM(paletteNode);
        }
        /// <summary>
        /// Must run before InitNodeList, which adds to NodeTypes.
        /// </summary>
        private void InitTables()
        {
            CreatedElements = new ObservableCollection<ElementRowTag>();
            CreatedElementsSelection = new ObservableCollection<ElementRowTag>();
            NodeTypes = new ObservableCollection<SelectTypeRowTag>();
            SelectedNodesTypes = new ObservableCollection<SelectTypeRowTag>();
            EquipmentCreateDetail = new ObservableCollection<PropertyNavBarVM>();
        }
        #endregion Element List Handling
        #region Graph Handling
        /// <summary>
        /// Installs the drop-enabled editor mode on the graph control and fits the view; a failure
        /// is shown in a message box instead of being thrown.
        /// </summary>
        private void NodeCreation_InitGraphModelDone(object sender, EventArgs e)
        {
            try
            {
                MyGraphNodeCreation.ItsGraphControl.InputModes.Add(DropEditorInputMode);
                MyGraphNodeCreation.ItsGraphControl.FitContent();
            }
            catch (Exception ex)
            {
                DXMessageBox.Show("NodeCreation_InitGraphModelDone: " + ex.Message);
            }
        }
        #region Drag & Drop Handling
        /// <summary>
        /// Turns a palette drop into a model request to create a card. Each guard returns silently:
        /// the dropped data must be a palette node with an EquipmentItemTag, the drop point must
        /// hit a graph node, and a node must be under edit. This handler does not change the graph
        /// or the table itself.
        /// </summary>
        private void NodeDropInputMode_DragDropped(object sender, EventArgs e)
        {
            // The handler is hooked only onto the MyNodeDropInputMode built in
            // NodeCreationConfigureInteraction, so this cast matches that sender.
            DropInputMode mode = (DropInputMode)((NodeDropInputMode)sender);
            PointD dropLocation = mode.DropLocation;

            INode location = mode.DropData as INode;
            if (location == null)
            {
                return;
            }

            var nodeDropInputMode = sender as MyNodeDropInputMode;
            if (nodeDropInputMode == null)
            {
                return;
            }
            // The node under the drop point is a slot of the drawn node, and its model item name
            // becomes the slot name of the new card.
            INode targetNode = nodeDropInputMode.GetDropTargetNode(dropLocation);
            if (targetNode == null)
            {
                return;
            }

            EquipmentItemTag tag = ((ITagOwner)location).Tag as EquipmentItemTag;
            if (tag == null)
            {
                return;
            }

            if (editableNode == null)
            {
                return;
            }
            ModelItemTag cardModelItemTag = MyGraphNodeCreation.NodeTagMapping[targetNode] as ModelItemTag;
            // Arguments are the edited node's address, the card type name from the palette tag and
            // the slot name taken from the target's tag.
            Statics.ItsIModel.CreateCard(editableNode.ElementAddress, tag.ItsName, cardModelItemTag.ItsName);
        }
        #endregion Drag & Drop Handling
        #endregion Graph Handling

        #region Command Handling
        /// <summary>
        /// Created lazily on first read and then reused.
        /// </summary>
        public ICommand DeleteNodeCommand { get { if (deleteNodeCommand == null) deleteNodeCommand = new RelayCommand<Object>(param => this.DeleteNodeRequest(param)); return deleteNodeCommand; } }
        /// <summary>
        /// Expects the EquipmentItemTag of a drawn node; a missing tag or element does nothing,
        /// otherwise the model is asked to delete the node at that address.
        /// </summary>
        private void DeleteNodeRequest(object param)
        {
            EquipmentItemTag tag = param as EquipmentItemTag;
            if (tag == null)
            {
                return;
            }
            if (tag.ItsElement == null)
            {
                return;
            }
            MethodResult methodResult = MethodResult.OK;
            if (!Statics.ItsIModel.DeleteNode(tag.ItsElement.ElementAddress).Success)
            {
                ToolWindowViewModel t = new ToolWindowViewModel(GuiTranslation.Translate("TitleActionFailed"), "", GuiTranslation.Translate("ButtonOK"), "", ToolWindowViewModel.ToolWindowType.Message, Statics.Icon);
            }
        }

        /// <summary>
        /// Created lazily; the private setter lets CleanUpReferences drop it, and the next read
        /// builds a new one.
        /// </summary>
        public ICommand DeleteCardCommand { get { if (deleteCardCommand == null) deleteCardCommand = new RelayCommand<Object>(param => this.DeleteCardRequest(param)); return deleteCardCommand; } private set { deleteCardCommand = value; } }
        /// <summary>
        /// A tag whose NetworkItemParent is null is ignored, which covers tags that
        /// CleanUpReferences has cut loose. After the user confirms with OK, the model deletes the
        /// card, and a failed result is shown with its text; Cancel does nothing.
        /// </summary>
        private void DeleteCardRequest(object param)
        {
            EquipmentItemTag tag = param as EquipmentItemTag;
            if (tag == null)
            {
                return;
            }
            if (tag.NetworkItemParent == null)
            {
                return;
            }
            MethodResult methodResult = MethodResult.OK;
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "DeleteCardRequest for Card {0}", tag.ItsElement.ElementAddress);
            if (DXMessageBox.Show(GuiTranslation.Translate("ECDeleteCardText", ModuleType.MainApp) + tag.ItsElement.ElementAddress + " ?", GuiTranslation.Translate("ECDeleteNodeQuestion", ModuleType.MainApp), MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
            {
                methodResult = Statics.ItsIModel.DeleteCard(tag.ItsElement.ElementAddress);
                if (!methodResult.Success)
                {
                    DXMessageBox.Show(methodResult.ToString(), GuiTranslation.Translate("TitleActionFailed"), MessageBoxButton.OK, MessageBoxImage.Hand);
                }
            }
        }

        public ICommand NodeTypeSelectionChangedCommand { get { if (nodeTypeSelectionChangedCommand == null) nodeTypeSelectionChangedCommand = new RelayCommand<Object>(param => this.NodeTypeSelectionChanged(param)); return nodeTypeSelectionChangedCommand; } }
        /// <summary>
        /// Removes the highlight from the previous type, then adopts and highlights a type only
        /// when exactly one row is selected; with zero or several selected, selectedNodeType stays
        /// null and CreateNode refuses to run.
        /// </summary>
        private void NodeTypeSelectionChanged(object param = null)
        {
            if (selectedNodeType != null)
            {
                selectedNodeType.RowHighlighted = false;
                selectedNodeType = null;
            }

            if (SelectedNodesTypes.Count == 1)
            {
                selectedNodeType = SelectedNodesTypes[0];
                selectedNodeType.RowHighlighted = true;
            }
        }

        public ICommand NodeTreeGridSelectionChangedCommand { get { if (nodeTreeGridSelectionChangedCommand == null) nodeTreeGridSelectionChangedCommand = new RelayCommand<Object>(param => this.NodeTreeGridSelectionChanged(param)); return nodeTreeGridSelectionChangedCommand; } }
        /// <summary>
        /// Ignores removal events and anything but a single selected row. The tree control is
        /// remembered for AddElementToTable, and a single ElementRowTag selection is forwarded to
        /// ElementSelected, which syncs the highlight, property panel and graph selection.
        /// </summary>
        private void NodeTreeGridSelectionChanged(object param = null)
        {
            TreeListSelectionChangedEventArgs E = param as TreeListSelectionChangedEventArgs;
            if (E == null)
            {
                return;
            }

            TreeListView grid = E.Source as TreeListView;
            if (grid == null)
            {
                return;
            }
            else if (E.Action == System.ComponentModel.CollectionChangeAction.Remove)
            {
                return;
            }
            nodeCreationtreeListView = grid;
            if (grid.DataControl.SelectedItems == null || grid.DataControl.SelectedItems.Count != 1)
            {
                return;
            }

            var v = grid.DataControl.SelectedItems[0];
            ElementRowTag e = v as ElementRowTag;
            if (e != null)
            {
                ElementSelected(e.ItsElement);
            }
        }

        /// <summary>
        /// Built on first read with the ?? operator and reused afterwards.
        /// </summary>
        public RelayCommand<ValidationEventArgs> ValidateNameCommand { get { return validateNameCommand ?? (validateNameCommand = new RelayCommand<ValidationEventArgs>(CheckName)); } }
        /// <summary>
        /// Upper limit for the node name, also passed into the error text.
        /// </summary>
        public int MaxNodeNameLength { get { return 128; } }
        /// <summary>
        /// Empty input passes here because CreateNode rejects it separately. Length is measured
        /// after trimming: a 130-character entry with three leading spaces counts 127 and passes. A
        /// too-long name gets the first error text of a nodeNameTooLong result; any other value
        /// clears the error.
        /// </summary>
        private void CheckName(ValidationEventArgs e)
        {
            if (e.Value == null || string.IsNullOrEmpty(e.Value.ToString()))
            {
                return;
            }

            if (e.Value.ToString().Trim().Length > MaxNodeNameLength)
            {
                MethodResult errors = new MethodResult();
                errors.AddErrorCode(new EMMethodResult(EMErrorCode.nodeNameTooLong, new object[] { MaxNodeNameLength }));
                e.SetError(errors.Errors[0].ErrorText, ErrorType.Default);
                return;
            }

            e.SetError(string.Empty, ErrorType.None);
        }

        #endregion Command Handling

        #region Private Methods
        /// <summary>
        /// Sets up an editor mode for the reduced graph in which keyboard, panning, marquee,
        /// creation, moving and selecting are all switched off, so the only user action left is
        /// dropping a palette node.
        /// </summary>
        private void NodeCreationConfigureInteraction()
        {
            DropEditorInputMode = new GraphEditorInputMode();
            // deactivate input modes not needed for reduced equipment graph
            DropEditorInputMode.KeyboardInputMode.Enabled = false;
            DropEditorInputMode.MoveViewportInputMode.Enabled = false;
            DropEditorInputMode.MarqueeSelectionInputMode.Enabled = false;
            DropEditorInputMode.NodeCreationAllowed = false;
            DropEditorInputMode.EdgeCreationAllowed = false;
            DropEditorInputMode.AdjustGroupNodeSizeAllowed = false;
            DropEditorInputMode.AutoRemoveEmptyLabels = false;
            DropEditorInputMode.MovableItems = GraphItemTypes.None;
            DropEditorInputMode.SelectableItems = GraphItemTypes.None;
            DropEditorInputMode.MarqueeSelectableItems = GraphItemTypes.None;

            // allow new node creation by Drag & Drop
            var dropNodeInputMode = new MyNodeDropInputMode(typeof(INode));
            DropEditorInputMode.NodeDropInputMode = dropNodeInputMode;
            dropNodeInputMode.ShowPreview = true;
            dropNodeInputMode.Enabled = true;
            dropNodeInputMode.DragDropped += NodeDropInputMode_DragDropped;

            // NodeDroppedCallback returns null, so the drop itself inserts nothing into the graph
            // and DragDropped alone reacts to it.
            dropNodeInputMode.NodeCreator = NodeDroppedCallback;

            // Node highlighting in this graph is drawn by NodeHighlightInstaller.
            ItsNodeCreationGraphVM.GetDecorator().NodeDecorator.HighlightDecorator.SetImplementation(new NodeHighlightInstaller());
        }
        private INode NodeDroppedCallback(IInputModeContext context, IGraph graph, INode draggedNode, RectD layout)
        {
            return null;
        }

        /// <summary>
        /// Checks, in this order, the name, the chosen type, the number range and then uniqueness
        /// of name and number among configured nodes; each failure shows a message and returns
        /// false. For example, number 42 is rejected when any configured node already has id 42.
        /// Only after all checks pass is the model asked to create the node.
        /// </summary>
        public bool CreateNode()
        {
            if (string.IsNullOrEmpty(NodeName))
            {
                DXMessageBox.Show(Application.Current.MainWindow, GuiTranslation.Translate("ECCreateNodeFailedNodeNameInvalid", ModuleType.MainApp), GuiTranslation.Translate("TitleActionFailed"), MessageBoxButton.OK, MessageBoxImage.Hand);
                return false;
            }
            if (selectedNodeType == null)
            {
                DXMessageBox.Show(Application.Current.MainWindow, GuiTranslation.Translate("ECCreateNodeFailedNodeTypeInvalid", ModuleType.MainApp), GuiTranslation.Translate("TitleActionFailed"), MessageBoxButton.OK, MessageBoxImage.Hand);
                return false;
            }
            GuiNodeNumber guiNodeNumber = new GuiNodeNumber("1");
            if (NodeNumber.ItsContent.IntValue > guiNodeNumber.MaxIntValue || NodeNumber.ItsContent.IntValue < guiNodeNumber.MinIntValue)
            {
                DXMessageBox.Show(Application.Current.MainWindow, GuiTranslation.Translate("ECCreateNodeFailedNodeIdInvalid", ModuleType.MainApp), GuiTranslation.Translate("TitleActionFailed"), MessageBoxButton.OK, MessageBoxImage.Hand);
                return false;
            }
            foreach (ConfiguredNode existingNode in Statics.ItsIModel.GetConfiguredNodes())
            {
                if (existingNode.Name.Equals(NodeName))
                {
                    DXMessageBox.Show(Application.Current.MainWindow, GuiTranslation.Translate("ECCreateNodeFailedNodeNameExists", ModuleType.MainApp), GuiTranslation.Translate("TitleActionFailed"), MessageBoxButton.OK, MessageBoxImage.Hand);
                    return false;
                }
                if (existingNode.Id.Equals(NodeNumber.ItsContent.IntValue))
                {
                    DXMessageBox.Show(Application.Current.MainWindow, GuiTranslation.Translate("ECCreateNodeFailedNodeIdAlreadyUsed", ModuleType.MainApp), GuiTranslation.Translate("TitleActionFailed"), MessageBoxButton.OK, MessageBoxImage.Hand);
                    return false;
                }
            }

            // Stored before the model call so that AddElement recognises the new node when the
            // model reports it and draws it.
            editableNodeNumber = NodeNumber.ItsContent.IntValue;
            MethodResult result = Statics.ItsIModel.CreateNode(selectedNodeType.Id, NodeName, String.Empty, NodeNumber.ItsContent.IntValue);
            // CreateNodeInGraph resets this override when the new node is drawn.
            Mouse.OverrideCursor = Cursors.Wait;
            if (!result.Success)
            {
                ShowNodeCreateError(result, false);
                return false;
            }
            else
            {
                // Warnings are shown, but creation still counts as successful.
                if (result.HasWarnings)
                {
                    ShowNodeCreateError(result, true);
                }
            }

            // only for CSR <= 2.1 shifting of L3 cards by adding 2FE will not be supported
            ifcPage.CorrectPossibleL3CardPositions(selectedNodeType.DisplayName);
            return true;
        }
        /// <summary>
        /// Uses only the first error code: it is logged at warning or error level, and the dialog
        /// shows its simple code, a blank line, then the translated error text.
        /// </summary>
        private void ShowNodeCreateError(MethodResult result, bool isWarning)
        {
            string errorText = result.ErrorCodes[0].ToString();
            Logging.Write(KnownTracer.GUI, (isWarning ? TracingLevel.Warning : TracingLevel.Error), errorText);
            string errorInfo = result.ErrorCodes[0].SimpleCode.ToString() + "\r\n\r\n" + GuiTranslation.Translate(result.ErrorCodes[0].ErrorText);
            ToolWindowViewModel tw = new ToolWindowViewModel((isWarning ? GuiTranslation.Translate("TitleActionResultWarning") : GuiTranslation.Translate("TitleActionFailed")), "", GuiTranslation.Translate("ButtonOK"), errorInfo, ToolWindowViewModel.ToolWindowType.Message, Statics.Icon);
            tw.ShowWindow(Statics.MainWindow);
        }
        /// <summary>
        /// Loads an existing node for editing: it draws the node, which also builds the palette,
        /// and adds a row for it. Then it walks one level of cards and, under each card, one level
        /// of non-virtual ports, drawing each card and adding rows. fillTable suppresses
        /// auto-selection during the load, and the node is selected at the end.
        /// </summary>
        public void ModifyNode(IElement node)
        {
            EquipmentGraphVisible = true;
            editableNodeNumber = node.ElementAddress.Id;
            CreateNodeInGraph(node);
            fillTable = true;
            AddElementToTable(node, null);
            MethodResult methodResult = MethodResult.OK;
            foreach (IElement card in node.GetListChildren(ref methodResult))
            {
                CreateCardInGraph(node, card);
                AddElementToTable(card, node);
                foreach (IElement child in card.GetListChildren(ref methodResult))
                {
                    Port port = child as Port;
                    if (port != null && !port.IsVirtualPort())
                    {
                        AddElementToTable(child, card);
                    }
                }
            }
            fillTable = false;
            ElementSelected(node);
            // only for CSR <= 2.1 shifting of L3 cards by adding 2FE will not be supported
            ifcPage.CorrectPossibleL3CardPositions(node.ElementType);
        }
        /// <summary>
        /// Clears the wait cursor, then, when the type has an EquipmentData config, makes this node
        /// the drop target, rebuilds the palette from its slot container and lets the config draw
        /// it. An element that is not a ConfiguredNode gives a null container and thus an empty
        /// palette.
        /// </summary>
        private void CreateNodeInGraph(IElement element)
        {
            Mouse.OverrideCursor = null;
            DllInfo nodeInfo = null;
            if (Statics.ItsIModel.GetDllInfoForType(element.ElementType, ref nodeInfo))
            {
                EquipmentData equipmentData = nodeInfo.GetConfigInfo(DllInfo.EnumInfoFor.eEquipmentConfig) as EquipmentData;
                if (equipmentData == null)
                {
                    return;
                }
                editableNode = element;
                ConfiguredNode configuredNode = editableNode as ConfiguredNode;
                InitPalette(configuredNode?.SlotContainer);
                equipmentData.UserAction = EquipmentData.EnumUserAction.createElement;
                nodeInfo.DoConfigAction(DllInfo.EnumInfoFor.eEquipmentConfig, element);
            }
        }
        /// <summary>
        /// Draws a card into the node's slot whose model item is keyed by the card's address name;
        /// if either type lacks a config or the node has no such slot, nothing is drawn. The shared
        /// card config gets the delete command only around DoConfigAction, and it is set back to
        /// null afterwards.
        /// </summary>
        private void CreateCardInGraph(IElement parentElement, IElement childElement)
        {
            DllInfo nodeInfo = null;
            DllInfo cardInfo = null;
            if (!Statics.ItsIModel.GetDllInfoForType(parentElement.ElementType, ref nodeInfo))
            {
                return;
            }
            if (!Statics.ItsIModel.GetDllInfoForType(childElement.ElementType, ref cardInfo))
            {
                return;
            }
            EquipmentData nodeData = nodeInfo.GetConfigInfo(DllInfo.EnumInfoFor.eEquipmentConfig) as EquipmentData;
            EquipmentData childData = cardInfo.GetConfigInfo(DllInfo.EnumInfoFor.eEquipmentConfig) as EquipmentData;
            if (nodeData == null || !nodeData.SlotModelItems.ContainsKey(childElement.ElementAddress.Name))
            {
                return;
            }
            if (childData == null)
            {
                return;
            }

            childData.DroppedInModelItem = nodeData.SlotModelItems[childElement.ElementAddress.Name];
            childData.UserAction = EquipmentData.EnumUserAction.createElement;
            childData.DeleteCommand = DeleteCardCommand;
            cardInfo.DoConfigAction(DllInfo.EnumInfoFor.eEquipmentConfig, childElement);
            childData.DeleteCommand = null;
        }
        /// <summary>
        /// Adds one row per element, keyed by the element, and ignores repeats. The first element
        /// of each type also gets its properties processed; in debug mode the identifier list
        /// passed is empty. Outside a bulk load, a new node or card row becomes the selection,
        /// while port rows never do.
        /// </summary>
        private void AddElementToTable(IElement element, IElement parentElement = null)
        {
            if (elementRowTag.ContainsKey(element))
            {
                return;
            }
            ElementRowTag newElement = new ElementRowTag(element, parentElement, false, false, "", "");
            newElement.ElementPosition = element.ElementAddress.Name;
            CreatedElements.Add(newElement);
            elementRowTag.Add(element, newElement);

            // create PropertyVM for all new element types
            if (!equipmentTypes.Contains(element.ElementType))
            {
                List<PropertyIdentifier> identifiers = new List<PropertyIdentifier>();
                if (!Statics.ItsIModel.AppDebugEnabled)
                {
                    identifiers = element.GetTreeViewPropertyIds();
                }
                element.ProcessElementProperties(identifiers, Selection.Configured);
                equipmentTypes.Add(element.ElementType);
            }
            // Keeps the root row expanded; nothing happens until a selection event has supplied
            // the tree control.
            if(nodeCreationtreeListView != null)
            {
                nodeCreationtreeListView.ExpandNode(0);
            }
            if (fillTable)
            {
                return;
            }
            if (   element.ElementAddress.AddressType == AddressType.NodeAddress
                || element.ElementAddress.AddressType == AddressType.CardAddress)
            {
                ElementSelected(element);
            }
        }
        /// <summary>
        /// If the removed element or its parent is selected, the selection is cleared first so no
        /// highlight points at a removed row. The panel of the element's type is hidden, then the
        /// row and its map entry are removed.
        /// </summary>
        private void RemoveElementFromTable(IElement element, IElement parentElement = null)
        {
            if (elementSelected != null)
            {
                if (elementSelected == element || elementSelected == parentElement)
                {
                    ClearElementSelection();
                }
            }
            if (elementRowTag.ContainsKey(element))
            {
                CreatedElements.Remove(elementRowTag[element]);
            }
            if (equipmentTypeProp.ContainsKey(element.ElementType))
            {
                equipmentTypeProp[element.ElementType].PropVisible = false;
            }

            if (elementRowTag.ContainsKey(element))
            {
                elementRowTag.Remove(element);
            }
        }
        /// <summary>
        /// Clears any other selection and then records this element, even if it has no row. With a
        /// row, it highlights the row and shows the property panel of its type, reusing an existing
        /// panel through ChangeElement or creating and adding one. All other panels are hidden.
        /// Finally, it marks the element in the graph once the graph control exists.
        /// </summary>
        private void ElementSelected(IElement element)
        {
            ClearElementSelection(element);
            elementSelected = element;
            if (!elementRowTag.ContainsKey(element))
            {
                return;
            }
            ElementRowTag newRowTag = elementRowTag[element];
            newRowTag.RowHighlighted = true;
            elementSelected = element;
            if (equipmentTypeProp.ContainsKey(newRowTag.ItsElement.ElementType))
            {
                equipmentTypeProp[newRowTag.ItsElement.ElementType].ChangeElement(newRowTag.ItsElement);
            }
            else
            {
                PropertyNavBarVM equipmentProp = new PropertyNavBarVM(newRowTag.ItsElement, null, true, Selection.Configured);
                equipmentTypeProp.Add(newRowTag.ItsElement.ElementType, equipmentProp);
                EquipmentCreateDetail.Add(equipmentProp);
            }
            // Exactly the panel now pointing at the selected element is shown; panels of other
            // types are hidden.
            foreach (KeyValuePair<string, PropertyNavBarVM> equipmentProp in equipmentTypeProp)
            {
                if (equipmentProp.Value.ItsElement == newRowTag.ItsElement)
                {
                    equipmentProp.Value.PropVisible = true;
                }
                else
                {
                    equipmentProp.Value.PropVisible = false;
                }
            }

            // markierung zu graph hinzufuegen
            if (MyGraphNodeCreation.ItsGraphControl == null)
            {
                return;
            }
            IModelItem foundMyModelBase = null;
            // You can only select cards and nodes, not ports
            // cards and nodes are configured in a way that they are always in the graph
            IElement graphElement = (element.ElementAddress.AddressType == AddressType.PortAddress) ? element.Parent : element;
            if (MyGraphNodeCreation.GetElementFromGraph(graphElement, ref foundMyModelBase))
            {
                MyGraphNodeCreation.ItsGraphControl.SelectionPaintManager.AddSelection(foundMyModelBase);
            }
        }
        /// <summary>
        /// Passing the element that is already selected keeps it as is, which lets ElementSelected
        /// reselect the same element without removing its highlight. Otherwise the row highlight
        /// and the graph marking are removed, and the selection becomes null.
        /// </summary>
        private void ClearElementSelection(IElement element = null)
        {
            if (elementSelected == null)
            {
                return;
            }
            if (elementSelected == element)
            {
                return;
            }
            if (elementRowTag.ContainsKey(elementSelected))
            {
                elementRowTag[elementSelected].RowHighlighted = false;
            }
            // Markierung von Graph entfernen
            if (MyGraphNodeCreation.ItsGraphControl != null)
            {
                IModelItem foundMyModelBase = null;
                // You can only select cards and nodes, not ports
                // cards and nodes are configured in a way that they are always in the graph
                IElement graphElement = (elementSelected.ElementAddress.AddressType == AddressType.PortAddress) ? elementSelected.Parent : elementSelected;
                if (MyGraphNodeCreation.GetElementFromGraph(graphElement, ref foundMyModelBase))
                {
                    MyGraphNodeCreation.ItsGraphControl.SelectionPaintManager.RemoveSelection(foundMyModelBase);
                }
            }
            elementSelected = null;
        }
        /// <summary>
        /// Cuts the references held by tags on graph nodes and labels, removes the graph model and
        /// drops the card delete command. It then visits every EquipmentData config of the model to
        /// clear its graph, its command and its slot map, and finishes with NewNode.
        /// </summary>
        public void CleanUpReferences()
        {
            foreach (INode node in MyGraphNodeCreation.ItsGraphVM.Nodes)
            {
                EquipmentItemTag tag = node.Tag as EquipmentItemTag;
                if (tag != null)
                {
                    tag.DeleteCommand = null;
                    tag.NetworkItemParent = null;
                }
            }
            foreach (ILabel label in MyGraphNodeCreation.ItsGraphVM.NodeLabels)
            {
                EquipmentItemTag tag = label.Tag as EquipmentItemTag;
                if (tag != null)
                {
                    tag.DeleteCommand = null;
                    tag.NetworkItemParent = null;
                }
            }
            MyGraphNodeCreation.RemoveGraphModel();
            DeleteCardCommand = null;
            foreach (KeyValuePair<string, DllInfo> info in Statics.ItsIModel.GetDllInfos())
            {
                EquipmentData equipmentData = info.Value.GetConfigInfo(DllInfo.EnumInfoFor.eEquipmentConfig) as EquipmentData;
                if (equipmentData != null)
                {
                    equipmentData.MyGraph = null;
                    equipmentData.DeleteCommand = null;
                    if (equipmentData.SlotModelItems != null)
                    {
                        equipmentData.SlotModelItems.Clear();
                    }
                }
            }

            NewNode();
        }
        /// <summary>
        /// Resets the screen to an empty state: the first palette page, no graph, no selection, no
        /// panels and no rows. ClearElementSelection runs before elementRowTag is cleared because
        /// it looks up the selected row there.
        /// </summary>
        public void NewNode()
        {
            CardCreationToolBoxVM.PalettePageActive = 0;
            MyGraphNodeCreation.RemoveGraphModel();
            ClearElementSelection();
            equipmentTypeProp.Clear();
            EquipmentCreateDetail.Clear();
            CreatedElements.Clear();
            elementRowTag.Clear();
            EquipmentGraphVisible = false;
        }
        #region IViewModelUpdate
        /// <summary>
        /// Only a call from a non-UI thread is queued, and it goes to UpdateElement with
        /// element.Parent as the parent argument.
        /// </summary>
        public void ElementUpdated(IElement element)
        {
            if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
            {
                Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new UpdateElementDelegate(UpdateElement), element.Parent, new object[] { element });
            }
        }
        public void ElementNameChanged(IElement element)
        {
        }
        /// <summary>
        /// From a worker thread the change is queued asynchronously on the dispatcher; on the UI
        /// thread it is applied at once. The one-element object array passes the list as the
        /// delegate's second argument.
        /// </summary>
        public void ElementsAdded(IElement parentElement, IList<IElement> childElements)
        {
            if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
            {
                Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new AddElementsDelegate(AddElements), parentElement, new object[] { childElements });
            }
            else
            {
                AddElements(parentElement, childElements);
            }
        }
        public void ElementsDeleted(IElement parentElement, IList<IElement> childElements)
        {
            if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
            {
                Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new DeleteElementsDelegate(DeleteElements), parentElement, new object[] { childElements });
            }
            else
            {
                DeleteElements(parentElement, childElements);
            }
        }
        /// <summary>
        /// Registers the same callbacks for both the configured and the measured model.
        /// </summary>
        public void Subscribe()
        {
            Statics.ItsIModel.SubscribeViewModel(SubscriptionProfile.ConfiguredModel, this);
            Statics.ItsIModel.SubscribeViewModel(SubscriptionProfile.MeasuredModel, this);
        }
        /// <summary>
        /// Disposes the property panels before unregistering from both model profiles.
        /// </summary>
        public void UnSubscribe()
        {
            foreach (PropertyNavBarVM prop in equipmentTypeProp.Values)
            {
                prop.Dispose();
            }
            Statics.ItsIModel.UnsubscribeViewModel(SubscriptionProfile.ConfiguredModel, this);
            Statics.ItsIModel.UnsubscribeViewModel(SubscriptionProfile.MeasuredModel, this);
        }

        public void AddLogLine(string time, string user, string address, string text)
        {
        }
        #endregion IViewModelUpdate
        private void AddElements(IElement parentElement, IList<IElement> childElements)
        {
            foreach (IElement childElement in childElements)
            {
                AddElement(parentElement, childElement);
            }
        }
        /// <summary>
        /// Properties are processed for every reported element. A node is drawn and listed only
        /// when its id is the one being created or edited, and then the view is fitted. A card is
        /// handled only when its parent node is drawn, and a port only when its parent card is
        /// drawn and it is not virtual.
        /// </summary>
        private void AddElement(IElement parentElement, IElement childElement)
        {
            var node = childElement as ConfiguredNode;
            var card = childElement as ConfiguredCard;
            var port = childElement as Port;
            List<PropertyIdentifier> identifiers = new List<PropertyIdentifier>();
            if (!Statics.ItsIModel.AppDebugEnabled)
            {
                identifiers = childElement.GetTreeViewPropertyIds();
            }
            childElement.ProcessElementProperties(identifiers, Selection.Configured);
            if (node != null)
            {
                if (editableNodeNumber == node.GetElementAddress().Id)
                {
                    CreateNodeInGraph(childElement);
                    // The node's own Parent is recorded as the parent of its row.
                    AddElementToTable(childElement, childElement.Parent);
                    MyGraphNodeCreation.FitCommand.Execute(null);
                }
            }
            else if (card != null)
            {
                if (MyGraphNodeCreation.ElementInGraph(parentElement))
                {
                    CreateCardInGraph(parentElement, childElement);
                    AddElementToTable(childElement, parentElement);
                }
            }
            else if (port != null)
            {
                if (!MyGraphNodeCreation.ElementInGraph(parentElement))
                {
                    return;
                }
                if (port.IsVirtualPort())
                {
                    return;
                }
                AddElementToTable(childElement, parentElement);
            }
        }
        private void DeleteElements(IElement parentElement, IList<IElement> childElements)
        {
            foreach (IElement childElement in childElements)
            {
                DeleteElement(parentElement, childElement);
            }
        }
        /// <summary>
        /// Acts only when the parent element is drawn in this graph. The child's row is removed for
        /// every address type, and card children are also removed from the graph after the
        /// DeleteCommand on the parent item's tag is cleared.
        /// </summary>
        private void DeleteElement(IElement parentElement, IElement childElement)
        {
            // if the parent is not found in the graph, no action is needed by the GUI
            IModelItem foundNetworkItemModelBase = null;
            if (!MyGraphNodeCreation.GetElementFromGraph(parentElement, ref foundNetworkItemModelBase))
            {
                return;
            }
            // we have no card Drag&Drop View in SecuritySetting, so we have to delete card in Create Equipment View
            RemoveElementFromTable(childElement, parentElement);
            if (childElement.ElementAddress.AddressType == AddressType.CardAddress)
            {
                EquipmentItemTag tag = foundNetworkItemModelBase.Tag as EquipmentItemTag;
                if (tag != null)
                {
                    tag.DeleteCommand = null;
                }
                MyGraphNodeCreation.GraphRemoveElement(childElement);
            }
        }
        /// <summary>
        /// Dispatcher target for ElementUpdated; it has an empty body.
        /// </summary>
        public void UpdateElement(IElement parentElement, IElement childElement)
        {
        }
        #endregion Private Methods
    }
}
