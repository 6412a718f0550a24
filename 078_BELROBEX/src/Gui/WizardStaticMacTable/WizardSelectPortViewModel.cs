/*
 * Lets the user pick one service and then one of its ports for the static MAC table wizard.
 * LoadPage runs a wizard step that lists the eligible services and fills the service table, with
 * each row showing that service's static MAC count. When the graph model reports it is
 * initialized, the graph is built from the configured nodes and links, and the page content is
 * marked loaded. Checking a service stores its address in the shared wizard data, makes it the
 * followed service in the graph and runs a second step to fill the port table. Checking a port
 * stores its address, and the page is valid once both addresses are set.
 */
namespace BELROBEX.Gui.WizardStaticMacTable
{
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using DevExpress.Mvvm.Native;
using DevExpress.Xpf.Core;
using GalaSoft.MvvmLight.Command;
using GUIModel;
using Common;
using BELROBEX.EvveLia;
using BELROBEX.EvveLia.ViewModel.HelperClasses;
using BELROBEX.GuiRD;
using BELROBEX.StaticMacTable.NetworkConfigurator.Wizard;
using yWorks.Canvas;
using yWorks.Canvas.Input;
using yWorks.Canvas.Model;
using yWorks.yFiles.UI.Model;
using yWorks.Canvas.Events;

public class WizardSelectPortViewModel : WizardBasePageViewModel
{
    /// <summary>
    /// Maps each service shown in the service table to its row, so that selecting a row can uncheck
    /// the others; it is also passed to ElementFollowMe.
    /// </summary>
    private readonly Dictionary<IElement, ElementRowTag> serviceRowTag = new Dictionary<IElement, ElementRowTag>();

    /// <summary>
    /// Maps each port shown in the port table to its row; it is rebuilt whenever the port table is
    /// refilled.
    /// </summary>
    private readonly Dictionary<IElement, ElementRowTag> portRowTag = new Dictionary<IElement, ElementRowTag>();

    /// <summary>
    /// Element currently followed in the graph, as returned by ElementFollowMe; null when none.
    /// FillPortTable only works when it is a Service.
    /// </summary>
    private IElement serviceFollowMe;

    /// <summary>
    /// Backing field of ServiceRowFollowMe; it holds the last row assigned, which can be an
    /// unchecked row.
    /// </summary>
    private ElementRowTag serviceRowFollowMe;

    private StaticMacTableWizardDataHandler dataHandler;

    /// <summary>
    /// General wizard gui data tracking.
    /// </summary>
    private StaticMacTableWizardDataHandler DataHandler
    {
        get
        {
            // The reference check rebuilds the handler whenever the wizard's WizardData object is
            // replaced, as after every WizardStep call here, so reads never use the previous data.
            if (this.dataHandler == null ||
                this.dataHandler.WizardData != this.ItsGuiWizard.WizardData)
            {
                this.dataHandler = new StaticMacTableWizardDataHandler(this.ItsGuiWizard.WizardData);
            }

            return this.dataHandler;
        }
    }

    public WizardSelectPortViewModel(GuiWizard gWiz)
        : base(gWiz)
    {
        this.MyGraphMac = new GraphDefaultLayerVM(false);
        // The graph is populated only in this handler, after the graph model finishes
        // initializing.
        this.MyGraphMac.InitGraphModelDone += this.MacTableGraph_InitGraphModelDone;

        this.ConfigureInteraction();
        this.InitTables();
    }

    protected override void OnDispose()
    {
        try
        {
            this.MyGraphMac.Dispose();
            this.MyGraphMac.InitGraphModelDone -= this.MacTableGraph_InitGraphModelDone;
        }
        catch (Exception e)
        {
            Logging.Write(
                KnownTracer.GUI,
                TracingLevel.Error,
                "OnDispose {0}: {1}",
                this.GetType().Name,
                e.ToString());
        }
    }

    public override string DisplayName => GuiTranslation.Translate("TitleWizardStaticMacTableSelectPort");

    public IMyGraphBase MyGraphBase => this.MyGraphMac;

    public IMyGraphBase MyGraphMac { get; private set; }

    public IGraph ItsMacGraphVM => this.MyGraphMac.ItsGraphVM;

    public ObservableCollection<ElementRowTag> ServiceSelectionElements { get; private set; }

    public ObservableCollection<ElementRowTag> ServiceSelectionElementsSelection { get; private set; }

    public ObservableCollection<ElementRowTag> PortSelectionElements { get; private set; }

    public ObservableCollection<ElementRowTag> PortSelectionElementsSelection { get; private set; }

    /// <summary>
    /// A service and a port must be selected.
    /// </summary>
    public override bool IsValid()
    {
        return this.DataHandler.SelectedServiceAddress != null &&
            this.DataHandler.SelectedPortAddress != null;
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
    /// Loads the services that can be selected.
    /// </summary>
    public override void LoadPage()
    {
        // Returns early once the graph handler has marked this page loaded, so coming back to the
        // page keeps the tables and the current selection.
        if (this.ItsGuiWizard.IsPageContentLoaded(this.ItsGuiWizard.GetWizardPageNumber(this.GetType().Name)))
        {
            return;
        }

        // Clears both tables, their maps and the followed row, and removes the graph model before
        // the services are fetched again.
        this.ClearPage();

        this.DataHandler.WizardStep = StaticMacTableWizardStep.RetrieveStaticMacTableEnabledServices;

        MethodResult result;
        var wData = Statics.ItsIModel.WizardStep(this.DataHandler.WizardData, out result);

        if (!result.Success)
        {
            // The tables were already cleared by ClearPage, so on failure the page stays empty.
            Logging.Write(KnownTracer.GUI, TracingLevel.Error, "Service Wizard RetrieveStaticMacTableEnabledServices step failure: {0}.", result);
            return;
        }

        // Replacing WizardData makes DataHandler rebuild on its next read, so AvailableServices
        // and StaticMacsPerService come from this step's result.
        this.ItsGuiWizard.WizardData = wData;

        this.serviceRowTag.Clear();

        foreach (var address in this.DataHandler.AvailableServices)
        {
            var service = Statics.ItsIModel.ModelGetConfiguredElement<Service>(address);

            if (service == null)
            {
                // Addresses that do not resolve to a configured service get no row.
                continue;
            }

            var elementRowTag = new ElementRowTag(service, null, false)
            {
                SelectCommand = this.SelectServiceCommand,
                ElementSelected = false,
                ElementExtraInfo = this.DataHandler.StaticMacsPerService[address].ToString()
            };
            
            this.ServiceSelectionElements.Add(elementRowTag);

            this.serviceRowTag.Add(service, elementRowTag);
        }
    }

    public override void PageLoaded()
    {
        Mouse.OverrideCursor = null;
    }

    public override void NextPage()
    {
        // Nothing special to do if next page is loaded.
    }

    private void InitTables()
    {
        this.ServiceSelectionElements = new ObservableCollection<ElementRowTag>();
        this.ServiceSelectionElementsSelection = new ObservableCollection<ElementRowTag>();
        this.PortSelectionElements = new ObservableCollection<ElementRowTag>();
        this.PortSelectionElementsSelection = new ObservableCollection<ElementRowTag>();
    }

    protected virtual void ClearPage()
    {
        this.ServiceSelectionElements.Clear();
        this.ServiceSelectionElementsSelection.Clear();
        this.serviceRowTag.Clear();
        this.serviceRowFollowMe = null;
        
        this.PortSelectionElements.Clear();
        this.PortSelectionElementsSelection.Clear();
        this.portRowTag.Clear();
        this.MyGraphMac.RemoveGraphModel();
    }

    /// <summary>
    /// Nodes are added before links because AddLink only draws a link whose two end-point nodes are
    /// already in the graph.
    /// </summary>
    private void MacTableGraph_InitGraphModelDone(object sender, EventArgs e)
    {
        try
        {
            var vm = this.MyGraphMac;
            var graphViewerVm = vm.ItsGraphControl;
            graphViewerVm.InputModes.Add(vm.EditorInputMode);

            foreach (var element in Statics.ItsIModel.GetConfiguredNodes())
            {
                this.AddNodeInGraph(element);
            }

            var result = MethodResult.OK;

            foreach (var element in Statics.ItsIModel.GetConfiguredLinks(ref result))
            {
                this.AddLink(element);
            }

            this.MyGraphMac.DrawDefaultView(true);

            // The page is marked loaded only after drawing succeeds; an exception skips this, so
            // the next LoadPage rebuilds everything.
            this.ItsGuiWizard.PageContentLoaded(
                this.ItsGuiWizard.GetWizardPageNumber(this.GetType().Name),
                true);
        }
        catch (Exception ex)
        {
            DXMessageBox.Show("InitGraphModel: " + ex.Message);
            Logging.LogException(ex, KnownTracer.GUI);
        }
    }

    private ICommand selectServiceCommand;

    public ICommand SelectServiceCommand =>
                selectServiceCommand ?? (selectServiceCommand = new RelayCommand<object>(this.SelectService));

    private void SelectService(object tag)
    {
        if (!(tag is ElementRowTag rowTag) || rowTag.ItsElement == null)
        {
            return;
        }

        // Just one service can be seleceted.
        this.serviceRowTag.Where(s => s.Value != rowTag).ForEach(s => s.Value.ElementSelected = false);

        if (rowTag.ElementSelected == true)
        {
            // The port belongs to the previously chosen service, so a new service choice drops it.
            this.DataHandler.SelectedPortAddress = null;
            this.DataHandler.SelectedServiceAddress = rowTag.ItsElement.ElementAddress;
        }
        else
        {
            // Unchecking clears only the service address; SelectedPortAddress is left as it was,
            // but IsValid is false until a service is checked again.
            this.DataHandler.SelectedServiceAddress = null;
        }

        // The followed service changes when a row other than the followed one is checked, or when
        // a row is unchecked while one is followed. Other cases leave the graph and port table as
        // they are.
        if (this.serviceFollowMe != rowTag.ItsElement && rowTag.ElementSelected == true)
        {
            this.ServiceRowFollowMe = rowTag;
        }
        else if (this.serviceFollowMe != null && rowTag.ElementSelected == false)
        {
            this.ServiceRowFollowMe = rowTag;
        }

        if (rowTag.ElementSelected == true)
        {
            // Port rows are created disabled while the followed row is unchecked; this re-enables
            // them when that same service is checked again, because the setter is then not called.
            this.SetPortsCheckBoxEnable(true);
        }
    }

    public ElementRowTag ServiceRowFollowMe
    {
        get
        {
            return serviceRowFollowMe;
        }
        set
        {
            // The old service's graph info and port rows are removed before ElementFollowMe
            // replaces serviceFollowMe, and the new ones are added afterwards. If the result is
            // null, the graph info and port table stay empty.
            serviceRowFollowMe = value;
            
            if (serviceRowFollowMe != null)
            {
                if (this.serviceFollowMe != null)
                {
                    this.MyGraphMac.RemoveServiceInfo(serviceFollowMe);
                    this.ClearPortTable();
                }

                this.ElementFollowMe(serviceRowFollowMe.ItsElement);

                if (this.serviceFollowMe != null)
                {
                    this.MyGraphMac.AddServiceInfo(serviceRowFollowMe.ItsElement);
                    this.FillPortTable();
                }
            }

            // Runs on every assignment, including null, so the grid's own selection never outlives
            // a change of followed row.
            ServiceSelectionElementsSelection.Clear();
        }
    }

    private ICommand selectPortCommand;

    public ICommand SelectPortCommand =>
                selectPortCommand ?? (selectPortCommand = new RelayCommand<object>(this.SelectPort));

    private void SelectPort(object tag)
    {
        // Port clicks are ignored while no service is followed.
        if (!(tag is ElementRowTag rowTag) || rowTag.ItsElement == null || this.serviceFollowMe == null)
        {
            return;
        }

        // Just one port can be selected.
        this.portRowTag.Where(s => s.Value != rowTag).ForEach(s => s.Value.ElementSelected = false);

        if (rowTag.ElementSelected == true)
        {
            this.DataHandler.SelectedPortAddress = rowTag.ItsElement.ElementAddress;
        }
        else
        {
            this.DataHandler.SelectedPortAddress = null;
        }

        // Both checking and unchecking mark the static MAC table page as not loaded, so that page
        // loads again for the new port choice.
        this.ItsGuiWizard.PageContentLoaded(
                this.ItsGuiWizard.GetWizardPageNumber(typeof(WizardStaticMacTableViewModel).Name),
                false);
    }
    
    private void ConfigureInteraction()
    {
    }

    private void AddNodeInGraph(IElement node)
    {
        if (node == null)
        {
            return;
        }

        // Skips nodes that are already drawn, so an element is never added twice.
        if (this.MyGraphBase.ElementInGraph(node))
        {
            return;
        }

        IModelItem folderVm = null;

        this.MyGraphBase.GraphAddElement(node, ref folderVm);
    }

    private void AddLink(IElement link)
    {
        // Elements whose address is not a LinkAddress are ignored.
        if (!(link.ElementAddress is LinkAddress linkAddress))
        {
            return;
        }

        var fep = Statics.ItsIModel.ModelGetConfiguredElement<Port>(linkAddress.FirstEndPoint);
        var sep = Statics.ItsIModel.ModelGetConfiguredElement<Port>(linkAddress.SecondEndPoint);

        // Both end ports must resolve and their nodes must already be in the graph. Each port is
        // added under its node before the link, so the link has both ends to attach to.
        if (fep != null &&
            this.MyGraphMac.ElementInGraph(fep.GetNode()) &&
            sep != null &&
            this.MyGraphMac.ElementInGraph(sep.GetNode()))
        {
            this.MyGraphBase.GraphAddElements(fep.GetNode(), new List<IElement> { fep });
            this.MyGraphBase.GraphAddElements(sep.GetNode(), new List<IElement> { sep });

            this.MyGraphBase.GraphAddElement(link);
        }
    }

    /// <summary>
    /// Only service addresses change the followed element; any other element is ignored. The
    /// current followed element and the row map go to the element's ElementFollowMe, whose result
    /// becomes the new followed element.
    /// </summary>
    private void ElementFollowMe(IElement element)
    {
        if (element == null)
        {
            return;
        }

        var addrType = element.ElementAddress.AddressType;

        if (addrType == AddressType.ServiceAddress)
        {
            this.serviceFollowMe = element.ElementFollowMe(
                this.serviceFollowMe,
                this.serviceRowTag,
                true);
        }
    }

    /// <summary>
    /// Unlike ClearPage, this leaves PortSelectionElementsSelection as it is.
    /// </summary>
    private void ClearPortTable()
    {
        this.PortSelectionElements.Clear();
        this.portRowTag.Clear();
    }

    private void FillPortTable()
    {
        // Needs a followed Service; the probed address is then taken from the followed row.
        if (!(this.serviceFollowMe is Service service))
        {
            return;
        }

        this.DataHandler.ProbePortsServiceAddress = this.serviceRowFollowMe.ItsElement.ElementAddress;

        this.DataHandler.WizardStep = StaticMacTableWizardStep.RetrieveAvailablePortsForProbedService;

        MethodResult result;
        var wData = Statics.ItsIModel.WizardStep(this.DataHandler.WizardData, out result);

        // On failure the port table keeps its old rows, although the setter has already cleared
        // them if a service was followed before.
        if (!result.Success)
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Error, "Service Wizard RetrieveAvailablePortsForProbedService step failure: {0}.", result);
            return;
        }

        this.ItsGuiWizard.WizardData = wData;

        this.ClearPortTable();

        foreach (var address in this.DataHandler.AvailablePorts)
        {
            var port = Statics.ItsIModel.ModelGetConfiguredElement<Port>(address);

            if (port == null)
            {
                continue;
            }

            // Ports can be checked only while the followed service row is checked. A row starts
            // checked when its address equals the stored SelectedPortAddress; for example, if the
            // followed row is unchecked, every port row is disabled and unchecked.
            var enablePort = this.serviceRowFollowMe != null && this.serviceRowFollowMe.ElementSelected == true;

            var elementRowTag = new ElementRowTag(port, null, false)
            {
                SelectCommand = this.SelectPortCommand,
                ElementSelected = port.ElementAddress.Equals(this.DataHandler.SelectedPortAddress) && enablePort,
                ElementSelectedEnable = enablePort,
                ElementExtraInfo = this.DataHandler.StaticMacsPerPort[address].ToString()
            };

            this.PortSelectionElements.Add(elementRowTag);

            this.portRowTag.Add(port, elementRowTag);
        }
    }

    /// <summary>
    /// Enable or disable port selection checkbox
    /// </summary>
    /// <param name="enable">True to enable the checkbox. False to disable</param>
    private void SetPortsCheckBoxEnable(bool enable)
    {
        // Only changes rows already in the port table; ports added later take their state from
        // FillPortTable.
        foreach (var itm in this.PortSelectionElements)
        {
            itm.ElementSelectedEnable = enable;
        }
    }
}
}
