/*
 * Holds the monitoring snapshot of a connection and the handler that fills it.
 * ConnectionMonitoringData keeps five serializable lists: tunnels, pseudowires, BFD sessions, ELPS
 * entries and translations. Each item class is built once from an address, an id and the
 * FullPropertyIdentifier values it is given or fetches from an element.
 * ConnectionMonitoringDataHandler wraps one data object, exposes its lists and appends new items
 * through its Add methods. Translations stay private and are reached only through add and lookup
 * methods that keep one value per node, type and key, while the nested node classes give value
 * equality for pseudowire, BFD session and ELPS keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using BELROBEX.NetworkConfigurator.PropertyContainer;
using BELROBEX.Common;

namespace BELROBEX.NetworkConfigurator.Connection.Xtran
{
    /// <summary>
    /// Only the DataMember properties take part in the data contract; the lists are created empty
    /// here and replaced wholesale by Import.
    /// </summary>
    [DataContract(Namespace = "BELROBEX")]
    public class ConnectionMonitoringData : MonitoringData
    {
        /// <summary>
        /// Starting every list empty lets the handler's Add methods work on a freshly built object
        /// without null checks.
        /// </summary>
        public ConnectionMonitoringData()
        {
            Tunnels = new List<ConnectionMonitoringDataTunnel>();
            PseudoWires = new List<ConnectionMonitoringDataPseudoWire>();
            BfdSessions = new List<ConnectionMonitoringDataBfdSession>();
            ElpsList = new List<ConnectionMonitoringDataElps>();
            Translations = new List<ConnectionMonitoringDataTranslation>();
        }

        /// <summary>
        /// Copies another snapshot's five lists into new List instances, so later Add or RemoveAll
        /// calls on either object don't change the other's lists; the item objects themselves are
        /// shared, since ToList copies references. Derived data classes call this before copying
        /// their own lists.
        /// </summary>
        protected void Import(ConnectionMonitoringData connectionMonitoringData)
        {
            Tunnels = connectionMonitoringData.Tunnels.ToList();
            PseudoWires = connectionMonitoringData.PseudoWires.ToList();
            BfdSessions = connectionMonitoringData.BfdSessions.ToList();
            ElpsList = connectionMonitoringData.ElpsList.ToList();
            Translations = connectionMonitoringData.Translations.ToList();
        }

        [DataMember]
        public List<ConnectionMonitoringDataTunnel> Tunnels { get; set; }

        [DataMember]
        public List<ConnectionMonitoringDataPseudoWire> PseudoWires { get; set; }

        [DataMember]
        public List<ConnectionMonitoringDataBfdSession> BfdSessions { get; set; }

        [DataMember]
        public List<ConnectionMonitoringDataElps> ElpsList { get; set; }

        [DataMember]
        public List<ConnectionMonitoringDataTranslation> Translations { get; set; }
    }

    /// <summary>
    /// One text entry in a per-node lookup table, identified by node address, translation type and
    /// integer key; the handler keeps at most one entry per such triple.
    /// </summary>
    [DataContract(Namespace = "BELROBEX")]
    public class ConnectionMonitoringDataTranslation
    {
        [DataMember]
        public Address NodeAddress { get; set; }

        [DataMember]
        public ConnectionMonitoringDataHandler.TranslationTypes Type { get; set; }

        [DataMember]
        public int Key { get; set; }

        [DataMember]
        public string Value { get; set; }

        public ConnectionMonitoringDataTranslation(Address nodeAddress, ConnectionMonitoringDataHandler.TranslationTypes type, int key, string value)
        {
            NodeAddress = nodeAddress;
            Type = type;
            Key = key;
            Value = value;
        }
    }

    /// <summary>
    /// ELPS protection-group entry for one LSP as seen from one element; apart from the flag and
    /// address passed in, every value is read from the LSP and the element at construction time.
    /// </summary>
    [DataContract(Namespace = "BELROBEX")]
    public class ConnectionMonitoringDataElps
    {
        [DataMember]
        public Address ServiceAddress { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string EdgeNode { get; set; }

        [DataMember]
        public string Pgid { get; set; }

        [DataMember]
        public int Lspid { get; set; }

        /// <summary>
        /// Stays 0 when the LSP has no protection LSP, because the constructor assigns it only in
        /// that case.
        /// </summary>
        [DataMember]
        public int ProtectedLspId { get; set; }

        [DataMember]
        public FullPropertyIdentifier Status { get; set; }

        [DataMember]
        public FullPropertyIdentifier CurrentState { get; set; }

        [DataMember]
        public FullPropertyIdentifier AutoSwitchCount { get; set; }

        [DataMember]
        public FullPropertyIdentifier ForcedSwitchCount { get; set; }

        [DataMember]
        public FullPropertyIdentifier ManualSwitchCount { get; set; }

        /// <summary>
        /// Passed in by the caller; AddElps supplies true when it is omitted.
        /// </summary>
        [DataMember]
        public bool IsSourceNode { get; set; }


        public ConnectionMonitoringDataElps(IProtectionCapableElement element, ILSP lsp, Address serviceAddress, bool isSourceNode)
        {
            ServiceAddress = serviceAddress;
            IsSourceNode = isSourceNode;

            // The element's ELPS getters are keyed by this instance string: a tunnel id of 7 gives
            // "0.7", and the same string is passed to all five getters below.
            string instance = string.Format("0.{0}", lsp.TunnelID);

            // Built from the element-address names of the LSP's source and destination nodes
            // through the shared format in DEFINES.
            Name = string.Format(DEFINES.LSPNAME_FORMAT, lsp.SourceNode.GetElementAddress().Name, lsp.DestinationNode.GetElementAddress().Name);

            // Only a Card exposes a parent node here; for any other element type EdgeNode is the
            // empty string rather than null.
            Card card = element as Card;

            EdgeNode = card != null ? card.Node.Address.ToString() : "";
            // The protection group id is the tunnel id in text form, the same number used in the
            // instance string.
            Pgid = lsp.TunnelID.ToString();
            Lspid = lsp.DatabaseId;
            if (lsp.ProtectionLsp != null)
            {
                ProtectedLspId = lsp.ProtectionLsp.DatabaseId;
            }
                
            Status = element.GetElpsStatus(instance);

            CurrentState = element.GetElpsCurrentState(instance);

            AutoSwitchCount = element.GetElpsAutoSwitchCount(instance);

            ForcedSwitchCount = element.GetElpsForcedSwitchCount(instance);

            ManualSwitchCount = element.GetElpsManualSwitchCount(instance);
        }
    }

    /// <summary>
    /// BFD session entry that only stores what it is given; unlike the ELPS and pseudowire entries
    /// it queries no element, so the caller must resolve every property identifier first.
    /// </summary>
    [DataContract(Namespace = "BELROBEX")]
    public class ConnectionMonitoringDataBfdSession
    {

        [DataMember]
        public Address ElementAddress { get; set; }

        [DataMember]
        public string BfdSessionId { get; set; }

        [DataMember]
        public FullPropertyIdentifier SessionTypeProp { get; set; }

        [DataMember]
        public FullPropertyIdentifier AdminStatusProp { get; set; }

        [DataMember]
        public FullPropertyIdentifier OperModeProp { get; set; }

        [DataMember]
        public FullPropertyIdentifier ExpValueProp { get; set; }

        [DataMember]
        public FullPropertyIdentifier DesiredTxIntervalProp { get; set; }

        [DataMember]
        public FullPropertyIdentifier RequiredRxIntervalProp { get; set; }

        [DataMember]
        public FullPropertyIdentifier SessionStateProp { get; set; }


        public ConnectionMonitoringDataBfdSession(Address elementAddress, string bfdSessionId, FullPropertyIdentifier sessionTypeProp, FullPropertyIdentifier adminStatusProp, FullPropertyIdentifier operModeProp, FullPropertyIdentifier expValueProp, FullPropertyIdentifier desiredTxIntervalProp, FullPropertyIdentifier requiredRxIntervalProp, FullPropertyIdentifier sessionStateProp)
        {
            ElementAddress = elementAddress;
            BfdSessionId = bfdSessionId;
            SessionTypeProp = sessionTypeProp;
            AdminStatusProp = adminStatusProp;
            OperModeProp = operModeProp;
            ExpValueProp = expValueProp;
            DesiredTxIntervalProp = desiredTxIntervalProp;
            RequiredRxIntervalProp = requiredRxIntervalProp;
            SessionStateProp = sessionStateProp;
        }
    }

    /// <summary>
    /// Pseudowire entry for one table row of an element: RowIndex is the key for all six property
    /// lookups, while NodeAddress and PseudoWireId are stored as given and are not checked against
    /// the row.
    /// </summary>
    [DataContract(Namespace = "BELROBEX")]
    public class ConnectionMonitoringDataPseudoWire
    {

        [DataMember]
        public string RowIndex { get; set; }

        [DataMember]
        public Address NodeAddress { get; set; }

        [DataMember]
        public string PseudoWireId { get; set; }

        [DataMember]
        public FullPropertyIdentifier Name { get; set; }

        [DataMember]
        public FullPropertyIdentifier OperStatus { get; set; }

        [DataMember]
        public FullPropertyIdentifier AdminStatus { get; set; }

        [DataMember]
        public FullPropertyIdentifier IfIndex { get; set; }

        [DataMember]
        public FullPropertyIdentifier InboundLabel { get; set; }

        [DataMember]
        public FullPropertyIdentifier OutboundLabel { get; set; }

        public ConnectionMonitoringDataPseudoWire(IConnectionCapableElement element, string rowIndex, Address nodeAddress, string pseudoWireId)
        {
            RowIndex = rowIndex;
            NodeAddress = nodeAddress;
            PseudoWireId = pseudoWireId;

            // Each getter is called once, so the entry holds whatever identifiers the element
            // returns for this row at the moment AddPseudoWire runs.
            Name = element.GetPseudoWireName(rowIndex);
            OperStatus = element.GetPseudoWireOperStatus(rowIndex);
            AdminStatus = element.GetPseudoWireAdminStatus(rowIndex);
            IfIndex = element.GetPseudoWireIfIndex(rowIndex);
            InboundLabel = element.GetPseudoWireInboundLabel(rowIndex);
            OutboundLabel = element.GetPseudoWireOutboundLabel(rowIndex);
        }
    }

    /// <summary>
    /// Tunnel entry that stores the identifiers it is handed.
    /// </summary>
    [DataContract(Namespace = "BELROBEX")]
    public class ConnectionMonitoringDataTunnel
    {
        [DataMember]
        public Address ElementAddress { get; set; }

        [DataMember]
        public string TunnelId { get; set; }

        [DataMember]
        public bool IsProtection { get; set; }

        [DataMember]
        public bool IsShareable { get; set; }

        /// <summary>
        /// The constructor never assigns Connections or IsShareable, so both stay at their defaults
        /// (0 and false) unless a caller sets them afterwards.
        /// </summary>
        [DataMember]
        public int Connections { get; set; }

        [DataMember]
        public FullPropertyIdentifier NameProp { get; set; }

        [DataMember]
        public FullPropertyIdentifier OperStatusProp { get; set; }

        [DataMember]
        public FullPropertyIdentifier AdminStatusProp { get; set; }

        public ConnectionMonitoringDataTunnel(Address elementAddress, string tunnelId, bool isProtection, FullPropertyIdentifier nameProp, FullPropertyIdentifier operStatusProp, FullPropertyIdentifier adminStatusProp)
        {
            ElementAddress = elementAddress;
            TunnelId = tunnelId;
            IsProtection = isProtection;
            NameProp = nameProp;
            OperStatusProp = operStatusProp;
            AdminStatusProp = adminStatusProp;
        }
    }

    /// <summary>
    /// Wraps one ConnectionMonitoringData held by the base class as Data and edits it in place: the
    /// list properties return the live lists, so anything added through them or the Add methods
    /// lands in the wrapped snapshot.
    /// </summary>
    public class ConnectionMonitoringDataHandler : MonitoringDataHandler<ConnectionMonitoringData>, IPseudowireDataHandler
    {
        public ConnectionMonitoringDataHandler(ConnectionMonitoringData data) : base(data)
        {
        }

        public List<ConnectionMonitoringDataTunnel> Tunnels
        {
            get { return Data.Tunnels; }
        }

        /// <summary>
        /// Appends without looking for an existing entry with the same element and tunnel id, so
        /// calling twice records the tunnel twice; the same holds for the other Add methods except
        /// the translation ones.
        /// </summary>
        public void AddTunnel(Address elementAddress, string tunnelId, bool isProtection, FullPropertyIdentifier nameProp, FullPropertyIdentifier operStatusProp, FullPropertyIdentifier adminStatusProp)
        {
            Tunnels.Add(new ConnectionMonitoringDataTunnel(elementAddress, tunnelId, isProtection, nameProp, operStatusProp, adminStatusProp));
        }

        public List<ConnectionMonitoringDataPseudoWire> PseudoWires
        {
            get { return Data.PseudoWires; }
        }

        /// <summary>
        /// The new entry queries the element during construction, so the element must already be
        /// able to answer for rowIndex.
        /// </summary>
        public void AddPseudoWire(IConnectionCapableElement element, string rowIndex, Address nodeAddress, string pseudoWireId)
        {
            PseudoWires.Add(new ConnectionMonitoringDataPseudoWire(element, rowIndex, nodeAddress, pseudoWireId));
        }

        public List<ConnectionMonitoringDataBfdSession> BfdSessions
        {
            get { return Data.BfdSessions; }
        }

        public void AddBfdSession(Address elementAddress, string bfdSessionId, FullPropertyIdentifier sessionTypeProp, FullPropertyIdentifier adminStatusProp, FullPropertyIdentifier operModeProp, FullPropertyIdentifier expValueProp, FullPropertyIdentifier desiredTxIntervalProp, FullPropertyIdentifier requiredRxIntervalProp, FullPropertyIdentifier sessionStateProp)
        {
            BfdSessions.Add(new ConnectionMonitoringDataBfdSession(elementAddress, bfdSessionId, sessionTypeProp, adminStatusProp, operModeProp, expValueProp, desiredTxIntervalProp, requiredRxIntervalProp, sessionStateProp));
        }

        public List<ConnectionMonitoringDataElps> ElpsList
        {
            get { return Data.ElpsList; }
        }

        /// <summary>
        /// The entry reads the tunnel id, database ids and node names from lsp, so lsp and its
        /// source and destination nodes must be set.
        /// </summary>
        public void AddElps(IProtectionCapableElement element, ILSP lsp, Address serviceAddress, bool isSourceNode = true)
        {
            ElpsList.Add(new ConnectionMonitoringDataElps(element, lsp, serviceAddress, isSourceNode));
        }

        /// <summary>
        /// Kept private so translations change only through the methods below, which hold the rule
        /// of one entry per node, type and key.
        /// </summary>
        private List<ConnectionMonitoringDataTranslation> Translations
        {
            get { return Data.Translations; }
        }

        /// <summary>
        /// Replaces the whole table for this node and type: every earlier entry for the pair is
        /// removed first, including keys missing from the new dictionary, and then each pair is
        /// added. Passing an empty dictionary therefore clears the table.
        /// </summary>
        public void AddTranslationDictionary(Address nodeAddress, ConnectionMonitoringDataHandler.TranslationTypes type, Dictionary<int, string> dictionary)
        {
            Translations.RemoveAll(a => a.NodeAddress.Equals(nodeAddress) && a.Type == type);

            foreach (int key in dictionary.Keys)
            {
                Translations.Add(new ConnectionMonitoringDataTranslation(nodeAddress, type, key, dictionary[key]));
            }
        }

        /// <summary>
        /// Replaces a single key: removing the old entry for the same node, type and key before
        /// adding keeps the triple unique, which GetTranslationDictionary relies on because
        /// ToDictionary throws on duplicate keys.
        /// </summary>
        public void AddTranslation(Address nodeAddress, ConnectionMonitoringDataHandler.TranslationTypes type, int key, string value)
        {
            Translations.RemoveAll(a => a.NodeAddress.Equals(nodeAddress) && a.Type == type && a.Key == key);
            Translations.Add(new ConnectionMonitoringDataTranslation(nodeAddress, type, key, value));
        }

        /// <summary>
        /// Rebuilds a fresh dictionary from the matching entries on each call, and returns an empty
        /// one when none match. Example: after AddTranslationDictionary(n, Status, {0:"a", 1:"b"})
        /// and AddTranslation(n, Status, 1, "c"), this returns {0:"a", 1:"c"}.
        /// </summary>
        public Dictionary<int, string> GetTranslationDictionary(Address nodeAddress, ConnectionMonitoringDataHandler.TranslationTypes type)
        {
            return Translations.Where(a => a.NodeAddress.Equals(nodeAddress) && a.Type == type).ToDictionary(translation => translation.Key, translation => translation.Value);
        }

        /// <summary>
        /// Selects which of a node's translation tables an entry belongs to; each type is replaced
        /// and read independently.
        /// </summary>
        public enum TranslationTypes
        {
            PseudoWireInterfaces = 0,
            /// <summary>The texts of a node's ring status values (the ring action control reads them).</summary>
            Status = 1
        }

        /// <summary>
        /// Value key for a pseudowire: two instances match when their node addresses have the same
        /// text and their pseudowire ids are equal.
        /// </summary>
        public class PseudoWireNode
        {
            public Address NodeAddress { get; set; }
            public string PseudoWireId { get; set; }

            public override bool Equals(Object obj)
            {
                PseudoWireNode otherNode = obj as PseudoWireNode;
                if (otherNode == null)
                {
                    return false;
                }
                // Node addresses are compared through their ToString text rather than Address
                // equality; both comparison results must be 0 for a match.
                int result = NodeAddress.ToString().CompareTo(otherNode.NodeAddress.ToString());
                int result1 = PseudoWireId.CompareTo(otherNode.PseudoWireId);
                if (result == 0 && result1 == 0)
                    return true;
                else
                    return false;
            }

            /// <summary>
            /// Typed overload with a reference-equality shortcut; it compares the same two fields,
            /// using Object.Equals on the strings.
            /// </summary>
            public bool Equals(PseudoWireNode other)
            {
                if (other == null)
                {
                    return false;
                }
                if (ReferenceEquals(this, other))
                {
                    return true;
                }
                return Object.Equals(other.NodeAddress.ToString(), NodeAddress.ToString()) && Object.Equals(other.PseudoWireId, PseudoWireId);
            }

            /// <summary>
            /// Multiplies the first field's hash by 397 and XORs in the second; unchecked lets the
            /// multiplication wrap instead of throwing in a checked build, and a null field
            /// contributes 0.
            /// </summary>
            public override int GetHashCode()
            {
                unchecked
                {
                    return ((NodeAddress != null ? NodeAddress.GetHashCode() : 0) * 397) ^ (PseudoWireId != null ? PseudoWireId.GetHashCode() : 0);
                }
            }
        }

        /// <summary>
        /// Value key for a BFD session, built like PseudoWireNode: equal when the node address text
        /// and the session id match.
        /// </summary>
        public class BfdSessionNode
        {
            public Address NodeAddress { get; set; }
            public string SessionId { get; set; }

            public override bool Equals(Object obj)
            {
                BfdSessionNode otherNode = obj as BfdSessionNode;
                if (otherNode == null)
                {
                    return false;
                }
                int result = NodeAddress.ToString().CompareTo(otherNode.NodeAddress.ToString());
                int result1 = SessionId.CompareTo(otherNode.SessionId);
                if (result == 0 && result1 == 0)
                    return true;
                else
                    return false;
            }

            public bool Equals(BfdSessionNode other)
            {
                if (other == null)
                {
                    return false;
                }
                if (ReferenceEquals(this, other))
                {
                    return true;
                }
                return Object.Equals(other.NodeAddress.ToString(), NodeAddress.ToString()) && Object.Equals(other.SessionId, SessionId);
            }

            public override int GetHashCode()
            {
                unchecked
                {
                    return ((NodeAddress != null ? NodeAddress.GetHashCode() : 0) * 397) ^ (SessionId != null ? SessionId.GetHashCode() : 0);
                }
            }
        }

        /// <summary>
        /// Value key for an ELPS entry: only the node address text, PgId and IsSourceNode decide
        /// equality and hashing, so LspId, ProtectedLspId, LspName and EdgeNodeName may differ
        /// between equal instances.
        /// </summary>
        public class ElpsNode
        {
            public Address NodeAddress { get; set; }
            public string PgId { get; set; }
            public int LspId { get; set; }
            public int ProtectedLspId { get; set; }
            public string LspName { get; set; }
            public bool IsSourceNode { get; set; }
            public string EdgeNodeName { get; set; }

            public override bool Equals(Object obj)
            {
                ElpsNode otherNode = obj as ElpsNode;
                if (otherNode == null)
                {
                    return false;
                }
                int result = NodeAddress.ToString().CompareTo(otherNode.NodeAddress.ToString());
                int result1 = PgId.CompareTo(otherNode.PgId);
                // Including IsSourceNode keeps the source-side and far-side records of the same
                // protection group on one node apart.
                int result2 = IsSourceNode.CompareTo(otherNode.IsSourceNode);
                if (result == 0 && result1 == 0 && result2 == 0)
                    return true;
                else
                    return false;
            }

            public bool Equals(ElpsNode other)
            {
                if (other == null)
                {
                    return false;
                }
                if (ReferenceEquals(this, other))
                {
                    return true;
                }
                return Object.Equals(other.NodeAddress.ToString(), NodeAddress.ToString()) && Object.Equals(other.PgId, PgId) && Object.Equals(other.IsSourceNode, IsSourceNode);
            }

            public override int GetHashCode()
            {
                unchecked
                {
                    // Same scheme as the other keys, with the IsSourceNode hash XOR-ed in as a
                    // third term.
                    return ((NodeAddress != null ? NodeAddress.GetHashCode() : 0) * 397) ^ (PgId != null ? PgId.GetHashCode() : 0) ^ IsSourceNode.GetHashCode();
                }
            }
        }
    }
}
