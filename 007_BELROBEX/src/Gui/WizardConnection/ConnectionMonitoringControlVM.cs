/*
 * Builds the five monitoring tables (Ring, Tunnel, PseudoWire, Bfd, Elps) for a ring connection,
 * turning each record from a data handler into a row of display properties keyed by node or
 * connection. While the Ring and Elps tables are built, the status property of each ring port and
 * of each ELPS entry is also stored in two dictionaries, which the owning monitor reads and
 * listens to. The tables are added to the base class's Tables in a fixed order, optionally
 * refreshed, and the first table is then checked. Row and property objects come from the base
 * class helpers for int, uint, string and enum values.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.Common.Extensions;
using BELROBEX.EvveLia;
using BELROBEX.EvveLia.ViewModel.UserControls;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.NetworkConfigurator.ServiceWizard;

namespace BELROBEX.Gui.WizardConnection
{
    public class ConnectionMonitoringControlVM : MonitoringControlVM
    {
        /// <summary>
        /// Filled only by GetElpsTable; each key is an ELPS record and each value is the property
        /// shown in its ElpsStatus column.
        /// </summary>
        private Dictionary<ConnectionMonitoringDataElps, IPropertyGui> protectionList = new Dictionary<ConnectionMonitoringDataElps, IPropertyGui>();
        /// <summary>
        /// Filled only by GetRingTable; each value is the port status property that was shown next
        /// to the port's name in the ring table.
        /// </summary>
        private Dictionary<Port, IPropertyGui> ringProtectionList = new Dictionary<Port, IPropertyGui>();
        public Dictionary<ConnectionMonitoringDataElps, IPropertyGui> ProtectionProperties { get { return protectionList; } }
        public Dictionary<Port, IPropertyGui> RingProtectionProperties { get { return ringProtectionList; } }
        private IElement itsElement;

        /// <summary>
        /// performRefresh lets a caller build the tables without the initial Refresh;
        /// CheckFirstTable runs in either case.
        /// </summary>
        public ConnectionMonitoringControlVM(RingConnectionMonitoringData data, IElement element, bool performRefresh = true)
        {
            itsElement = element;
            // A single handler wraps the data and feeds every table builder below, so all five
            // tables come from the same monitoring snapshot.
            var handler = new RingConnectionMonitoringDataHandler(data);
            Ring = new Monitoring("Ring")
            {
                Collection = GetRingTable(handler)
            };

            Tunnel = new Monitoring("Tunnel")
            {
                Collection = GetTunnelTable(handler)
            };

            PseudoWire = new Monitoring("PseudoWire")
            {
                Collection = GetPseudoWireTable(handler)
            };

            Bfd = new Monitoring("Bfd")
            {
                Collection = GetBfdTable(handler)
            };

            Elps = new Monitoring("Elps")
            {
                Collection = GetElpsTable(handler)
            };

            // The array order sets the order of the tables in Tables, and so which table
            // CheckFirstTable sees first.
            Tables.AddRange(new[] { Ring, Tunnel, PseudoWire, Bfd, Elps });
            if (performRefresh)
            {
                Refresh();
            }
            CheckFirstTable();
        }

        public Monitoring Ring { get; set; }

        /// <summary>
        /// Returns one row per configured node that has ring data, sorted by element name, and
        /// records port-to-status-property pairs in ringProtectionList as a side effect.
        /// </summary>
        private ObservableCollection<ElementPropertyRowTag> GetRingTable(RingConnectionMonitoringDataHandler handler)
        {
            // Edge nodes this connection shares with its master ring; it stays empty unless the
            // element is a Connection whose wizard data has SelectedTopology 3 and whose master
            // ring resolves to a connection with wizard data.
            var edgeNodesWithSamePw = new List<Address>();
            if (itsElement != null)
            {
                var connection = itsElement as Connection;
                if (connection != null)
                {
                    var wizardDatahandler = connection.GetDatahandler(false) as ConnectionWizardDataHandler;
                    if (wizardDatahandler != null && wizardDatahandler.SelectedTopology == 3)
                    {
                        var masterRing = Statics.ItsIModel.ModelGetConfiguredElement<Connection>(wizardDatahandler.MasterRing);
                        if (masterRing != null)
                        {
                            var masterRingDataHandler = masterRing.GetDatahandler(false) as ConnectionWizardDataHandler;
                            if (masterRingDataHandler != null)
                            {
                                foreach (var edgeNd in masterRingDataHandler.XTRANConnectionInfo.ConnEdgeNodes)
                                {
                                    // Shared edge nodes are found by membership in this
                                    // connection's edge node list, so a node counts once for each
                                    // time it appears in the master ring's list.
                                    if (wizardDatahandler.XTRANConnectionInfo.ConnEdgeNodes.Contains(edgeNd))
                                    {
                                        edgeNodesWithSamePw.Add(edgeNd);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            var rowTags = new ObservableCollection<ElementPropertyRowTag>();

            // Ring records whose node address does not resolve to a configured node are dropped
            // here and never get a row.
            var elements = handler.Rings.Select(ring => Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(ring.NodeAddress)).NonNulls().ToList();
            elements.Sort(BELROBEX.GUIModel.Statics.ElementNameCompare);
            foreach (var node in elements)
            {
                // Single throws when more than one ring record has the node's address, so each
                // node is expected to appear once in handler.Rings.
                var ringData = handler.Rings.Single(a => a.NodeAddress.Equals(node.ElementAddress));
                // The translation dictionary for pseudowire interfaces turns raw port names into
                // the items shown in the two port-name columns.
                var translationDic = handler.GetTranslationDictionary(node.ElementAddress, ConnectionMonitoringDataHandler.TranslationTypes.PseudoWireInterfaces);

                var rowTag = new ElementPropertyRowTag(node);
                rowTag.AddProperty("OperMode", GetIntProperty(ringData.OperatingMode));
                rowTag.AddProperty("RingState", GetIntProperty(ringData.State));
                rowTag.AddProperty("Status", GetIntProperty(ringData.Status));
                var propertyGui = GetEnumProperty(ringData.Port1Name, translationDic);
                rowTag.AddProperty("Port1Name", propertyGui);
                var propPortStatus1 = GetIntProperty(ringData.Port1Status);
                rowTag.AddProperty("Port1Status", propPortStatus1);
                var propertyGui1 = GetEnumProperty(ringData.Port2Name, translationDic);
                rowTag.AddProperty("Port2Name", propertyGui1);
                var propPortStatus2 = GetIntProperty(ringData.Port2Status);
                // For an edge node shared with the master ring, the second port status column
                // shows a fixed "--" text instead of a property.
                if (edgeNodesWithSamePw.Contains(node.ElementAddress))
                {
                    rowTag.AddValue("Port2Status", "--");
                }
                else
                {
                    rowTag.AddProperty("Port2Status", propPortStatus2);
                }
                rowTags.Add(rowTag);

                // Entries 1 and 2 of the first port-name property's visible values are parsed as
                // port addresses; with only one entry, no port of this node is recorded.
                if (propertyGui.GuiBaseContent.VisibleInfoValues.Count > 1)
                {
                    var portaddress1 = Address.FromString(propertyGui.GuiBaseContent.VisibleInfoValues[1]);
                    Port port1 = Statics.ItsIModel.ModelGetConfiguredElement<Port>(portaddress1);
                    // The first node to reach a port keeps its status property; later rows naming
                    // the same port are skipped, which avoids the exception Dictionary.Add raises
                    // on a duplicate key.
                    if (port1 != null && !ringProtectionList.ContainsKey(port1))
                    {
                        ringProtectionList.Add(port1, propPortStatus1);
                    }
                }

                if (propertyGui.GuiBaseContent.VisibleInfoValues.Count > 2)
                {
                    var portaddress2 = Address.FromString(propertyGui.GuiBaseContent.VisibleInfoValues[2]);
                    var port2 = Statics.ItsIModel.ModelGetConfiguredElement<Port>(portaddress2);

                    if (port2 != null && !ringProtectionList.ContainsKey(port2))
                    {
                        ringProtectionList.Add(port2, propPortStatus2);
                    }
                }
            }

            return rowTags;
        }

        public Monitoring Tunnel { get; set; }

        private ObservableCollection<ElementPropertyRowTag> GetTunnelTable(RingConnectionMonitoringDataHandler handler)
        {
            var rowTags = new ObservableCollection<ElementPropertyRowTag>();

            // Tunnels, pseudowires and BFD sessions whose node is not configured in the model are
            // skipped without a row.
            foreach (var tunnel in handler.Tunnels)
            {
                var configuredNode = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(tunnel.ElementAddress);
                if (configuredNode != null)
                {
                    // The row's second argument distinguishes several tunnels on the same node,
                    // and the same pattern is used for pseudowire and BFD session IDs.
                    var rowTag = new ElementPropertyRowTag(configuredNode, tunnel.TunnelId);
                    rowTag.AddValue("IsProtection", tunnel.IsProtection);
                    rowTag.AddProperty("TunnelName", GetStringProperty(tunnel.NameProp));
                    rowTag.AddProperty("AdminStatus", GetIntProperty(tunnel.AdminStatusProp));
                    rowTag.AddProperty("OperStatus", GetIntProperty(tunnel.OperStatusProp));
                    rowTags.Add(rowTag);
                }
            }

            return rowTags;
        }

        public Monitoring PseudoWire { get; set; }

        private ObservableCollection<ElementPropertyRowTag> GetPseudoWireTable(RingConnectionMonitoringDataHandler handler)
        {
            var rowTags = new ObservableCollection<ElementPropertyRowTag>();

            foreach (var pw in handler.PseudoWires)
            {
                var configuredNode = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(pw.NodeAddress);
                if (configuredNode != null)
                {
                    var rowTag = new ElementPropertyRowTag(configuredNode, pw.PseudoWireId);
                    rowTag.AddProperty("PwName", GetStringProperty(pw.Name));

                    rowTag.AddProperty("AdminStatus", GetIntProperty(pw.AdminStatus));
                    rowTag.AddProperty("OperStatus", GetIntProperty(pw.OperStatus));
                    rowTag.AddProperty("IfIndex", GetIntProperty(pw.IfIndex));

                    rowTag.AddProperty("InboundLabel", GetUintProperty(pw.InboundLabel));

                    rowTag.AddProperty("OutboundLabel", GetUintProperty(pw.OutboundLabel));
                    rowTags.Add(rowTag);
                }
            }

            return rowTags;
        }

        public Monitoring Bfd { get; set; }
        private ObservableCollection<ElementPropertyRowTag> GetBfdTable(RingConnectionMonitoringDataHandler handler)
        {
            var rowTags = new ObservableCollection<ElementPropertyRowTag>();

            foreach (var bfd in handler.BfdSessions)
            {
                var configuredNode = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(bfd.ElementAddress);
                if (configuredNode != null)
                {
                    var rowTag = new ElementPropertyRowTag(configuredNode, bfd.BfdSessionId);

                    rowTag.AddProperty("SessionType", GetIntProperty(bfd.SessionTypeProp));
                    rowTag.AddProperty("AdminStatus", GetIntProperty(bfd.AdminStatusProp));
                    rowTag.AddProperty("OperMode", GetIntProperty(bfd.OperModeProp));

                    rowTag.AddProperty("ExpValue", GetUintProperty(bfd.ExpValueProp));
                    rowTag.AddProperty("DesiredTxInterval", GetUintProperty(bfd.DesiredTxIntervalProp));
                    rowTag.AddProperty("RequiredRxInterval", GetUintProperty(bfd.RequiredRxIntervalProp));
                    rowTag.AddProperty("SessionState", GetIntProperty(bfd.SessionStateProp));
                    rowTags.Add(rowTag);
                }
            }

            return rowTags;
        }

        public Monitoring Elps { get; set; }
        /// <summary>
        /// Unlike the other builders, this one keys each row by the connection at the service
        /// address and does not skip records whose connection is missing.
        /// </summary>
        private ObservableCollection<ElementPropertyRowTag> GetElpsTable(ConnectionMonitoringDataHandler handler)
        {
            var rowTags = new ObservableCollection<ElementPropertyRowTag>();

            foreach (var elps in handler.ElpsList)
            {
                // Id is set to the ELPS name, replacing whatever the constructor derived.
                var rowTag = new ElementPropertyRowTag(Statics.ItsIModel.ModelGetConfiguredElement<Connection>(elps.ServiceAddress), elps.Pgid) { Id = elps.Name };
                rowTag.AddValue("EdgeNodeName", elps.EdgeNode);
                rowTag.AddProperty("ElpsCurrentState", GetIntProperty(elps.CurrentState));
                var propertyGui = GetIntProperty(elps.Status);
                rowTag.AddProperty("ElpsStatus", propertyGui);
                rowTag.AddProperty("AutoSwitchOvers", GetUintProperty(elps.AutoSwitchCount));
                rowTag.AddProperty("ForcedSwitchOvers", GetUintProperty(elps.ForcedSwitchCount));
                rowTag.AddProperty("ManualSwitchOvers", GetUintProperty(elps.ManualSwitchCount));
                rowTags.Add(rowTag);

                // The ElpsStatus property object, not a copy, goes into protectionList, so the
                // owning monitor sees the selection the user makes in this column; Dictionary.Add
                // throws if the same ELPS record appears twice.
                protectionList.Add(elps, propertyGui);
            }


            return rowTags;
        }
    }
}
