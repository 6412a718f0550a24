using System.Collections.Generic;

using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.NetworkConfigurator.Wizard;


namespace BELROBEX.Gui.WizardVLANRouting
{
    /// <summary>
    /// Data grid of vlan routing: checkbox to enable vlan routing
    /// </summary>
    public class GuiVlanRoutingEnabled : GuiBaseContent
    {
        /// <summary>
        /// Gets or sets the element of the grid
        /// </summary>
        public IModelElement ItsElement { get; private set; }

        /// <summary>
        /// Initializes a new instance of the GuiVlanRoutingEnabled class
        /// </summary>
        /// <param name="element">Element of the instance</param>
        /// <param name="enabled">True if the vlan routing is enabled</param>
        public GuiVlanRoutingEnabled(IModelElement element, bool enabled)
        {
            ItsElement = element;
            GuiLabel = GuiTranslation.Translate("enable");
            SetGuiType(IPropertyImplementationGUI.EGuiType.CheckBox);
            // Stored as "True" or "False", which bool.TryParse in Cell_BaseRequestChange reads
            // back when the switch changes.
            VisibleInfoValue = enabled.ToString();
        }
    }

    /// <summary>
    /// Data grid of vlan routing: ip address input box
    /// </summary>
    public class GuiVlanRoutingIPaddress : GuiBaseContent
    {
        /// <summary>
        /// Gets or sets the element of the grid
        /// </summary>
        public IModelElement ItsElement { get; private set; }

        /// <summary>
        /// Gets or sets the vlan of the link
        /// </summary>
        public IModelElement VLan { get; private set; }

        /// <summary>
        /// Initializes a new instance of the GuiVlanRoutingIPaddress class
        /// </summary>
        /// <param name="node">Node of the link</param>
        /// <param name="vlan">Vlan of the link</param>
        public GuiVlanRoutingIPaddress(IModelElement node, IModelElement vlan, string address)
        {
            ItsElement = node;
            VLan = vlan;

            GuiLabel = GuiTranslation.Translate("VlanIpAddress");
            // Lower bound for the address/mask input, in the same address-slash-prefix form the
            // cell shows.
            MinStringValue = "1.0.0.1/1";
            // Address and mask are checked together, so a valid address with a bad mask is still
            // an error.
            SetCheckDelegate(VLANRoutingDataHandler.CheckIpAddressAndSubnetMask);

            // Initial text of the cell, taken from the stored wizard data for this node and VLAN.
            VisibleInfoValue = address;

            SetGuiType(IPropertyImplementationGUI.EGuiType.IpAddress);
        }
    }

    /// <summary>
    /// Defines the elements used during the create page
    /// </summary>
    public class WizardCreateVlanRoutingPageViewModel : WizardBasePageViewModel
    {
        /// <summary>
        /// Graph and table both report readiness through UserControl_RequestInit. The page is only
        /// built once both have done so.
        /// </summary>
        private readonly IGraphControlVM networkControlViewModel;
        private readonly IViewContent content;
        private readonly DDataGridVM nodeTable;

        /// <summary>
        /// Counts RequestInit events since the last InitLoadingPage. The graph is built when it
        /// reaches 2, once per load.
        /// </summary>
        private int userControlLoaded;

        /// <summary>
        /// IP cells that are currently editable. IsValid and IsSuccess check only these, so errors
        /// in disabled cells never block the page.
        /// </summary>
        private readonly List<BaseXContentControl> enabledCells;
        /// <summary>
        /// Editor content created the first time a cell is enabled. It is kept so toggling routing
        /// off and on brings back the same editor and text.
        /// </summary>
        private readonly Dictionary<BaseXContentControl, BaseContentControl> enabledCellsContent;
        /// <summary>
        /// Text content a cell had when created, restored when routing is switched off so the typed
        /// address stays visible.
        /// </summary>
        private readonly Dictionary<BaseXContentControl, BaseContentControl> disabledCellsContent;

        /// <summary>
        /// Gets the network element tree of the page
        /// </summary>
        public IGraphControlVM NetworkControlViewModel { get { return networkControlViewModel; } }

        /// <summary>
        /// Gets the network data tree of the page
        /// </summary>
        public DDataGridVM TableControlViewModel { get { return nodeTable; } }

        /// <summary>
        /// Initializes a new instance of the WizardCreateVlanRoutingPageViewModel class
        /// </summary>
        /// <param name="gWiz">GUI of the wizard this page belongs to</param>
        public WizardCreateVlanRoutingPageViewModel(GuiWizard gWiz)
            : base(gWiz)
        {
            networkControlViewModel = gWiz.AppControlFactory.CreateGraph(GraphControlType.ElementNetwork, DisplayName, 3);
            content = gWiz.AppControlFactory.CreateContent();

            // The same handler serves graph and table. Each raises the counter by one.
            networkControlViewModel.RequestInit += UserControl_RequestInit;

            nodeTable = new DDataGridVM(true);
            nodeTable.TableRequestInit += UserControl_RequestInit;

            enabledCells = new List<BaseXContentControl>();
            enabledCellsContent = new Dictionary<BaseXContentControl, BaseContentControl>();
            disabledCellsContent = new Dictionary<BaseXContentControl, BaseContentControl>();
        }

        /// <summary>
        /// Called when the ViewModel is disposed
        /// </summary>
        protected override void OnDispose()
        {
            // Errors are logged, not thrown, so disposal of the page never fails.
            try
            {
                networkControlViewModel.RequestInit -= UserControl_RequestInit;

                nodeTable.TableRequestInit -= UserControl_RequestInit;
                DisposeTable(nodeTable);
            }
            catch (System.Exception e)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "OnDispose {0}: {1}",
                    GetType().Name, e.ToString());
            }
        }

        /// <summary>
        /// Gets the name of the page
        /// </summary>
        public override string DisplayName { get { return GuiTranslation.Translate("TitleWizardCreatePage"); } }

        /// <summary>
        /// Gets a value indicating whether the page is valid
        /// </summary>
        /// <returns>True if the page is valid</returns>
        public override bool IsValid()
        {
            // A non-null ValidateResult means the cell holds an error. An empty enabledCells list
            // makes the page valid.
            foreach (var cell in enabledCells)
            {
                if (cell.ItsContent.ValidationRef.ValidateResult != null)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Gets a value indicating whether the previous pages are valid
        /// </summary>
        /// <returns>True if the previous pages are valid</returns>
        public override bool IsPreviousPageValid()
        {
            return true;
        }

        /// <summary>
        /// Gets a value indicating whether the page contains success information
        /// </summary>
        /// <returns>True if the page contains success information</returns>
        public override bool IsSuccess()
        {
            // Same check as IsValid: success only when no enabled IP cell reports an error.
            foreach (var cell in enabledCells)
            {
                if (cell.ItsContent.ValidationRef.ValidateResult != null)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Loads the contents of the page
        /// </summary>
        public override void LoadPage()
        {
            // Resets the counter and clears content, so graph and table must both report again
            // before the graph is rebuilt.
            InitLoadingPage();
            MethodResult itsResult = new MethodResult(MethodResult.OK);

            // Get wizard data
            if (!Loaded)
            {
                Loaded = true;

                VLANRoutingDataHandler wizData = new VLANRoutingDataHandler(VLANRoutingWizard.WizardType);
                wizData.CreatedProtocol = Address.FromString("PROTOCOL://VlanRouting/VLAN Routing/");
                wizData.WizardStep = VLANRoutingDataHandler.VLANRoutingWizardStep.retrieveCurrentConfiguration;

                ItsGuiWizard.WizardData = Statics.ItsIModel.WizardStep(
                    wizData.WizardData, out itsResult);
            }

            // Built from the current wizard data, which holds the user's edits after the first
            // load.
            VLANRoutingDataHandler handler = new VLANRoutingDataHandler(ItsGuiWizard.WizardData);

            foreach (Address addr in handler.VirtualLanList)
            {
                Vlan configVLan = Statics.ItsIModel.ModelGetConfiguredElement<Vlan>(addr);
                if (configVLan != null)
                {
                    content.ContentAddElement(configVLan);
                }
            }

            foreach (Address addr in handler.NodeList)
            {
                ConfiguredNode configNode = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(addr);
                if (configNode != null)
                {
                    // Order matters: the routing switch comes first, then one IP entry per VLAN.
                    // AddRow and QuestionClearIpAddress rely on the switch being the first cell.
                    List<GuiBaseContent> prop = new List<GuiBaseContent>();

                    bool enabled = handler.GetRoutingEnabled(configNode.ElementAddress);
                    prop.Add(new GuiVlanRoutingEnabled(configNode, enabled));

                    List<Address> addressList = handler.VirtualLanList;
                    //sort the list of addresses
                    addressList.Sort(Statics.ElementAddressCompare);

                    foreach (Address vlanAddr in addressList)
                    {
                        Vlan configVLan = Statics.ItsIModel.ModelGetConfiguredElement<Vlan>(vlanAddr);
                        // VLANs without a configured element are skipped for every node alike, so
                        // column counts stay equal across rows.
                        if (configVLan != null)
                        {
                            string address = handler.GetIPAddress(configNode.ElementAddress, configVLan.ElementAddress);
                            prop.Add(new GuiVlanRoutingIPaddress(configNode, configVLan, address));
                        }
                    }
                    content.ContentAddProperties(configNode, prop);
                }
            }
        }

        /// <summary>
        /// Contents of the page are loaded
        /// </summary>
        public override void PageLoaded()
        {
            Loaded = true;
        }

        /// <summary>
        /// Called when the Next button is pressed
        /// </summary>
        public override void NextPage()
        {
            // Wait cursor while the page is left. The next page resets it.
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;

            // The graph model is removed on leaving, so a return to this page rebuilds it through
            // LoadPage and RequestInit.
            NetworkControlViewModel.RemoveGraphModel();
        }

        /// <summary>
        /// Called when the Previous button is pressed
        /// </summary>
        public override void PrevPage()
        {
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;

            NetworkControlViewModel.RemoveGraphModel();
        }

        /// <summary>
        /// Called when a user control is loaded
        /// </summary>
        /// <param name="sender">User control</param>
        /// <param name="e">Arguments</param>
        private void UserControl_RequestInit(object sender, System.EventArgs e)
        {
            userControlLoaded++;
            // Only the second event builds the page. A third one before the next InitLoadingPage
            // does nothing.
            if (userControlLoaded == 2)
            {
                // add the nodes
                networkControlViewModel.GraphAddElements(content.ContentGetNodes());

                //add the ports
                foreach (IElement node in content.ContentGetNodes())
                {
                    // Ports are added per node, so the nodes must already be in the graph.
                    networkControlViewModel.GraphAddElements(node, content.ContentGetPorts(node, PortLocation.South));
                }

                // add the links
                networkControlViewModel.GraphAddElements(content.ContentGetElans());

                // add the data
                var handler = new VLANRoutingDataHandler(ItsGuiWizard.WizardData);
                foreach (ConfiguredNode configNode in content.ContentGetNodes())
                {
                    DataGridLine row;
                    if (AddRow(configNode, nodeTable, out row))
                    {
                        // Applies the stored routing state to the row's IP cells, so enabled nodes
                        // start with editable addresses.
                        EnableInvolvedVlans(row, handler.GetRoutingEnabled(configNode.ElementAddress));
                    }
                }

                // fit the graph
                networkControlViewModel.FitGraph();

                // set the cursor
                System.Windows.Input.Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Called when the content of the cell changes
        /// </summary>
        /// <param name="sender">The changed base content control</param>
        /// <param name="e">Arguments</param>
        private void Cell_BaseRequestChange(object sender, System.EventArgs e)
        {
            try
            {
                // Set busy cursor
                using (new OverrideCursor(System.Windows.Input.Cursors.Wait))
                {
                    // request arrived from one cell
                    // get the selected cell
                    var cell = sender as BaseXContentControl;

                    if (cell != null)
                    {
                        // get the wizard data
                        var handler = new VLANRoutingDataHandler(ItsGuiWizard.WizardData);
                        System.Console.WriteLine(handler.GetType().ToString());

                        GuiBaseContent baseContent = cell.BaseContent;

                        var enabled = baseContent as GuiVlanRoutingEnabled;
                        var ipaddress = baseContent as GuiVlanRoutingIPaddress;

                        #region enabled
                        if (enabled != null)
                        {
                            bool guiValue;
                            // Values that do not parse as a bool are not stored; the graph marker
                            // below is still refreshed.
                            if (bool.TryParse(cell.ItsContent.StringValue, out guiValue))
                            {
                                // Routing is switched in the wizard data before the clear
                                // question. A Cancel there leaves the addresses but not routing
                                // on.
                                handler.SetRoutingEnabled(enabled.ItsElement.ElementAddress, guiValue);      // set only valid values

                                // if IP not visible clear IP address of node
                                if (!guiValue)
                                {
                                    QuestionClearIpAddress(cell.ParentRow);
                                }

                                // Runs after the question so that disabling swaps in the text
                                // content, which the clear has already emptied on confirmation.
                                EnableInvolvedVlans(cell.ParentRow, guiValue);
                            }
                            // Router marker placed at node-scaled (0.0, 0.4): horizontally
                            // centred, 0.4 of the node height below its centre.
                            NetworkControlViewModel.AddElementContent(enabled.ItsElement,
                                yWorks.yFiles.UI.PortLocationModels.NodeScaledPortLocationModel.Instance.CreateScaledParameter(new yWorks.Canvas.Geometry.Structs.PointD(0.0, 0.4)),
                                new GuiYRD.RouterProtocolStyle());
                        }
                        #endregion
                        else if (ipaddress != null)
                        {
                            #region ip address
                            string address = cell.ItsContent.StringValue;

                            // Mirrors the typed text into the stored text content, so it is still
                            // shown after routing is switched off.
                            if (disabledCellsContent.ContainsKey(cell))
                            {
                                disabledCellsContent[cell].StringValue = address;
                            }

                            // The dots and slash alone, with no numbers, mean no address and are
                            // stored as empty, like a cleared entry.
                            if (address == ".../")
                            {
                                address = string.Empty;
                            }

                            handler.SetIPAddress(ipaddress.ItsElement.ElementAddress, ipaddress.VLan.ElementAddress , address);
                            #endregion
                        }

                        // update the gui
                        cell.UpdateToView();
                    }
                }
            }
            catch (System.Exception ex)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "CellBase {0}: {1}",
                    GetType().Name, ex.ToString());
            }
        }

        /// <summary>
        /// Hilights the vlan link in graph mode after a cell got focus
        /// </summary>
        /// <param name="sender">Cell that got focus</param>
        /// <param name="e">Arguments</param>
        private void Cell_BaseGotFocus(object sender, System.EventArgs e)
        {
            // Only IP cells highlight a VLAN. The routing switch gets no graph marking.
            ContentSimpleVM control = sender as ContentSimpleVM;
            if (control != null)
            {
                var interfaceIpBox = control.BaseContent as GuiVlanRoutingIPaddress;

                if (interfaceIpBox != null)
                {
                    var vlan = interfaceIpBox.VLan as Vlan;

                    if (vlan != null)
                    {
                        NetworkControlViewModel.GraphSelectElement(vlan);
                    }
                }
            }
        }

        /// <summary>
        /// Clears all contents of the graph
        /// </summary>
        private void InitLoadingPage()
        {
            try
            {
                userControlLoaded = 0;
                content.ContentClear();

                nodeTable.Clear();

                enabledCells.Clear();

                // Removes the change handlers from any table cells still listed, so a stale row
                // cannot write into the wizard data.
                DisposeTable(nodeTable);
            }
            catch (System.Exception e)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "InitLoadingPage {0}: {1}", GetType().Name, e.ToString());
            }
        }

        /// <summary>
        /// Disposes all cells in a table
        /// </summary>
        /// <param name="table">Table to dispose</param>
        private void DisposeTable(DDataGridVM table)
        {
            foreach (DataGridLine row in table.Lines)
            {
                foreach (BaseXContentControl cell in row.CellContent)
                {
                    cell.BaseRequestChange -= Cell_BaseRequestChange;
                }
            }
        }

        /// <summary>
        /// Creates for a given element a row in the table with the routing switch and the IP address of each vlan
        /// </summary>
        /// <param name="element">Element to create the data grid</param>
        /// <param name="table">VM of the table to add the row</param>
        private bool AddRow(IElement element, DDataGridVM table, out DataGridLine row)
        {
            // Elements without properties get no row, and AddRow returns false with row set to
            // null.
            List<GuiBaseContent> props = content.ContentGetProperties(element);

            if (props.Count > 0)
            {
                #region columns
                // Columns are created from the first row with properties. Later rows must have the
                // same count and order.
                if (table.NumColumns == 0)
                {
                    // Create columns
                    List<DataGridColumn> cols = new List<DataGridColumn>();

                    foreach (GuiBaseContent c in props)
                    {
                        var interfaceIpBox = c as GuiVlanRoutingIPaddress;
                        DataGridColumn col = new DataGridColumn(
                            interfaceIpBox != null ? interfaceIpBox.VLan.GetElementName() : c.GuiLabel,
                            true,
                            false);
                        // IP columns are headed by the VLAN name and get 200 as minimum width. The
                        // switch column keeps its label and no minimum.
                        col.MinColumnWidth = interfaceIpBox != null ? 200 : 0;
                        cols.Add(col);
                    }

                    table.InitColumns(cols, false);
                }
                #endregion

                #region row
                var rowCells = new List<BaseXContentControl>();
                BaseXContentControl lastBase = null;

                foreach (GuiBaseContent p in props)
                {
                    var interfaceIpBox = p as GuiVlanRoutingIPaddress;
                    ContentSimpleVM baseContentCtrl = null;

                    // The first property becomes the routing switch cell, built straight from its
                    // content. lastBase is set only here, so it is always that cell.
                    if (lastBase == null)
                    {
                        baseContentCtrl = new ContentSimpleVM(p);
                        baseContentCtrl.BaseRequestChange += Cell_BaseRequestChange;
                        lastBase = baseContentCtrl;
                    }
                    else if (interfaceIpBox != null)
                    {
                        // IP cells start from the stored address text. Their editor content is
                        // created only when routing is enabled for them.
                        baseContentCtrl = new ContentSimpleVM(interfaceIpBox.VisibleInfoValue);
                        baseContentCtrl.BaseContent = p;
                        baseContentCtrl.MarginContent = new System.Windows.Thickness(20, 0, 0, 0);
                        baseContentCtrl.BaseRequestChange += Cell_BaseRequestChange;

                        #region graph marking
                        baseContentCtrl.BaseGotFocus += Cell_BaseGotFocus;
                        // Leaving an IP cell removes the VLAN highlight that Cell_BaseGotFocus
                        // set.
                        baseContentCtrl.BaseLostFocus += (object e, System.EventArgs m) =>
                        {
                            NetworkControlViewModel.GraphClearSelection();
                        };
                        #endregion
                        // Each IP cell is new, so adding its initial text content cannot hit a
                        // duplicate key.
                        disabledCellsContent.Add(baseContentCtrl, baseContentCtrl.ItsContent);
                    }

                    if (baseContentCtrl != null)
                    {
                        rowCells.Add(baseContentCtrl);
                    }
                }

                row = table.AddLine(element.ElementAddressName, rowCells, element);
                #endregion

                #region expert
                var xContentCtrl = new ContentExpanderControlViewModel();
                // The first three element properties go into the expert area. An element with
                // fewer than three throws ArgumentException here.
                foreach (var iProperty in element.GetProperties(null).GetRange(0, 3))
                {
                    var guiProperty = (IPropertyGui)iProperty;
                    xContentCtrl.AddContent(new ContentControlViewModel(guiProperty.GuiBaseContent));
                }

                row.InitExpertProperties(xContentCtrl);
                #endregion

                // The routing switch is always editable. IP cells follow EnableInvolvedVlans.
                lastBase.CellEnable = true;

                return true;
            }

            row = null;
            return false;
        }

        /// <summary>
        /// Activates the cells of the vlans of the vlan router
        /// </summary>
        /// <param name="row">Line with the values to edit</param>
        /// <param name="enabled">True, if the cell is enabled</param>
        private void EnableInvolvedVlans(DataGridLine row, bool enabled)
        {
            if (row == null)
            {
                return;
            }

            foreach (var cell in row.CellContent)
            {
                var ipAddress = cell.BaseContent as GuiVlanRoutingIPaddress;

                if (ipAddress != null)
                {
                    var children = new List<IElement>();
                    // Terminal elements of the VLAN are collected directly and through its
                    // routers, each only once.
                    foreach (var elem in ipAddress.VLan.GetAllChildsOfType(AddressType.NodeAddress))
                    {
                        if (!children.Contains(elem))
                            children.Add(elem);
                    }
                    foreach (var elem in ipAddress.VLan.GetAllChildsOfType(AddressType.NodeAddress))
                    {
                        foreach (var child in elem.GetAllChildsOfType(AddressType.NodeAddress))
                        {
                            if (!children.Contains(child))
                                children.Add(child);
                        }
                    }

                    foreach (var child in children)
                    {
                        var parentElement = row.ItsTag as IElement;
                        // A cell changes only if the row's node is the parent of one of these
                        // elements, i.e. the node takes part in the VLAN. Other cells are left as
                        // created.
                        if (parentElement != null && parentElement.Equals(child.Parent))
                        {
                            // The Contains checks make repeated matches for the same cell
                            // harmless: it is added or removed only once.
                            if (enabled && !enabledCells.Contains(cell))
                            {
                                enabledCells.Add(cell);

                                // enable only if no content is added yet
                                if (!enabledCellsContent.ContainsKey(cell))
                                {
                                    // First enable: switches the cell to its IP editor and caches
                                    // that content for later re-enables.
                                    cell.ChangeContentType();
                                    enabledCellsContent.Add(cell, cell.ItsContent);
                                }
                                else
                                {
                                    // restore
                                    cell.ItsContent = enabledCellsContent[cell];
                                }
                            }
                            else if (!enabled && enabledCells.Contains(cell))
                            {
                                enabledCells.Remove(cell);

                                if (disabledCellsContent.ContainsKey(cell))
                                {
                                    // to keep the text
                                    cell.ItsContent = disabledCellsContent[cell];
                                }
                            }
                            cell.CellEnable = enabled;
                            // Revalidates after the swap so ValidateResult matches the content now
                            // shown, which IsValid relies on.
                            cell.ItsContent.ValidateAgain();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shows a question to clear the IP configuration of the vlan setting
        /// </summary>
        /// <param name="row">The row of the table to clear the vlans</param>
        private void QuestionClearIpAddress(DataGridLine row)
        {
            if (row == null)
            {
                return;
            }

            bool doExecute = false;

            foreach (BaseXContentControl cell in row.CellContent)
            {
                var textBox = cell.ItsContent as IpBoxControlViewModel;
                if (textBox != null)
                {
                    // Asks only if at least one IP box holds something. With all boxes empty,
                    // clearing proceeds without a dialog.
                    doExecute |= !textBox.IsIpBoxEmpty();
                }
            }

            // ask to clear IP configuration
            var enabled = row.CellContent[0].BaseContent as GuiVlanRoutingEnabled;
            var labelClear = new LabelControlViewModel(GuiTranslation.Translate("QuestionClearVlanRouting") + enabled.ItsElement.ElementAddressName + "?");
            var toWinClear = new ToolWindowViewModel(GuiTranslation.Translate("TitleClearVlanRouting"), labelClear, Statics.Icon,
                                                     System.Windows.SizeToContent.WidthAndHeight, System.Windows.ResizeMode.NoResize);
            toWinClear.AddButtonsLevel(GuiTranslation.Translate("ButtonClear"), true, true, GuiTranslation.Translate("ButtonCancel"), true, true);

            if (doExecute)
            {
                toWinClear.ShowWindow(null);
            }

            // Clears on the first button (Clear), or without asking when nothing was filled.
            // Cancel keeps every address.
            if (toWinClear.OneLevelButtonPressed || !doExecute)
            {
                var handler = new VLANRoutingDataHandler(ItsGuiWizard.WizardData);

                foreach (BaseXContentControl cell in row.CellContent)
                {
                    var ip = cell.BaseContent as GuiVlanRoutingIPaddress;
                    if (ip != null)
                    {
                        // Both stored contents are cleared, so neither re-enabling nor disabling
                        // brings back the old text.
                        if (enabledCellsContent.ContainsKey(cell))
                        {
                            enabledCellsContent[cell].ClearContent();
                        }
                        if (disabledCellsContent.ContainsKey(cell))
                        {
                            disabledCellsContent[cell].ClearContent();
                        }
                        handler.SetIPAddress(ip.ItsElement.ElementAddress, ip.VLan.ElementAddress, "");
                    }
                }
            }
        }
    }
}
