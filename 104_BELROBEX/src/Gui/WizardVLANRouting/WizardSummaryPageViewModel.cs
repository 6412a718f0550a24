/*
 * Drives the summary page of the VLAN routing wizard. LoadPage reads the configuration table from
 * the wizard data into a content object, giving every node a routing-enabled property plus one
 * IP-address property per VLAN. The graph control and the data grid each raise an init event, and
 * only after two such events does UserControl_RequestInit draw nodes, ports and VLANs into the
 * graph, fill one table row per node and mark the page valid. NextPage sends the
 * changeConfiguration step to the model; on failure it shows the error code in a message window.
 * IsValid and IsSuccess report the flags these methods set.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;
using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.WizardVLANRouting;

namespace BELROBEX.Gui.WizardVLANRouting
{

    /// <summary>
    /// View Model for summary page: WizardSummaryPage.xaml
    /// </summary>
    public class WizardSummaryPageViewModel : WizardBasePageViewModel
    {

        /// <summary>
        /// Holds the nodes, ports, VLANs and per-node properties that LoadPage collects and
        /// UserControl_RequestInit later draws; InitLoadingPage empties it.
        /// </summary>
        private IViewContent content;
        /// <summary>
        /// Grid with one row per node; AddRow sets its column headers from the first node that has
        /// properties.
        /// </summary>
        private DDataGridVM nodeTable;

        /// <summary>
        /// Counts init events from the graph and the table since the last InitLoadingPage; drawing
        /// happens only when it reaches exactly 2.
        /// </summary>
        private int userControlLoaded;
        /// <summary>
        /// Set true only after both controls are drawn and false when NextPage fails, so IsValid
        /// stays false while the page is loading.
        /// </summary>
        private bool isValid;
        /// <summary>
        /// True only after NextPage got a successful result from the model.
        /// </summary>
        private bool success;

        public IGraphControlVM NetworkControlViewModel { get; private set; }

        public DDataGridVM TableControlViewModel
        {
            get { return this.nodeTable; }
        }

        #region Constructor

        public WizardSummaryPageViewModel(GuiWizard gWiz)
            : base(gWiz)
        {
            // Main network graph for this page; its init event is one of the two that
            // UserControl_RequestInit counts.
            NetworkControlViewModel = gWiz.AppControlFactory.CreateGraph(GraphControlType.MainNetwork, DisplayName, 3);
            content = gWiz.AppControlFactory.CreateContent();

            NetworkControlViewModel.RequestInit += UserControl_RequestInit;

            nodeTable = new DDataGridVM(true);
            // The table's init event is the other event counted by UserControl_RequestInit.
            nodeTable.TableRequestInit += UserControl_RequestInit;
        }

        protected override void OnDispose()
        {
            // Unsubscribes both init handlers so the controls' events no longer reference this
            // page; any exception is only logged.
            try
            {
                NetworkControlViewModel.RequestInit -= UserControl_RequestInit;
                nodeTable.TableRequestInit -= UserControl_RequestInit;
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "OnDispose {0}: {1}", GetType().Name, ex.ToString());
            }
        }

        #endregion

        #region Properties

        public override String DisplayName
        {
            get
            {
                return GuiTranslation.Translate("TitleWizardSummaryPage");
            }
        }

        #endregion

        #region Validation methods

        /// <summary>
        /// Tests to determine if the current Page is valid,  i.e. the user
        /// has entered the correct or valid data to proceed to the next page
        /// </summary>
        public override bool IsValid()
        {
            return isValid;
        }


        /// <summary>
        /// Tests to determine if the previous Page is valid.
        /// </summary>
        public override bool IsPreviousPageValid()
        {
            return true;
        }

        public override bool IsSuccess()
        {
            return success;
        }

        #endregion

        /// <summary>
        /// Load data from the data model and fill the visual component with the received data.
        /// </summary>
        public override void LoadPage()
        {
            // Resets the init counter and empties content and table so a reload starts from
            // nothing.
            InitLoadingPage();

            // Wraps the wizard data, whose configuration table supplies the VLAN columns, the node
            // rows and their values.
            VLANRoutingDataHandler handler = new VLANRoutingDataHandler(ItsGuiWizard.WizardData);

            foreach (Address virtualLan in handler.VirtualLanList)
            {
                // VLAN addresses the model cannot resolve to a configured Vlan are skipped, here
                // and again for the IP properties below.
                Vlan tmpElan = Statics.ItsIModel.ModelGetConfiguredElement<Vlan>(virtualLan);
                if (tmpElan != null)
                {
                    content.ContentAddElement(tmpElan);
                }
            }

            foreach (IElement element in content.ContentGetNodes())
            {
                // Property order per node is fixed: routing-enabled first, then one IP address per
                // VLAN in sorted address order, so each row lines up with the headers AddRow takes
                // from the first node.
                List<GuiBaseContent> list = new List<GuiBaseContent>();
                // Looks up this node's row in the configuration table; a node without a row there
                // makes the lookup fail.
                var routingEnabled = handler.GetRoutingEnabled(element.ElementAddress);
                var enabledValue = new GuiVlanRoutingEnabled(
                    (ConfiguredNode)element,
                    routingEnabled 
                    );
                list.Add(enabledValue);
                // VirtualLanList builds a new list on each call, so sorting it does not change the
                // handler's data.
                List<Address> sortedVirtualLans = handler.VirtualLanList;
                sortedVirtualLans.Sort(Statics.ElementAddressCompare);
                foreach (Address virtualLan in sortedVirtualLans)
                {
                    Vlan tmpElan = Statics.ItsIModel.ModelGetConfiguredElement<Vlan>(virtualLan);
                    if (tmpElan != null)
                    {
                        // Reads the cell at this node's row and this VLAN's column as text.
                        var ipAddress = handler.GetIPAddress(element.ElementAddress, tmpElan.ElementAddress);
                        GuiVlanRoutingIPaddress val = new GuiVlanRoutingIPaddress(
                            (ConfiguredNode)element,
                            tmpElan,
                            ipAddress
                            );
                        list.Add(val);
                    }
                }
                content.ContentAddProperties(element, list);
            }
        }

        public override void NextPage()
        {
            // Wait cursor shown during the model call.
            Mouse.OverrideCursor = Cursors.Wait;

            VLANRoutingDataHandler handler = new VLANRoutingDataHandler(ItsGuiWizard.WizardData);
            // The changeConfiguration step makes VLANRoutingWizard apply the configuration table
            // to the routing protocol with CommitChanges set.
            handler.WizardStep = VLANRoutingDataHandler.VLANRoutingWizardStep.changeConfiguration;
            handler.LoadBehavior = LoadBehavior.None;
            // On success the data returned by the model replaces the wizard's data.
            WCFWizardData rtn = Statics.ItsIModel.WizardStep(handler.WizardData, out MethodResult result);

            if (result.Success)
            {
                ItsGuiWizard.WizardData = rtn;
                success = true;

                // The graph model is removed only here and in PrevPage; after a failure the page
                // and its graph stay as they are.
                NetworkControlViewModel.RemoveGraphModel();
                return;
            }
            // something wrong
            isValid = false;
            success = false;

            // Caption is the translated wizard name, then the Modify or Create title, then the
            // failed-result title; the message shows the numeric error code, a blank line and the
            // translated result text.
            string toolKey = GuiTranslation.Translate(ItsGuiWizard.WizardName) + " " + GuiTranslation.Translate(ItsGuiWizard.ModifyAction ? "TitleActionModify" : "TitleActionCreate");
            
            string caption = toolKey + " " + GuiTranslation.Translate("TitleActionResultFailed");
            string toolMsg = GuiTranslation.Translate("ErrorCode", ModuleType.MainApp) + ": " + result.SimpleCode.ToString() +
                Environment.NewLine + Environment.NewLine + GuiTranslation.Translate(result.ToString());
            ToolWindowViewModel windowViewModel = new ToolWindowViewModel(caption, "", GuiTranslation.Translate("ButtonOK"),
                toolMsg, ToolWindowViewModel.ToolWindowType.Message, Statics.Icon);
            windowViewModel.ShowWindow(Statics.MainWindow);
            // end error handling
        }

        /// <summary>
        /// Go to the previous page.
        /// </summary>
        public override void PrevPage()
        {
            // This page clears the wait cursor in UserControl_RequestInit once its controls are
            // drawn.
            Mouse.OverrideCursor = Cursors.Wait;

            NetworkControlViewModel.RemoveGraphModel();
        }

        /// <summary>
        /// Perform any required processing that should be performed as a
        /// result of the Page being loaded.
        /// </summary>
        public override void PageLoaded()
        {
        }


        /// <summary>
        /// The graph and table initialized
        /// </summary>
        private void UserControl_RequestInit(object sender, EventArgs e)
        {
            // Only the second event triggers drawing; further events do nothing until
            // InitLoadingPage resets the count.
            userControlLoaded++;

            if (userControlLoaded == 2)
            {
                // GraphDraw
                NetworkControlViewModel.GraphAddElements(content.ContentGetNodes());
                foreach (IElement node in content.ContentGetNodes())
                {
                    NetworkControlViewModel.GraphAddElements(node, content.ContentGetPorts(node, PortLocation.North));
                }
                NetworkControlViewModel.GraphAddElements(content.ContentGetElans());

                // TableDraw
                foreach (ConfiguredNode node in content.ContentGetNodes())
                {
                    AddRow(node, nodeTable);
                }
                // Fitted after all elements are added so the view covers the whole network.
                NetworkControlViewModel.FitGraph();

                // Drawing is complete: the wait cursor is cleared and the page becomes valid.
                Mouse.OverrideCursor = null;
                isValid = true;
            }
        }

        /// <summary>
        /// Prepare page for loading.
        /// </summary>
        private void InitLoadingPage()
        {
            userControlLoaded = 0;
            content.ContentClear();
            nodeTable.Clear();
        }


        /// <summary>
        /// Add a row to the properties table.
        /// </summary>
        /// <param name="element">Configured element</param>
        /// <param name="table">Table</param>
        private void AddRow(IElement element, DDataGridVM table)
        {
            // Nodes without properties get no row.
            List<GuiBaseContent> properties = content.ContentGetProperties(element);

            // check wether the node has properties
            if (properties.Count > 0)
            {
                // Columns are created once, from the first node with properties; later rows rely
                // on having the same property order.
                if (table.NumColumns == 0)
                {
                    List<String> columnHeader = new List<String>();

                    foreach (GuiBaseContent property in properties)
                    {
                        handleColumnHeader(columnHeader, property);
                    }
                    table.InitColumns(columnHeader, false);
                }

                List<BaseXContentControl> row = new List<BaseXContentControl>();
                foreach (GuiBaseContent property in properties)
                {
                    handleProperty(row, property);
                }

                // The row is labelled with the node's address name and keeps the node as its item.
                table.AddLine(element.ElementAddressName, row, element);
            }
        }

        private void handleColumnHeader(List<string> columnHeader, GuiBaseContent property)
        {
            // IP properties are headed by their VLAN's name; others, such as the routing-enabled
            // flag, by their own label.
            var vlanIpAddress = property as GuiVlanRoutingIPaddress;
            if (vlanIpAddress != null)
            {
                columnHeader.Add(vlanIpAddress.VLan.GetElementName());
            }
            else
            {
                columnHeader.Add(property.GuiLabel);
            }
        }

        private void handleProperty(List<BaseXContentControl> row, GuiBaseContent property)
        {
            var vlanIpAddress = property as GuiVlanRoutingIPaddress;
            var vlanEnabled = property as GuiVlanRoutingEnabled;

            if (vlanIpAddress != null)
            {
                // IP cells show only the text value, with margins of 20 on the left and right.
                ContentSimpleVM val = new ContentSimpleVM(property.VisibleInfoValue);
                val.MarginContent = new Thickness(20, 0, 20, 0);
                row.Add(val);

                return;
            }

            // Property types other than these two add no cell; LoadPage creates only these two.
            if (vlanEnabled != null)
            {
                // The routing-enabled cell is built from the property object itself and has
                // CellEnable turned off.
                ContentSimpleVM val = new ContentSimpleVM(property);
                val.CellEnable = false;
                row.Add(val);
                Convert.ToBoolean(vlanEnabled.VisibleInfoValue);
                return;
            }
        }
    }
}
