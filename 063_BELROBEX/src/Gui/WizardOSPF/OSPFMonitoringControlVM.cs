using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using BELROBEX.Common;
using BELROBEX.Common.Util;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.EvveLia.ViewModel.UserControls;
using BELROBEX.GuiRD;
using BELROBEX.Gui.VRF;
using BELROBEX.IWCF;
using BELROBEX.NetworkConfigurator.VRFWizard;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.Gui.WizardOSPF
{
    /// <summary>
    ///   OSPF monitoring view model
    /// </summary>
    public class OSPFMonitoringControlVM : MonitoringControlVM
    {
        /// <summary>
        ///   The OSPF monitoring data handler
        /// </summary>
        private OSPFMonitoringDataHandler ospfMonitoringDataHandler;

        /// <summary>
        ///   Backing field for the neighbor table properties property
        /// </summary>
        private Monitoring neighborTableProperties;

        /// <summary>
        /// Backing field for the routing properties property
        /// </summary>
        private Monitoring routingProperties;

        /// <summary>
        ///   Gets or sets the neighbor table properties
        /// </summary>
        public Monitoring NeighborTableProperties
        {
            get
            {
                return this.neighborTableProperties;
            }

            set
            {
                this.neighborTableProperties = value;
                this.OnPropertyChanged("NeighborTableProperties");
            }
        }

        /// <summary>
        ///   Gets or sets the routing properties
        /// </summary>
        public Monitoring RoutingProperties
        {
            get
            {
                return this.routingProperties;
            }

            set
            {
                this.routingProperties = value;
                this.OnPropertyChanged("RoutingProperties");
            }
        }

        /// <summary>
        ///   Combines the neighbor properties that are found in datatables to properties usable by the GUI.
        /// </summary>
        /// <param name="handler">The OSPF data handler, containing data about the OSPF instances on the g2 configurations</param>
        /// <returns>The properties for the measured table of node-B</returns>
        private ObservableCollection<ElementPropertyRowTag> GetNeighborPropertiesTable(OSPFMonitoringDataHandler handler)
        {
            MethodResult result = MethodResult.OK;
            ObservableCollection<ElementPropertyRowTag> neighborPropertiesTable = new ObservableCollection<ElementPropertyRowTag>();
            try
            {
                // Every OSPF VRF is fetched in parallel, so each one writes to its own key in this
                // thread-safe dictionary. A VRF whose element cannot be resolved gets no entry and
                // adds no rows.
                ThreadsafeDictionary<Address, DataTable> dataTables = new ThreadsafeDictionary<Address, DataTable>(); // Key is VRF address, value is table

                // Filling the Neighbor table from b-node
                Parallel.ForEach(
                    handler.OspfVrfAndOwners,
                    ospfVrfAndOwners =>
                        {
                            // Value is the owner address and Key is the VRF address. The table is
                            // read from the owner element, but its rows are later filtered by the
                            // VRF's id.
                            var generalInformationElement = Statics.ItsIModel.ModelGetConfiguredElement<IElement>(ospfVrfAndOwners.Value);
                            if (generalInformationElement != null)
                            {
                                // The first key of the monitoring data names the neighbor table,
                                // and the routing table uses the last key. The same result
                                // variable is shared by reference across the parallel calls, so
                                // whichever call finishes last decides its final value.
                                DataTable dataTable = this.EmGetDataTable(generalInformationElement.ElementManagerId, generalInformationElement.ElementAddress, handler.GetOspfMonitoringData().Keys.First(), ref result);
                                dataTables.Add(ospfVrfAndOwners.Key, dataTable);
                            }
                        });

                // Rows are appended in the dictionary's enumeration order, so the order of VRFs in
                // the grid is not guaranteed to match OspfVrfAndOwners.
                foreach (KeyValuePair<Address, DataTable> t1 in dataTables)
                {
                    foreach (ElementPropertyRowTag ospfVrftag in this.GetNeighborPropertiesForOspfVrfAndOwners(t1.Value, handler, t1.Key))
                    {
                        neighborPropertiesTable.Add(ospfVrftag);
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Any exception drops all rows collected so far and only logs the message, so the
                // grid then shows an empty neighbor table.
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "OSPF Monitoring, GetNeighborPropertiesTable error: {0}", ex.Message);
            }

            return neighborPropertiesTable;
        }

        /// <summary>
        /// Gets the neighbor properties for ospf VRF and owners for each row.
        /// </summary>
        /// <param name="neighborTable">The neighbor table.</param>
        /// <param name="handler">The handler.</param>
        /// <param name="ospfVrfAndOwner">The ospf VRF and owner.</param>
        private List<ElementPropertyRowTag> GetNeighborPropertiesForOspfVrfAndOwners(DataTable neighborTable, OSPFMonitoringDataHandler handler,  Address ospfVrfAndOwner)
        {
            // This result is never updated inside this method, so the success check below always
            // passes and its error branch never logs.
            MethodResult result = MethodResult.OK;
            List<ElementPropertyRowTag> neighborProperties = new List<ElementPropertyRowTag>();
            string vrfId = string.Empty;
            var generalInformationElement = Statics.ItsIModel.ModelGetConfiguredElement<IElement>(ospfVrfAndOwner);
            if (generalInformationElement != null)
            {
                string tableName = handler.GetOspfMonitoringData().Keys.First();
                if (result.Success)
                {
                    if (neighborTable.Rows.Count != 0)
                    {
                        List<KeyValuePair<int, string>> properties = handler.GetOspfMonitoringData()[tableName];
                        // The four entries are positional: the row-index anchor column, the
                        // neighbor router id, the priority and the state. Any other count leaves
                        // the table empty for this VRF.
                        if (properties.Count != 4)
                        {
                            Logging.Write(KnownTracer.GUI, TracingLevel.Error, "OSPF Monitoring, GetNeighborPropertiesTable error, properties don't match");
                            return new List<ElementPropertyRowTag>();
                        }

                        // Getting the VRF ID
                        ElementGui elementGui = (ElementGui)(generalInformationElement as VirtualRouter);
                        var vrfDataHandler = (elementGui?.GetDatahandler(false)) as VrfDataHandler;
                        if (vrfDataHandler != null)
                        {
                            vrfId = vrfDataHandler.VRFId.ToString();
                        }

                        if (!string.IsNullOrEmpty(vrfId))
                        {
                            foreach (DataRow dataRow in neighborTable.Rows)
                            {
                                // The row index is read from the column just before the first
                                // configured property. The table layout must keep that column
                                // adjacent to it.
                                string rowIndex = dataRow[neighborTable.Columns.IndexOf(properties[0].Value) - 1].ToString();

                                // The row index is dot separated and starts with the VRF id. For
                                // example, "3.10.0.0.2.0" has part 0 equal to "3", so it matches
                                // VRF 3.
                                if (this.GetPartFromRowIndex(rowIndex, 0, 0) == vrfId) // The first part of the rowindex is the vrfId
                                {
                                    string neighborID = dataRow[neighborTable.Columns.IndexOf(properties[1].Value)].ToString();
                                    string priority = dataRow[neighborTable.Columns.IndexOf(properties[2].Value)].ToString();
                                    // The state must parse as an integer that is a key in the
                                    // neighbor state lookup. Otherwise the exception aborts the
                                    // whole neighbor table.
                                    int state = Convert.ToInt32(dataRow[neighborTable.Columns.IndexOf(properties[3].Value)].ToString());

                                    ElementPropertyRowTag neighborProp = new ElementPropertyRowTag(generalInformationElement);
                                    neighborProp.AddValue(GuiTranslation.Translate("NeigborIPAddress", ModuleType.MainApp), this.GetPartFromRowIndex(rowIndex, 1, 4)); // The second till the fifth part of the rowindex is the Ipaddr of the neighbor
                                    neighborProp.AddValue(GuiTranslation.Translate("NeigborRouterId", ModuleType.MainApp), neighborID);
                                    neighborProp.AddValue(GuiTranslation.Translate("State", ModuleType.MainApp), handler.GetFsMIStdOspfNbrStateValues()[state]);
                                    neighborProp.AddValue(GuiTranslation.Translate("Priority", ModuleType.MainApp), priority);

                                    neighborProperties.Add(neighborProp);
                                }
                            }
                        }
                    }
                    else
                    {
                        Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "OSPF Monitoring, GetNeighborPropertiesForOspfVrfAndOwners, no rows found");
                    }
                }
                else
                {
                    Logging.Write(KnownTracer.GUI, TracingLevel.Error, "OSPF Monitoring, GetNeighborPropertiesForOspfVrfAndOwners, EmGetDataTable error: {0}", result.Errors[0].ErrorText);
                }
            }

            return neighborProperties;
        }

        /// <summary>
        ///   Combines the routing properties that are found in datatables to properties usable by the GUI.
        /// </summary>
        /// <param name="handler">The OSPF data handler, containing data about the OSPF instances on the g2 configurations</param>
        /// <returns>The properties for the measured table of node-B</returns>
        private ObservableCollection<ElementPropertyRowTag> GetRoutingPropertiesTable(OSPFMonitoringDataHandler handler)
        {
            // This mirrors the neighbor table, but reads the last table name of the monitoring
            // data.
            MethodResult result = MethodResult.OK;
            ObservableCollection<ElementPropertyRowTag> routingPropertiesTable = new ObservableCollection<ElementPropertyRowTag>();

            try
            {
                ThreadsafeDictionary<Address, DataTable> dataTables = new ThreadsafeDictionary<Address, DataTable>(); // Key is VRF address, value is table
                // Filling the Routing table from b-node
                Parallel.ForEach(
                    handler.OspfVrfAndOwners,
                    ospfVrfAndOwners =>
                        {
                            IElement e = Statics.ItsIModel.ModelGetConfiguredElement<IElement>(ospfVrfAndOwners.Value);
                            if (e != null)
                            {
                                DataTable dataTable = this.EmGetDataTable(e.ElementManagerId, e.ElementAddress, handler.GetOspfMonitoringData().Keys.Last(), ref result);
                                dataTables.Add(ospfVrfAndOwners.Key, dataTable);
                            }
                        });

                foreach (KeyValuePair<Address, DataTable> t1 in dataTables)
                {
                    foreach (ElementPropertyRowTag ospfVrftag in this.GetRoutingPropertiesForOspfVrfAndOwners(t1.Value, handler, t1.Key))
                    {
                        routingPropertiesTable.Add(ospfVrftag);
                    }
                }
            }
            catch (System.Exception ex)
            {
                // The log text names GetNeighborPropertiesTable even though the failure came from
                // the routing table.
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "OSPF Monitoring, GetNeighborPropertiesTable error: {0}", ex.Message);
            }

            return routingPropertiesTable;
        }

        /// <summary>
        /// Gets the routing properties for ospf VRF and owners.
        /// </summary>
        /// <param name="routingTable">The routing table.</param>
        /// <param name="handler">The handler.</param>
        /// <param name="ospfVrfAndOwnerAddress">The ospf VRF and owner address.</param>
        private List<ElementPropertyRowTag> GetRoutingPropertiesForOspfVrfAndOwners(DataTable routingTable, OSPFMonitoringDataHandler handler, Address ospfVrfAndOwnerAddress)
        {
            // As in the neighbor method, this result is never set here, so the success branch is
            // always taken.
            MethodResult result = MethodResult.OK;
            List<ElementPropertyRowTag> routingProperties = new List<ElementPropertyRowTag>();
            string vrfId = string.Empty;
            var generalInformationElement = Statics.ItsIModel.ModelGetConfiguredElement<IElement>(ospfVrfAndOwnerAddress);
            if (generalInformationElement != null)
            {
                string tableName = handler.GetOspfMonitoringData().Keys.Last();
                if (result.Success)
                {
                    if (routingTable.Rows.Count != 0)
                    {
                        List<KeyValuePair<int, string>> properties = handler.GetOspfMonitoringData()[tableName];
                        // The positional order here is the row-index anchor column, the route
                        // type, the area and the route cost.
                        if (properties.Count != 4)
                        {
                            Logging.Write(KnownTracer.GUI, TracingLevel.Error, "OSPF Monitoring, GetRoutingPropertiesTable error, properties don't match");
                            return new List<ElementPropertyRowTag>();
                        }

                        // Getting the VRF ID
                        ElementGui elementGui = (ElementGui)(generalInformationElement as VirtualRouter);
                        var vrfDataHandler = (elementGui?.GetDatahandler(false)) as VrfDataHandler;
                        if (vrfDataHandler != null)
                        {
                            vrfId = vrfDataHandler.VRFId.ToString();
                        }

                        if (!string.IsNullOrEmpty(vrfId))
                        {
                            foreach (DataRow dataRow in routingTable.Rows)
                            {
                                // The routing row index holds the VRF id, the destination (1-4),
                                // the mask (5-8), the TOS (9) and the next hop (10-13).
                                string rowIndex = dataRow[routingTable.Columns.IndexOf(properties[0].Value) - 1].ToString();

                                if (this.GetPartFromRowIndex(rowIndex, 0, 0) == vrfId) // The first part of the rowindex is the vrfId
                                {
                                    // The route type must be an integer key in the route type
                                    // lookup, or the exception aborts the whole routing table.
                                    int routeType = Convert.ToInt32(dataRow[routingTable.Columns.IndexOf(properties[1].Value)].ToString());
                                    string area = dataRow[routingTable.Columns.IndexOf(properties[2].Value)].ToString();
                                    string routeCost = dataRow[routingTable.Columns.IndexOf(properties[3].Value)].ToString();

                                    ElementPropertyRowTag routingProp = new ElementPropertyRowTag(generalInformationElement);
                                    routingProp.AddValue(GuiTranslation.Translate("Destination", ModuleType.MainApp), this.GetPartFromRowIndex(rowIndex, 1, 4)); // The second till the fifth part of the rowindex is the Ipaddr
                                    routingProp.AddValue(GuiTranslation.Translate("SubnetMask", ModuleType.MainApp), this.GetPartFromRowIndex(rowIndex, 5, 8)); // The sixth till the ninth part of the rowindex is the subnet
                                    routingProp.AddValue(GuiTranslation.Translate("NextHop", ModuleType.MainApp), this.GetPartFromRowIndex(rowIndex, 10, 13)); // The tenth till thirteenth of the rowindex is the NextHop
                                    routingProp.AddValue(GuiTranslation.Translate("Area", ModuleType.MainApp), area);
                                    routingProp.AddValue(GuiTranslation.Translate("RouteType", ModuleType.MainApp), handler.GetFsMIOspfRouteTypeValues()[routeType]);
                                    routingProp.AddValue(GuiTranslation.Translate("RouteCost", ModuleType.MainApp), routeCost);
                                    // The TOS is the single part at index 9, lying between the
                                    // mask and the next hop.
                                    routingProp.AddValue(GuiTranslation.Translate("Tos", ModuleType.MainApp), this.GetPartFromRowIndex(rowIndex, 9, 9)); // The ninth part of the rowindex is the tos

                                    routingProperties.Add(routingProp);
                                }
                            }
                        }
                    }
                    else
                    {
                        Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "OSPF Monitoring, GetRoutingPropertiesForOspfVrfAndOwners, no rows found");
                    }
                }
                else
                {
                    Logging.Write(KnownTracer.GUI, TracingLevel.Error, "OSPF Monitoring, GetRoutingPropertiesForOspfVrfAndOwners, EmGetDataTable error: {0}", result.Errors[0].ErrorText);
                }
            }

            return routingProperties;
        }

        /// <summary>
        /// Gets the measured property table
        /// </summary>
        /// <param name="emId">Id of the element manager</param>
        /// <param name="address">The address of the element.</param>
        /// <param name="tableName">Name of the table.</param>
        /// <param name="result">The result.</param>
        /// <returns>The measured property table</returns>
        private DataTable EmGetDataTable(int emId, Address address, string tableName, ref MethodResult result)
        {
            // An unknown element manager, or a failed call, yields an empty table instead of null,
            // so callers can read Rows safely.
            var em = Statics.ItsIModel.GetElementManagerWCF(emId);
            if (em != null)
            {
                var table = em.Client.GetMeasuredPropertyTableOfMibTable(address, tableName, Statics.UserCookie, out result);
                if (result.Success)
                {
                    return table;
                }

                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "OSPF Monitoring, EmGetDataTable error for table {0} on element {1}, error {2}", tableName, address, result.Errors.ToString());
            }

            return new DataTable();
        }

        /// <summary>
        /// Gives back the part of the rowindex defined by the bounds given with the parameters
        /// </summary>
        /// <param name="rowindex">The row index.</param>
        /// <param name="startPartIndex">Start index of the part</param>
        /// <param name="endPartIndex">End index of the part</param>
        private string GetPartFromRowIndex(string rowindex, int startPartIndex, int endPartIndex)
        {
            string part = string.Empty;
            var splitString = rowindex.Split(new char[] { '.' }, endPartIndex + 2);
            // A row index shorter than requested simply yields fewer parts.
            for (int i = startPartIndex; (i <= endPartIndex) && (i < splitString.Length); i++)
            {
                part += (splitString[i] + ".");
            }

            // If startPartIndex is beyond the last part, part stays empty and Substring(0, -1)
            // throws.
            return part.Substring(0, part.Length - 1); // Cut off the last dot and return the part
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OSPFMonitoringControlVM"/> class.
        /// </summary>
        /// <param name="data">The OSPF monitoring data.</param>
        public OSPFMonitoringControlVM(OSPFMonitoringData data)
        {
            // The handler must exist before Refresh, because Refresh reads it. CheckFirstTable
            // runs after Refresh so that Tables is already filled.
            this.ospfMonitoringDataHandler = new OSPFMonitoringDataHandler(data);
            this.Refresh();
            this.CheckFirstTable();
        }

        /// <summary>
        /// Refreshes the list of monitoring tables
        /// </summary>
        protected override void Refresh()
        {
            try
            {
                // Refresh is disabled while the element managers are queried, and the finally
                // block re-enables it even when a step throws.
                this.CanRefresh = false;
                // Tables are rebuilt from scratch, so the neighbor table always comes before the
                // routing table.
                this.Tables.Clear();

                // Create neighbor table
                this.NeighborTableProperties = new Monitoring(GuiTranslation.Translate("OspfNeigborProperties", ModuleType.MainApp))
                {
                    Collection = this.GetNeighborPropertiesTable(this.ospfMonitoringDataHandler)
                };
                this.NeighborTableProperties.IsVisible = true;
                this.Tables.Add(this.NeighborTableProperties);

                // Create routing table
                this.RoutingProperties = new Monitoring(GuiTranslation.Translate("OspfRoutingProperties", ModuleType.MainApp))
                {
                    Collection = this.GetRoutingPropertiesTable(this.ospfMonitoringDataHandler)
                };
                this.RoutingProperties.IsVisible = true;
                this.Tables.Add(this.RoutingProperties);

            }
            finally
            {
                this.CanRefresh = true;
            }
        }
    }
}
