/*
 * Lets the user pick, for each LSP of a connection built in a wizard, which configured links it
 * protects and which protection mode it uses. A node table, a link table, an LSP table and a graph
 * are kept in step with each other. LoadPage fills the tables from the wizard data, and the
 * graph's InitGraphModelDone handler rebuilds the drawing. Both skip their work while the wizard
 * marks this page as loaded, a flag set at the end of graph building and cleared by PrevPage.
 * Graph edge clicks and table commands all go through LinkSelected, which toggles a link for the
 * chosen LSP in its row, its edge style and the wizard data. Switching LSP parks the current link
 * list in a per-LSP cache and restores the list of the newly chosen one.
 */
using static BELROBEX.NCDefinitions;
using BELROBEX.NetworkConfigurator;
using DevExpress.Xpf.Core;
using GalaSoft.MvvmLight.Command;
using BELROBEX.Common;
using BELROBEX.Gui.WizardConnection;
using BELROBEX.EvveLia;
using BELROBEX.EvveLia.ViewModel.HelperClasses;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.NetworkConfigurator.ServiceWizard.DAO;
using BELROBEX.WizardConnection;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using yWorks.Canvas.Input;
using yWorks.Canvas.Model;
using yWorks.Support;
using yWorks.yFiles.UI.Model;
using yWorks.yFiles.UI;

namespace BELROBEX.Gui.WizardConnection
{
    /// <summary>
    /// State is split between the wizard data, reached through a new ConnectionWizardDataHandler in
    /// each method, and local caches that LoadPage rebuilds. isValid becomes true on any link
    /// toggle and otherwise takes the wizard's VerifyProtectedPath result.
    /// </summary>
    public class WizardLinkProtectionSelectViewModel : WizardConnectionPageViewModel, ICommonUnitTest
    {
        public WizardLinkProtectionSelectViewModel(GuiWizard gWiz)
            : base(gWiz)
        {
            // Creacion y vinculracion de eventos grafica asociada
            this.MyGraphLinkSelection = new GraphDefaultLayerVM(false);
            // The handler builds the graph content, so it is attached as soon as the graph object
            // exists; OnDispose detaches it.
            this.MyGraphLinkSelection.InitGraphModelDone += this.LinkSelectionGraph_InitGraphModelDone;

            // Needs MyGraphLinkSelection to exist already, because it wires the edit command, the
            // highlight decorators and the click handler onto that graph.
            this.NodeSelectConfigureInteraction();

            this.InitGraphIcons();

            // The row collections stay null until this call, so nothing earlier in the constructor
            // may read them.
            this.InitTables();
        }

        #region Properties

        /// <summary>
        /// Read by both IsValid and IsSuccess; it stays false until a link is toggled or the
        /// wizard's protected-path check runs.
        /// </summary>
        private bool isValid = false;
        /// <summary>
        /// Filled by reference in DoValidStep and emptied again on each link toggle.
        /// </summary>
        private string pageMessage;
        /// <summary>
        /// Node currently highlighted as follow-me; replaced by the value the ElementFollowMe
        /// extension returns and set back to null by ClearElementFollowMe.
        /// </summary>
        private IElement elementFollowMe = null;
        private ElementRowTag nodeRowFollowMe = null;
        /// <summary>
        /// Same role as elementFollowMe but for links; RemoveGraphCommandExecute clears it first,
        /// and the bulk select and deselect commands act on it.
        /// </summary>
        private IElement linkFollowMe = null;
        private ElementRowTag linkRowFollowMe = null;
        /// <summary>
        /// Maps a protection mode code to its translated name; LoadPage rebuilds it and hands the
        /// same dictionary to every LSP row.
        /// </summary>
        public Dictionary<int, string> ProtectionModes { get; private set; }

        public IMyGraphBase MyGraphBase
        {
            // The same object as MyGraphLinkSelection, exposed under the interface the follow-me
            // helpers take.
            get { return this.MyGraphLinkSelection; }
        }

        /// <summary>
        /// Grafica selección de enlaces
        /// </summary>
        public IMyGraphBase MyGraphLinkSelection { get; private set; }

        /// <summary>
        /// gráfico de la selección de enlaces
        /// </summary>
        public IGraph ItsLinkSelectionGraphVM
        {
            // The graph model behind the view; NodeSelectConfigureInteraction installs decorators
            // on it and UpdateRowChecksDueGraph walks its nodes.
            get { return this.MyGraphLinkSelection.ItsGraphVM; }
        }

        /// <summary>
        /// selección de nodos
        /// </summary>
        public ObservableCollection<ElementRowTag> NodeSelectionElements { get; set; }

        /// <summary>
        /// Selección múltiple de nodos
        /// </summary>
        public ObservableCollection<ElementRowTag> NodeSelectionElementsSelection { get; set; }

        /// <summary>
        /// selección de enlaces
        /// </summary>
        public ObservableCollection<LinkRowTag> LinkSelectionElements { get; private set; }

        /// <summary>
        /// Selección única de enlaces
        /// </summary>
        public ObservableCollection<LinkRowTag> LinkSelectionElementsSelection { get; set; }

        /// <summary>
        /// selección LSP
        /// </summary>
        public ObservableCollection<LspRowTag> LspSelectionElements { get; private set; }

        /// <summary>
        /// Selección única para LSP
        /// </summary>
        public ObservableCollection<LspRowTag> LspSelectionElementsSelection { get; set; }

        /// <summary>
        /// Propiedad que se actualiza cada vez que el usuario elige en la lista de selección de nodos
        /// Implementación comando 'Next' / 'Previous'
        /// </summary>
        public ElementRowTag NodeRowFollowMe
        {
            get { return this.nodeRowFollowMe; }
            set
            {
                this.nodeRowFollowMe = value;

                // A null value skips ElementFollowMe, so the previous highlight stays until
                // ClearElementFollowMe removes it.
                if (this.nodeRowFollowMe != null)
                {
                    this.ElementFollowMe(this.nodeRowFollowMe.ItsElement);
                }

                // The multi-row selection is emptied after every assignment, null included.
                this.NodeSelectionElementsSelection.Clear();
            }
        }

        /// <summary>
        /// Propiedad que se actualiza cada vez que el usuario elige en la lista de selección de enlaces
        /// Implementación comando 'Next' / 'Previous'
        /// </summary>
        public ElementRowTag LinkRowFollowMe
        {
            get { return this.linkRowFollowMe; }
            set
            {
                this.linkRowFollowMe = value;

                // As with nodes, null keeps the current link highlight; only ClearLinkFollowMe
                // removes it.
                if (this.linkRowFollowMe != null)
                {
                    this.LinkFollowMe(this.linkRowFollowMe.ItsElement);
                }

                this.LinkSelectionElementsSelection.Clear();
            }
        }

        /// <summary>
        /// Row of the LSP whose links are being edited; while it is null, LinkSelected warns
        /// instead of toggling.
        /// </summary>
        private LspRowTag lspSelected;
        /// <summary>
        /// Links toggled on for the current LSP. After SelectLsp it can be the very list stored in
        /// tempSelection, which is why ClearLsp saves a copy before clearing it.
        /// </summary>
        private List<IElement> linkSelected = new List<IElement>();
        /// <summary>
        /// Node element to table row; used to mirror graph state into row checks and to find the
        /// rows to dispose.
        /// </summary>
        readonly Dictionary<IElement, ElementRowTag> elementRowTag = new Dictionary<IElement, ElementRowTag>();
        /// <summary>
        /// Link element to table row; LoadPage gives rows only to non-external configured links, so
        /// external edges have no entry here.
        /// </summary>
        readonly Dictionary<IElement, ElementRowTag> linkRowTag = new Dictionary<IElement, ElementRowTag>();
        /// <summary>
        /// Keyed by a row's LspCounter, which LoadPage makes equal to that row's index in
        /// LspSelectionElements; SetProtectionModeCommandExecute relies on this equality.
        /// </summary>
        readonly Dictionary<int, LSPInfo> lspInfos = new Dictionary<int, LSPInfo>();
        /// <summary>
        /// Saved link lists per LSP, written when the user leaves an LSP and read back when it is
        /// chosen again; LoadPage empties it.
        /// </summary>
        readonly Dictionary<LSPInfo, List<IElement>> tempSelection = new Dictionary<LSPInfo, List<IElement>>();
        /// <summary>
        /// True for the single-path LAG topology. The LspSelected setter then ignores the view, and
        /// LoadPage picks the LSP itself when there is exactly one row.
        /// </summary>
        private bool singleLsp;

        /// <summary>
        /// Propiedad que se actualiza cada vez que el usuario elige en la lista de selección de Lsps
        /// Implementación comando 'Next' / 'Previous'
        /// </summary>
        public LspRowTag LspSelected
        {
            get { return this.lspSelected; }

            set
            {
                // With a single LSP, the LSP picked by LoadPage stays fixed. Assignments from the
                // view are dropped, and the selection collection below is not cleared either.
                if (this.singleLsp)
                {
                    return;
                }

                // Picking the row that is already current does nothing, so its cached list is not
                // rewritten.
                if (this.lspSelected != value)
                {
                    // Order matters: ClearLsp must still see the old row to save its links under
                    // the old LSPInfo and reset them, and SelectLsp must see the new row to
                    // restore its saved list. For example, switching from row 0 with links A and B
                    // to row 1 stores [A, B] for the first LSP. linkSelected then holds row 1's
                    // saved list, or stays empty if row 1 was never edited.
                    this.ClearLsp();

                    this.lspSelected = value;

                    this.SelectLsp();

                    // ItsGraphControl can be null before the view has created it; the visual
                    // refresh is skipped then.
                    if (this.MyGraphLinkSelection.ItsGraphControl != null)
                    {
                        this.MyGraphLinkSelection.ItsGraphControl.UpdateVisual();
                    }
                }

                this.LspSelectionElementsSelection.Clear();
            }
        }

        private ICommand addGraphCommand;
        private ICommand removeGraphCommand;
        private ICommand selectCommand;
        private ICommand selectLinkCommand;
        private ICommand deselectLinkCommand;
        private ICommand editModeCommand;
        private ICommand setProtectionModeCommand;
        #endregion

        #region ViewModel methods

        /// <summary>
        /// Detaches both handlers attached in the constructor, then disposes the graph and every
        /// node and link row. Any exception is logged rather than passed to the caller.
        /// </summary>
        protected override void OnDispose()
        {
            try
            {
                this.MyGraphLinkSelection.InitGraphModelDone -= this.LinkSelectionGraph_InitGraphModelDone;

                this.MyGraphLinkSelection.EditorInputMode.ItemClicked -= this.EditorInputMode_ItemClicked;

                this.MyGraphLinkSelection.Dispose();

                foreach (var row in this.elementRowTag)
                {
                    row.Value.Dispose();
                }

                foreach (var row in this.linkRowTag)
                {
                    row.Value.Dispose();
                }
            }
            catch (Exception eX)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "OnDispose {0}: {1}", this.GetType().Name, eX.ToString());
            }
        }

        public override string DisplayName
        {
            get { return GuiTranslation.Translate("TitleConnectionWizardProtectionSetup", ModuleType.Wizard); }
        }

        /// <summary>
        /// IsValid and IsSuccess both return the same flag, so the page counts as successful only
        /// after a link toggle or a passed check.
        /// </summary>
        public override bool IsValid()
        {
            return this.isValid;
        }

        /// <summary>
        /// Going back is always allowed; PrevPage undoes this page's choices in the wizard data.
        /// </summary>
        public override bool IsPreviousPageValid()
        {
            return true;
        }

        public override bool IsSuccess()
        {
            return this.isValid;
        }

        /// <summary>
        /// Load Page Information
        /// </summary>
        public override void LoadPage()
        {
            // check for 'selected links to protect' (last selection)
            if (this.ItsGuiWizard.IsPageContentLoaded(this.ItsGuiWizard.GetWizardPageNumber(this.GetType().Name)))
            {
                // The loaded flag is set at the end of InitGraphModelDone and reset by PrevPage,
                // so coming forward again keeps the current tables and choices.
                return;
            }

            // A handler is created per method over the shared wizard data; none is kept in a
            // field.
            ConnectionWizardDataHandler dataHandler = new ConnectionWizardDataHandler(this.ItsGuiWizard.WizardData as ConnectionWizardData);

            this.ProtectionModes.Clear();

            // Each mode code is cast to PathProtectionType only to get a name for translation; the
            // integer code stays the dictionary key.
            foreach (var moduleCode in dataHandler.AvailableProtectionModes)
            {
                this.ProtectionModes.Add(moduleCode, GuiTranslation.Translate(((PathProtectionType)moduleCode).ToString(), ModuleType.Wizard));
            }

            // Init Local Variables
            dataHandler.ClearSelectedProtectionLinks();
            // Every local cache is emptied together with the wizard's stored protection links, so
            // no earlier link choice survives a rebuild of the page.
            this.tempSelection.Clear();
            this.NodeSelectionElements.Clear();
            this.elementRowTag.Clear();
            this.LinkSelectionElements.Clear();
            this.linkRowTag.Clear();
            this.LspSelectionElements.Clear();
            this.lspInfos.Clear();
            this.linkSelected.Clear();

            // Obtiener lista seleccionados y no seleccioandos
            List<Address> selectedNodes = dataHandler.SelectedNodes;

            // Addresses with no configured node, or whose node is already listed, are skipped, so
            // a repeated address yields a single row.
            foreach (Address address in dataHandler.AvailableNodes)
            {
                IElement element = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(address);

                if (element == null || this.elementRowTag.ContainsKey(element))
                {
                    continue;
                }

                ElementRowTag elementRow = new ElementRowTag(element);

                // Elements can not be unselect
                elementRow.ElementSelectedEnable = false;

                // Selected by the designer in a previous wizard page
                if (selectedNodes.Contains(address))
                {
                    elementRow.ElementSelected = true;
                }
                else
                {
                    elementRow.ElementSelected = false;
                }

                this.NodeSelectionElements.Add(elementRow);
                this.elementRowTag.Add(element, elementRow);
            }

            // Cargar LSPs
            int lspCounter = 0;

            // Only LSPs with exactly two edge nodes get a row, and lspCounter counts accepted LSPs
            // only. With edge-node counts 2, 3, 2, the first and third LSP become rows 0 and 1,
            // and lspInfos maps 0 and 1 back to them.
            foreach (LSPInfo info in dataHandler.XTRANConnectionInfo.LSPs)
            {
                // LSPs with full LAG protection shall only have two edge nodes. Those ones that have more, will be the ones deployed supporting links
                if (info.EdgeNodes.Count == 2)
                {
                    // Setting the default mode below calls First() on ProtectionModes, which
                    // throws when the dictionary is empty, so at least one available mode is
                    // assumed once any LSP qualifies.
                    LspRowTag lspRow = new LspRowTag(info.GetName(), lspCounter, this.SetProtectionModeCommand, this.ProtectionModes);
                    this.LspSelectionElements.Add(lspRow);
                    // The counter is both the key here and the row's index in
                    // LspSelectionElements, because rows are only ever appended in step with it.
                    this.lspInfos.Add(lspCounter, info);
                    lspCounter++;

                    // By default, first available protection mode
                    lspRow.SelectedProtectionMode = this.ProtectionModes.First().Key;
                }
            }

            // Getting links
            MethodResult result = MethodResult.OK;

            // Every configured link in the model is listed, not only those on the LSPs.
            foreach (IElement element in Statics.ItsIModel.GetConfiguredLinks(ref result))
            {
                ConfiguredLink configuredLink = element as ConfiguredLink;

                // Excludes not configured links, external links and links already added
                if (configuredLink == null || configuredLink.IsExternalElement || this.linkRowTag.ContainsKey(element))
                {
                    continue;
                }

                // Carga elementos seleccionables para cambiar LAG participants
                LinkRowTag linkRow = new LinkRowTag(element);
                linkRow.ElementDisplayName = element.GetElementName();
                // The row's command toggles the link through SelectCommandExecute, the same path a
                // graph click takes.
                linkRow.SelectCommand = this.SelectCommand;
                this.LinkSelectionElements.Add(linkRow);
                this.linkRowTag.Add(element, linkRow);
            }

            // SelectedTopology holds the topology code as an int, hence the cast of the enum
            // value.
            this.singleLsp = dataHandler.SelectedTopology == (int)TopologyTypes.SinglePathLag;

            if (this.singleLsp && this.LspSelectionElements.Count == 1)
            {
                // The field is set directly because the LspSelected setter would drop the
                // assignment now that singleLsp is true.
                this.lspSelected = this.LspSelectionElements[0];
                this.SelectLsp();
            }
        }

        /// <summary>
        /// Set focus
        /// </summary>
        public override void PageLoaded()
        {
            // Remove waiting mouse cursor
            Mouse.OverrideCursor = null;
        }

        public override void NextPage()
        {
            // Runs the protected-path check with the message box switch on and stores its result
            // in isValid.
            this.DoCheckValidLinkSelection(true);
        }

        public override void PrevPage()
        {
            // Sets every LSP's protection mode back to None and drops all stored protection links.
            // It then marks this page as not loaded, so LoadPage and InitGraphModelDone rebuild it
            // from scratch next time.
            ConnectionWizardDataHandler dataHandler = new ConnectionWizardDataHandler(this.ItsGuiWizard.WizardData as ConnectionWizardData);

            if (dataHandler.XTRANConnectionInfo != null)
            {
                // Erase protection information (if user modify it force 'review page' to be reloaded again)
                foreach (LSPInfo info in dataHandler.XTRANConnectionInfo.LSPs)
                {
                    dataHandler.SetProtectionMode(info, PathProtectionType.None);
                }

                dataHandler.ClearSelectedProtectionLinks();
            }

            this.ItsGuiWizard.PageContentLoaded(this.ItsGuiWizard.GetWizardPageNumber(this.GetType().Name), false);
        }

        public override PageVisibility IsPageVisible
        {
            get
            {
                if (this.ItsGuiWizard.ModifyAction)
                {
                    //modify, page should never be shown
                    return PageVisibility.Hidden;
                }
                else
                {
                    return base.IsPageVisible;
                }
            }
        }

        #endregion

        #region Initialization

        /// <summary>
        /// Runs once from the constructor. LoadPage only clears these collections afterwards, so
        /// the instances made here last as long as the page.
        /// </summary>
        private void InitTables()
        {
            this.NodeSelectionElements = new ObservableCollection<ElementRowTag>();
            this.NodeSelectionElementsSelection = new ObservableCollection<ElementRowTag>();
            this.LinkSelectionElements = new ObservableCollection<LinkRowTag>();
            this.LinkSelectionElementsSelection = new ObservableCollection<LinkRowTag>();
            this.LspSelectionElements = new ObservableCollection<LspRowTag>();
            this.LspSelectionElementsSelection = new ObservableCollection<LspRowTag>();
            this.ProtectionModes = new Dictionary<int, string>();
        }

        private void InitGraphIcons()
        {
        }

        /// <summary>
        /// Init graph Model 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LinkSelectionGraph_InitGraphModelDone(object sender, EventArgs e)
        {
            // Edit mode and the editor input mode are set up on every call, before the loaded
            // check, so they apply even when the existing graph content is kept.
            try
            {
                // Initialize Commands
                this.EditModeCommandExecute();

                // Configure interaction
                this.MyGraphLinkSelection.ItsGraphControl.InputModes.Add(this.MyGraphLinkSelection.EditorInputMode);

                if (this.ItsGuiWizard.IsPageContentLoaded(this.ItsGuiWizard.GetWizardPageNumber(this.GetType().Name)))
                {
                    // Has been already initialized
                    return;
                }

                // Reemplazar grafico existente
                this.MyGraphLinkSelection.GraphRemoveAllIcons();
                // The old drawing is wiped before rebuilding: icons, highlights and then the graph
                // model itself.
                this.MyGraphLinkSelection.ItsGraphControl.HighlightPaintManager.ClearHighlights();
                this.MyGraphLinkSelection.RemoveGraphModel();

                ConnectionWizardDataHandler dataHandler = new ConnectionWizardDataHandler(this.ItsGuiWizard.WizardData as ConnectionWizardData);

                // Obtain Selected and unSelected nodes
                List<Address> selectedNodes = dataHandler.SelectedNodes;

                // Set when any node added below was not already drawn; only then is the default
                // layout run, so an unchanged graph keeps its layout.
                bool newObjectsInGraph = false;

                // Build initial Graph
                // Prepare protection related information
                GuiConnectionWizard wizard = this.ItsGuiWizard as GuiConnectionWizard;

                if (wizard != null)
                {
                    // Nodes placed in the graph on earlier wizard pages are drawn again and
                    // enabled only if they are among the selected nodes. Selected nodes missing
                    // from that list are added next as enabled.
                    foreach (IElement element in wizard.NodesInGraph)
                    {
                        if (!this.MyGraphLinkSelection.ElementInGraph(element))
                        {
                            newObjectsInGraph = true;
                        }

                        bool configureNode = dataHandler.SelectedNodes.Contains(element.ElementAddress);
                        this.AddNodeInGraph(element, configureNode);
                    }
                }

                // Add Configured Nodes to graph
                foreach (Address address in selectedNodes)
                {
                    IElement element = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(address);

                    if (element != null)
                    {
                        if (!this.MyGraphLinkSelection.ElementInGraph(element))
                        {
                            newObjectsInGraph = true;
                        }

                        this.AddNodeInGraph(element, true);
                    }
                }

                // Update NodeSelection
                this.UpdateRowChecksDueGraph();

                // Add Allready created links
                MethodResult result = MethodResult.OK;

                // A link is drawn as selected when its address appears under any LSP in
                // SelectedProtectionLinks; flattening the values ignores which LSP it belongs to.
                foreach (IElement link in Statics.ItsIModel.GetConfiguredLinks(ref result))
                {
                    // Prepare protection selection related information
                    bool linkSelect = dataHandler.SelectedProtectionLinks.SelectMany(x => x.Value).Contains(link.ElementAddress);

                    // AddLinkInGraph draws an edge only when both end nodes are already in the
                    // graph, so links to undrawn nodes stay out.
                    this.AddLinkInGraph(link, linkSelect);
                }

                this.MyGraphLinkSelection.AddConnectionInfo(dataHandler.XTRANConnectionInfo);

                if (newObjectsInGraph)
                {
                    this.MyGraphLinkSelection.DrawDefaultView(true);
                }

                // With the page marked as loaded, this handler and LoadPage both skip rebuilding
                // until PrevPage resets the flag.
                this.ItsGuiWizard.PageContentLoaded(this.ItsGuiWizard.GetWizardPageNumber(this.GetType().Name), true);
            }
            catch (Exception error)
            {
                // The error is shown to the user and logged. The loaded flag stays unset, so the
                // next model initialization tries again.
                DXMessageBox.Show("InitGraphModel: " + error.Message);
                Logging.LogException(error, KnownTracer.GUI);
            }
        }

        /// <summary>
        /// Evento selección de un componente
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EditorInputMode_ItemClicked(object sender, ItemInputEventArgs<IModelItem> e)
        {
            try
            {
                // Selection of a link
                IEdge edge = (e.Item as IEdge);

                // Edit mode makes only edges clickable; any other item falls out at this null
                // check.
                if (edge == null)
                {
                    return;
                }

                ModelItemTag tag = edge.Tag as ModelItemTag;

                // An edge with no element tag has no model link to toggle.
                if (tag == null || tag.ItsElement == null)
                {
                    return;
                }

                // External links are drawn as not selectable (AddLinkInGraph) and have no row in
                // the links table, so a click on them changes nothing.
                NetworkLinkTag linkTag = tag as NetworkLinkTag;

                if (linkTag != null && !linkTag.CanSelectEdge)
                {
                    return;
                }

                // The call toggles, so clicking an already selected link deselects it.
                this.LinkSelected(tag.ItsElement);
            }
            catch (Exception eX)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "Selection_ItemSelected error: {0}", eX.ToString());
            }
        }

        #endregion

        #region AddGraph Command

        /// <summary>
        /// Created on first use and cached, so every binding gets the same command instance; the
        /// other commands below follow the same pattern.
        /// </summary>
        public ICommand AddGraphCommand
        {
            get
            {
                if (this.addGraphCommand == null)
                {
                    this.addGraphCommand = new RelayCommand<object>(
                        param => this.AddGraphCommandExecute());
                }

                return this.addGraphCommand;
            }
        }

        /// <summary>
        /// Add Elements in nodes lists to the designed graph selecting checkboxes
        /// </summary>
        private void AddGraphCommandExecute()
        {
            MethodResult result = MethodResult.OK;

            // Obtenemos datos generados en pagina anterior
            ConnectionWizardDataHandler dataHandler = new ConnectionWizardDataHandler(this.ItsGuiWizard.WizardData as ConnectionWizardData);

            // Obtain Selected and unSelected nodes
            List<Address> selectedNodes = dataHandler.SelectedNodes;

            // Añadimos nodos necesarios
            foreach (ElementRowTag row in NodeSelectionElementsSelection.GetSelection(this.NodeRowFollowMe))
            {
                // Change in selectelements graph
                if (row.RowIsChecked)
                {
                    // Checked rows belong to nodes already in the graph, so only unchecked rows
                    // are added.
                    continue;
                }

                ConfiguredNode element = row.ItsElement as ConfiguredNode;

                if (element != null)
                {
                    bool configureNode = selectedNodes.Contains(element.ElementAddress);
                    // A newly added node gets the enabled look only if it was chosen on an earlier
                    // page.
                    this.AddNodeInGraph(element, configureNode);
                }
            }

            // Carga enlaces
            foreach (IElement element in Statics.ItsIModel.GetConfiguredLinks(ref result))
            {
                // All links are offered again because a link is drawn only once both its end nodes
                // are present, and the nodes just added can make more links drawable.
                bool linkSelect = dataHandler.SelectedProtectionLinks.SelectMany(x => x.Value).Contains(element.ElementAddress);
                this.AddLinkInGraph(element, linkSelect);
            }

            // The layout is always redone here, unlike graph initialization, which relays out only
            // when new nodes appear.
            this.MyGraphLinkSelection.DrawDefaultView(true);
            this.ClearElementFollowMe();
        }

        #endregion AddGraph Command

        #region RemoveGraph Command

        public ICommand RemoveGraphCommand
        {
            get
            {
                if (this.removeGraphCommand == null)
                {
                    this.removeGraphCommand = new RelayCommand<object>(
                        param => this.RemoveGraphCommandExecute());
                }

                return this.removeGraphCommand;
            }
        }

        /// <summary>
        /// Remove from graph selected elements from the elements list
        /// </summary>
        private void RemoveGraphCommandExecute()
        {
            ConnectionWizardDataHandler dataHandler = new ConnectionWizardDataHandler(this.ItsGuiWizard.WizardData as ConnectionWizardData);

            // Clear LinkFollowMeSelection
            if (this.linkFollowMe != null)
            {
                this.ClearLinkFollowMe();
            }

            // Eliminamos los nodos extraidos
            foreach (ElementRowTag row in NodeSelectionElementsSelection.GetSelection(this.NodeRowFollowMe))
            {
                // Only rows known to this page whose node was not chosen on an earlier page are
                // removed; nodes selected earlier always stay in the graph.
                if (this.elementRowTag.ContainsKey(row.ItsElement) && !dataHandler.SelectedNodes.Contains(row.ItsElement.ElementAddress))
                {
                    // If we are FollowingMe this element -> Clear FollowMe
                    if (this.elementFollowMe != null && this.elementFollowMe == row.ItsElement)
                    {
                        this.ClearElementFollowMe();
                    }

                    // Remove graph component
                    IModelItem modelItem = null;

                    if (this.MyGraphLinkSelection.GetElementFromGraph(row.ItsElement, ref modelItem))
                    {
                        // Only items tagged with DefaultElementTag are removed, and their row is
                        // unchecked so AddGraphCommandExecute can add them again.
                        if (modelItem.Tag is DefaultElementTag)
                        {
                            this.MyGraphLinkSelection.GraphRemoveElement(row.ItsElement);
                            this.elementRowTag[row.ItsElement].RowChecked(false);
                        }
                    }
                }
            }
        }

        #endregion RemoveGraph Command

        #region Select Command

        public ICommand SelectCommand
        {
            get
            {
                if (this.selectCommand == null)
                {
                    this.selectCommand = new RelayCommand<object>(
                        param => this.SelectCommandExecute(param));
                }

                return this.selectCommand;
            }
        }

        /// <summary>
        /// selection of a link in the table
        /// </summary>
        /// <param name="param"></param>
        private void SelectCommandExecute(object param)
        {
            // The parameter is the clicked row; any other value, or a row with no element, is
            // ignored.
            ElementRowTag selectedLink = param as ElementRowTag;

            if (selectedLink == null || selectedLink.ItsElement == null)
            {
                return;
            }

            this.LinkSelected(selectedLink.ItsElement);
        }

        #endregion

        #region Select link command (bulk)

        public ICommand SelectLinkCommand
        {
            get { return this.selectLinkCommand ?? (this.selectLinkCommand = new RelayCommand(this.SelectLink)); }
        }

        /// <summary>Select last Follow-Me link and all other highlighted links in link table <./summary>
        private void SelectLink()
        {
            // LinkSelected toggles, so each link is passed only while it is not yet selected;
            // otherwise the bulk select would turn it off. The follow-me link goes first, then
            // every highlighted table row.
            if (this.linkFollowMe != null && !this.linkSelected.Contains(this.linkFollowMe))
            {
                // Focus link
                this.LinkSelected(this.linkFollowMe);
            }
            
            foreach (LinkRowTag row in this.LinkSelectionElementsSelection)
            {
                if (row.ItsElement != null && !this.linkSelected.Contains(row.ItsElement))
                {
                    // Focus link
                    this.LinkSelected(row.ItsElement);
                }
            }
        }

        #endregion

        #region Deselect link command (bulk)

        public ICommand DeselectLinkCommand
        {
            get { return this.deselectLinkCommand ?? (this.deselectLinkCommand = new RelayCommand(this.DeselectLink)); }
        }

        /// <summary>
        /// Works like SelectLink in reverse: only links that are currently selected are passed, so
        /// the toggle turns each of them off.
        /// </summary>
        private void DeselectLink()
        {
            if (this.linkFollowMe != null && this.linkSelected.Contains(this.linkFollowMe))
            {
                // Focus link
                this.LinkSelected(this.linkFollowMe);
            }

            foreach (LinkRowTag row in this.LinkSelectionElementsSelection)
            {
                if (row.ItsElement != null && this.linkSelected.Contains(row.ItsElement))
                {
                    // Focus link
                    this.LinkSelected(row.ItsElement);
                }
            }
        }

        #endregion

        #region EditModeCommand

        /// <summary>
        /// Set view mode to EditAction ViewMode
        /// </summary>
        public ICommand EditModeCommand
        {
            get
            {
                if (this.editModeCommand == null)
                {
                    this.editModeCommand = new RelayCommand<object>(
                        param => this.EditModeCommandExecute());
                }

                return this.editModeCommand;
            }
        }

        /// <summary>
        /// Set view mode to EditAction ViewMode
        /// </summary>
        private void EditModeCommandExecute()
        {
            // Mode Edit View
            this.MyGraphLinkSelection.EditIsChecked = true;

            // Gestión Actions accepted 
            this.MyGraphLinkSelection.ViewerInputMode.MarqueeSelectionInputMode.Enabled = false;
            this.MyGraphLinkSelection.ViewerInputMode.MarqueeSelectableItems = GraphItemTypes.None;
            this.MyGraphLinkSelection.ViewerInputMode.MoveViewportInputMode.Enabled = true;
            this.MyGraphLinkSelection.EditorInputMode.MovableItems = GraphItemTypes.None;
            // Only edges are clickable, and nothing can be moved or selected, so clicks reach
            // EditorInputMode_ItemClicked without changing the graph's own selection. Selection
            // painting is off too, so link state is shown only through edge status.
            this.MyGraphLinkSelection.EditorInputMode.ClickableItems = GraphItemTypes.Edge;
            this.MyGraphLinkSelection.EditorInputMode.SelectableItems = GraphItemTypes.None;

            this.MyGraphLinkSelection.ItsGraphControl.SelectionPaintManager.Enabled = false;
        }

        #endregion

        #region SetProtectionMode Command

        public ICommand SetProtectionModeCommand
        {
            get
            {
                if (this.setProtectionModeCommand == null)
                {
                    this.setProtectionModeCommand = new RelayCommand<object>(
                        param => this.SetProtectionModeCommandExecute(param));
                }

                return this.setProtectionModeCommand;
            }
        }

        /// <summary>
        /// Protection type for an LSP
        /// </summary>
        /// <param name="param"></param>
        private void SetProtectionModeCommandExecute(object param)
        {
            // The parameter is an LSP counter, which LoadPage makes both the key into lspInfos and
            // the row index in LspSelectionElements.
            int lspCounter = (int)param;

            if (!this.lspInfos.ContainsKey(lspCounter))
            {
                return;
            }

            ConnectionWizardDataHandler dataHandler = new ConnectionWizardDataHandler(this.ItsGuiWizard.WizardData as ConnectionWizardData);

            // The wizard data and the check are touched only when the row's mode differs from the
            // stored one, so picking the same mode again does nothing.
            if (this.LspSelectionElements[lspCounter].SelectedProtectionMode != (int)dataHandler.GetProtectionMode(this.lspInfos[lspCounter]))
            {
                dataHandler.SetProtectionMode(this.lspInfos[lspCounter], (PathProtectionType)this.LspSelectionElements[lspCounter].SelectedProtectionMode);

                // The check runs without a message box here; NextPage repeats it with one.
                this.DoCheckValidLinkSelection();
            }
        }

        #endregion

        #region Graph Methods

        private void NodeSelectConfigureInteraction()
        {
            // Gestion comandos
            this.MyGraphLinkSelection.EditModeCommand = this.EditModeCommand;

            // Change highlight colors
            this.ItsLinkSelectionGraphVM.GetDecorator().NodeDecorator.HighlightDecorator.SetImplementation(new NodeHighlightFollowMeInstaller());
            this.ItsLinkSelectionGraphVM.GetDecorator().EdgeDecorator.HighlightDecorator.AddChainLink(new MyEdgeLookupChainLink(MyBrushes.FollowMeBrush()));

            // Detached again in OnDispose.
            this.MyGraphLinkSelection.EditorInputMode.ItemClicked += this.EditorInputMode_ItemClicked;
        }

        /// <summary>
        /// Add Protectable node in graph
        /// </summary>
        /// <param name="node">Protectable node</param>
        /// <param name="nodeSelected">Select Node</param>
        private void AddNodeInGraph(IElement node, bool nodeSelected)
        {
            // Añadimos nodo necesarios al grafico
            this.MyGraphLinkSelection.GraphAddElement(node);
            IModelItem modelItem = null;

            // The drawn node's tag takes the same flag for both enabled and selected status, and
            // the node's table row, when it exists, mirrors that flag.
            if (this.MyGraphLinkSelection.GetElementFromGraph(node, ref modelItem))
            {
                NetworkNodeTag nodeTag = modelItem.Tag as NetworkNodeTag;

                if (nodeTag != null)
                {
                    nodeTag.NodeEnabledStatus = nodeSelected;
                    nodeTag.ElementSelectedStatus = nodeSelected;
                }
            }

            if (this.elementRowTag.ContainsKey(node))
            {
                this.elementRowTag[node].ElementSelected = nodeSelected;
            }
        }

        /// <summary>
        /// Add Protectable link in graph
        /// </summary>
        /// <param name="link">Protectable link</param>
        /// <param name="edgeSelected">Select link</param>
        private void AddLinkInGraph(IElement link, bool edgeSelected)
        {
            // Check if link is a Configured Link
            ConfiguredLink cLink = link as ConfiguredLink;

            // Only configured links whose address is a LinkAddress carry the two end points needed
            // below; anything else is ignored.
            if (cLink == null)
            {
                return;
            }

            // Check if Configured Link is a Protectable Link
            LinkAddress cLinkAddress = link.ElementAddress as LinkAddress;

            if (cLinkAddress == null)
            {
                return;
            }

            // Añadimos niveles de superposición y enlace al grafico (Con solo añadir nivel se añaden los nodos)
            this.MyGraphLinkSelection.GraphAddElement(link);

            // Recuperamos puertos del enlace 
            Port sourcePort = Statics.ItsIModel.ModelGetConfiguredElement<Port>(cLinkAddress.FirstEndPoint);
            Port targetPort = Statics.ItsIModel.ModelGetConfiguredElement<Port>(cLinkAddress.SecondEndPoint);

            // The link is completed only when both end ports exist and both their nodes are
            // already drawn. The ports are then added to their nodes, and the link is added again
            // so it can join them.
            if (sourcePort != null && this.MyGraphLinkSelection.ElementInGraph(sourcePort.GetNode()) && targetPort != null && this.MyGraphLinkSelection.ElementInGraph(targetPort.GetNode()))
            {
                // Añadimos puertos y enlace al grafico

                this.MyGraphLinkSelection.GraphAddElements(sourcePort.GetNode(), new List<IElement> { sourcePort });

                this.MyGraphLinkSelection.GraphAddElements(targetPort.GetNode(), new List<IElement> { targetPort });

                this.MyGraphLinkSelection.GraphAddElement(link);

                IModelItem modelItem = null;

                if (this.MyGraphLinkSelection.GetElementFromGraph(link, ref modelItem))
                {
                    NetworkLinkTag linkTag = modelItem.Tag as NetworkLinkTag;

                    if (linkTag != null)
                    {
                        // External links are drawn as plain, unselectable links; internal ones
                        // start as selected or selectable according to edgeSelected.
                        if (cLink.IsExternalElement)
                        {
                            // External link does not allow selection
                            linkTag.CanSelectEdge = false;
                            linkTag.EdgeStatus = NetworkLinkTag.EnumEdgeStatus.eLink;
                        }
                        else
                        {
                            linkTag.CanSelectEdge = true;
                            linkTag.EdgeStatus = edgeSelected ? NetworkLinkTag.EnumEdgeStatus.eXConnection : NetworkLinkTag.EnumEdgeStatus.eSelectableLink;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Syncronize connected nodes column and graph information (elements can be added to graph in previous wizard steps)
        /// </summary>
        private void UpdateRowChecksDueGraph()
        {
            // Update NodeSelection
            foreach (yWorks.yFiles.UI.Model.INode graphNode in this.ItsLinkSelectionGraphVM.Nodes)
            {
                DefaultElementTag tag = graphNode.Tag as DefaultElementTag;

                // Every graph node that has a row gets checked, including nodes placed on earlier
                // wizard pages; rows are never unchecked here.
                if (tag == null || tag.ItsElement == null || !this.elementRowTag.ContainsKey(tag.ItsElement))
                {
                    continue;
                }

                // Sync tables
                this.elementRowTag[tag.ItsElement].RowChecked(true);
            }
        }

        #endregion

        #region Selection Protection Link Methods
        
        /// <summary>
        /// Select which links are to be protected
        /// </summary>
        /// <param name="element"></param>
        private void LinkSelected(IElement element)
        {
            // Without a chosen LSP, or with a counter that lspInfos does not know, nothing changes
            // and a warning is shown.
            if (this.lspSelected == null || !this.lspInfos.ContainsKey(this.lspSelected.LspCounter))
            {
                string caption = GuiTranslation.Translate(this.ItsGuiWizard.WizardName) + " " + GuiTranslation.Translate("Warning");
                DXMessageBox.Show(GuiTranslation.Translate("ConnectionWizardSelectLspToProtect", ModuleType.Wizard), caption, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            LSPInfo info = this.lspInfos[this.lspSelected.LspCounter];
            ConnectionWizardDataHandler dataHandler = new ConnectionWizardDataHandler(this.ItsGuiWizard.WizardData as ConnectionWizardData);

            // Change image and colors
            if (this.linkSelected.Contains(element))
            {
                // Deselect branch: the row, the edge look, the local list and the wizard data
                // entry for this LSP are all reverted. The select branch below does the same in
                // reverse, so the four stay in step.
                if (this.linkRowTag.ContainsKey(element))
                {
                    this.linkRowTag[element].ElementSelected = false;
                }

                element.SetEdgeStatus(this.MyGraphLinkSelection, NetworkLinkTag.EnumEdgeStatus.eSelectableLink);

                this.linkSelected.Remove(element);

                dataHandler.RemoveSelectedProtectionLink(element.ElementAddress, info);
            }
            else
            {
                if (this.linkRowTag.ContainsKey(element))
                {
                    this.linkRowTag[element].ElementSelected = true;
                }

                element.SetEdgeStatus(this.MyGraphLinkSelection, NetworkLinkTag.EnumEdgeStatus.eXConnection);

                this.linkSelected.Add(element);

                dataHandler.AddSelectedProtectionLink(element.ElementAddress, info);
            }

            // The LSP row shows as selected while it has at least one link.
            this.SetSelectedIconLsp();

            // Update graph
            this.MyGraphLinkSelection.ItsGraphVM.InvalidateDisplays();

            // Page Refresh
            this.ItsGuiWizard.PageContentLoaded(this.ItsGuiWizard.GetWizardPageNumber(typeof(WizardSummaryPageViewModel).Name), false);

            // Reset previous valid selection page
            this.isValid = true;
            // The summary page's loaded flag was just reset, so that page rebuilds with the new
            // choice. This page counts as valid again, and its old check message is dropped until
            // the next check.
            this.pageMessage = string.Empty;
        }

        /// <summary>
        /// Live update of FollowMeElement
        /// </summary>
        /// <param name="element"></param>
        private void ElementFollowMe(IElement element)
        {
            // Clear FollowMe
            if (element == null)
            {
                return;
            }

            // The extension receives the previous follow-me element and returns the new one, which
            // the field then keeps.
            this.elementFollowMe = element.ElementFollowMe(this.elementFollowMe, this.elementRowTag, this.MyGraphBase);
        }

        /// <summary>
        /// Elimina la iluminación de un nodo
        /// </summary>
        private void ClearElementFollowMe()
        {
            if (this.elementFollowMe == null)
            {
                return;
            }

            // Uses the node row map, while ClearLinkFollowMe passes the link row map.
            this.elementFollowMe.ClearElementFollowMe(this.elementRowTag, this.MyGraphBase, false);

            this.elementFollowMe = null;
        }

        /// <summary>
        /// Live update of NodeFollowMeElement
        /// </summary>
        /// <param name="element"></param>
        private void LinkFollowMe(IElement element)
        {
            // Clear FollowMe
            if (element == null)
            {
                return;
            }

            // Same exchange as ElementFollowMe, but with the link field and the link row map.
            this.linkFollowMe = element.ElementFollowMe(this.linkFollowMe, this.linkRowTag, this.MyGraphBase);
        }

        /// <summary>
        /// Elimina la iluminación de un link
        /// </summary>
        private void ClearLinkFollowMe()
        {
            if (this.linkFollowMe == null)
            {
                return;
            }

            this.linkFollowMe.ClearElementFollowMe(this.linkRowTag, this.MyGraphBase, false);

            this.linkFollowMe = null;
        }

        /// <summary>
        /// Update images
        /// </summary>
        private void SetSelectedIconLsp()
        {
            // Only the current LSP row's icon is updated, based on the links chosen for that LSP.
            if (this.lspSelected == null)
            {
                return;
            }

            // Has al ineast one link selected?
            if (this.linkSelected.Count == 0)
            {
                // Clear images for not initialized
                this.lspSelected.ElementSelected = false;
            }
            else
            {
                this.lspSelected.ElementSelected = true;
            }
        }

        /// <summary>
        /// Clean LSP for protection selection
        /// </summary>
        private void ClearLsp()
        {
            if (this.lspSelected == null)
            {
                return;
            }

            // SetSelectedIconLsp still sees the old link list here, so the row keeps its selected
            // icon when it has links even after the highlight is removed.
            this.lspSelected.RowHighlighted = false;
            this.SetSelectedIconLsp();

            if (!this.lspInfos.ContainsKey(this.lspSelected.LspCounter))
            {
                return;
            }

            LSPInfo info = this.lspInfos[this.lspSelected.LspCounter];

            // Clear FollowMe highlighted link
            foreach (LinkAddress address in info.Links)
            {
                ConfiguredLink link = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredLink>(address);

                // Look for the link on the graph
                IModelItem modelItem = null;

                if (link != null && this.MyGraphLinkSelection.GetElementFromGraph(link, ref modelItem))
                {
                    NetworkLinkTag linkTag = modelItem.Tag as NetworkLinkTag;

                    if (linkTag != null)
                    {
                        // Undoes the path marking that SelectLsp puts on each drawn link of the
                        // LSP.
                        linkTag.FollowElement = false;
                    }
                }
            }

            // Save selection
            List<IElement> listCopy = new List<IElement>();
            // A copy is stored because linkSelected is cleared below and may itself be the list
            // already held in tempSelection.
            listCopy.AddRange(this.linkSelected);

            if (this.tempSelection.ContainsKey(info))
            {
                this.tempSelection[info] = listCopy;
            }
            else
            {
                this.tempSelection.Add(info, listCopy);
            }

            // Deselect modified LSP
            ConnectionWizardDataHandler dataHandler = new ConnectionWizardDataHandler(this.ItsGuiWizard.WizardData as ConnectionWizardData);
            // Removes the connection information drawn on the graph; SelectLsp adds it back for
            // the next LSP.
            this.MyGraphLinkSelection.RemoveConnectionInfo(dataHandler.XTRANConnectionInfo, false, true, false);

            foreach (IElement element in this.linkSelected)
            {
                // Every selected link has a row: links reach linkSelected only through graph or
                // table toggles, and the graph ignores clicks on the external links, which have none.
                this.linkRowTag[element].ElementSelected = false;
                element.SetEdgeStatus(this.MyGraphLinkSelection, NetworkLinkTag.EnumEdgeStatus.eSelectableLink);
            }

            this.linkSelected.Clear();
            // Left null; the setter assigns the next row right after this call, and SelectLsp does
            // nothing on null.
            this.lspSelected = null;
        }

        /// <summary>
        /// Select LSP for protection selection
        /// </summary>
        private void SelectLsp()
        {
            if (this.lspSelected == null)
            {
                return;
            }

            // The row is highlighted even when lspInfos does not know its counter.
            this.lspSelected.RowHighlighted = true;

            if (!this.lspInfos.ContainsKey(this.lspSelected.LspCounter))
            {
                return;
            }

            LSPInfo info = this.lspInfos[this.lspSelected.LspCounter];
            ConnectionWizardDataHandler dataHandler = new ConnectionWizardDataHandler(this.ItsGuiWizard.WizardData as ConnectionWizardData);
            
            // Highlight lsp link
            // Recover edge structure with following links
            foreach (LinkAddress address in this.lspInfos[this.lspSelected.LspCounter].Links)
            {
                ConfiguredLink link = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredLink>(address);
                
                // Look for the link on the graph
                IModelItem modelItem = null;

                if (link != null && this.MyGraphLinkSelection.GetElementFromGraph(link, ref modelItem))
                {
                    NetworkLinkTag linkTag = modelItem.Tag as NetworkLinkTag;

                    if (linkTag != null)
                    {
                        // Marks each link of the LSP path, looked up by address in the model and
                        // then in the graph; links that are not drawn are skipped.
                        linkTag.FollowElement = true;
                    }
                }
            }

            // Add Connection Information by link (secondary containers can be added, but not added to configureLinks list)
            this.MyGraphLinkSelection.AddConnectionInfo(dataHandler.XTRANConnectionInfo);

            // Update Selected links
            if (this.tempSelection.ContainsKey(info))
            {
                // The cached list becomes linkSelected itself, not a copy, so later toggles also
                // change the cached list until ClearLsp replaces it. For an LSP with no cached
                // list, linkSelected stays as the empty list that ClearLsp or LoadPage left.
                this.linkSelected = this.tempSelection[info];

                // Change link state in elements list
                foreach (IElement element in this.linkSelected)
                {
                    this.linkRowTag[element].ElementSelected = true;
                    element.SetEdgeStatus(this.MyGraphLinkSelection, NetworkLinkTag.EnumEdgeStatus.eXConnection);
                }
            }
        }

        private void DoCheckValidLinkSelection(bool messageBox = false)
        {
            GuiConnectionWizard connectionWizard = this.ItsGuiWizard as GuiConnectionWizard;
            // DoValidStep writes its message into pageMessage by reference and receives the
            // messageBox switch unchanged; its result replaces isValid.
            this.isValid = connectionWizard.DoValidStep(ConnectionWizardDataHandler.ConnectionWizardStep.VerifyProtectedPath, ref this.pageMessage, messageBox);
        }

        #endregion
    }
}
