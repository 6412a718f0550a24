/*
 * Wizard page that shows RSTP settings for nodes, ports and links in a network graph and three
 * tables, and writes edits back to the wizard data. LoadPage reads the settings through
 * RstpWizardDataHandler and stores elements with their RSTP properties in a shared content object.
 * The graph and the three tables each raise an init request; only the fourth request fills them
 * from that content, so the count must be reset before each load. Every table cell is hooked to
 * Cell_BaseRequestChange, which turns the edited text back into a value and stores it through a
 * new handler; those hooks are removed on reload and dispose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;
using System.Windows.Input;
using BELROBEX.NetworkConfigurator;
using System.Diagnostics;
using BELROBEX.NetworkConfigurator.STP;

namespace BELROBEX.Gui.WizardStp
{
    /// <summary>
    /// This class defines the RSTP configuration page of the wizard.
    /// In this page: show the nodes, ports and links in a graph and in tables and edit their RSTP properties
    /// </summary>
    public class WizardCreateRstpPage2ViewModel : WizardBasePageViewModel
    {

        /// <summary>
        /// Shared store filled by LoadPage and read by UserControl_RequestInit and AddRow to build
        /// the graph and table rows.
        /// </summary>
        IViewContent content;

        public IGraphControlVM NetworkControlViewModel { get; private set;}
        public DDataGridVM NodeTableControlViewModel { get; private set;}
        public DDataGridVM LanTableControlViewModel { get; private set; }
        public DDataGridVM PortTableControlViewModel { get; private set; }

        public WizardCreateRstpPage2ViewModel(GuiWizard gWiz)
            : base(gWiz)
        {
            // Graph init requests go to the same counting handler as the tables.
            this.NetworkControlViewModel = gWiz.AppControlFactory.CreateGraph(GraphControlType.MainNetwork, this.DisplayName, 3);

            content = gWiz.AppControlFactory.CreateContent();
            this.NetworkControlViewModel.RequestInit += this.UserControl_RequestInit;

            // We only have one instance of these so we can use the same method to init the nodes table as lan table
            this.NodeTableControlViewModel = new DDataGridVM(true);
            // All three tables share one init handler, so each of their requests counts toward the
            // four needed.
            this.NodeTableControlViewModel.TableRequestInit += this.UserControl_RequestInit;

            this.LanTableControlViewModel = new DDataGridVM(true);
            this.LanTableControlViewModel.TableRequestInit += this.UserControl_RequestInit;

            this.PortTableControlViewModel = new DDataGridVM(true);
            this.PortTableControlViewModel.TableRequestInit += this.UserControl_RequestInit;
        }

        /// <summary>
        /// Any exception while unhooking is logged as a warning and not rethrown.
        /// </summary>
        protected override void OnDispose()
        {
           
            try
            {
                this.NetworkControlViewModel.RequestInit -= this.UserControl_RequestInit;

                this.NodeTableControlViewModel.TableRequestInit -= this.UserControl_RequestInit;
                this.DisposeTable(this.NodeTableControlViewModel);

                this.LanTableControlViewModel.TableRequestInit -= this.UserControl_RequestInit;
                this.DisposeTable(this.LanTableControlViewModel);

                this.PortTableControlViewModel.TableRequestInit -= this.UserControl_RequestInit;
                this.DisposeTable(this.PortTableControlViewModel);
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Warning, "OnDispose {0}: {1}", this.GetType().Name, ex.ToString());
            }
        }
        /// <summary>
        /// Page name 
        /// </summary>
        public override string DisplayName
        {
            get
            {
                return GuiTranslation.Translate("TitleWizardConfigurationPage");
            }
        }

        /// <summary>
        /// Verify if the page was successful
        /// </summary>
        /// <returns>Always True</returns>
        public override bool IsSuccess()
        {
            return true;
        }

        public override bool IsValid()
        {
            return true;
        }
        public override bool IsPreviousPageValid()
        {
            return true;
        }

        /// <summary>
        /// Counts init requests since the last LoadPage; only the call that brings it to exactly 4
        /// builds the controls, and later calls do nothing.
        /// </summary>
        private int userControlLoaded = 0;

        /// <summary>
        /// Set by LoadPage and read by AddRow to decide whether loop-awareness cells stay editable.
        /// </summary>
        public bool IsDefaultInstance
        {
            get;
            set;
        }

        /// <summary>
        /// When the wizard changes to this page this method is called to display the contents of the page
        /// </summary>
        public override void LoadPage()
        {
            // Must run first: it resets the init count and clears old content, otherwise a count
            // left at 4 would let no later request reach 4 and nothing would be drawn.
            this.InitLoadingPage();

            MethodResult result = new MethodResult(MethodResult.OK);
            RstpWizardDataHandler wHandler = new RstpWizardDataHandler(this.ItsGuiWizard.WizardData);

            // Not the default instance when no protocol was created or the handler says it is not
            // the default.
            if (wHandler.CreatedProtocol == null || !wHandler.IsDefaultInstance)
            {
                // We discarded the RSTP instancecretion in previous page
                this.IsDefaultInstance = false;
            }
            else
            {
                this.IsDefaultInstance = true;
            }

            // Create network

            #region network

            // Add all the nodes
            foreach (var item in wHandler.BridgeIds)
            {
                // Bridge ID entries whose address does not resolve to a configured node are
                // skipped.
                ConfiguredNode n = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(item.Key);
                if (n != null)
                {
                    this.content.ContentAddElement(n);

                    List<GuiBaseContent> properties = this.content.ContentGetProperties(n);
                    properties.Add(new GuiStpBridgeId(item.Value.ToString()));
                    if (!this.IsDefaultInstance)
                    {
                        // Outside the default instance, loop awareness is forced to true in the
                        // wizard data before it is read, so the shown value is true and AddRow
                        // disables the cell.
                        wHandler.SetLoopAwareness(item.Key, true);
                    }
                    properties.Add(new GuiStpLoopAwareness(wHandler.GetLoopAwareness(item.Key)));


                    this.content.ContentAddProperties(n, properties);
                }
            }

            // Port priority
            foreach (var item in wHandler.PortPriorities)
            {
                // Ports enter the content store from the priority entries; link type, PortFast and
                // hello time are then appended to them, which fixes the property order used for
                // port columns.
                Port p = Statics.ItsIModel.ModelGetConfiguredElement<Port>(item.Key);
                if (p != null)
                {
                    this.content.ContentAddElement(p);

                    List<GuiBaseContent> properties = new List<GuiBaseContent>();
                    properties.Add(new GuiStpPortPriority(item.Value.ToString()));

                    this.content.ContentAddProperties(p, properties);
                }
            }

            // Link Type
            foreach (var item in wHandler.LinkTypes)
            {
                Port p = Statics.ItsIModel.ModelGetConfiguredElement<Port>(item.Key);
                if (p != null)
                {
                    this.content.ContentAddProperty(p, new GuiStpPortLinkType(item.Value));
                }
            }

            // PortFast
            foreach (var item in wHandler.PortFastValues)
            {
                Port p = Statics.ItsIModel.ModelGetConfiguredElement<Port>(item.Key);
                if (p != null)
                {
                    this.content.ContentAddProperty(p, new GuiStpPortFast(item.Value));
                }
            }

            // PortHello
            foreach (var item in wHandler.PortHelloTimes)
            {
                Port p = Statics.ItsIModel.ModelGetConfiguredElement<Port>(item.Key);
                if (p != null)
                {

                    this.content.ContentAddProperty(p, new GuiStpPortHelloTime(item.Value));
                }
            }

            // LinkCosts (add costs as properties for Links)
            foreach (var item in wHandler.LinkCosts)
            {
                // Links get their cost as an added property and are later read back by
                // ContentGetElans for the graph and LAN table.
                Connection l = Statics.ItsIModel.ModelGetConfiguredElement<Connection>(item.Key);
				if (l != null)
				{
					this.content.ContentAddElement(l);

					List<GuiBaseContent> properties = this.content.ContentGetProperties(l);
                    properties.Add(new GuiStpLinkCost(item.Value.ToString()));

                    this.content.ContentAddProperties(l, properties);
                }
            }

            #endregion
		}

        /// <summary>
        /// This method is called when the page is displayed and all user controls are initialized
        /// </summary>
        public override void PageLoaded()
        {
        }
        
        /// <summary>
        /// To be run when user presses NEXT button to move to the following page
        /// </summary>
        public override void NextPage()
        {
            // The wait cursor set here is cleared at the end of the next full init, when the count
            // reaches 4.
            Mouse.OverrideCursor = Cursors.Wait;
            this.NetworkControlViewModel.RemoveGraphModel();
        }

        /// <summary>
        /// To be run when user presses BACK button to return to the previous page
        /// </summary>
        public override void PrevPage()
        {
            Mouse.OverrideCursor = Cursors.Wait;
            this.NetworkControlViewModel.RemoveGraphModel();
        }

        /// <summary>
        /// Example: after a reload the graph and the node, LAN and port tables each request init
        /// once; calls 1 to 3 only count, and call 4 fills everything.
        /// </summary>
        private void UserControl_RequestInit(object sender, EventArgs e)
        {
            this.userControlLoaded++;

            if (this.userControlLoaded == 4)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Information, "UserControl_RequestInit");
                Stopwatch sw = Stopwatch.StartNew();
                //init STP Graph --------------------------------------------------------------------------------------------

                NetworkControlViewModel.GraphAddElements(content.ContentGetNodes());
                // Each node's ports are added to the graph under that node, and the node gets a
                // row; nodes keep the store's order while ports and LANs are sorted by name.
                foreach (ConfiguredNode node in content.ContentGetNodes())
                {
                    NetworkControlViewModel.GraphAddElements(node, content.ContentGetPorts(node));

                    this.AddRow(node, this.NodeTableControlViewModel);
                }

                List<IElement> ports = this.content.ContentGetPorts();
                ports.Sort(Statics.ElementNameCompare);

                foreach (Port port in ports)
                {
                    this.AddRow(port, this.PortTableControlViewModel);
                }


                List<IElement> lans = content.ContentGetElans();
                lans.Sort(Statics.ElementNameCompare);
                NetworkControlViewModel.GraphAddElements(lans);


                // Every element from ContentGetElans is cast to Connection by the foreach; any
                // other type would throw an invalid cast.
                foreach (Connection conn in lans)
                {
                    this.AddRow(conn, this.LanTableControlViewModel);
                }

                //FIT TO VIEW:
                NetworkControlViewModel.FitGraph();

                sw.Stop();
                Logging.Write(KnownTracer.GUI, TracingLevel.Information, "UserControl_RequestInit: time {0}", sw.ElapsedMilliseconds);
                // Clears the wait cursor set by NextPage or PrevPage.
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Matches the exact runtime type of the cell's content, so subclasses of these property
        /// types are not handled. Enum-backed values arrive as an index string and are mapped to
        /// the stored value; a non-numeric string makes Convert.ToInt32 throw. Boolean and cost
        /// texts that do not parse are ignored.
        /// </summary>
        private void Cell_BaseRequestChange(object sender, EventArgs e)
        {
            using (OverrideCursor oCursor = new OverrideCursor(Cursors.Wait))
            {
                
                BaseXContentControl cell = sender as BaseXContentControl;
                if (cell != null)
                {
                    MethodResult result = MethodResult.OK;

                    // A new handler over the same wizard data, so each edit is written to it at
                    // once.
                    RstpWizardDataHandler wHandler = new RstpWizardDataHandler(this.ItsGuiWizard.WizardData); 
                    GuiBaseContent baseCcontent = cell.BaseContent;

                    IElement element = cell.ParentRow.ItsTag as IElement;
                    if (element != null)
                    {
                        if (baseCcontent.GetType() == typeof(GuiStpBridgeId))
                        {
                            // Inside these branches "content" is the local parsed value, which
                            // hides the page's content store field.
                            int content = cell.BaseContent.TranslateEnumIndexToValue(Convert.ToInt32(cell.ItsContent.StringValue));
                            wHandler.SetBridgeId(element.ElementAddress, content);
                        }
                        else if (baseCcontent.GetType() == typeof(GuiStpLoopAwareness))
                        {
                            bool content;
                            if (Boolean.TryParse(cell.ItsContent.StringValue, out content))
                            {
                                wHandler.SetLoopAwareness(element.ElementAddress, content);
                            }
                        }
                        else if (baseCcontent.GetType() == typeof(GuiStpLinkCost))
                        {
                            int content;
                            if (Int32.TryParse(cell.ItsContent.StringValue, out content))
                            {
                                wHandler.SetLinkCost(element.ElementAddress, content);
                            }
                        }
                        else if (baseCcontent.GetType() == typeof(GuiStpPortLinkType))
                        {
                            int content = cell.BaseContent.TranslateEnumIndexToValue(Convert.ToInt32(cell.ItsContent.StringValue));
                            // The translated integer is cast straight to the link type enum.
                            wHandler.SetLinkType(element.ElementAddress, (MStpLinkType)content);
                        }
                        else if (baseCcontent.GetType() == typeof(GuiStpPortFast))
                        {
                            bool content;
                            if (Boolean.TryParse(cell.ItsContent.StringValue, out content))
                            {
                                wHandler.SetPortFast(element.ElementAddress, content);
                            }
                        }
                        else if (baseCcontent.GetType() == typeof(GuiStpPortHelloTime))
                        {
                            int content = cell.BaseContent.TranslateEnumIndexToValue(Convert.ToInt32(cell.ItsContent.StringValue));
                            wHandler.SetPortHelloTime(element.ElementAddress, content);
                        }
                        else if (baseCcontent.GetType() == typeof(GuiStpPortPriority))
                        {
                            int content = cell.BaseContent.TranslateEnumIndexToValue(Convert.ToInt32(cell.ItsContent.StringValue));
                            wHandler.SetPortPriority(element.ElementAddress, content);
                        }
                    }

                    // Runs for every cell, even when no branch matched or parsing failed.
                    cell.UpdateToView();
                }
            }
        }

        /// <summary>
        /// Columns are created only for the first row of an empty table, labelled from that
        /// element's properties, so later rows rely on having the same property order.
        /// </summary>
        private DataGridLine AddRow(IElement element, DDataGridVM table)
        {
            if (table.NumColumns == 0)
            {
                List<DataGridColumn> columns = new List<DataGridColumn>();
                foreach (GuiBaseContent property in this.content.ContentGetProperties(element))
                {
                    DataGridColumn nc = new DataGridColumn(property.GuiLabel, string.Empty, true, false);
                    columns.Add(nc);
                }
                table.InitColumns(columns, true);
            }

            List<BaseXContentControl> Cells = new List<BaseXContentControl>();
            foreach (GuiBaseContent property in this.content.ContentGetProperties(element))
            {
                ContentSimpleVM cell = new ContentSimpleVM(property);
                // Each cell is hooked here; DisposeTable removes the hook.
                cell.BaseRequestChange += Cell_BaseRequestChange;
                Cells.Add(cell);
            }

            // The row header is the element's address name and the tag is the element itself,
            // which Cell_BaseRequestChange reads back.
            DataGridLine newLine = table.AddLine(element.ElementAddressName, Cells, element);

            RstpWizardDataHandler wHandler = new RstpWizardDataHandler(this.ItsGuiWizard.WizardData);
            foreach (BaseXContentControl cell in newLine.CellContent)
            {
                if (cell.BaseContent is GuiStpLoopAwareness)
                {
                    // The row header is parsed back into an address to look up nodes that must
                    // keep loop awareness; those cells, and every loop-awareness cell outside the
                    // default instance, are read-only.
                    if (!this.IsDefaultInstance || wHandler.NodesToKeepLoopAware.Contains(Address.FromString(newLine.RowHeader)))
                    {
                        cell.CellEnable = false;
                    }
                }
            }

            return newLine;
        }

        /// <summary>
        /// Any exception during the reset is logged as a warning and the load continues.
        /// </summary>
        private void InitLoadingPage()
        {
           
            try
            {
                this.userControlLoaded = 0;
                content.ContentClear();
                this.NodeTableControlViewModel.Clear();
                this.PortTableControlViewModel.Clear();
                this.LanTableControlViewModel.Clear();

                this.DisposeTable(this.NodeTableControlViewModel);
                this.DisposeTable(this.PortTableControlViewModel);
                this.DisposeTable(this.LanTableControlViewModel);

            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Warning, "InitLoadingPage {0}: {1}", this.GetType().Name, ex.ToString());
            }
        }

        /// <summary>
        /// Walks every line and cell of the table and unhooks this page's change handler.
        /// </summary>
        private void DisposeTable(DDataGridVM table)
        {
            foreach (DataGridLine line in table.Lines)
            {
                foreach (BaseXContentControl cell in line.CellContent)
                {
                    cell.BaseRequestChange -= this.Cell_BaseRequestChange;
                }
            }
        }
    }
}
