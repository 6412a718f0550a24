/*
 * Models one pseudowire carried over an LSP between two front ports. Its identifiers, MPLS labels,
 * attachment-circuit and VFI numbers and shaper and policer bandwidth values are stored as named
 * properties in the NCPropertyContainer base. CreatePseudoWire builds a new instance and allocates
 * free IDs from the nodes on the LSP route and labels from the network's MPLS label manager, while
 * CreateMeasuredPseudoWire copies every value from an already configured pseudowire. LoadToNode,
 * UnloadFromNode and SetPortsNotInService turn these values into per-node data and scenarios,
 * choosing source or destination values by which end of the pseudowire the node is. Bandwidth
 * accessors can be switched to an in-memory cache with UseCachedBandwidthProperties and later
 * committed or dropped with StopUsingCachedBandwidthProperties, while Serialize, Deserialize and
 * Unserialize persist the record and the Guid keys the label reservations released by
 * UnreserveLabels and Dispose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using BELROBEX.Common;
using BELROBEX.Common.Extensions;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.PropertyContainer;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.NetworkConfigurator.Port;

namespace BELROBEX.NetworkConfigurator.Connection.Xtran
{
    /// <summary>
    /// Bandwidth rates and bursts live in properties of the base container, but every bandwidth
    /// accessor first checks useCachedBwProps, so while caching is on the same accessor names read
    /// and write private fields instead and the stored values stay untouched until a commit.
    /// </summary>
    public class PseudoWire : NCPropertyContainer, IPseudoWire
    {
        /// <summary>
        /// Two slots: index 0 holds the source port behind FromPort and index 1 the destination
        /// port behind ToPort; either may be null, in which case SourceNode or DestinationNode
        /// returns null.
        /// </summary>
        private readonly IFrontPort[] ports = new IFrontPort[2];
        /// <summary>
        /// Set by the constructors, or by Deserialize when an ILSP is passed in; the route,
        /// connection topology, tunnel ID and database ID of this LSP drive ID allocation, the
        /// per-node data and serialization.
        /// </summary>
        private ILSP usedLSP;
        /// <summary>
        /// Filled directly by the constructor that takes a service; otherwise resolved lazily by
        /// Service from ServiceId on first read.
        /// </summary>
        private IService connectedService;
        /// <summary>
        /// Only Deserialize assigns this, from the database link of the pseudowire; until then it
        /// keeps the int default of 0, and only the value -1 stops Service from looking the service
        /// up.
        /// </summary>
        private int serviceId;
        /// <summary>
        /// Rate written by CompleteAllBandwidthParameters into every rate or peak rate that is
        /// still 0.
        /// </summary>
        private const int DEFAULT_BANDWIDTH = 100;

        /// <summary>
        /// Backing field for NetworkConfigurator; set explicitly by the database constructor or
        /// filled on first read from the owner of the connected service.
        /// </summary>
        private INetworkElementContainer networkConfigurator;

        public INetworkElementContainer NetworkConfigurator
        {
            get
            {
                // Lazy fill: the first read with a connected service caches Service.Owner, so
                // later reads return the stored container without going through the service again.
                if (networkConfigurator == null && Service != null)
                    networkConfigurator = Service.Owner;
                return networkConfigurator;
            }
            set { networkConfigurator = value; }
        }

        #region Init

        /// <summary>
        /// Registers every named value this pseudowire keeps, 33 integers and one string; each
        /// accessor below looks its value up by the name of the nested implementation class, so a
        /// value read or written through an accessor must have its class registered in this list
        /// first.
        /// </summary>
        private void InitProperties()
        {
            AddProperty(new GenericNCProperty<int>(this, new PseudowireIDProperty(), false));
            AddProperty(new GenericNCProperty<int>(this, new LocalLabelProperty(), false));
            AddProperty(new GenericNCProperty<int>(this, new RemoteLabelProperty(), false));
            AddProperty(new GenericNCProperty<int>(this, new SourceAcIDProperty(), false));
            AddProperty(new GenericNCProperty<int>(this, new DestinationAcIDProperty(), false));
            AddProperty(new GenericNCProperty<int>(this, new SourceVfiIDProperty(), false));
            AddProperty(new GenericNCProperty<int>(this, new DestinationVfiIDProperty(), false));
            AddProperty(new GenericNCProperty<int>(this, new SourcePwIndexProperty(), false));
            AddProperty(new GenericNCProperty<int>(this, new DestinationPwIndexProperty(), false));
            AddProperty(new GenericNCProperty<int>(this, new ForwardShaperCirProperty(), false));
            AddProperty(new GenericNCProperty<int>(this, new ForwardShaperCbsProperty(), false));
            AddProperty(new GenericNCProperty<int>(this, new ReverseShaperCirProperty(), false));
            AddProperty(new GenericNCProperty<int>(this, new ReverseShaperCbsProperty(), false));
            AddProperty(new GenericNCProperty<int>(this, new ForwardPolicerCirProperty(), false));
            AddProperty(new GenericNCProperty<int>(this, new ForwardPolicerCbsProperty(), false));
            AddProperty(new GenericNCProperty<int>(this, new ReversePolicerCirProperty(), false));
            AddProperty(new GenericNCProperty<int>(this, new ReversePolicerCbsProperty(), false));
            AddProperty(new GenericNCProperty<int>(this, new ForwardPolicerPirProperty(), false));
            AddProperty(new GenericNCProperty<int>(this, new ForwardPolicerPbsProperty(), false));
            AddProperty(new GenericNCProperty<int>(this, new ReversePolicerPirProperty(), false));
            AddProperty(new GenericNCProperty<int>(this, new ReversePolicerPbsProperty(), false));
            AddProperty(new GenericNCProperty<int>(this, new ForwardProtectedShaperCirProperty(), false));
            AddProperty(new GenericNCProperty<int>(this, new ForwardProtectedShaperCbsProperty(), false));
            AddProperty(new GenericNCProperty<int>(this, new ReverseProtectedShaperCirProperty(), false));
            AddProperty(new GenericNCProperty<int>(this, new ReverseProtectedShaperCbsProperty(), false));
            AddProperty(new GenericNCProperty<int>(this, new ForwardProtectedPolicerCirProperty(), false));
            AddProperty(new GenericNCProperty<int>(this, new ForwardProtectedPolicerCbsProperty(), false));
            AddProperty(new GenericNCProperty<int>(this, new ReverseProtectedPolicerCirProperty(), false));
            AddProperty(new GenericNCProperty<int>(this, new ReverseProtectedPolicerCbsProperty(), false));
            AddProperty(new GenericNCProperty<int>(this, new ForwardProtectedPolicerPirProperty(), false));
            AddProperty(new GenericNCProperty<int>(this, new ForwardProtectedPolicerPbsProperty(), false));
            AddProperty(new GenericNCProperty<int>(this, new ReverseProtectedPolicerPirProperty(), false));
            AddProperty(new GenericNCProperty<int>(this, new ReverseProtectedPolicerPbsProperty(), false));
            AddProperty(new GenericNCProperty<string>(this, new MeasuredNameProperty(), false));
        }

        /// <summary>
        /// Generated once per instance in the private constructor and never changed afterwards; the
        /// MPLS label manager releases labels under this key in UnreserveLabels and Dispose.
        /// </summary>
        public Guid Guid
        {
            get;
            private set;
        }

        /// <summary>
        /// Shared by both other constructors through this(), so every instance has its property set
        /// registered and a fresh Guid before any value is assigned.
        /// </summary>
        private PseudoWire()
            : base(ConfigDbAccess.PropertyHandlerType.PseudoWirePropertyHandler)
        {
            InitProperties();
            Guid = Guid.NewGuid();
        }

        /// <summary>
        /// Creates the pseudowire.
        /// </summary>
        /// <param name="source">Source of the pseudowire.</param>
        /// <param name="destination">Destination of the pseudowire.</param>
        /// <param name="usedLSP">The used LSP.</param>
        /// <param name="service">The service.</param>
        /// <param name="assignDefaultValues">if set to <c>true</c> [assign default values].</param>
        /// <param name="excludeLabels"></param>
        private PseudoWire(IFrontPort source, IFrontPort destination, ILSP usedLSP, IService service, bool assignDefaultValues, List<int> excludeLabels, Dictionary<INode, int> nodesWithVfiIdAlreadyAssigned = null)
            : this()
        {
            // The LSP must be set before the Init calls below, because InitPseudowireID walks its
            // route and the VPLS step checks its connection topology.
            this.usedLSP = usedLSP;
            FromPort = source;
            ToPort = destination;
            // -1 marks a pseudowire with no database row yet; Serialize inserts a row on its first
            // call and replaces this value with the returned ID.
            DatabaseId = -1;

            connectedService = service;

            // Allocation order: pseudowire ID from the route, then two labels from the label
            // manager, then attachment circuit IDs; VFI IDs and PW indexes follow only for LSPs
            // whose connection is not point to point. With assignDefaultValues false every value
            // keeps its default 0.
            if (assignDefaultValues)
            {
                InitPseudowireID();
                InitLabels(excludeLabels);
                InitAcIDs();
                // only set the VfiIDs and PW indexes if it is not the default topology
                if (usedLSP != null && usedLSP.Connection != null && usedLSP.Connection.TopologyType != NCDefinitions.TopologyTypes.Point2Point)
                    InitVplsIDs(nodesWithVfiIdAlreadyAssigned);
            }
        }

        /// <summary>
        /// Creates a pseudowire from serialized information (only to be used by Connection.MapDataReader).
        /// </summary>
        /// <param name="nc">The ncsim.</param>
        /// <param name="usedLSP">The LSP.</param>
        /// <param name="databaseId">The database id of the pw.</param>
        internal PseudoWire(INetworkElementContainer nc, ILSP usedLSP, int databaseId)
            : this()
        {
            // No ports, service or allocated values are set here; property values and the service
            // ID arrive later through Deserialize, which needs the database ID given here.
            DatabaseId = databaseId;
            NetworkConfigurator = nc;
            this.usedLSP = usedLSP;
        }

        /// <summary>
        /// Creates the pseudowire.
        /// </summary>
        /// <param name="lsp">The LSP.</param>
        /// <param name="service">The service.</param>
        /// <param name="nodesWithVfiIdAlreadyAssigned"> </param>
        /// <param name="excludeLabels"></param>
        /// <param name="result">The result.</param>
        /// <returns></returns>
        public static PseudoWire CreatePseudoWire(ILSP lsp, IService service, Dictionary<INode, int> nodesWithVfiIdAlreadyAssigned, List<int> excludeLabels, ref MethodResult result)
        {
            PseudoWire pw = null;
            IFrontPort fromPort = lsp.SourcePort;
            IFrontPort toPort = lsp.DestinationPort;

            // If the caller's result already holds an error, nothing is built and null is
            // returned.
            if (result.Success)
            {
                // Ports come from the LSP itself, so the pseudowire runs from the LSP source port
                // to its destination port; the VFI dictionary is passed through so several
                // pseudowires built with the same dictionary share one VFI ID per node.
                pw = new PseudoWire(fromPort, toPort, lsp, service, true, excludeLabels, nodesWithVfiIdAlreadyAssigned);
                // InitPseudowireID leaves the ID at 0 when no free ID up to 990 exists; the
                // pseudowire is still returned, but the result carries noFreePseudowireFound with
                // its name.
                if (pw.PseudowireID == 0)
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.noFreePseudowireFound, pw.PwName));
            }

            return pw;
        }

        /// <summary>
        /// Creates the virtual pseudowire.
        /// </summary>
        public static PseudoWire CreateMeasuredPseudoWire(IPseudoWire configuredPseudoWire, ILSP lsp, IService service, INode node)
        {
            // Returns null when the given node is not on the LSP route, so callers get a measured
            // copy only for LSPs passing that node.
            PseudoWire pw = null;

            if (lsp.Route.Contains(node))
            {
                var from = lsp.SourcePort;
                var to = lsp.DestinationPort;

                // assignDefaultValues is false, so no IDs, labels or VFI numbers are allocated
                // from the nodes and no label manager is asked; every value is copied from the
                // configured pseudowire instead, with an empty exclude list and no VFI dictionary.
                pw = new PseudoWire(from, to, lsp, service, false, new List<int>(), null);
                pw.PseudowireID = configuredPseudoWire.PseudowireID;
                // MeasuredName takes the generated name of the configured pseudowire, which
                // LoadToNode later passes on in the per-node data.
                pw.MeasuredName = configuredPseudoWire.PwName;
                pw.LocalLabel = configuredPseudoWire.LocalLabel;
                pw.RemoteLabel = configuredPseudoWire.RemoteLabel;
                pw.SourceAcID = configuredPseudoWire.SourceAcID;
                pw.DestinationAcID = configuredPseudoWire.DestinationAcID;
                pw.SourcePwIndex = configuredPseudoWire.SourcePwIndex;
                pw.DestinationPwIndex = configuredPseudoWire.DestinationPwIndex;
                pw.SourceVfiID = configuredPseudoWire.SourceVfiID;
                pw.DestinationVfiID = configuredPseudoWire.DestinationVfiID;
                // Bandwidth values are copied one by one from the configured gross profiles; a
                // freshly built instance starts with caching off, so these setters write the
                // stored properties directly.
                pw.ForwardPolicerCbs = configuredPseudoWire.ForwardPolicerGrossBandwidthProfile.Cbs;
                pw.ForwardPolicerCir = configuredPseudoWire.ForwardPolicerGrossBandwidthProfile.Cir;
                pw.ReversePolicerCbs = configuredPseudoWire.ReversePolicerGrossBandwidthProfile.Cbs;
                pw.ReversePolicerCir = configuredPseudoWire.ReversePolicerGrossBandwidthProfile.Cir;
                pw.ForwardPolicerPbs = configuredPseudoWire.ForwardPolicerGrossBandwidthProfile.Pbs;
                pw.ForwardPolicerPir = configuredPseudoWire.ForwardPolicerGrossBandwidthProfile.Pir;
                pw.ReversePolicerPbs = configuredPseudoWire.ReversePolicerGrossBandwidthProfile.Pbs;
                pw.ReversePolicerPir = configuredPseudoWire.ReversePolicerGrossBandwidthProfile.Pir;
                pw.ForwardShaperCbs = configuredPseudoWire.ForwardShaperGrossBandwidthProfile.Cbs;
                pw.ForwardShaperCir = configuredPseudoWire.ForwardShaperGrossBandwidthProfile.Cir;
                pw.ReverseShaperCbs = configuredPseudoWire.ReverseShaperGrossBandwidthProfile.Cbs;
                pw.ReverseShaperCir = configuredPseudoWire.ReverseShaperGrossBandwidthProfile.Cir;
                pw.ForwardProtectedPolicerCbs = configuredPseudoWire.ForwardProtectedPolicerGrossBandwidthProfile.Cbs;
                pw.ForwardProtectedPolicerCir = configuredPseudoWire.ForwardProtectedPolicerGrossBandwidthProfile.Cir;
                pw.ReverseProtectedPolicerCbs = configuredPseudoWire.ReverseProtectedPolicerGrossBandwidthProfile.Cbs;
                pw.ReverseProtectedPolicerCir = configuredPseudoWire.ReverseProtectedPolicerGrossBandwidthProfile.Cir;
                pw.ForwardProtectedPolicerPbs = configuredPseudoWire.ForwardProtectedPolicerGrossBandwidthProfile.Pbs;
                pw.ForwardProtectedPolicerPir = configuredPseudoWire.ForwardProtectedPolicerGrossBandwidthProfile.Pir;
                pw.ReverseProtectedPolicerPbs = configuredPseudoWire.ReverseProtectedPolicerGrossBandwidthProfile.Pbs;
                pw.ReverseProtectedPolicerPir = configuredPseudoWire.ReverseProtectedPolicerGrossBandwidthProfile.Pir;
                pw.ForwardProtectedShaperCbs = configuredPseudoWire.ForwardProtectedShaperGrossBandwidthProfile.Cbs;
                pw.ForwardProtectedShaperCir = configuredPseudoWire.ForwardProtectedShaperGrossBandwidthProfile.Cir;
                pw.ReverseProtectedShaperCbs = configuredPseudoWire.ReverseProtectedShaperGrossBandwidthProfile.Cbs;
                pw.ReverseProtectedShaperCir = configuredPseudoWire.ReverseProtectedShaperGrossBandwidthProfile.Cir;
            }

            return pw;
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the source port.
        /// </summary>
        public IFrontPort FromPort
        {
            get { return ports[0]; }
            set { ports[0] = value; }
        }
        /// <summary>
        /// Gets the source node.
        /// </summary>
        public INode SourceNode
        {
            get
            {
                INode n = null;
                if (FromPort != null)
                    n = FromPort.Node;
                return n;
            }
        }
        /// <summary>
        /// Gets the destination port.
        /// </summary>
        public IFrontPort ToPort
        {
            get { return ports[1]; }
            set { ports[1] = value; }
        }
        /// <summary>
        /// Gets the destination node.
        /// </summary>
        public INode DestinationNode
        {
            get
            {
                INode n = null;
                if (ToPort != null)
                    n = ToPort.Node;
                return n;
            }
        }
        /// <summary>
        /// Gets the list of ports.
        /// </summary>
        public List<IFrontPort> PortList
        {
            // Returns a new list of both slots on each call, so changing the list does not change
            // FromPort or ToPort; it always has two entries, which may be null.
            get { return new List<IFrontPort>(ports); }
        }

        /// <summary>
        /// Gets the used LSP
        /// </summary>
        public ILSP UsedLSP
        {
            get
            {
                return usedLSP;
            }
        }

        #endregion

        #region IService

        public IService Service
        {
            get
            {
                // Once connectedService is set it is returned directly. Otherwise the address is
                // built from ServiceId, so a pseudowire created by the database constructor gets
                // its service only after Deserialize has set serviceId.
                if (connectedService == null && serviceId != -1)
                    connectedService = NetworkConfigurator.FindElement<IService>(Address.CreateServiceAddress(ServiceId));

                return connectedService;
            }
        }

        public int ServiceId
        {
            get { return serviceId; }
        }

        #endregion

        public void UnreserveLabels()
        {
            // Releases every label reserved under this pseudowire's Guid; if the network has no
            // MPLS label manager nothing happens.
            var labelManager = NetworkConfigurator.GetReservationManager(ReservationManagerTypes.MplsLabelManager);

            if (labelManager != null)
            {
                // The manager returns the released labels, which are logged at debug level
                // together with this pseudowire's address and Guid.
                var unreservedLabels = labelManager.UnreserveLabels(Guid);
                Logging.Write(KnownTracer.Database, TracingLevel.Debug,
                          "UnReserve Labels({0}) for PW({1}) --> Guid={2}",
                          unreservedLabels.ToCommaSeparatedString(), Address, Guid);
            }
        }

        #region Pseudowire ID

        private class PseudowireIDProperty : NCPropertyImplementation<int>
        {
            #region Implementation of ICMPropertyImplementation<int>

            /// <summary>
            /// Default 0 means no ID assigned; InitPseudowireID never picks 0, and CreatePseudoWire
            /// treats a remaining 0 as no free ID found.
            /// </summary>
            public override int GetDefaultValue()
            {
                return 0;
            }

            #endregion
        }

        /// <summary>
        /// Gets or sets the pseudowire id.
        /// </summary>
        public int PseudowireID
        {
            get
            {
                var result = MethodResult.OK;
                // The property result stays local to the accessor; every plain property accessor
                // in this class follows this pattern.
                return GetPropertyValue<int>(typeof(PseudowireIDProperty).Name, ref result);

            }
            set
            {
                var result = MethodResult.OK;
                SetPropertyValue(typeof(PseudowireIDProperty).Name, value, ref result);

            }
        }

        /// <summary>
        /// Initializes the pseudowire ID.
        /// <remarks>
        /// Determines the first pseudowire ID in the route that is not used so far.
        /// </remarks>
        /// </summary>
        private void InitPseudowireID()
        {
            // 0 stays the result when no candidate exists or the candidate is above 990.
            int result = 0;

            // Seeding the set with 0 makes FirstMissing start its search at 0, so the smallest
            // possible result is 1 and the set is never empty.
            HashSet<int> usedPwIds = new HashSet<int>
                                         {
                                             0 //To be sure PwID=0 is not assigned
                                         };

            // IDs in use are collected from every MPLS node on the route, not only the end nodes,
            // so the chosen ID is free on each node the LSP passes; nodes of other types are
            // skipped.
            if (usedLSP != null && usedLSP.Route != null)
            {
                foreach (INode n in usedLSP.Route)
                {
                    var node = n as IMPLSNode;
                    if (node != null)
                    {
                        usedPwIds.AddRange(node.UsedPseudowireIDs);
                    }
                }
            }

            // Example: used IDs {0, 1, 2, 5} on the route give 3; used IDs {0, 1, 2} give 3 as
            // well, since a run with no gap yields the number after its largest value.
            int? c = FirstMissing(usedPwIds);
            // IDs above 990 are not assigned, and the pseudowire keeps ID 0.
            if (c.HasValue && (c.Value <= 990))
                result = c.Value;

            PseudowireID = result;
        }

        /// <summary>
        /// Returns the number right after the end of the first run of consecutive values in
        /// ascending order, or null for an empty sequence. Duplicates give a difference of 0 and do
        /// not end the run.
        /// </summary>
        private int? FirstMissing(IEnumerable<int> numbers)
        {
            int? tmp = null;
            int? diff;

            // Sorting first makes the gap test work on any input order.
            foreach (int num in numbers.OrderBy(n => n))
            {
                // On the first value tmp is null, so the lifted subtraction yields null and the
                // value is simply taken as the start of the run.
                diff = num - tmp;
                if (diff != null && diff > 1)
                {
                    break;
                }
                tmp = num;
            }
            // Example: sorted {0, 1, 3} stops at 3 with tmp 1 and returns 2; {4, 5} returns 6,
            // because only gaps inside the run are checked, not values below its first element.
            return tmp == null ? (int?)null : tmp + 1;
        }

        #endregion

        #region Local/Remote Label

        private class LocalLabelProperty : NCPropertyImplementation<int>
        {
            #region Implementation of ICMPropertyImplementation<int>

            /// <summary>
            /// Default 0; both labels stay 0 when either end node is not an MPLS node, because
            /// InitLabels then returns without assigning.
            /// </summary>
            public override int GetDefaultValue()
            {
                return 0;
            }

            #endregion
        }

        private class RemoteLabelProperty : NCPropertyImplementation<int>
        {
            #region Implementation of ICMPropertyImplementation<int>

            public override int GetDefaultValue()
            {
                return 0;
            }

            #endregion
        }

        /// <summary>
        /// Gets Local MPLS label of the pseudowire.
        /// </summary>
        public int LocalLabel
        {
            get
            {
                var result = MethodResult.OK;
                return GetPropertyValue<int>(typeof(LocalLabelProperty).Name, ref result);
            }
            set
            {
                var result = MethodResult.OK;
                SetPropertyValue(typeof(LocalLabelProperty).Name, value, ref result);
            }
        }

        /// <summary>
        /// Gets remote MPLS label of the pseudowire.
        /// </summary>
        public int RemoteLabel
        {
            get
            {
                var result = MethodResult.OK;
                return GetPropertyValue<int>(typeof(RemoteLabelProperty).Name, ref result);
            }
            set
            {
                var result = MethodResult.OK;
                SetPropertyValue(typeof(RemoteLabelProperty).Name, value, ref result);
            }
        }


        /// <summary>
        /// Initializes MPLS labels of the pseudowire.
        /// </summary>
        private void InitLabels(List<int> excludeLabels)
        {
            // Both ends must be MPLS nodes; otherwise LocalLabel and RemoteLabel keep their
            // default 0.
            var srcNode = SourceNode as IMPLSNode;
            var dstNode = DestinationNode as IMPLSNode;
            if (srcNode == null || dstNode == null)
                return;

            IReservationManager labelManager = GetMplsLabelManager();

            // Without a label manager both labels become -1. Otherwise the manager is asked for
            // two labels for the source and destination nodes, with the excludeLabels list passed
            // through unchanged.
            var availableLabels = labelManager == null
                ? new List<int> { -1, -1 }
                : labelManager.FindAvailableLabels(SourceNode, DestinationNode, 2, excludeLabels);

            // The first label becomes the local label and the second the remote label; LoadToNode
            // uses the remote label as the source node's incoming label and the local label as its
            // outgoing label. The list is indexed directly, so it must hold at least two entries.
            LocalLabel = availableLabels[0];
            RemoteLabel = availableLabels[1];
        }

        #endregion

        #region AC IDs

        private class SourceAcIDProperty : NCPropertyImplementation<int>
        {
            #region Implementation of ICMPropertyImplementation<int>

            public override int GetDefaultValue()
            {
                return 0;
            }

            #endregion
        }

        private class DestinationAcIDProperty : NCPropertyImplementation<int>
        {
            #region Implementation of ICMPropertyImplementation<int>

            public override int GetDefaultValue()
            {
                return 0;
            }

            #endregion
        }
        /// <summary>
        /// Gets Source-AC-ID of the pseudowire.
        /// </summary>
        public int SourceAcID
        {
            get
            {
                var result = MethodResult.OK;
                return GetPropertyValue<int>(typeof(SourceAcIDProperty).Name, ref result);
            }
            // Private setter: AC IDs are written only by InitAcIDs and CreateMeasuredPseudoWire.
            private set
            {
                var result = MethodResult.OK;
                SetPropertyValue(typeof(SourceAcIDProperty).Name, value, ref result);
            }
        }
        /// <summary>
        /// Gets Destiantion-AC-ID of the pseudowire.
        /// </summary>
        public int DestinationAcID
        {
            get
            {
                var result = MethodResult.OK;
                return GetPropertyValue<int>(typeof(DestinationAcIDProperty).Name, ref result);
            }
            private set
            {
                var result = MethodResult.OK;
                SetPropertyValue(typeof(DestinationAcIDProperty).Name, value, ref result);
            }
        }


        #endregion

        #region VPLS IDs

        private class SourceVfiIDProperty : NCPropertyImplementation<int>
        {
            #region Implementation of ICMPropertyImplementation<int>

            public override int GetDefaultValue()
            {
                return 0;
            }

            #endregion
        }

        private class DestinationVfiIDProperty : NCPropertyImplementation<int>
        {
            #region Implementation of ICMPropertyImplementation<int>

            public override int GetDefaultValue()
            {
                return 0;
            }

            #endregion
        }
        /// <summary>
        /// Gets Initial-VPLS-ID of the pseudowire.
        /// </summary>
        public int SourceVfiID
        {
            get
            {
                var result = MethodResult.OK;
                return GetPropertyValue<int>(typeof(SourceVfiIDProperty).Name, ref result);
            }
            private set
            {
                var result = MethodResult.OK;
                SetPropertyValue(typeof(SourceVfiIDProperty).Name, value, ref result);
            }
        }

        /// <summary>
        /// Gets Final-VPLS-ID pof the pseudowire.
        /// </summary>
        public int DestinationVfiID
        {
            get
            {
                var result = MethodResult.OK;
                return GetPropertyValue<int>(typeof(DestinationVfiIDProperty).Name, ref result);
            }
            private set
            {
                var result = MethodResult.OK;
                SetPropertyValue(typeof(DestinationVfiIDProperty).Name, value, ref result);
            }
        }

        /// <summary>
        /// Sets the new local label.
        /// </summary>
        /// <param name="newLocalLabel">The new local label.</param>
        /// <param name="result">The result.</param>
        public void SetLocalLabel(int newLocalLabel, ref MethodResult result)
        {
            // Validation only runs on a change; setting the current value again returns without
            // touching result.
            if (LocalLabel != newLocalLabel)
            {
                // CheckLabel may add errors to result; the label is written only if result is
                // still successful afterwards, so an error already present in result on entry also
                // blocks the write.
                CheckLabel(newLocalLabel, SourceNode, DestinationNode, ref result);
                if (result.Success)
                    LocalLabel = newLocalLabel;
            }
        }

        /// <summary>
        /// Sets the new remote label.
        /// </summary>
        /// <param name="newRemoteLabel">The new remote label.</param>
        /// <param name="result">The result.</param>
        public void SetRemoteLabel(int newRemoteLabel, ref MethodResult result)
        {
            // Same flow as SetLocalLabel: the new remote label is checked against both end nodes
            // and written only if result stays successful.
            if (RemoteLabel != newRemoteLabel)
            {
                CheckLabel(newRemoteLabel, SourceNode, DestinationNode, ref result);
                if (result.Success)
                    RemoteLabel = newRemoteLabel;
            }
        }

        /// <summary>
        /// Checks the given new label.
        /// </summary>
        /// <param name="label">The label.</param>
        /// <param name="sourceNode">The source node.</param>
        /// <param name="destinationNode">The destination node.</param>
        /// <param name="result">The result.</param>
        private void CheckLabel(int label, INode sourceNode, INode destinationNode, ref MethodResult result)
        {
            var sourceNodeMpls = sourceNode as IMPLSNode;
            var destinationNodeMpls = destinationNode as IMPLSNode;
            // If no label manager can be found, no check is made and the caller's result stays as
            // it was, so the new label is accepted.
            IReservationManager labelManager = GetMplsLabelManager();

            // End nodes that are not MPLS nodes reach the manager as null after the casts above.
            if (labelManager != null)
                labelManager.IsValidLabel(label, sourceNodeMpls, destinationNodeMpls, ref result);
        }

        /// <summary>
        /// Default 0 stays for point-to-point connections, where the VPLS step is not run and
        /// LoadToNode sends no table index.
        /// </summary>
        private class SourcePwIndexProperty : NCPropertyImplementation<int>
        {
            #region Implementation of ICMPropertyImplementation<int>

            public override int GetDefaultValue()
            {
                return 0;
            }

            #endregion
        }

        private class DestinationPwIndexProperty : NCPropertyImplementation<int>
        {
            #region Implementation of ICMPropertyImplementation<int>

            public override int GetDefaultValue()
            {
                return 0;
            }

            #endregion
        }

        /// <summary>
        /// Gets the PW index of the pseudowire on the source node.
        /// </summary>
        public int SourcePwIndex
        {
            get
            {
                var result = MethodResult.OK;
                return GetPropertyValue<int>(typeof(SourcePwIndexProperty).Name, ref result);
            }
            private set
            {
                var result = MethodResult.OK;
                SetPropertyValue(typeof(SourcePwIndexProperty).Name, value, ref result);
            }
        }

        /// <summary>
        /// Gets the PW index of the pseudowire on the destination node.
        /// </summary>
        public int DestinationPwIndex
        {
            get
            {
                var result = MethodResult.OK;
                return GetPropertyValue<int>(typeof(DestinationPwIndexProperty).Name, ref result);
            }
            private set
            {
                var result = MethodResult.OK;
                SetPropertyValue(typeof(DestinationPwIndexProperty).Name, value, ref result);
            }
        }

        #region Loading/Unloading

        /// <summary>
        /// Gets the end user ports of the service in the given node.
        /// </summary>
        private List<INCPort> EndUserPorts(INode node)
        {
            // Without a service there are no end user ports and an empty list is returned; the
            // false argument is passed unchanged to the service.
            if (Service != null)
                return Service.GetInsertedPorts(node, false);

            return new List<INCPort>();
        }

        /// <summary>
        /// Creates the egress VLAN conversion settings for all end user ports of the given node.
        /// </summary>
        private Dictionary<INCPort, EgressVlanConversionConfig> EndUserPortsVlanConversionInit(INode node, EgressVlanConversionMode mode)
        {
            // One entry per end user port of the node, each with the given mode and PortVlan -1;
            // the dictionary is empty when the node has no such ports.
            var conversions = new Dictionary<INCPort, EgressVlanConversionConfig>();
            foreach (INCPort port in EndUserPorts(node))
            {
                var config = new EgressVlanConversionConfig
                {
                    VlanConversionMode = mode,
                    PortVlan = -1
                };
                conversions.Add(port, config);
            }
            return conversions;
        }

        /// <summary>
        /// Creates the data to load the pseudowire to the given node.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <returns>The pseudowire data or null if the node is no end point of the pseudowire.</returns>
        public CreatePseudowireData LoadToNode(INode node)
        {
            CreatePseudowireData data = null;
            var endPorts = EndUserPorts(node);
            // The node is matched against the source and destination nodes; for any other node,
            // including those on the route between them, the method returns null.
            bool isSource = node.Equals(SourceNode);
            bool isDestination = node.Equals(DestinationNode);

            if (isSource || isDestination)
            {
                data = new CreatePseudowireData();
                data.Name = PwName;
                data.MeasuredName = MeasuredName;
                data.TunnelStartNode = SourceNode;
                data.TunnelEndNode = DestinationNode;
                data.SourceNode = node;
                // DestNode is the far end seen from the given node, while TunnelStartNode and
                // TunnelEndNode always keep the pseudowire's own direction.
                data.DestNode = isSource ? DestinationNode : SourceNode;
                data.PwId = PseudowireID;
                data.VcPorts = endPorts;
                // Only E-Tree modes of ports that are end user ports on this node are copied; this
                // reads Service directly, so LoadToNode needs a connected service.
                data.PortETreeModes = Service.PortETreeModes
                    .Where(p => endPorts.Contains(p.Key))
                    .ToDictionary(p => p.Key, p => p.Value);
                // Starts with no VLAN change on every end user port; a VLAN service with
                // translation replaces the whole dictionary below.
                data.EgressVlanConversionPerPort = EndUserPortsVlanConversionInit(node, EgressVlanConversionMode.EgressVlanConversionNoChange);

                // Point-to-point connections load as VPWS with no VFI or table index; all other
                // topologies load as VPLS, or E-Tree when the service enables it, and carry the
                // node's VFI ID and PW index.
                if (UsedLSP.Connection.TopologyType == NCDefinitions.TopologyTypes.Point2Point)
                {
                    data.PseudoWireMode = PseudoWireMode.Vpws;
                }
                else
                {
                    data.PseudoWireMode = Service.ETreeEnabled ? PseudoWireMode.ETree : PseudoWireMode.Vpls;
                    // Each end uses its own values: the source node gets SourceVfiID and
                    // SourcePwIndex, the destination node the destination values.
                    data.VpnVplsIndex = (uint)(isSource ? SourceVfiID : DestinationVfiID);
                    data.IndexInMainTable = isSource ? SourcePwIndex : DestinationPwIndex;
                }

                data.RapsPseudowire = Service is ServiceRaps;
                // Marked as ring-owned for ring and sub-ring connections only.
                data.ErpsOwned = UsedLSP.Connection.TopologyType == NCDefinitions.TopologyTypes.Ring
                                 || UsedLSP.Connection.TopologyType == NCDefinitions.TopologyTypes.SubRing;
                // Labels are crossed between ends. Example: with LocalLabel 100 and RemoteLabel
                // 200, the source node gets InLabel 200 and OutLabel 100 and the destination node
                // gets InLabel 100 and OutLabel 200, so one end's outgoing label is the other
                // end's incoming label.
                data.InLabel = (uint)(isSource ? RemoteLabel : LocalLabel);
                data.OutLabel = (uint)(isSource ? LocalLabel : RemoteLabel);
                // AC IDs are swapped the same way, so SourceAcId is always the given node's own AC
                // ID and DestAcId the far end's.
                data.SourceAcId = isSource ? SourceAcID : DestinationAcID;
                data.DestAcId = isSource ? DestinationAcID : SourceAcID;
                // Inbound and outbound tunnel indexes both come from the single tunnel ID of the
                // used LSP.
                data.InboundTunnelIndex = (uint)UsedLSP.TunnelID;
                data.OutboundTunnelIndex = (uint)UsedLSP.TunnelID;

                var vlanService = Service as VlanService;
                if (vlanService != null)
                {
                    // For a VLAN service the port VLAN of this node comes from the service, and
                    // the translation flag decides whether the egress conversion switches to
                    // translate.
                    data.PortVlan = (uint)vlanService.GetVlanIdForElement(node);
                    data.TranslateVlan = vlanService.HasVlanTranslation;
                    if (data.TranslateVlan)
                        data.EgressVlanConversionPerPort = EndUserPortsVlanConversionInit(node, EgressVlanConversionMode.EgressVlanConversionTranslate);
                }

                // The service receives the pseudowire and the data last, after every field above
                // has been filled.
                Service.LoadPseudowire(this, data);
            }

            return data;
        }

        /// <summary>
        /// Creates the scenario to remove the pseudowire from the given node.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="result">The result.</param>
        public Scenario UnloadFromNode(INode node, ref MethodResult result)
        {
            // The scenario is created for the node's address up front and returned even when
            // nothing is added to it.
            var scenario = new Scenario(node.Address, true);

            ICSM csm = node.CSM;
            // A node without CSM gets noConfiguredCSMFound in result and an empty scenario; a node
            // that is not an end point of the pseudowire gets an empty scenario and no error.
            if (csm != null)
            {
                bool isSource = node.Equals(SourceNode);
                bool isDestination = node.Equals(DestinationNode);
                if (isSource || isDestination)
                {
                    // Removal data names the pseudowire ID and the node's current end user ports;
                    // for topologies other than point to point the node's VFI ID and PW index are
                    // added, chosen per end as in LoadToNode.
                    var rpd = new RemovePseudowireData
                    {
                        PwId = PseudowireID,
                        VcPorts = EndUserPorts(node)
                    };

                    if (UsedLSP.Connection.TopologyType != NCDefinitions.TopologyTypes.Point2Point)
                    {
                        if (isSource)
                        {
                            rpd.VpnVplsIndex = (uint)SourceVfiID;
                            rpd.IndexInMainTable = SourcePwIndex;
                        }
                        else
                        {
                            rpd.VpnVplsIndex = (uint)DestinationVfiID;
                            rpd.IndexInMainTable = DestinationPwIndex;
                        }
                    }

                    // The CSM builds the removal steps, which are merged into the node's scenario.
                    scenario.Combine(csm.RemovePseudoWire(rpd));
                }
            }
            else
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.noConfiguredCSMFound, node.Address));
            }

            return scenario;
        }

        #endregion

        /// <summary>
        /// Initializes the UsedAcIDs of the pseudowire.
        /// <remarks>
        /// Determines the first AC ID's in the route that is not used so far.
        /// </remarks>
        /// </summary>
        private void InitAcIDs()
        {
            // 0 means unassigned and is kept when either end is not an MPLS node.
            int srcAC = 0;
            int dstAC = 0;

            var srcNode = SourceNode as IMPLSNode;
            var dstNode = DestinationNode as IMPLSNode;
            if (srcNode != null && dstNode != null)
            {
                var srcUsedAC = srcNode.UsedAcIDs;
                var dstUsedAC = dstNode.UsedAcIDs;

                // Search for the lowest positive number not in the node's used AC IDs. Example:
                // used {1, 2, 4} gives 3; an empty set gives 1. Source and destination are
                // searched separately, so the two AC IDs may differ.
                for (int i = 1; i < Int32.MaxValue; i++)
                {
                    if (!srcUsedAC.Contains(i))
                    {
                        srcAC = i;
                        break;
                    }
                }

                for (int i = 1; i < Int32.MaxValue; i++)
                {
                    if (!dstUsedAC.Contains(i))
                    {
                        dstAC = i;
                        break;
                    }
                }
            }

            SourceAcID = srcAC;
            DestinationAcID = dstAC;
        }

        /// <summary>
        /// Initializes the VPLS IDs and PW indexes of the pseudowire.
        /// </summary>
        /// <remarks>
        /// Determines the next VPLS ID's in the route that has not been used yet by VPLS connections
        /// on the source and destination node.
        /// </remarks>
        private void InitVplsIDs(Dictionary<INode, int> nodesWithVfiIdAlreadyAssigned)
        {
            var srcNode = SourceNode as IMPLSNode;
            var dstNode = DestinationNode as IMPLSNode;
            if (srcNode != null && dstNode != null)
            {
                int srcIndex = 0;
                int dstIndex = 0;

                // PW indexes are chosen the same way as AC IDs: the lowest positive number not yet
                // used on each end node, independently per node.
                var srcUsedIndex = srcNode.UsedPwIndexes;
                var dstUsedIndex = dstNode.UsedPwIndexes;

                for (int i = 1; i < Int32.MaxValue; i++)
                {
                    if (!srcUsedIndex.Contains(i))
                    {
                        srcIndex = i;
                        break;
                    }
                }

                for (int i = 1; i < Int32.MaxValue; i++)
                {
                    if (!dstUsedIndex.Contains(i))
                    {
                        dstIndex = i;
                        break;
                    }
                }

                SourcePwIndex = srcIndex;
                DestinationPwIndex = dstIndex;

                // VFI IDs are per node and may be shared: the dictionary maps each node to a VFI
                // ID already given out, so it must not be null when this method runs.
                int srcVfi = 0;
                int dstVfi = 0;

                // A node already in the dictionary reuses its VFI ID. Example: two pseudowires
                // from node A built with the same dictionary both get A's first VFI ID, while a
                // node not yet in it gets the lowest free ID on that node and is added for the
                // next pseudowire.
                if (nodesWithVfiIdAlreadyAssigned.ContainsKey(srcNode))
                {
                    int reUsedVfi = 0;
                    nodesWithVfiIdAlreadyAssigned.TryGetValue(srcNode, out reUsedVfi);
                    srcVfi = reUsedVfi;
                }
                else
                {
                    var srcUsedVFI = srcNode.UsedVfiIDs;
                    for (int i = 1; i < Int32.MaxValue; i++)
                    {
                        if (!srcUsedVFI.Contains(i))
                        {
                            srcVfi = i;
                            // Recording the new ID here is what makes the next pseudowire on this
                            // node reuse it.
                            nodesWithVfiIdAlreadyAssigned.Add(srcNode, i);
                            break;
                        }
                    }
                }

                // Checked after the source entry is added, so if source and destination were the
                // same node the destination would reuse the source's VFI ID.
                if (nodesWithVfiIdAlreadyAssigned.ContainsKey(dstNode))
                {
                    int reUsedVfi = 0;
                    nodesWithVfiIdAlreadyAssigned.TryGetValue(dstNode, out reUsedVfi);
                    dstVfi = reUsedVfi;
                }
                else
                {
                    var dstUsedVFI = dstNode.UsedVfiIDs;

                    for (int i = 1; i < Int32.MaxValue; i++)
                    {
                        if (!dstUsedVFI.Contains(i))
                        {
                            dstVfi = i;
                            nodesWithVfiIdAlreadyAssigned.Add(dstNode, i);
                            break;
                        }
                    }
                }

                // Written only inside the MPLS branch; when either end is not an MPLS node, the PW
                // indexes and VFI IDs all keep their previous values.
                SourceVfiID = srcVfi;
                DestinationVfiID = dstVfi;
            }
        }

        #endregion

        #region Implementation of ISerializable

        /// <summary>
        /// Serializes the PW with the given database.
        /// </summary>
        /// <param name="database">The database.</param>
        /// <param name="transactionId">The ID of the current transaction.</param>
        /// <param name="serializationInfo">"Primary Key" to find the entry in the database.</param>
        /// <param name="result">The result.</param>
        /// <exception cref="System.Data.DataException">if pseudowire could not be serialized.</exception>
        public override void Serialize(IConfigDbAccess database, int transactionId, ref MethodResult result, params object[] serializationInfo)
        {
            // A row is inserted only while DatabaseId is -1; the returned ID is stored, so later
            // calls skip the insert and only update properties. The row links to the used LSP's
            // database ID, so the LSP must be serialized first.
            if (DatabaseId == -1)
            {
                Belrobex_Pseudowire pw = new Belrobex_Pseudowire();
                pw.Lnk_Belrobex_Lsps = usedLSP.DatabaseId;
                DatabaseId = (int)database.InsertPseudoWire(transactionId, pw, ref result);
            }

            // only when the service that has this pseudowire isn't serialized yet, this step has to be done separately
            if (IsSerialized && Service.IsSerialized) // only in the database
            {
                // The link to the service connection is made only when both this pseudowire and
                // its service already have database state and the connection found in the LSP is
                // serialized too.
                IXtranConnection connection = UsedLSP.GetConnectionInLsp(this);
                if (connection.IsSerialized)
                {
                    database.JoinPseudoWireAndServiceConnectionLink(transactionId,
                        Service.DatabaseId, connection.CloudId, DatabaseId, ref result);
                }
            }

            // Property values are written by the base class only if the insert and link steps left
            // result successful.
            if (result.Success)
                base.Serialize(database, transactionId, ref result, serializationInfo);
        }

        /// <summary>
        /// Deserializes the PW from the given database.
        /// </summary>
        /// <param name="database">The database.</param>
        /// <param name="deserializationInfo">"Primary Key" to find the entry in the database.</param>
        /// <param name="result">The result.</param>
        /// <exception cref="System.Data.DataException">if pseudowire could not be deserialized.</exception>
        public override void Deserialize(IConfigDbAccess database, ref MethodResult result, params object[] deserializationInfo)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Information, "Deserializing PseudoWire (id={0})", DatabaseId);

            // Requires a database ID, normally given by the internal constructor; a pseudowire
            // still at -1 gets networkConfiguratorDeserializationFailed in result and nothing is
            // read.
            if (DatabaseId != -1)
            {
                // Two modes: when an ILSP is among the deserialization arguments, only the LSP
                // reference is attached and no database read takes place; otherwise the
                // properties, the pseudowire row and its service ID are loaded.
                ILSP lspFromLsps = deserializationInfo.OfType<ILSP>().FirstOrDefault();
                if (lspFromLsps != null)
                {
                    usedLSP = lspFromLsps;
                }
                else
                {
                    base.Deserialize(database, ref result, deserializationInfo);
                    // -1 is passed as transaction ID for these reads; the service ID comes through
                    // the row's link to the connection-service table and later drives the lazy
                    // Service lookup.
                    var pw = database.GetPseudoWire(-1, DatabaseId, ref result);
                    serviceId = database.GetServiceIdForPseudowireByLinkId(-1, pw.Lnk_Belrobex_LT_Connections_Services, ref result);
                }
            }
            else
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.networkConfiguratorDeserializationFailed, "Invalid database ID while deserializing"));
            }

            // Logged whether or not deserialization succeeded, with the final result.
            Logging.Write(KnownTracer.Database, TracingLevel.Information, "Deserialisation complete for PseudoWire {0}: result = {1}", this, result);
        }

        /// <summary>
        /// Unserializes the PW with the given database.
        /// </summary>
        /// <param name="database">The database.</param>
        /// <param name="transactionId">The ID of the current transaction.</param>
        /// <param name="result">The result.</param>
        /// <exception cref="System.Data.DataException">if pseudowire could not be unserialized.</exception>
        public override void Unserialize(IConfigDbAccess database, int transactionId, ref MethodResult result)
        {
            // Deletes the row by DatabaseId within the given transaction; DatabaseId itself is
            // left unchanged.
            database.DeletePseudoWire(transactionId, DatabaseId, ref result);
        }

        #endregion

        /// <summary>
        /// Gets the MPLS label manager.
        /// </summary>
        /// <returns></returns>
        private IReservationManager GetMplsLabelManager()
        {
            // Returns null when no network container is known; CheckLabel then skips validation
            // and InitLabels uses -1 for both labels.
            if (NetworkConfigurator != null)
                return NetworkConfigurator.GetReservationManager(ReservationManagerTypes.MplsLabelManager);

            return null;
        }

        #region Bandwidth settings
        /// <summary>
        /// Switch read by every bandwidth accessor below: when true, getters return and setters
        /// write the matching cached field; when false, they use the stored property.
        /// </summary>
        private bool useCachedBwProps;
        /// <summary>
        /// Cache fields, one per bandwidth accessor; all are reset to 0 when caching starts and
        /// again when it stops.
        /// </summary>
        private int cachedForwardShaperCirProperty;
        private int cachedForwardShaperCbsProperty;
        private int cachedReverseShaperCirProperty;
        private int cachedReverseShaperCbsProperty;
        private int cachedForwardPolicerCirProperty;
        private int cachedForwardPolicerCbsProperty;
        private int cachedReversePolicerCirProperty;
        private int cachedReversePolicerCbsProperty;
        private int cachedForwardPolicerPirProperty;
        private int cachedForwardPolicerPbsProperty;
        private int cachedReversePolicerPirProperty;
        private int cachedReversePolicerPbsProperty;
        private int cachedForwardProtectedShaperCirProperty;
        private int cachedForwardProtectedShaperCbsProperty;
        private int cachedReverseProtectedShaperCirProperty;
        private int cachedReverseProtectedShaperCbsProperty;
        private int cachedForwardProtectedPolicerCirProperty;
        private int cachedForwardProtectedPolicerCbsProperty;
        private int cachedReverseProtectedPolicerCirProperty;
        private int cachedReverseProtectedPolicerCbsProperty;
        private int cachedForwardProtectedPolicerPirProperty;
        private int cachedForwardProtectedPolicerPbsProperty;
        private int cachedReverseProtectedPolicerPirProperty;
        private int cachedReverseProtectedPolicerPbsProperty;

        /// <summary>
        /// Starts caching from zeros, not from the stored values, so a read right after this call
        /// returns 0 for every rate and burst until new values are set.
        /// </summary>
        public void UseCachedBandwidthProperties()
        {
            useCachedBwProps = true;
            ClearCachedBandwidhValues();
        }

        /// <summary>
        /// Resets all 24 cache fields to 0 without touching useCachedBwProps or the stored
        /// properties.
        /// </summary>
        private void ClearCachedBandwidhValues()
        {

            cachedForwardShaperCirProperty = 0;
            cachedForwardShaperCbsProperty = 0;
            cachedReverseShaperCirProperty = 0;
            cachedReverseShaperCbsProperty = 0;
            cachedForwardPolicerCirProperty = 0;
            cachedForwardPolicerCbsProperty = 0;
            cachedReversePolicerCirProperty = 0;
            cachedReversePolicerCbsProperty = 0;
            cachedForwardPolicerPirProperty = 0;
            cachedForwardPolicerPbsProperty = 0;
            cachedReversePolicerPirProperty = 0;
            cachedReversePolicerPbsProperty = 0;
            cachedForwardProtectedShaperCirProperty = 0;
            cachedForwardProtectedShaperCbsProperty = 0;
            cachedReverseProtectedShaperCirProperty = 0;
            cachedReverseProtectedShaperCbsProperty = 0;
            cachedForwardProtectedPolicerCirProperty = 0;
            cachedForwardProtectedPolicerCbsProperty = 0;
            cachedReverseProtectedPolicerCirProperty = 0;
            cachedReverseProtectedPolicerCbsProperty = 0;
            cachedForwardProtectedPolicerPirProperty = 0;
            cachedForwardProtectedPolicerPbsProperty = 0;
            cachedReverseProtectedPolicerPirProperty = 0;
            cachedReverseProtectedPolicerPbsProperty = 0;
        }

        /// <summary>
        /// True when any cached CIR is above the matching stored CIR, checked first for the
        /// unprotected group and, only if not larger there, for the protected group; burst sizes
        /// and peak values are not compared.
        /// </summary>
        public bool CachedBwLargerThanConfiguredBw
        {
            get
            {
                bool cachedBwLarger = false;

                // Don't used the cached bandwidth values here.
                bool bkpUseCached = useCachedBwProps;
                // Caching is turned off so the accessors below read stored values, then restored
                // before returning; the cached fields are read directly.
                useCachedBwProps = false;

                // A group whose four stored CIRs are all 0 is skipped and cannot make the result
                // true. Example: stored ForwardShaperCir 100 and cached 150 gives true; stored
                // values all 0 with cached 150 gives false.
                if (ForwardShaperCir > 0 || ReverseShaperCir > 0 || ForwardPolicerCir > 0 || ReversePolicerCir > 0)
                {
                    cachedBwLarger = ForwardShaperCir < cachedForwardShaperCirProperty
                             || ReverseShaperCir < cachedReverseShaperCirProperty
                             || ForwardPolicerCir < cachedForwardPolicerCirProperty
                             || ReversePolicerCir < cachedReversePolicerCirProperty;
                }

                if (!cachedBwLarger)
                {
                    if(ForwardProtectedShaperCir > 0 || ReverseProtectedShaperCir > 0 || ForwardProtectedPolicerCir > 0 || ReverseProtectedPolicerCir > 0)
                        cachedBwLarger = ForwardProtectedShaperCir < cachedForwardProtectedShaperCirProperty
                             || ReverseProtectedShaperCir < cachedReverseProtectedShaperCirProperty
                             || ForwardProtectedPolicerCir < cachedForwardProtectedPolicerCirProperty
                             || ReverseProtectedPolicerCir < cachedReverseProtectedPolicerCirProperty;
                }

                useCachedBwProps = bkpUseCached;
                return cachedBwLarger;
            }
        }

        public NCDefinitions.TopologyTypes ConnectionTopologyType
        {
            // Reads straight from usedLSP, so the LSP must be set.
            get { return usedLSP.ConnectionTopologyType; }
        }

        /// <summary>
        /// Ends caching; with commit the cached values are written to the stored properties,
        /// without commit they are dropped, and in both cases the cache is zeroed.
        /// </summary>
        public void StopUsingCachedBandwidthProperties(bool commit)
        {
            // Turning caching off first is needed: with the flag still set, the assignments below
            // would write back into the cache instead of the stored properties.
            useCachedBwProps = false;

            if(commit)
            {
                ForwardShaperCir = cachedForwardShaperCirProperty;
                ForwardShaperCbs = cachedForwardShaperCbsProperty;
                ReverseShaperCir = cachedReverseShaperCirProperty;
                ReverseShaperCbs = cachedReverseShaperCbsProperty;
                ForwardPolicerCir = cachedForwardPolicerCirProperty;
                ForwardPolicerCbs = cachedForwardPolicerCbsProperty;
                ReversePolicerCir = cachedReversePolicerCirProperty;
                ReversePolicerCbs = cachedReversePolicerCbsProperty;
                ForwardPolicerPir = cachedForwardPolicerPirProperty;
                ForwardPolicerPbs = cachedForwardPolicerPbsProperty;
                ReversePolicerPir = cachedReversePolicerPirProperty;
                ReversePolicerPbs = cachedReversePolicerPbsProperty;
                ForwardProtectedShaperCir = cachedForwardProtectedShaperCirProperty;
                ForwardProtectedShaperCbs = cachedForwardProtectedShaperCbsProperty;
                ReverseProtectedShaperCir = cachedReverseProtectedShaperCirProperty;
                ReverseProtectedShaperCbs = cachedReverseProtectedShaperCbsProperty;
                ForwardProtectedPolicerCir = cachedForwardProtectedPolicerCirProperty;
                ForwardProtectedPolicerCbs = cachedForwardProtectedPolicerCbsProperty;
                ReverseProtectedPolicerCir = cachedReverseProtectedPolicerCirProperty;
                ReverseProtectedPolicerCbs = cachedReverseProtectedPolicerCbsProperty;
                ForwardProtectedPolicerPir = cachedForwardProtectedPolicerPirProperty;
                ForwardProtectedPolicerPbs = cachedForwardProtectedPolicerPbsProperty;
                ReverseProtectedPolicerPir = cachedReverseProtectedPolicerPirProperty;
                ReverseProtectedPolicerPbs = cachedReverseProtectedPolicerPbsProperty;
            }

            ClearCachedBandwidhValues();
        }


        /// <summary>
        /// Sets the shaper gross bandwidth parameters
        /// </summary>
        /// <param name="forwardBandwidthProfile">The forward.</param>
        /// <param name="reverseBandwidthProfile">The reverse.</param>
        /// <param name="result">The result.</param>
        public void SetShaperGrossBandwidthParameters(BandwidthProfile forwardBandwidthProfile, BandwidthProfile reverseBandwidthProfile, ref MethodResult result)
        {
            // check inputs
            CheckValidBandwidthProfile(forwardBandwidthProfile, ref result);
            // Both profiles are checked before anything is written, so a bad reverse profile also
            // keeps the forward values unchanged.
            CheckValidBandwidthProfile(reverseBandwidthProfile, ref result);

            // A result that already failed before the call also prevents the write.
            if (result.Success)
            {
                ForwardShaperCir = forwardBandwidthProfile.Cir;
                ForwardShaperCbs = forwardBandwidthProfile.Cbs;
                ReverseShaperCir = reverseBandwidthProfile.Cir;
                ReverseShaperCbs = reverseBandwidthProfile.Cbs;
            }
        }

        public BandwidthProfile ForwardShaperGrossBandwidthProfile
        {
            // Built on each read from the current rate and burst, so it reflects cached values
            // while caching is on.
            get { return new BandwidthProfile(ForwardShaperCir, ForwardShaperCbs); }
        }

        /// <summary>
        /// Default 0 here and in the other bandwidth property classes means not set;
        /// CompleteAllBandwidthParameters replaces such zeros.
        /// </summary>
        private class ForwardShaperCirProperty : NCPropertyImplementation<int>
        {
            #region Implementation of ICMPropertyImplementation<int>

            public override int GetDefaultValue()
            {
                return 0;
            }

            #endregion
        }

        private class ForwardShaperCbsProperty : NCPropertyImplementation<int>
        {
            #region Implementation of ICMPropertyImplementation<int>

            public override int GetDefaultValue()
            {
                return 0;
            }

            #endregion
        }

        /// <summary>
        /// Gets Forward shaper gross bandwidth.
        /// </summary>
        private int ForwardShaperCir
        {
            get
            {
                // Cached mode: every bandwidth accessor in this class has this shape, returning
                // the cached field, or writing it and returning without touching the stored
                // property.
                if (useCachedBwProps)
                    return cachedForwardShaperCirProperty;

                var result = MethodResult.OK;
                return GetPropertyValue<int>(typeof(ForwardShaperCirProperty).Name, ref result);
            }
            set
            {
                if(useCachedBwProps)
                {
                    cachedForwardShaperCirProperty = value;
                    return;
                }

                var result = MethodResult.OK;
                SetPropertyValue(typeof(ForwardShaperCirProperty).Name, value, ref result);
            }
        }

        /// <summary>
        /// Gets Forward shaper committed burst size.
        /// </summary>
        private int ForwardShaperCbs
        {
            get
            {
                if (useCachedBwProps)
                    return cachedForwardShaperCbsProperty;

                var result = MethodResult.OK;
                return GetPropertyValue<int>(typeof(ForwardShaperCbsProperty).Name, ref result);
            }
            set
            {
                if (useCachedBwProps)
                {
                    cachedForwardShaperCbsProperty = value;
                    return;
                }

                var result = MethodResult.OK;
                SetPropertyValue(typeof(ForwardShaperCbsProperty).Name, value, ref result);
            }
        }

        public BandwidthProfile ReverseShaperGrossBandwidthProfile
        {
            get { return new BandwidthProfile(ReverseShaperCir, ReverseShaperCbs); }
        }

        /// <summary>
        /// Gets Reverse shaper gross bandwidth.
        /// </summary>
        public int ReverseShaperCir
        {
            get
            {
                if (useCachedBwProps)
                    return cachedReverseShaperCirProperty;

                var result = MethodResult.OK;
                return GetPropertyValue<int>(typeof(ReverseShaperCirProperty).Name, ref result);
            }
            private set
            {
                if (useCachedBwProps)
                {
                    cachedReverseShaperCirProperty = value;
                    return;
                }

                var result = MethodResult.OK;
                SetPropertyValue(typeof(ReverseShaperCirProperty).Name, value, ref result);
            }
        }

        /// <summary>
        /// Gets Reverse shaper committed burst size.
        /// </summary>
        private int ReverseShaperCbs
        {
            get
            {
                if (useCachedBwProps)
                    return cachedReverseShaperCbsProperty;

                var result = MethodResult.OK;
                return GetPropertyValue<int>(typeof(ReverseShaperCbsProperty).Name, ref result);
            }
            set
            {

                if (useCachedBwProps)
                {
                    cachedReverseShaperCbsProperty = value;
                    return;
                }

                var result = MethodResult.OK;
                SetPropertyValue(typeof(ReverseShaperCbsProperty).Name, value, ref result);
            }
        }

        private class ReverseShaperCirProperty : NCPropertyImplementation<int>
        {
            #region Implementation of ICMPropertyImplementation<int>

            public override int GetDefaultValue()
            {
                return 0;
            }

            #endregion
        }

        private class ReverseShaperCbsProperty : NCPropertyImplementation<int>
        {
            #region Implementation of ICMPropertyImplementation<int>

            public override int GetDefaultValue()
            {
                return 0;
            }

            #endregion
        }

        /// <summary>
        /// Sets all bandwidth parameters in one call
        /// </summary>
        public void SetAllBandwidthParameters(BandwidthProfile bandwidthProfile)
        {
            // The result is local and not returned. Each call sees errors from the previous ones,
            // so if the shaper check fails no group is written at all.
            MethodResult result = MethodResult.OK;

            SetShaperGrossBandwidthParameters(bandwidthProfile, bandwidthProfile, ref result);
            // The policer steps read the service priority, so a connected service is needed here.
            SetPolicerGrossBandwidthParameters(bandwidthProfile, bandwidthProfile, Service.ServicePriority, ref result);
            SetProtectedShaperBandwidthParameters(bandwidthProfile, bandwidthProfile, ref result);
            SetProtectedPolicerGrossBandwidthParameters(bandwidthProfile, bandwidthProfile, Service.ServicePriority, ref result);
        }

        private int MinLspBurstLize
        {
            get
            {
                // The connected service's minimum burst size is used when there is one, otherwise
                // the ServiceNC default.
                return Service != null ? Service.MinLspBurstSize : ServiceNC.MIN_LSP_BURSTSIZE;
            }
        }

        /// <summary>
        /// Fills gaps only: any rate or peak rate still 0 becomes DEFAULT_BANDWIDTH, any burst or
        /// peak burst still 0 becomes the minimum LSP burst size, and non-zero values stay as they
        /// are.
        /// </summary>
        public void CompleteAllBandwidthParameters()
        {
            //override cir settings
            Dictionary<Func<int>, Action<int>> cirBandwidthfunctionMapping = new Dictionary<Func<int>,Action<int>>();
            // Each entry pairs a getter with a setter for one value; the dictionary is only
            // iterated, and each lambda is its own key, so the twelve entries never collide.
            cirBandwidthfunctionMapping.Add(() => ForwardShaperCir, value => ForwardShaperCir = value);
            cirBandwidthfunctionMapping.Add(() => ReverseShaperCir, value => ReverseShaperCir = value);
            cirBandwidthfunctionMapping.Add(() => ForwardPolicerCir, value => ForwardPolicerCir = value);
            cirBandwidthfunctionMapping.Add(() => ReversePolicerCir, value => ReversePolicerCir = value);
            cirBandwidthfunctionMapping.Add(() => ForwardPolicerPir, value => ForwardPolicerPir = value);
            cirBandwidthfunctionMapping.Add(() => ReversePolicerPir, value => ReversePolicerPir = value);
            cirBandwidthfunctionMapping.Add(() => ForwardProtectedShaperCir, value => ForwardProtectedShaperCir = value);
            cirBandwidthfunctionMapping.Add(() => ReverseProtectedShaperCir, value => ReverseProtectedShaperCir = value);
            cirBandwidthfunctionMapping.Add(() => ForwardProtectedPolicerCir, value => ForwardProtectedPolicerCir = value);
            cirBandwidthfunctionMapping.Add(() => ReverseProtectedPolicerCir, value => ReverseProtectedPolicerCir = value);
            cirBandwidthfunctionMapping.Add(() => ForwardProtectedPolicerPir, value => ForwardProtectedPolicerPir = value);
            cirBandwidthfunctionMapping.Add(() => ReverseProtectedPolicerPir, value => ReverseProtectedPolicerPir = value);

            //override cbs settings, use the system min burst size
            Dictionary<Func<int>, Action<int>> cbsBandwidthfunctionMapping = new Dictionary<Func<int>,Action<int>>{
                {() => ForwardShaperCbs, value => ForwardShaperCbs = value},
                {() => ReverseShaperCbs, value => ReverseShaperCbs = value},
                {() => ForwardPolicerCbs, value =>  ForwardPolicerCbs = value},
                {() => ReversePolicerCbs, value =>  ReversePolicerCbs = value},
                {() => ForwardPolicerPbs, value =>  ForwardPolicerPbs = value},
                {() => ReversePolicerPbs, value =>  ReversePolicerPbs = value},
                {() => ForwardProtectedShaperCbs, value => ForwardProtectedShaperCbs = value},
                {() => ReverseProtectedShaperCbs, value =>  ReverseProtectedShaperCbs = value},
                {() => ForwardProtectedPolicerCbs, value =>  ForwardProtectedPolicerCbs = value},
                {() => ReverseProtectedPolicerCbs, value =>  ReverseProtectedPolicerCbs = value},
                {() => ForwardProtectedPolicerPbs, value =>  ForwardProtectedPolicerPbs = value},
                {() => ReverseProtectedPolicerPbs, value =>  ReverseProtectedPolicerPbs = value},
            };

            foreach (var functionsPair in cirBandwidthfunctionMapping)
            {
                // Example: ForwardShaperCir 0 becomes 100 while ReverseShaperCir 250 stays 250. In
                // cached mode the getters and setters act on the cache, not on the stored
                // properties.
                if (functionsPair.Key() == 0)
                    functionsPair.Value(DEFAULT_BANDWIDTH);
            }
            foreach (var functionsPair in cbsBandwidthfunctionMapping)
            {
                // Bursts and peak bursts use MinLspBurstLize instead of a fixed number, so the
                // filled value follows the connected service.
                if (functionsPair.Key() == 0)
                    functionsPair.Value(MinLspBurstLize);
            }
        }


        /// <summary>
        /// Checks the result.
        /// </summary>
        /// <param name="profile"></param>
        /// <param name="result">The result.</param>
        private void CheckValidBandwidthProfile(BandwidthProfile profile, ref MethodResult result)
        {
            // A burst of 0 passes, since it means unset; any other burst below the minimum adds
            // burstSizeValueBelowMinimum. Example with a minimum of 1500: 0 and 1500 pass, 1000
            // fails. Rates are not checked here.
            if (profile.Cbs != 0 && profile.Cbs < MinLspBurstLize)
                result.AddErrorCode(new NCMethodResult(NCErrorCode.burstSizeValueBelowMinimum, profile.Cbs, MinLspBurstLize));
        }

        public void SetPolicerGrossBandwidthParameters(BandwidthProfile forwardBandwidthProfile, BandwidthProfile reverseBandwidthProfile, int servicePriority, ref MethodResult result)
        {
            // check inputs
            CheckValidBandwidthProfile(forwardBandwidthProfile, ref result);
            CheckValidBandwidthProfile(reverseBandwidthProfile, ref result);
            // Policer profiles are also checked by the profile's own CheckValidProfile, which adds
            // its errors to the same result.
            forwardBandwidthProfile.CheckValidProfile(ref result);
            reverseBandwidthProfile.CheckValidProfile(ref result);

            // For a service priority above 0, peak values above the committed values are rejected.
            // Example: Cir 100 with Pir 150 at priority 1 adds
            // illegalBandwidthProfileColorQosOnlyAllowedOnPrio0Services; at priority 0 it is
            // allowed.
            if (servicePriority > 0)
            {
                if (forwardBandwidthProfile.Pir > forwardBandwidthProfile.Cir || forwardBandwidthProfile.Pbs > forwardBandwidthProfile.Cbs)
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.illegalBandwidthProfileColorQosOnlyAllowedOnPrio0Services, forwardBandwidthProfile));
            }

            if (servicePriority > 0)
            {
                if (reverseBandwidthProfile.Pir > reverseBandwidthProfile.Cir || reverseBandwidthProfile.Pbs > reverseBandwidthProfile.Cbs)
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.illegalBandwidthProfileColorQosOnlyAllowedOnPrio0Services, reverseBandwidthProfile));
            }

            // All eight policer values are written together or not at all.
            if (result.Success)
            {
                ForwardPolicerCir = forwardBandwidthProfile.Cir;
                ForwardPolicerCbs = forwardBandwidthProfile.Cbs;
                ForwardPolicerPir = forwardBandwidthProfile.Pir;
                ForwardPolicerPbs = forwardBandwidthProfile.Pbs;
                ReversePolicerCir = reverseBandwidthProfile.Cir;
                ReversePolicerCbs = reverseBandwidthProfile.Cbs;
                ReversePolicerPir = reverseBandwidthProfile.Pir;
                ReversePolicerPbs = reverseBandwidthProfile.Pbs;
            }
        }

        public BandwidthProfile ForwardPolicerGrossBandwidthProfile
        {
            get
            {
                // Four-value profile built on each read, in the order rate, burst, peak rate, peak
                // burst.
                return new BandwidthProfile(ForwardPolicerCir, ForwardPolicerCbs, ForwardPolicerPir, ForwardPolicerPbs);
            }
        }

        private class ForwardPolicerCirProperty : NCPropertyImplementation<int>
        {
            #region Implementation of ICMPropertyImplementation<int>

            public override int GetDefaultValue()
            {
                return 0;
            }

            #endregion
        }

        private class ForwardPolicerCbsProperty : NCPropertyImplementation<int>
        {
            #region Implementation of ICMPropertyImplementation<int>

            public override int GetDefaultValue()
            {
                return 0;
            }

            #endregion
        }

        /// <summary>
        /// Gets Forward policer gross bandwidth.
        /// </summary>
        private int ForwardPolicerCir
        {
            get
            {
                if (useCachedBwProps)
                    return cachedForwardPolicerCirProperty;

                var result = MethodResult.OK;
                return GetPropertyValue<int>(typeof(ForwardPolicerCirProperty).Name, ref result);
            }
            set
            {
                if (useCachedBwProps)
                {
                    cachedForwardPolicerCirProperty = value;
                    return;
                }

                var result = MethodResult.OK;
                SetPropertyValue(typeof(ForwardPolicerCirProperty).Name, value, ref result);
            }
        }

        private class ReversePolicerCirProperty : NCPropertyImplementation<int>
        {
            #region Implementation of ICMPropertyImplementation<int>

            public override int GetDefaultValue()
            {
                return 0;
            }

            #endregion
        }

        private class ReversePolicerCbsProperty : NCPropertyImplementation<int>
        {
            #region Implementation of ICMPropertyImplementation<int>

            public override int GetDefaultValue()
            {
                return 0;
            }

            #endregion
        }

        private class ForwardPolicerPirProperty : NCPropertyImplementation<int>
        {
            #region Implementation of ICMPropertyImplementation<int>

            public override int GetDefaultValue()
            {
                return 0;
            }

            #endregion
        }

        private class ForwardPolicerPbsProperty : NCPropertyImplementation<int>
        {
            #region Implementation of ICMPropertyImplementation<int>

            public override int GetDefaultValue()
            {
                return 0;
            }

            #endregion
        }
        private class ReversePolicerPirProperty : NCPropertyImplementation<int>
        {
            #region Implementation of ICMPropertyImplementation<int>

            public override int GetDefaultValue()
            {
                return 0;
            }

            #endregion
        }

        private class ReversePolicerPbsProperty : NCPropertyImplementation<int>
        {
            #region Implementation of ICMPropertyImplementation<int>

            public override int GetDefaultValue()
            {
                return 0;
            }

            #endregion
        }

        /// <summary>
        /// Gets Forward policer committed burst size.
        /// </summary>
        private int ForwardPolicerCbs
        {
            get
            {
                if (useCachedBwProps)
                    return cachedForwardPolicerCbsProperty;

                var result = MethodResult.OK;
                return GetPropertyValue<int>(typeof(ForwardPolicerCbsProperty).Name, ref result);
            }
            set
            {
                if (useCachedBwProps)
                {
                    cachedForwardPolicerCbsProperty = value;
                    return;
                }

                var result = MethodResult.OK;
                SetPropertyValue(typeof(ForwardPolicerCbsProperty).Name, value, ref result);
            }
        }

        /// <summary>
        /// Gets Forward policer peak rate.
        /// </summary>
        private int ForwardPolicerPir
        {
            get
            {
                if (useCachedBwProps)
                    return cachedForwardPolicerPirProperty;

                var result = MethodResult.OK;
                return GetPropertyValue<int>(typeof(ForwardPolicerPirProperty).Name, ref result);
            }
            set
            {
                if (useCachedBwProps)
                {
                    cachedForwardPolicerPirProperty = value;
                    return;
                }

                var result = MethodResult.OK;
                SetPropertyValue(typeof(ForwardPolicerPirProperty).Name, value, ref result);
            }
        }

        /// <summary>
        /// Gets Forward policer peak burst size.
        /// </summary>
        private int ForwardPolicerPbs
        {
            get
            {
                if (useCachedBwProps)
                    return cachedForwardPolicerPbsProperty;

                var result = MethodResult.OK;
                return GetPropertyValue<int>(typeof(ForwardPolicerPbsProperty).Name, ref result);
            }
            set
            {
                if (useCachedBwProps)
                {
                    cachedForwardPolicerPbsProperty = value;
                    return;
                }

                var result = MethodResult.OK;
                SetPropertyValue(typeof(ForwardPolicerPbsProperty).Name, value, ref result);
            }
        }

        public BandwidthProfile ReversePolicerGrossBandwidthProfile
        {
            get
            {
                return new BandwidthProfile(ReversePolicerCir, ReversePolicerCbs, ReversePolicerPir, ReversePolicerPbs);
            }
        }


        private class ForwardProtectedPolicerCirProperty : NCPropertyImplementation<int>
        {
            #region Implementation of ICMPropertyImplementation<int>

            public override int GetDefaultValue()
            {
                return 0;
            }

            #endregion
        }

        private class ForwardProtectedPolicerCbsProperty : NCPropertyImplementation<int>
        {
            #region Implementation of ICMPropertyImplementation<int>

            public override int GetDefaultValue()
            {
                return 0;
            }

            #endregion
        }

        private class ReverseProtectedPolicerCirProperty : NCPropertyImplementation<int>
        {
            #region Implementation of ICMPropertyImplementation<int>

            public override int GetDefaultValue()
            {
                return 0;
            }

            #endregion
        }

        private class ReverseProtectedPolicerCbsProperty : NCPropertyImplementation<int>
        {
            #region Implementation of ICMPropertyImplementation<int>

            public override int GetDefaultValue()
            {
                return 0;
            }

            #endregion
        }

        private class ForwardProtectedPolicerPirProperty : NCPropertyImplementation<int>
        {
            #region Implementation of ICMPropertyImplementation<int>

            public override int GetDefaultValue()
            {
                return 0;
            }

            #endregion
        }

        private class ForwardProtectedPolicerPbsProperty : NCPropertyImplementation<int>
        {
            #region Implementation of ICMPropertyImplementation<int>

            public override int GetDefaultValue()
            {
                return 0;
            }

            #endregion
        }
        private class ReverseProtectedPolicerPirProperty : NCPropertyImplementation<int>
        {
            #region Implementation of ICMPropertyImplementation<int>

            public override int GetDefaultValue()
            {
                return 0;
            }

            #endregion
        }

        private class ReverseProtectedPolicerPbsProperty : NCPropertyImplementation<int>
        {
            #region Implementation of ICMPropertyImplementation<int>

            public override int GetDefaultValue()
            {
                return 0;
            }

            #endregion
        }

        /// <summary>
        /// Gets Reverse policer gross bandwidth.
        /// </summary>
        public int ReversePolicerCir
        {
            get
            {
                if (useCachedBwProps)
                    return cachedReversePolicerCirProperty;

                var result = MethodResult.OK;
                return GetPropertyValue<int>(typeof(ReversePolicerCirProperty).Name, ref result);
            }
            private set
            {
                if (useCachedBwProps)
                {
                    cachedReversePolicerCirProperty = value;
                    return;
                }

                var result = MethodResult.OK;
                SetPropertyValue(typeof(ReversePolicerCirProperty).Name, value, ref result);
            }
        }

        /// <summary>
        /// Gets Reverse policer committed burst size.
        /// </summary>
        private int ReversePolicerCbs
        {
            get
            {
                if (useCachedBwProps)
                    return cachedReversePolicerCbsProperty;

                var result = MethodResult.OK;
                return GetPropertyValue<int>(typeof(ReversePolicerCbsProperty).Name, ref result);
            }
            set
            {
                if (useCachedBwProps)
                {
                    cachedReversePolicerCbsProperty = value;
                    return;
                }

                var result = MethodResult.OK;
                SetPropertyValue(typeof(ReversePolicerCbsProperty).Name, value, ref result);
            }
        }

        /// <summary>
        /// Gets Reverse policer peak rate.
        /// </summary>
        public int ReversePolicerPir
        {
            get
            {
                if (useCachedBwProps)
                    return cachedReversePolicerPirProperty;

                var result = MethodResult.OK;
                return GetPropertyValue<int>(typeof(ReversePolicerPirProperty).Name, ref result);
            }
            private set
            {
                if (useCachedBwProps)
                {
                    cachedReversePolicerPirProperty = value;
                    return;
                }

                var result = MethodResult.OK;
                SetPropertyValue(typeof(ReversePolicerPirProperty).Name, value, ref result);
            }
        }
        /// <summary>
        /// Gets Reverse policer peak burst size.
        /// </summary>
        private int ReversePolicerPbs
        {
            get
            {
                if (useCachedBwProps)
                    return cachedReversePolicerPbsProperty;

                var result = MethodResult.OK;
                return GetPropertyValue<int>(typeof(ReversePolicerPbsProperty).Name, ref result);
            }
            set
            {
                if (useCachedBwProps)
                {
                    cachedReversePolicerPbsProperty = value;
                    return;
                }

                var result = MethodResult.OK;
                SetPropertyValue(typeof(ReversePolicerPbsProperty).Name, value, ref result);
            }
        }

        /// <summary>
        /// Sets the shaper gross bandwidth parameters
        /// </summary>
        /// <param name="forwardBandwidthProfile">The forward.</param>
        /// <param name="reverseBandwidthProfile">The reverse.</param>
        /// <param name="result">The result.</param>
        public void SetProtectedShaperBandwidthParameters(BandwidthProfile forwardBandwidthProfile, BandwidthProfile reverseBandwidthProfile, ref MethodResult result)
        {
            // check inputs
            CheckValidBandwidthProfile(forwardBandwidthProfile, ref result);
            CheckValidBandwidthProfile(reverseBandwidthProfile, ref result);

            // As with the unprotected shaper, all checks run first and the four values are written
            // only on success.
            if (result.Success)
            {
                ForwardProtectedShaperCir = forwardBandwidthProfile.Cir;
                ForwardProtectedShaperCbs = forwardBandwidthProfile.Cbs;
                ReverseProtectedShaperCir = reverseBandwidthProfile.Cir;
                ReverseProtectedShaperCbs = reverseBandwidthProfile.Cbs;
            }
        }

        public BandwidthProfile ForwardProtectedShaperGrossBandwidthProfile
        {
            get { return new BandwidthProfile(ForwardProtectedShaperCir, ForwardProtectedShaperCbs); }
        }

        private class ForwardProtectedShaperCirProperty : NCPropertyImplementation<int>
        {
            #region Implementation of ICMPropertyImplementation<int>

            public override int GetDefaultValue()
            {
                return 0;
            }

            #endregion
        }

        private class ForwardProtectedShaperCbsProperty : NCPropertyImplementation<int>
        {
            #region Implementation of ICMPropertyImplementation<int>

            public override int GetDefaultValue()
            {
                return 0;
            }

            #endregion
        }

        /// <summary>
        /// Gets Forward shaper gross bandwidth.
        /// </summary>
        private int ForwardProtectedShaperCir
        {
            get
            {
                if (useCachedBwProps)
                    return cachedForwardProtectedShaperCirProperty;

                var result = MethodResult.OK;
                return GetPropertyValue<int>(typeof(ForwardProtectedShaperCirProperty).Name, ref result);
            }
            set
            {
                if (useCachedBwProps)
                {
                    cachedForwardProtectedShaperCirProperty = value;
                    return;
                }

                var result = MethodResult.OK;
                SetPropertyValue(typeof(ForwardProtectedShaperCirProperty).Name, value, ref result);
            }
        }

        /// <summary>
        /// Gets Forward shaper committed burst size.
        /// </summary>
        private int ForwardProtectedShaperCbs
        {
            get
            {
                if (useCachedBwProps)
                    return cachedForwardProtectedShaperCbsProperty;

                var result = MethodResult.OK;
                return GetPropertyValue<int>(typeof(ForwardProtectedShaperCbsProperty).Name, ref result);
            }
            set
            {
                if (useCachedBwProps)
                {
                    cachedForwardProtectedShaperCbsProperty = value;
                    return;
                }

                var result = MethodResult.OK;
                SetPropertyValue(typeof(ForwardProtectedShaperCbsProperty).Name, value, ref result);
            }
        }

        public BandwidthProfile ReverseProtectedShaperGrossBandwidthProfile
        {
            get { return new BandwidthProfile(ReverseProtectedShaperCir, ReverseProtectedShaperCbs); }
        }

        private class ReverseProtectedShaperCirProperty : NCPropertyImplementation<int>
        {
            #region Implementation of ICMPropertyImplementation<int>

            public override int GetDefaultValue()
            {
                return 0;
            }

            #endregion
        }

        private class ReverseProtectedShaperCbsProperty : NCPropertyImplementation<int>
        {
            #region Implementation of ICMPropertyImplementation<int>

            public override int GetDefaultValue()
            {
                return 0;
            }

            #endregion
        }

        /// <summary>
        /// Gets Reverse shaper gross bandwidth.
        /// </summary>
        public int ReverseProtectedShaperCir
        {
            get
            {
                if (useCachedBwProps)
                    return cachedReverseProtectedShaperCirProperty;

                var result = MethodResult.OK;
                return GetPropertyValue<int>(typeof(ReverseProtectedShaperCirProperty).Name, ref result);
            }
            private set
            {
                if (useCachedBwProps)
                {
                    cachedReverseProtectedShaperCirProperty = value;
                    return;
                }

                var result = MethodResult.OK;
                SetPropertyValue(typeof(ReverseProtectedShaperCirProperty).Name, value, ref result);
            }
        }

        /// <summary>
        /// Gets Reverse shaper committed burst size.
        /// </summary>
        private int ReverseProtectedShaperCbs
        {
            get
            {
                if (useCachedBwProps)
                    return cachedReverseProtectedShaperCbsProperty;

                var result = MethodResult.OK;
                return GetPropertyValue<int>(typeof(ReverseProtectedShaperCbsProperty).Name, ref result);
            }
            set
            {

                if (useCachedBwProps)
                {
                    cachedReverseProtectedShaperCbsProperty = value;
                    return;
                }

                var result = MethodResult.OK;
                SetPropertyValue(typeof(ReverseProtectedShaperCbsProperty).Name, value, ref result);
            }
        }

        public void SetProtectedPolicerGrossBandwidthParameters(BandwidthProfile forwardBandwidthProfile, BandwidthProfile reverseBandwidthProfile, int servicePriority, ref MethodResult result)
        {
            // check inputs
            CheckValidBandwidthProfile(forwardBandwidthProfile, ref result);
            CheckValidBandwidthProfile(reverseBandwidthProfile, ref result);
            forwardBandwidthProfile.CheckValidProfile(ref result);
            reverseBandwidthProfile.CheckValidProfile(ref result);

            // Same priority rule as SetPolicerGrossBandwidthParameters, applied to the protected
            // values.
            if (servicePriority > 0)
            {
                if (forwardBandwidthProfile.Pir > forwardBandwidthProfile.Cir || forwardBandwidthProfile.Pbs > forwardBandwidthProfile.Cbs)
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.illegalBandwidthProfileColorQosOnlyAllowedOnPrio0Services, forwardBandwidthProfile));
            }

            if (servicePriority > 0)
            {
                if (reverseBandwidthProfile.Pir > reverseBandwidthProfile.Cir || reverseBandwidthProfile.Pbs > reverseBandwidthProfile.Cbs)
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.illegalBandwidthProfileColorQosOnlyAllowedOnPrio0Services, reverseBandwidthProfile));
            }

            // All eight protected policer values are written together, and only when every check
            // above passed.
            if (result.Success)
            {
                ForwardProtectedPolicerCir = forwardBandwidthProfile.Cir;
                ForwardProtectedPolicerCbs = forwardBandwidthProfile.Cbs;
                ReverseProtectedPolicerCir = reverseBandwidthProfile.Cir;
                ReverseProtectedPolicerCbs = reverseBandwidthProfile.Cbs;
                ForwardProtectedPolicerPir = forwardBandwidthProfile.Pir;
                ForwardProtectedPolicerPbs = forwardBandwidthProfile.Pbs;
                ReverseProtectedPolicerPir = reverseBandwidthProfile.Pir;
                ReverseProtectedPolicerPbs = reverseBandwidthProfile.Pbs;
            }
        }

        public BandwidthProfile ForwardProtectedPolicerGrossBandwidthProfile
        {
            get
            {
                return new BandwidthProfile(ForwardProtectedPolicerCir, ForwardProtectedPolicerCbs, ForwardProtectedPolicerPir, ForwardProtectedPolicerPbs);
            }
        }

        /// <summary>
        /// Gets Forward policer gross bandwidth.
        /// </summary>
        private int ForwardProtectedPolicerCir
        {
            get
            {
                if (useCachedBwProps)
                    return cachedForwardProtectedPolicerCirProperty;

                var result = MethodResult.OK;
                return GetPropertyValue<int>(typeof(ForwardProtectedPolicerCirProperty).Name, ref result);
            }
            set
            {
                if (useCachedBwProps)
                {
                    cachedForwardProtectedPolicerCirProperty = value;
                    return;
                }

                var result = MethodResult.OK;
                SetPropertyValue(typeof(ForwardProtectedPolicerCirProperty).Name, value, ref result);
            }
        }

        /// <summary>
        /// Gets Forward policer committed burst size.
        /// </summary>
        private int ForwardProtectedPolicerCbs
        {
            get
            {
                if (useCachedBwProps)
                    return cachedForwardProtectedPolicerCbsProperty;

                var result = MethodResult.OK;
                return GetPropertyValue<int>(typeof(ForwardProtectedPolicerCbsProperty).Name, ref result);
            }
            set
            {
                if (useCachedBwProps)
                {
                    cachedForwardProtectedPolicerCbsProperty = value;
                    return;
                }

                var result = MethodResult.OK;
                SetPropertyValue(typeof(ForwardProtectedPolicerCbsProperty).Name, value, ref result);
            }
        }

        /// <summary>
        /// Gets Forward policer peak rate.
        /// </summary>
        private int ForwardProtectedPolicerPir
        {
            get
            {
                if (useCachedBwProps)
                    return cachedForwardProtectedPolicerPirProperty;

                var result = MethodResult.OK;
                return GetPropertyValue<int>(typeof(ForwardProtectedPolicerPirProperty).Name, ref result);
            }
            set
            {
                if (useCachedBwProps)
                {
                    cachedForwardProtectedPolicerPirProperty = value;
                    return;
                }

                var result = MethodResult.OK;
                SetPropertyValue(typeof(ForwardProtectedPolicerPirProperty).Name, value, ref result);
            }
        }

        /// <summary>
        /// Gets Forward policer peak burst size.
        /// </summary>
        private int ForwardProtectedPolicerPbs
        {
            get
            {
                if (useCachedBwProps)
                    return cachedForwardProtectedPolicerPbsProperty;

                var result = MethodResult.OK;
                return GetPropertyValue<int>(typeof(ForwardProtectedPolicerPbsProperty).Name, ref result);
            }
            set
            {
                if (useCachedBwProps)
                {
                    cachedForwardProtectedPolicerPbsProperty = value;
                    return;
                }

                var result = MethodResult.OK;
                SetPropertyValue(typeof(ForwardProtectedPolicerPbsProperty).Name, value, ref result);
            }
        }

        public BandwidthProfile ReverseProtectedPolicerGrossBandwidthProfile
        {
            get
            {
                return new BandwidthProfile(ReverseProtectedPolicerCir, ReverseProtectedPolicerCbs, ReverseProtectedPolicerPir, ReverseProtectedPolicerPbs);
            }
        }

        /// <summary>
        /// Gets Reverse policer gross bandwidth.
        /// </summary>
        public int ReverseProtectedPolicerCir
        {
            get
            {
                if (useCachedBwProps)
                    return cachedReverseProtectedPolicerCirProperty;

                var result = MethodResult.OK;
                return GetPropertyValue<int>(typeof(ReverseProtectedPolicerCirProperty).Name, ref result);
            }
            private set
            {
                if (useCachedBwProps)
                {
                    cachedReverseProtectedPolicerCirProperty = value;
                    return;
                }

                var result = MethodResult.OK;
                SetPropertyValue(typeof(ReverseProtectedPolicerCirProperty).Name, value, ref result);
            }
        }

        /// <summary>
        /// Gets Reverse policer committed burst size.
        /// </summary>
        private int ReverseProtectedPolicerCbs
        {
            get
            {
                if (useCachedBwProps)
                    return cachedReverseProtectedPolicerCbsProperty;

                var result = MethodResult.OK;
                return GetPropertyValue<int>(typeof(ReverseProtectedPolicerCbsProperty).Name, ref result);
            }
            set
            {
                if (useCachedBwProps)
                {
                    cachedReverseProtectedPolicerCbsProperty = value;
                    return;
                }

                var result = MethodResult.OK;
                SetPropertyValue(typeof(ReverseProtectedPolicerCbsProperty).Name, value, ref result);
            }
        }

        /// <summary>
        /// Gets Reverse policer peak rate.
        /// </summary>
        public int ReverseProtectedPolicerPir
        {
            get
            {
                if (useCachedBwProps)
                    return cachedReverseProtectedPolicerPirProperty;

                var result = MethodResult.OK;
                return GetPropertyValue<int>(typeof(ReverseProtectedPolicerPirProperty).Name, ref result);
            }
            private set
            {
                if (useCachedBwProps)
                {
                    cachedReverseProtectedPolicerPirProperty = value;
                    return;
                }

                var result = MethodResult.OK;
                SetPropertyValue(typeof(ReverseProtectedPolicerPirProperty).Name, value, ref result);
            }
        }
        /// <summary>
        /// Gets Reverse policer peak burst size.
        /// </summary>
        private int ReverseProtectedPolicerPbs
        {
            get
            {
                if (useCachedBwProps)
                    return cachedReverseProtectedPolicerPbsProperty;

                var result = MethodResult.OK;
                return GetPropertyValue<int>(typeof(ReverseProtectedPolicerPbsProperty).Name, ref result);
            }
            set
            {
                if (useCachedBwProps)
                {
                    cachedReverseProtectedPolicerPbsProperty = value;
                    return;
                }

                var result = MethodResult.OK;
                SetPropertyValue(typeof(ReverseProtectedPolicerPbsProperty).Name, value, ref result);
            }
        }

        #endregion


        #region determination of bandwidth in port (GrossBandwidthProfile)

        /// <summary>
        /// Determines whether the forward direction is meant for the PW when the port  is given.
        /// </summary>
        /// <param name="port">The port.</param>
        /// <param name="lsp">The LSP.</param>
        /// <returns></returns>
        private bool IsForwardInPort(IFrontPort port, ILSP lsp)
        {
            // The port must be attached to a link; the other end node is taken from whichever side
            // of the link this port is not on.
            ILink link = port.MyLink;
            int otherNodeId = (link.FromPort == port) ? link.DestinationNodeId : link.SourceNodeId;
            var node = lsp.UsedNodeIds;
            // Compares route positions in the LSP's node ID list. Example: UsedNodeIds [5, 7, 9]
            // and a port on node 7 linked to node 5 gives 1 > 0, true; the same port linked to
            // node 9 gives 1 > 2, false.
            return node.IndexOf(port.Node.Id) > node.IndexOf(otherNodeId);
        }

        public BandwidthProfile GetShaperBandwidthInPort(IFrontPort port, ILSP lsp)
        {
            // Chooses the protected profile on a protection LSP. For a port where IsForwardInPort
            // is true this returns the reverse shaper profile, while GetPolicerBandwidthInPort
            // returns the forward policer profile for the same port.
            return IsForwardInPort(port, lsp) ? (lsp.IsProtectionLsp ? ReverseProtectedShaperGrossBandwidthProfile : ReverseShaperGrossBandwidthProfile) : (lsp.IsProtectionLsp ? ForwardProtectedShaperGrossBandwidthProfile : ForwardShaperGrossBandwidthProfile);
        }

        public BandwidthProfile GetBandwidthProfile(bool forward, bool policer, bool protection)
        {
            // Protection picks the protected profiles, policer picks policer over shaper, and
            // forward picks the forward direction.
            if (protection)
                return forward ? (policer ? ForwardProtectedPolicerGrossBandwidthProfile : ForwardProtectedShaperGrossBandwidthProfile) : (policer ? ReverseProtectedPolicerGrossBandwidthProfile : ReverseProtectedShaperGrossBandwidthProfile);

            return forward ? (policer ? ForwardPolicerGrossBandwidthProfile : ForwardShaperGrossBandwidthProfile) : (policer ? ReversePolicerGrossBandwidthProfile : ReverseShaperGrossBandwidthProfile);
        }

        #endregion

        public WanPolicerConfigurationData GetWanPolicerConfigurationData(IFrontPort wanPort, BandwidthProfile confBw)
        {
            var result = new WanPolicerConfigurationData();
            // The LSP's create data for the port's node supplies the incoming label configuration
            // and tunnel index; the pseudowire adds its own label, ID, service priority and the
            // given bandwidth.
            var eData = UsedLSP.ToCreateLspData(wanPort.Node, UsedLSP.ConnectionsString);
            result.LspTermination = eData.GetInLabelConfigurationForPort(wanPort);
            // GetLabelForPort matches the InLabel that LoadToNode sends to the end nodes.
            result.LspTermination.PseudoWireLabel = GetLabelForPort(wanPort);
            result.LspTermination.QosPseudoWireIndex = PseudowireID;
            result.Priority = Service.ServicePriority;
            result.BandwidthProfile = confBw;
            result.TunnelIndex = eData.Index;
            return result;
        }

        private int GetLabelForPort(IFrontPort wanPort)
        {
            // At the source port the remote label is returned and at the destination port the
            // local label; other ports choose by direction on the LSP.
            if (FromPort == wanPort)
                return RemoteLabel;
            if (ToPort == wanPort)
                return LocalLabel;
            if (IsForwardInPort(wanPort, UsedLSP))
                return LocalLabel;
            else
                return RemoteLabel;
        }

        public WanPolicerConfigurationData GetWanPolicerConfigurationData(IFrontPort port)
        {
            // Data is built only for shareable LSPs whose service is not an IServiceRaps;
            // otherwise null. The bandwidth comes from the service for this port and LSP.
            if (UsedLSP.IsShareableLsp && !(Service is IServiceRaps))
            {
                BandwidthProfile confBw = Service.GetPolicerBandwidthForWanPort(port, UsedLSP);
                return GetWanPolicerConfigurationData(port, confBw);
            }

            return null;
        }

        public Scenario SetPortsNotInService(INode node, IEnumerable<INCPort> ports)
        {
            var scenario = new Scenario(node.Address, true);

            // An empty, non-null port list on a point-to-point or mesh connection returns the
            // empty scenario right away; a null list or other topologies continue.
            if (ports != null && !ports.Any())
            {
                    /* Despite checks in the node where this method is called,
                     * in case there are no ports in service, this method is called in vain */
                if (UsedLSP.Connection.TopologyType == NCDefinitions.TopologyTypes.Point2Point || UsedLSP.Connection.TopologyType == NCDefinitions.TopologyTypes.Mesh)
                    return scenario;
            }
            
            // A node without CSM returns the empty scenario here without adding an error, and this
            // method takes no result to report one.
            ICSM csm = node.CSM;
            if (csm != null)
            {
                bool isSource = node.Equals(SourceNode);
                bool isDestination = node.Equals(DestinationNode);
                if (isSource || isDestination)
                {
                    // Removal data carries only the given ports, not all end user ports of the
                    // node, plus the node's VFI ID and PW index for topologies other than point to
                    // point.
                    var rpd = new RemovePseudowireData
                    {
                        PwId = PseudowireID,
                        VcPorts = ports
                    };

                    if (UsedLSP.Connection.TopologyType != NCDefinitions.TopologyTypes.Point2Point)
                    {
                        if (isSource)
                        {
                            rpd.VpnVplsIndex = (uint)SourceVfiID;
                            rpd.IndexInMainTable = SourcePwIndex;
                        }
                        else
                        {
                            rpd.VpnVplsIndex = (uint)DestinationVfiID;
                            rpd.IndexInMainTable = DestinationPwIndex;
                        }
                    }

                    scenario.Combine(csm.SetPortsNotInService(rpd));
                }
            }

            return scenario;
        }

        public int ServicePacketSize
        {
            get
            {
                // 64 is used when no service is connected; otherwise the service's average packet
                // size.
                int servicePacketSize = 64;
                if (Service != null)
                    servicePacketSize = Service.AveragePacketSize;
                return servicePacketSize;
            }
        }

        public BandwidthProfile GetPolicerBandwidthInPort(IFrontPort port, ILSP lsp)
        {
            // On a protection LSP the protected policer profiles are used; the direction comes
            // from IsForwardInPort.
            return IsForwardInPort(port, lsp) ? (lsp.IsProtectionLsp ? ForwardProtectedPolicerGrossBandwidthProfile : ForwardPolicerGrossBandwidthProfile) : (lsp.IsProtectionLsp ? ReverseProtectedPolicerGrossBandwidthProfile : ReversePolicerGrossBandwidthProfile);
        }

        #region MeasuredName

        private class MeasuredNameProperty : NCPropertyImplementation<string>
        {
            #region Implementation of ICMPropertyImplementation<string>

            /// <summary>
            /// Empty until CreateMeasuredPseudoWire copies the configured pseudowire's name into
            /// it.
            /// </summary>
            public override string GetDefaultValue()
            {
                return string.Empty;
            }

            #endregion
        }

        #endregion

        public override string ToString()
        {
            // Reads Service, which may trigger its lazy lookup.
            return string.Format("PW for service {0}: {1} -> {2}", Service, FromPort, ToPort);
        }

        public string PwName
        {
            get { return string.Format("{0}: {1} -> {2}", Service.ServiceName, FromPort.ToStringOrEmpty().Replace("PORT://", ""), ToPort.ToStringOrEmpty().Replace("PORT://", "")); }
        }

        public string MeasuredName
        {
            get
            {
                var result = MethodResult.OK;
                return GetPropertyValue<string>(typeof(MeasuredNameProperty).Name, ref result);

            }
            private set
            {
                var result = MethodResult.OK;
                SetPropertyValue(typeof(MeasuredNameProperty).Name, value, ref result);

            }
        }

        public Address Address
        {
            // Built from the LSP's address and the database ID, which appears twice; a pseudowire
            // not yet stored has -1 there.
            get { return Address.CreateAddress(UsedLSP.Address, DatabaseId, PwName, DatabaseId, AddressType.ExternalLanAddress); }
        }

        protected override void Dispose(bool disposing)
        {
            // The guard makes repeated Dispose calls return at once, so labels are released and
            // the base disposed only once.
            if (IsDisposed)
                return;

            if (disposing)
            {
                // Only calls with disposing true release the labels reserved under the Guid; calls
                // with disposing false skip straight to the base.
                var labelManager = NetworkConfigurator
                    .GetReservationManager(ReservationManagerTypes.MplsLabelManager);

                if(labelManager != null)
                {
                    var unreservedLabels = labelManager.UnreserveLabels(Guid);
                    Logging.Write(KnownTracer.Database, TracingLevel.Debug,
                              "UnReserve Labels({0}) for disposed PW({1}) --> Guid={2}",
                              unreservedLabels.ToCommaSeparatedString(), Address, Guid);
                }
            }

            // Base disposal runs before the flag is set.
            base.Dispose(disposing);
            IsDisposed = true;
        }
    }
}
