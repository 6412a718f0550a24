using System; 
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using BELROBEX.Common;
using BELROBEX.Common.Util;
using BELROBEX.Common.Extensions;
using BELROBEX.ConfigurationDatabaseAccess;
using static BELROBEX.ConfigurationDatabaseAccess.Extensions;
using BELROBEX.NetworkConfigurator.ExtensionMethods;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Port;
using BELROBEX.NetworkConfigurator.PropertyContainer;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.NetworkConfigurator.ServiceWizard.DAO;

namespace BELROBEX.NetworkConfigurator.Connection.Xtran
{
    /// <summary>
    /// Supertype for all Xtran connections.
    /// </summary>
    public abstract class XtranConnection : NCConnection, IXtranConnection
    {
        /// <summary>
        /// Offset added to a pseudowire's source or destination index to form the interface-table
        /// value passed to the monitoring translation in
        /// AddPseudoWirePropertiesForServiceToHandler.
        /// </summary>
        protected const int IfMainTablePwStartMinusOne = 4172;
        /// <summary>
        /// Upper bound returned by WtrTimeProperty.GetMaximum and reported as the top of the
        /// allowed range when SetProtectionWtrTime fails.
        /// </summary>
        protected const int MaxProtectionWtrTime = 12;
        /// <summary>
        /// Inclusive range of HQoS application priorities accepted by CheckHQosConfiguration when
        /// HQoS is enabled; elsewhere in this class -1 is the priority that means HQoS is off.
        /// </summary>
        public const int HQOS_MIN_PRIO = 0;
        public const int HQOS_MAX_PRIO = 6;

        /// <summary>
        /// Clears the temporarily used label cache.
        /// </summary>
        public static void ClearTempLabelCache()
        {
            // Locks the label list, the same object FixNodeMismatchesBeforeConnectionModify locks,
            // so a clear cannot interleave with labels being collected or handed out there; both
            // lists are cleared together so the recorded node addresses and the collected labels
            // stay in step.
            lock (usedFreeLabels)
            {
                usedFreeLabels.Clear();
                usedFreeLabelsNodes.Clear();
            }
        }

        /// <summary>
        /// The type of this connection.
        /// </summary>
        public NCDefinitions.TopologyTypes TopologyType
        {
            get
            {
                // The topology is stored as an int property and cast back to the enum; the
                // MethodResult of the lookup is not inspected by callers of this getter.
                MethodResult res = MethodResult.OK;
                return (NCDefinitions.TopologyTypes)GetPropertyValue<int>(typeof(TopologyTypeProperty).Name, ref res);
            }
            set
            {
                // Stores the enum's integer value; any error placed in res is discarded.
                MethodResult res = MethodResult.OK;
                SetPropertyValue<int>(typeof(TopologyTypeProperty).Name, (int)value, ref res);
            }
        }

        /// <summary>
        /// The internally stored requested bfd session interval.
        /// For reading the bfd min rx/rx interval, the FinalBfdSessionInterval which is updated while service wizard is active should be read
        /// </summary>
        public int RequestedBfdSessionInterval
        {
            get
            {
                MethodResult res = MethodResult.OK;
                return GetPropertyValue<int>(typeof(LSP.BfdSessionIntervalProperty).Name, ref res);
            }
            // Private so that outside callers go through SetRequestedBfdSessionInterval, which
            // checks the HQoS-dependent range; InitProperties writes it directly with the
            // configurator default.
            private set
            {
                MethodResult res = MethodResult.OK;
                SetPropertyValue<int>(typeof(LSP.BfdSessionIntervalProperty).Name, value, ref res);
            }
        }

        /// <summary>
        /// Read-only here; changes go through SetProtectionWtrTime so that a rejected value is
        /// reported to the caller.
        /// </summary>
        public int ProtectionWtrTime
        {
            get
            {
                MethodResult res = MethodResult.OK;
                return GetPropertyValue<int>(typeof(WtrTimeProperty).Name, ref res);
            }
        }


        ///<summary>
        /// Allows for the setting of the protection Wtr time by user via wizard.
        /// </summary>
        public void SetProtectionWtrTime(int value, ref MethodResult result)
        {
            // A separate result is used so that the property's own error is not passed on; instead
            // the caller gets one protectionWTRInvalidSetting entry carrying the allowed range
            // from 1 to MaxProtectionWtrTime, the same limits WtrTimeProperty declares.
            MethodResult innerResult = MethodResult.OK;
            SetPropertyValue<int>(typeof (WtrTimeProperty).Name, value, ref innerResult);
            if (!innerResult.Success)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.protectionWTRInvalidSetting, "1", MaxProtectionWtrTime.ToString()));
            }
        }

        /// <summary>
        /// Accepts the interval only inside the inclusive range from GetMinBfdForHQosPrio(hqosPrio)
        /// to BfdSessionIntervalProperty.MaxValue; outside it the stored value is left unchanged
        /// and an error is added instead.
        /// </summary>
        public void SetRequestedBfdSessionInterval(int bfdSessionInterval, int hqosPrio, ref MethodResult result)
        {
            
            int min = GetMinBfdForHQosPrio(hqosPrio);
            int max = LSP.BfdSessionIntervalProperty.MaxValue;
            if (bfdSessionInterval >= min && bfdSessionInterval <= max)
            {
                RequestedBfdSessionInterval = bfdSessionInterval;
            }
            else
            {
                // All three numbers are divided by ten and printed with one decimal, so a
                // requested interval of 35 appears as 3.5 next to the minimum and maximum
                // formatted the same way.
                result.AddErrorCode(new NCMethodResult(NCErrorCode.bfdIntervalOutOfRange, $"{bfdSessionInterval / 10f:0.0}", $"{min / 10f:0.0}", $"{max / 10f:0.0}"));
            }
        }

        /// <summary>
        /// Tells if the protection is set to revertive.
        /// </summary>
        public bool IsProtectionRevertive
        {
            get
            {
                MethodResult res = MethodResult.OK;
                return GetPropertyValue<bool>(typeof(IsProtectionRevertiveProperty).Name, ref res);
            }
            set
            {
                MethodResult res = MethodResult.OK;
                SetPropertyValue<bool>(typeof(IsProtectionRevertiveProperty).Name, value, ref res);
            }
        }

        /// <summary>
        /// Tells if LSPs can be shared on this connection
        /// </summary>
        public bool UseSharedLsps
        {
            get
            {
                MethodResult res = MethodResult.OK;
                return GetPropertyValue<bool>(typeof(UseSharedLspsProperty).Name, ref res);
            }
            set
            {
                MethodResult res = MethodResult.OK;
                SetPropertyValue<bool>(typeof(UseSharedLspsProperty).Name, value, ref res);
            }
        }

        /// <summary>
        /// True if HQoS is used for this connection
        /// </summary>
        public bool UseHQos => lsplist.Count > 0 && lsplist[0].UseHQos;

        /// <summary>
        /// The HQoS application priority.
        /// </summary>
        public int HQosApplicationPriority => lsplist.Count > 0 ? lsplist[0].HQosApplicationPriority : -1;

        /// <summary>
        /// Validates a requested HQoS state and priority, then applies the priority to every LSP
        /// when it differs from the current one, returning true only in that case. Because
        /// result.Success is tested, errors already present in the caller's result also suppress
        /// the change. Example: enabling with priority 3 on a connection without HQoS, whose
        /// services allow HQoS tunnels and use a single connection, returns true, renews the Guid
        /// and sets 3 on each LSP.
        /// </summary>
        public bool CheckHQosConfiguration(bool enabled, int prio, ref MethodResult result)
        {
            // Enabled requires a priority within HQOS_MIN_PRIO..HQOS_MAX_PRIO; disabled requires
            // -1, which is also the value HQosApplicationPriority reports for a connection without
            // LSPs.
            if (enabled && (prio < HQOS_MIN_PRIO || prio > HQOS_MAX_PRIO))
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.hqosApplicationPriorityOutOfRange, prio, HQOS_MIN_PRIO, HQOS_MAX_PRIO));
            } else if (!enabled && prio != -1)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.hqosApplicationPriorityOutOfRange, prio, -1, -1));
            } else if (enabled && UseHQos == false)
            {
                // Switching HQoS on is refused while a connected service disallows HQoS tunnels;
                // the first such service found is named in the error.
                IService service = ConnectedServices.FirstOrDefault(s => s.AllowUseOfHQosTunnels == false);
                if (service != null)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.hqosCannotBeEnabledBecauseOfConfiguredUnsupportedServices, service.Address));
                }
            }
            // Toggling HQoS on or off, rather than just changing the priority, is refused when a
            // connected service spans more than one connection.
            if (result.Success && enabled != UseHQos)
            {
                var service = ConnectedServices.FirstOrDefault(s => s.ConnectionList.Count > 1);
                if (service != null)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.hqosCannotBeChangedBecauseServiceUsesMultipleTunnels, service.Address));
                }
            }

            // Moving from disabled (-1) to an enabled priority counts as a change because the
            // priority leaves -1; requesting disabled with -1 on a disabled connection returns
            // false and touches nothing.
            bool modified = result.Success && HQosApplicationPriority != prio;

            if (modified)
            {
                // An on/off toggle gives the connection a new Guid through UpdateConnectionGuid,
                // which skips measured connections; a priority change while HQoS stays on keeps
                // the Guid.
                if (enabled != UseHQos)
                {
                    UpdateConnectionGuid();
                }
                foreach (ILSP lsp in LSPs)
                {
                    // The priority lives on the LSPs; UseHQos and HQosApplicationPriority read it
                    // back from the first LSP in the list.
                    lsp.HQosApplicationPriority = prio;
                }
                Dirty = true;
            }


            return modified;

        }

        /// <summary>
        /// Guid as last loaded from or saved to the database; Serialize compares it with the
        /// current Guid to decide whether connected services need a new Guid, and Deserialize
        /// restores Guid from it.
        /// </summary>
        private Guid OriginalGuid { get; set; }

        #region Properties

        // Using lsplist of type List<ILSP> instead of LSPs to make this supertype independent of the
        // Xtran subtypes.
        // When a subtype is created the creating entity must assign a new instance of the corresponding LSP
        // list to the list held here.
        private List<ILSP> lsplist = new List<ILSP>();

        #endregion

        /// <summary>
        /// Process-wide scratch list of MPLS labels, filled with labels found on measured links and
        /// with temporary labels handed out in FixNodeMismatchesBeforeConnectionModify; it is
        /// passed as the exclusion list to the label manager and grows until ClearTempLabelCache
        /// empties it.
        /// </summary>
        static readonly List<int> usedFreeLabels = new List<int>();
        /// <summary>
        /// Node addresses consulted before a node's link labels are collected into usedFreeLabels;
        /// guarded by the usedFreeLabels lock and cleared with it.
        /// </summary>
        static readonly List<Address> usedFreeLabelsNodes = new List<Address>();

        #region LSP information

        /// <summary>
        /// Cache of how many LSPs start or end at a node, filled lazily by
        /// GetNumberConnectedLspsForNode and replaced by an empty dictionary through
        /// InvalidateNumberLspsPerNode whenever the LSP list changes.
        /// </summary>
        private Dictionary<INode, int> numberOfLspPerNode = new Dictionary<INode, int>();

        #endregion

        /// <summary>
        /// Holds the topology as an int read back through the cast in TopologyType; the constructor
        /// for new connections overwrites the default 0 right after registration.
        /// </summary>
        public class TopologyTypeProperty : NCPropertyImplementation<int>
        {
            #region Overrides
            public override int GetDefaultValue()
            {
                return 0;
            }
            #endregion
        }

        /// <summary>
        /// Protection Wtr time limited to 1..MaxProtectionWtrTime with default 1; these are the
        /// limits SetProtectionWtrTime reports when it rejects a value.
        /// </summary>
        public class WtrTimeProperty : NCPropertyImplementation<int>
        {
            #region Overrides
            public override int GetDefaultValue()
            {
                return 1;
            }

            public override int GetMaximum()
            {
                return MaxProtectionWtrTime;
            }

            public override int GetMinimum()
            {
                return 1;
            }
            #endregion
        }

        /// <summary>
        /// New connections start with revertive protection.
        /// </summary>
        public class IsProtectionRevertiveProperty : NCPropertyImplementation<bool>
        {
            #region Overrides
            public override bool GetDefaultValue()
            {
                return true;
            }
            #endregion
        }

        /// <summary>
        /// Off by default; when on, CreatePseudiWiresForSelectedLinks tries to reuse matching
        /// shared LSPs and SetLSPList does not add an LSP a second time when it is already in the
        /// list.
        /// </summary>
        public class UseSharedLspsProperty : NCPropertyImplementation<bool>
        {
            #region Overrides
            public override bool GetDefaultValue()
            {
                return false;
            }
            #endregion
        }

        private class ProtectionTypeProperty : NCPropertyImplementation<int>
        {
            #region Overrides
            public override int GetDefaultValue()
            {
                return 0;
            }

            #endregion
        }

        /// <summary>
        /// Constructor for create new connection.
        /// </summary>
        /// <param name="nc">The parent network configurator</param>
        /// <param name="name"> The name of the connection</param>
        /// <param name="topologyType">The connection topology type e. g. ring or p2p</param>
        protected XtranConnection(INetworkElementContainer nc, string name, NCDefinitions.TopologyTypes topologyType)
            : base(nc, name, NCDefinitions.ConnectionTypes.Pseudowire, new List<INCPort>())
        {
            // Properties must be registered before TopologyType is assigned, because the setter
            // writes through the property registered in InitProperties.
            InitProperties();
            TopologyType = topologyType;
        }

        /// <summary>
        /// Constructor for deserialisation.
        /// </summary>
        /// <param name="nc">The parent network configurator</param>
        /// <param name="databaseId">Identifier for the database</param>
        protected XtranConnection(INetworkElementContainer nc, int databaseId)
            : base(nc)
        {
            // Deserialisation path: properties start at their defaults and DatabaseId is set so
            // that Deserialize can load the stored values; Deserialize fails when the id is -1.
            InitProperties();
            DatabaseId = databaseId;
        }

        /// <summary>
        /// Registers the six connection-level properties and then seeds the requested BFD interval
        /// from the configurator default; that last assignment depends on
        /// BfdSessionIntervalProperty having been registered just above.
        /// </summary>
        private void InitProperties()
        {
            AddProperty(new GenericNCProperty<int>(this, new TopologyTypeProperty(), false));
            AddProperty(new GenericNCProperty<int>(this, new WtrTimeProperty(), false));
            AddProperty(new GenericNCProperty<int>(this, new LSP.BfdSessionIntervalProperty(), false));
            AddProperty(new GenericNCProperty<bool>(this, new IsProtectionRevertiveProperty(), false));
            AddProperty(new GenericNCProperty<int>(this, new ProtectionTypeProperty(), false));
            AddProperty(new GenericNCProperty<bool>(this, new UseSharedLspsProperty(), false));
            RequestedBfdSessionInterval = NetworkConfigurator.BfdSessionInterval;
        }

        /// <summary>
        /// Used to create topology specific connections
        /// </summary>
        /// <param name="nc">His parent</param>
        /// <param name="name">Name of the connection</param>
        /// <param name="topologyType">The topology ot use</param>
        /// <param name="result">Error result</param>
        /// <returns>The created connection or null</returns>
        public static IXtranConnection CreateConnection(INetworkElementContainer nc, string name, NCDefinitions.TopologyTypes topologyType, ref MethodResult result)
        {
            IXtranConnection conn = null;
            // Returns null when the name check reports illegal characters or the topology matches
            // none of the four cases; Ring and SubRing both build a RingXtranConnection, and the
            // stored TopologyType keeps them apart.
            if (!name.ContainsIllegalCharactersForName(ref result))
            {
                switch (topologyType)
                {
                    case NCDefinitions.TopologyTypes.Point2Point:
                        conn = new PointToPointXtranConnection(nc, name, topologyType);
                        break;
                    case NCDefinitions.TopologyTypes.Ring:
                        conn = new RingXtranConnection(nc, name, topologyType);
                        break;
                    case NCDefinitions.TopologyTypes.Mesh:
                        conn = new MeshedXtranConnection(nc, name, topologyType);
                        break;
                    case NCDefinitions.TopologyTypes.SubRing:
                        conn = new RingXtranConnection(nc, name, topologyType);
                        break;
                }
                if (conn == null)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.unknownRouteTopology, topologyType));
                }
            }
            return conn;
        }

        /// <summary>
        /// Factory method for creating a specialized Xtran connection instance
        /// with the correct subtype. The new instance is based on the database state.
        /// </summary>
        public static IXtranConnection CreateConnection(INetworkElementContainer nc, int databaseId, NCDefinitions.TopologyTypes topologyType, ref MethodResult result)
        {
			// Same topology mapping as the name-based factory, using the deserialisation
			// constructors; there is no name check, and TopologyType stays at its default until
			// the database load.
			IXtranConnection conn = null;

            switch (topologyType)
            {
                case NCDefinitions.TopologyTypes.Point2Point:
                    conn = new PointToPointXtranConnection(nc, databaseId);
                    break;
                case NCDefinitions.TopologyTypes.Ring:
                    conn = new RingXtranConnection(nc, databaseId);
                    break;
                case NCDefinitions.TopologyTypes.Mesh:
                    conn = new MeshedXtranConnection(nc, databaseId);
                    break;
                case NCDefinitions.TopologyTypes.SubRing:
                    conn = new RingXtranConnection(nc, databaseId);
                    break;
            }
            if (conn == null)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.unknownRouteTopology, topologyType));
            }
			return conn;
        }

        /// <summary>
        /// Creates LSPs for selected links
        /// </summary>
        /// <param name="links">The list of selected links</param>
        /// <param name="nodeList">The list with the connected nodes sorted in "order"</param>
        /// <param name="hqosPrio">The HQoS prio for the LSPs - -1 for no HQoS</param>
        /// <param name="verifyConnection">Connection gets verified at the end if true</param>
        /// <param name="labels">The expected link labels used when LSPs are shared</param>
        /// <param name="result">Method result.</param>
        /// <returns>The list with the created LSPs</returns>
        public List<ILSP> CreatePseudiWiresForSelectedLinks(IEnumerable<IWanLink> links, List<INode> nodeList, bool verifyConnection, int hqosPrio, List<LinkLabels> labels, ref MethodResult result) 
        {
            // Splits the selected links into LSPs by walking chains of adjacent links: a chain
            // starts at a node of nodeList and ends at the next nodeList node reached, or runs
            // past it while that node already has MaxNumberOfLSPsPerNode LSPs. Example: nodes A
            // and C selected, links A-B and B-C; the walk starts at A, passes B, which is not
            // selected, stops at C and yields one LSP from A to C over both links.
            var resultList = new List<ILSP>();
            var remainingLinks = new List<IWanLink>(links);
            INode startNode = null;

            IWanLink nextLink = null;
            INode nextNode = null;

            // Counts LSPs created so far per selected node for the per-node limit; Dictionary.Add
            // throws on a repeated key, so nodeList must not contain a node twice.
            Dictionary<INode, int> nodeToNumberOfLsps = new Dictionary<INode, int>();
            foreach (var n in nodeList)
            {
                nodeToNumberOfLsps.Add(n, 0);
            }
            // Runs until every link is consumed, an error occurs, or no remaining link touches a
            // selected node.
            while (remainingLinks.Count > 0 && result.Success)
            {
                // Scans nodeList in order for the first node that still has an unused link. When
                // the previous chain stopped at a selected node that still had links, nextLink and
                // startNode carry over and the new chain starts there without a scan.
                for (int i = 0; nextLink == null && i < nodeList.Count; i++)
                {
                    startNode = nodeList[i];
                    nextLink = FindNextLink(remainingLinks, startNode, out nextNode);
                }
                // No remaining link touches a selected node; the leftover links are reported as an
                // error after the loop.
                if (nextLink == null)
                {
                    break;
                }

                var linkList = new List<IWanLink>();
                INode start = startNode;
                INode end = null;
                // Consumes adjacent links until the current node has no further link or is a
                // selected node whose LSP count is below the limit. Example with a limit of 1: if
                // C already ends an LSP, the walk A-B-C continues past C to the next selected
                // node. The count is only indexed for selected nodes because the Contains test
                // short-circuits first.
                do
                {
                    end = nextNode;
                    linkList.Add(nextLink);
                    remainingLinks.Remove(nextLink);
                    startNode = nextNode;
                    nextLink = FindNextLink(remainingLinks, startNode, out nextNode);
                }
                while (nextLink != null && (!nodeList.Contains(startNode) || nodeToNumberOfLsps[end] >= MaxNumberOfLSPsPerNode));

                // An LSP is built only when the chain ends on a selected node; a chain that runs
                // out of links at a node outside nodeList is reported as non-adjacent links.
                // Tunnel ids of the LSPs already built in this call are passed to CreateLSP.
                if (nodeList.Contains(startNode) && linkList.Count > 0)
                {
                    var lsp = LSP.CreateLSP(Owner, this, start, end, linkList, hqosPrio, resultList.Select(x => x.TunnelID).ToList(), ref result);
                    if (result.Success)
                    {
                        resultList.Add(lsp);
                        // Both ends count toward the per-node limit tested in the do-while
                        // condition.
                        nodeToNumberOfLsps[start]++;
                        nodeToNumberOfLsps[end]++;
                    }
                }
                else if (linkList.Count > 0)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.illegalLSPNonAdjacentLinksInserted));
                }
            }

            // Links still left over, unreachable from the selected nodes or skipped after an
            // error, make the whole selection invalid.
            if (remainingLinks.Count > 0)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.illegalLSPNonAdjacentLinksInserted));
            }

            if (!result.Success)
            {
                resultList.Clear();
            }

            // With shared LSPs, each new LSP may be swapped for an existing shared LSP that
            // carries identical labels; the labels then in use are compared with the expected
            // ones.
            if (result.Success && UseSharedLsps)
            {
                resultList = ApplyShareLspConfig(resultList, labels, ref result);
                if (result.Success)
                {
                    CheckApplyedLabels(resultList, labels, ref result);
                }
            }

            if (result.Success && verifyConnection)
            {
                VerifyCorrectConnection(resultList, nodeList, ref result);
            }
            
            // Any failure from sharing or verification also yields an empty list, the same shape
            // as the result for no links.
            if (!result.Success)
            {
                resultList.Clear();
            }

            return resultList;
        }

        /// <summary>
        /// Maps link address to the labels currently on the given LSPs and compares the expected
        /// entries with it. A link present in both with a different forward or reverse label adds
        /// the matching mismatch error; an expected link that belongs to one of the LSPs but has no
        /// label entry adds a forward mismatch carrying both expected labels. Expected entries for
        /// links outside these LSPs are ignored, and ToDictionary throws if one link address occurs
        /// twice across the LSPs.
        /// </summary>
        private void CheckApplyedLabels(List<ILSP> lsps, List<LinkLabels> expected, ref MethodResult result)
        {
            Dictionary<LinkAddress, LinkLabels> current = lsps.SelectMany(lsp => LinkLabels.FromLsp(lsp)).ToDictionary(l => l.LspLinkInfo.Link, l => l);
            foreach (LinkLabels label in expected)
            {
                LinkLabels currentValues;
                if (current.TryGetValue(label.LspLinkInfo.Link, out currentValues))
                {
                    if (label.ForwardLabel != currentValues.ForwardLabel)
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.SharedLspForwardLabelMismatch, label.LspLinkInfo.Link, label.ForwardLabel, currentValues.ForwardLabel));
                    }
                    if (label.ReverseLabel != currentValues.ReverseLabel)
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.SharedLspReverseLabelMismatch, label.LspLinkInfo.Link, label.ReverseLabel, currentValues.ReverseLabel));
                    }
                }
                else if (lsps.SelectMany(lsp => lsp.Links).Any(link => label.LspLinkInfo.Link.Equals(link.LinkAddress)))
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.SharedLspForwardLabelMismatch, label.LspLinkInfo.Link, label.ForwardLabel, label.ReverseLabel));
                }
            }
        }

        /// <summary>
        /// For each new LSP, looks among the other shared LSPs for one whose links and labels
        /// exactly match the expected labels of this LSP's links. A match disposes the new LSP and
        /// puts the shared one in its place; otherwise the expected labels are written onto the new
        /// LSP and checked. The output keeps the input order, and the first error stops the loop,
        /// leaving a shorter list that the caller discards.
        /// </summary>
        private List<ILSP> ApplyShareLspConfig(List<ILSP> inLsps, List<LinkLabels> labels, ref MethodResult result)
        {
            List<ILSP> resultSet = new List<ILSP>();
            foreach (ILSP myLsp in inLsps)
            {
                IEnumerable<ILSP> lspCandidates = LSP.GetOtherSharedLspsFor(myLsp, 0);
                List<LinkLabels> lspLabels = labels.Where(l => myLsp.Links.ToAddressList().Contains(l.LspLinkInfo.Link)).ToList();
                // SingleOrDefault throws InvalidOperationException if two candidates match the
                // same labels.
                ILSP sLsp = lspCandidates.SingleOrDefault(lsp => IsAssignedWithSameLspLinkLabels(lsp, lspLabels));
                if (sLsp != null)
                {
                    myLsp.Dispose();
                }
                else
                {
                    AssignLspLabels(lspLabels, myLsp, ref result);
                    CheckAssignedLspLabels(myLsp, ref result);
                }
                if (!result.Success)
                {
                    break;
                }
                // The LSP whose label check failed is not added, because the break above comes
                // first.
                resultSet.Add(sLsp ?? myLsp);
            }
            return resultSet;
        }

        /// <summary>
        /// Runs the LSP's own label check in a separate result and passes on only a label-in-use
        /// finding, translated into mplsLabelOutOfRange with the LSP's end nodes; other findings
        /// from CheckCurrentLabels stay in the local result.
        /// </summary>
        private void CheckAssignedLspLabels(ILSP lsp, ref MethodResult result)
        {
            var innerResult = MethodResult.OK;
            lsp.CheckCurrentLabels(ref innerResult);
            if (innerResult.Contains((int)NCErrorCode.ReservationManagerLabelIsInUse))
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.mplsLabelOutOfRange, lsp.SourceNode, lsp.DestinationNode));
            }
        }

        /// <summary>
        /// Writes the expected forward and reverse labels onto the LSP's links that have an entry;
        /// links without one keep their current labels, and errors from both setters accumulate in
        /// result. SingleOrDefault throws if one link has two entries.
        /// </summary>
        private void AssignLspLabels(List<LinkLabels> labels, ILSP lsp, ref MethodResult result)
        {
            foreach (IWanLink link in lsp.Links)
            {
                LinkLabels myLabels = labels.SingleOrDefault(l => l.LspLinkInfo.Link.Equals(link.LinkAddress));
                if (myLabels != null)
                {
                    lsp.SetForwardLabel(link, myLabels.ForwardLabel, ref result);
                    lsp.SetReverseLabel(link, myLabels.ReverseLabel, ref result);
                }
            }
        }

        /// <summary>
        /// True only when the LSP's links and the label list match one to one with equal forward
        /// and reverse labels. Example: an LSP on L1 and L2 with labels (100,200) and (101,201)
        /// matches a list holding exactly those two entries; a list lacking L2 or with a third
        /// entry fails at the count check.
        /// </summary>
        private bool IsAssignedWithSameLspLinkLabels(ILSP lsp, List<LinkLabels> labels)
        {
            if (lsp.Links.Count != labels.Count)
            {
                return false;
            }
            // The dictionaries are indexed directly below, so the LSP must have forward and
            // reverse labels for each of its links or KeyNotFoundException is thrown.
            Dictionary<IWanLink, int> forwards = lsp.ForwardLabels;
            Dictionary<IWanLink, int> reverses = lsp.ReverseLabels;
            List<LinkLabels> remaining = labels.ToList();
            foreach (IWanLink link in lsp.Links)
            {
                LinkLabels labelFound = remaining.SingleOrDefault(l => l.LspLinkInfo.Link.Equals(link.LinkAddress));
                if (labelFound == null)
                {
                    return false;
                }
                if (forwards[link] != labelFound.ForwardLabel || reverses[link] != labelFound.ReverseLabel)
                {
                    return false;
                }
                // Removing the matched entry stops one label entry from satisfying two links; the
                // final check confirms that no entry was left unmatched.
                remaining.Remove(labelFound);
            }
            return !remaining.Any();
        }
                             



        /// <summary>
        /// Get max number of lsps which are allowed per node in hqos configurations.
        /// If not in hqos mode, return int.MaxValue.
        /// </summary>
        protected virtual int MaxNumberOfLSPsPerNode => int.MaxValue;

        /// <summary>
        /// Verifies that the LSPs created from links in the wizard is
        /// forming a valid connection.
        /// </summary>
        /// <param name="lspList">List with created Lsps</param>
        /// <param name="nodeList">List with the the communication Nodes</param>
        /// <param name="result">Method result. The call is successfull if empty.</param>
        public virtual void VerifyCorrectConnection(ICollection<ILSP> lspList, ICollection<INode> nodeList, ref MethodResult result)
        {
            // Delegates to an LspVerifier built for this connection; subclasses override this to
            // change the rules, and SetLSPList and CreatePseudiWiresForSelectedLinks reach it
            // through this virtual call.
            LspVerifier verifier = new LspVerifier(this);
            verifier.Verify(lspList, nodeList, ref result);
        }

        /// <summary>
        /// Finds the link which is going from currentNode to the next node in the list.
        /// </summary>
        /// <param name="links"> List with the connection links.</param>
        /// <param name="currentNode"> The currently inspected node in the list.</param>
        /// <param name="nextNode"> Set to the node the found link points to.</param>
        /// <returns>The link between currentNode and nextNode.</returns>
        private static IWanLink FindNextLink(IEnumerable<IWanLink> links, INode currentNode, out INode nextNode)
        {
            // Returns the first link in enumeration order touching currentNode at either end,
            // treating links as undirected, with nextNode set to the far end; null and a null
            // nextNode when no link touches it. Nodes are compared by reference.
            IWanLink nextLink = null;
            nextNode = null;
            foreach (IWanLink link in links)
            {
                if (currentNode == link.FromNode)
                {
                    nextLink = link;
                    nextNode = link.ToNode;
                    break;
                }
                else if (currentNode == link.ToNode)
                {
                    nextLink = link;
                    nextNode = link.FromNode;
                    break;
                }
            }
            return nextLink;
        }


        /// <summary>
        /// Collects the distinct nodes of all LSP routes in first-seen order; no LSPs give an empty
        /// list. GetMeasuredCopy uses it to decide whether a node belongs to this connection.
        /// </summary>
        public override List<INode> GetInvolvedNodesToLoad()
        {
            var nodesToLoad = new List<INode>();
            foreach (var lsp in LSPs)
            {
                foreach (INode n in lsp.Route)
                {
                    if (!nodesToLoad.Contains(n))
                    {
                        nodesToLoad.Add(n);
                    }
                }
            }
            return nodesToLoad;
        }

        /// <summary>
        /// Creates an address for this connection.
        /// </summary>
        public override Address Address
        {
            // Built from DatabaseId and ConnectionName on each read, so the address changes when
            // Serialize assigns a database id to a connection whose id was -1.
            get
            {
                return Address.CreateExternalLanAddress(AddressSubtypes.TUNNEL, DatabaseId, ConnectionName);
            }
        }

        #region Overrides

        /// <summary>
        /// The name the parent returns is bad when unconnected
        /// </summary>
        public override string ElementName => ConnectionName;


        /// <summary>
        /// This connection type has no user-management components; an empty list is returned rather
        /// than null.
        /// </summary>
        public override List<Address> GetUserManagementComponents()
        {
            return new List<Address>();
        }

        /// <summary>
        /// Marks the connection dirty so the new port link is written on the next Serialize.
        /// </summary>
        public override void AddPortWithoutChecks(INCPort port)
        {
            AddPort(port);
            Dirty = true;
        }

        /// <summary>
        /// The connection is enabled through the base class first, then each of its LSPs.
        /// </summary>
        public override void Enable(ref MethodResult result)
        {
            base.Enable(ref result);
            foreach (ILSP lsp in LSPs)
            {
                lsp.Enable();
            }
        }

        /// <summary>
        /// An Xtran Connection is available unless a connected service does not allow connection sharing.
        /// </summary>
        public override bool IsAvailable {
            // Available when no connected service forbids connection sharing; a connection without
            // services is available.
            get
            {
                bool available = true;
                foreach (IService serv in ConnectedServices)
                {
                    if (!serv.AllowsConnectionSharing)
                    {
                        available = false;
                    }
                }
                return available;
            }
        }

        public override bool AllowsPortSharing => true;

        /// <summary>
        /// Fills wizard data from the current state: selected nodes, links and labels of working
        /// LSPs, protection links and labels paired with the LSP they protect, plus protection, BFD
        /// and HQoS settings. labelInformation receives one entry per link per LSP.
        /// </summary>
        public override void RetrieveConnection(WCFWizardData wizardData)
        {
            // The cast uses as, so wizard data of another type reaches the handler as null.
            var dataHandler = new ConnectionWizardDataHandler(wizardData as ConnectionWizardData);

            dataHandler.XTRANConnection = Address;
            dataHandler.ConnectionName = ConnectionName;
            dataHandler.SelectedTopology = (int) TopologyType;

            // Select nodes.
            dataHandler.ClearSelectedNodes();
            foreach (var n in ConnectedNodes)
            {
                dataHandler.AddSelectedNodes(n.GetElementAddress());
            }

            // Select links.
            dataHandler.ClearSelectedLinks();
            dataHandler.ClearSelectedProtectionLinks();
            var labelInformation = new List<LinkLabels>();
            // Only working LSPs are walked; their protection LSPs are reached through
            // FindProtectionLSP so each protection link is recorded against the LSP it protects.
            foreach (var lsp in LSPs.Where(lsp => !lsp.IsProtectionLsp))
            {
                var fwLabels = lsp.ForwardLabels;
                var rvLabels = lsp.ReverseLabels;

                foreach (var link in lsp.Links)
                {
                    dataHandler.AddSelectedLinks(link.Address as LinkAddress);
                    // Indexing fwLabels and rvLabels requires label entries for each link of the
                    // LSP.
                    labelInformation.Add(new LinkLabels(new LSPLinkInfo(LSPInfo.FromLsp(lsp), link.LinkAddress), fwLabels[link], rvLabels[link]));
                }

                ILSP protectionLsp = FindProtectionLSP(lsp);
                if (protectionLsp != null)
                {
                    var protFwLabels = protectionLsp.ForwardLabels;
                    var protRvLabels = protectionLsp.ReverseLabels;

                    // Protection settings and the fixed ring priority values are copied only when
                    // a protected LSP exists; ring topologies set the protection values again
                    // below.
                    dataHandler.IsProtectionRevertive = IsProtectionRevertive;
                    dataHandler.WtrTime = ProtectionWtrTime;
                    dataHandler.BfdSessionInterval = RequestedBfdSessionInterval;
                    dataHandler.MinRingPriority = 0;
                    dataHandler.MaxRingPriority = 255;
                    dataHandler.DefaultRingPriority = 127;

                    foreach (var link in protectionLsp.Links)
                    {
                        dataHandler.AddSelectedProtectionLink(link.Address, LSPInfo.FromLsp(lsp));
                        labelInformation.Add(new LinkLabels(new LSPLinkInfo(LSPInfo.FromLsp(protectionLsp), link.LinkAddress), protFwLabels[link], protRvLabels[link]));
                        // Adds the working LSP's protection type inside the link loop, once per
                        // protection link.
                        dataHandler.AddSelectedProtectionMode(LSPInfo.FromLsp(lsp), lsp.ProtectionType);
                    }
                }
            }

            // Ring and sub-ring connections report Wtr time, BFD interval and revertive flag even
            // without a protection LSP.
            if (TopologyType == NCDefinitions.TopologyTypes.Ring || TopologyType == NCDefinitions.TopologyTypes.SubRing)
            {
                dataHandler.WtrTime = ProtectionWtrTime;
                dataHandler.BfdSessionInterval = RequestedBfdSessionInterval;
                dataHandler.IsProtectionRevertive = IsProtectionRevertive;
            }

            dataHandler.UseHQos = UseHQos;
            dataHandler.HQosApplicationPriority = HQosApplicationPriority;
            dataHandler.HQosMinAppPriority = HQOS_MIN_PRIO;
            dataHandler.HQosMaxAppPriority = HQOS_MAX_PRIO;
            dataHandler.HQosDefaultAppPriority = HQOS_MIN_PRIO;
            dataHandler.MaxBfdSessionInterval = LSP.BfdSessionIntervalProperty.MaxValue;
            // The minimum offered follows the current HQoS priority; -1, meaning no HQoS or no
            // LSPs, gives the property's plain minimum.
            dataHandler.MinBfdSessionInterval = GetMinBfdForHQosPrio(HQosApplicationPriority);
            dataHandler.XTRANConnectionInfo = ConnectionInfo;
            dataHandler.LabelInformation = labelInformation;
        }

        /// <summary>
        /// For -1 returns BfdSessionIntervalProperty.MinValue. Otherwise parses the app setting
        /// MinBfdIntervalsForHqosPrio as semicolon-separated prio=interval pairs, trimming spaces,
        /// and returns the entry for hqosPrio or MinValue when there is none. Example: "0=30; 3=50"
        /// gives 50 for priority 3 and MinValue for priority 2. The setting is parsed on every
        /// call; a non-numeric part makes int.Parse throw, a pair without '=' fails on x[1], and a
        /// repeated priority makes ToDictionary throw.
        /// </summary>
        public static int GetMinBfdForHQosPrio(int hqosPrio)
        {
            if (hqosPrio == -1)
            {
                return LSP.BfdSessionIntervalProperty.MinValue;
            }
            var dict = NetworkConfigurator.GetAppSetting<string>("MinBfdIntervalsForHqosPrio")
                .Split(new [] {';'}, StringSplitOptions.RemoveEmptyEntries)
                .Select(x => x.Split(new [] {'='}, StringSplitOptions.RemoveEmptyEntries))
                .ToDictionary(x => int.Parse(x[0].Trim()), x => int.Parse(x[1].Trim()));
            return dict.GetOrDefault(hqosPrio, LSP.BfdSessionIntervalProperty.MinValue);
        }

        /// <summary>
        /// Returns the first protection LSP whose end nodes equal the given LSP's ends in either
        /// direction, compared by address.
        /// </summary>
        private ILSP FindProtectionLSP(ILSP lsp)
        {
            return LSPs.FirstOrDefault(
                    x => x.IsProtectionLsp &&
                        ((x.SourceNode.Address.Equals(lsp.SourceNode.Address) &&
                        x.DestinationNode.Address.Equals(lsp.DestinationNode.Address)) ||
                        (x.SourceNode.Address.Equals(lsp.DestinationNode.Address) &&
                        x.DestinationNode.Address.Equals(lsp.SourceNode.Address))
                        )
                    );
        }

        /// <summary>
        /// Updates the connectionGuid, if connection ist not measured.
        /// </summary>
        protected void UpdateConnectionGuid()
        {
            // Measured connections keep their Guid.
            if (!IsMeasured)
            {
                Guid = System.Guid.NewGuid();
            }
        }



        public override ConnectionInfo ConnectionInfo {
            // Snapshot built on each read: edge nodes are the distinct source and destination
            // addresses, links, ports and LSPInfo entries are appended per LSP without removing
            // repeats.
            get
            {
                var info = new ConnectionInfo();
                info.ConnAddress = Address;
                info.ConnEdgeNodes = new List<Address>();
                info.ConnSwitchNodes = new List<Address>();
                info.ConnLinks = new List<LinkAddress>();
                info.ConnPorts = new List<Address>();
				info.IsAutoCreated = IsAutoCreated;
                info.TopologyType = TopologyType;
                info.WtrTime = ProtectionWtrTime;
                info.UseHQos = UseHQos;
                info.HQosApplicationPriority = HQosApplicationPriority;
                info.LSPs = new List<LSPInfo>();
                foreach (var lsp in LSPs)
                {
                    if (!info.ConnEdgeNodes.Contains(lsp.SourceNode.Address))
                    {
                        info.ConnEdgeNodes.Add(lsp.SourceNode.Address);
                    }
                    if (!info.ConnEdgeNodes.Contains(lsp.DestinationNode.Address))
                    {
                        info.ConnEdgeNodes.Add(lsp.DestinationNode.Address);
                    }
                    // ConnSwitchNodes is not de-duplicated: a route node is added for each LSP
                    // passing it while it is not among the edge nodes gathered up to that point.
                    foreach (var node in lsp.Route)
                    {
                        if (!info.ConnEdgeNodes.Contains(node.Address))
                        {
                            info.ConnSwitchNodes.Add(node.Address);
                        }
                    }
                    foreach(var link in lsp.Links)
                    {
                        info.ConnLinks.Add(link.LinkAddress);
                    }
                    foreach (var port in lsp.LinkPorts)
                    {
                        info.ConnPorts.Add(port.Address);
                    }
                    info.LSPs.Add(LSPInfo.FromLsp(lsp));
                }
                return info;
            }
        }

        #endregion

        #region Getters for LSPs

        /// <summary>
        /// Returns a fresh copy on each access, so callers may change the returned list and loops
        /// over it tolerate AddLSP and RemoveLSP; each use, including in loop conditions such as
        /// LSPs.Contains, costs a copy.
        /// </summary>
        public List<ILSP> LSPs => new List<ILSP>(lsplist);

        #endregion

        /// <summary>
        /// Sets the LSP list for this connection to a new list of LSPs.
        /// </summary>
        /// <param name="lspListToSet">The list of LSPs to set.</param>
        /// <param name="nodeList">the list of nodes which can communicate.</param>
        /// <param name="forwardLabels">The dictionary containing the forward labels</param>
        /// <param name="reverseLabels">The dictionary containing the reverse labels</param>
        /// <param name="result">Result of the method.</param>
        public void SetLSPList(IEnumerable<ILSP> lspListToSet, ICollection<INode> nodeList,
            Dictionary<LSPLinkInfo, int> forwardLabels, Dictionary<LSPLinkInfo, int> reverseLabels, ref MethodResult result) 
        {
            // Replaces the LSP list with lspListToSet: LSPs already present are kept, missing ones
            // are removed, new ones are added, first those for which the label dictionaries
            // provide labels and then the rest with default MPLS labels. The result is verified,
            // and on any error the list is cleared and the previous LSPs are re-added. Example:
            // current {A, B}, requested {B, C}: A is removed, B kept and C added.
            var oldList = new List<ILSP>(lsplist);
            var currentList = new List<ILSP>(lsplist);
            var newLspList = new List<ILSP>();

            // Figure out what we need to add and remove.
            foreach (var lsppair in lspListToSet)
            {
                if (LSPs.Contains(lsppair))
                {
                    currentList.Remove(lsppair);
                }
                else
                {
                    newLspList.Add(lsppair);
                }
            }
            // Removed LSPs free their resources before any new LSP is added.
            foreach (var lspToRemove in currentList)
            {
                RemoveLSP(lspToRemove, ref result);
            }
            var lspsWithoutLabels = new List<ILSP>();
            // and add those to add.
            foreach (var lspToAdd in newLspList)
            {
                // SetExistingLabels adds the LSP itself once a label entry for its links resolves
                // to a known link; it returns false when no label was set, and those LSPs are
                // handled in the next loop.
                if (!SetExistingLabels(forwardLabels, reverseLabels, lspToAdd, ref result))
                {
                    lspsWithoutLabels.Add(lspToAdd);
                }
            }

            // add the rest without labels
            foreach (var lspToAdd in lspsWithoutLabels)
            {
                // Default labels are assigned before adding; with shared LSPs an LSP already in
                // the list is not added again.
                lspToAdd.AddDefaultMPLSLabels();
                if (!UseSharedLsps || !LSPs.Contains(lspToAdd))
                {
                    AddLSP(lspToAdd, ref result);
                }
            }

            if (result.Success)
            {
                VerifyCorrectConnection(LSPs, nodeList, ref result);
            }
            // Rollback: ClearLSPList removes every current LSP, then the old list is re-added in
            // its original order; rollback errors join the same result, which stays failed.
            if (!result.Success)
            {
                ClearLSPList(ref result);
                foreach (var lspPair in oldList)
                {
                    AddLSP(lspPair, ref result);
                }
            }
            // Reset on every outcome, since the list changed either way.
            InvalidateNumberLspsPerNode();
        }

        /// <summary>
        /// Selects label entries whose link belongs to this LSP and whose LSPInfo is null or equal
        /// to this LSP's info, so entries without LSPInfo apply to any LSP on that link. Returns
        /// false without adding when either dictionary is null. The LSP is added to the connection
        /// just before its first label is applied, and found is true if any setter returned true.
        /// </summary>
        private bool SetExistingLabels(Dictionary<LSPLinkInfo, int> forwardLabels, Dictionary<LSPLinkInfo, int> reverseLabels, ILSP lsp, ref MethodResult result)
        {
            bool found = false;
            var linkAdded = false;
            if (forwardLabels != null && reverseLabels != null)
            {
                var lspLinks = lsp.Links.Select(l => l.LinkAddress).ToList();
                var lspInfo = LSPInfo.FromLsp(lsp);
                IEnumerable<KeyValuePair<LSPLinkInfo, int>> forwards = forwardLabels
                        .Where(k => lspLinks.Contains(k.Key.Link) && (k.Key.LSP == null || k.Key.LSP.Equals(lspInfo)));
                IEnumerable<KeyValuePair<LSPLinkInfo, int>> reverses = reverseLabels
                    .Where(k => lspLinks.Contains(k.Key.Link) && (k.Key.LSP == null || k.Key.LSP.Equals(lspInfo))); 
                
                foreach (KeyValuePair<LSPLinkInfo, int> kv in forwards)
                {
                    // Entries whose link address no longer resolves in the owner are skipped
                    // without error, and once result has failed no further labels are applied.
                    IWanLink link = Owner.FindElement<IWanLink>(kv.Key.Link);
                    if (link != null && result.Success)
                    {
                        var localResult = MethodResult.OK;
                        if (!linkAdded)
                        {
                            AddLSP(lsp, ref result);
                            linkAdded = true;
                        }
                        found |= lsp.SetForwardLabel(link, kv.Value, ref localResult);
                        
                        // Link-not-found findings from the setter are dropped; all other errors
                        // pass into the caller's result.
                        if (!localResult.Contains(NCErrorCode.LinkNotFoundInLabelInformationForward))
                        {
                            result.AddErrorCodes(localResult);
                        }
                    }
                }
                foreach (KeyValuePair<LSPLinkInfo, int> kv in reverses)
                {
                    IWanLink link = Owner.FindElement<IWanLink>(kv.Key.Link);
                    if (link != null && result.Success)
                    {
                        var localResult = MethodResult.OK;
                        if (!linkAdded)
                        {
                            AddLSP(lsp, ref result);
                            linkAdded = true;
                        }
                        found |= lsp.SetReverseLabel(link, kv.Value, ref localResult);

                        if (!localResult.Contains(NCErrorCode.LinkNotFoundInLabelInformationReverse))
                        {
                            result.AddErrorCodes(localResult);
                        }
                    }
                }
            }
            return found;
        }


        #region Handling of Components (LSPs)

        /// <summary>
        /// Adds a Lsp to this connection.
        /// Check validity.
        /// AddConnection in the Lsp.
        /// MethodResult.
        /// </summary>
        /// <param name="lspToAdd">Lsp to Add.</param>
        public virtual void AddLSP(ILSP lspToAdd, ref MethodResult result, bool measuredModel = false)
        {
            // Refuses an LSP already in the list unless measuredModel is set; then adds its ports
            // not yet in PortList, appends it, resets the per-node count and registers this
            // connection on the LSP. Each step runs only while result is successful, so an error
            // already in the caller's result blocks the whole add.
            if (!measuredModel && LSPs.Contains(lspToAdd))
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.LspCannotAddConnectionAlreadyAdded, lspToAdd));
            }
            if (result.Success)
            {
                // Ports are cast to INCPort, so each connected port must implement it or
                // InvalidCastException is thrown.
                foreach (IFrontPort port in lspToAdd.ConnectedPorts.Where(port => !PortList.Contains((INCPort)port)))
                {
                    AddPort((INCPort)port, true, ref result);
                }
            }
            if (result.Success)
            {
                lsplist.Add(lspToAdd);
                InvalidateNumberLspsPerNode();
                lspToAdd.AddConnection(this, ref result);
            }
        }

        /// <summary>
        /// Reverse of AddLSP: unregisters this connection on the LSP, drops it from the list,
        /// resets the per-node count, removes its ports from this connection and frees its
        /// resources. An LSP not in the list adds lspNotFoundInConnection and nothing changes; an
        /// error already in result also blocks removal.
        /// </summary>
        public void RemoveLSP(ILSP lspToRemove, ref MethodResult result)
        {
            if (!LSPs.Contains(lspToRemove))
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.lspNotFoundInConnection, lspToRemove));
            }
            if (result.Success)
            {
                lspToRemove.RemoveConnection(this, ref result);
                lsplist.Remove(lspToRemove);
                InvalidateNumberLspsPerNode();
                foreach (INCPort port in lspToRemove.ConnectedPorts)
                {
                    RemovePort(port);
                }
                lspToRemove.FreeResources();
            }
        }

        /// <summary>
        /// Removes all LSPs in this connection
        /// </summary>
        private void ClearLSPList(ref MethodResult result)
        {
            // We need a copy of the list to be able to remove while iterating over it
            foreach (ILSP lspToRemove in new List<ILSP>(lsplist))
            {
                // Each removal gets its own result so one failure does not stop the others; the
                // errors are merged into the caller's result.
                MethodResult localResult = MethodResult.OK;
                RemoveLSP(lspToRemove, ref localResult);
                result.AddErrorCodes(localResult);
            }
        }

        /// <summary>
        /// Finds the LSP between two specific nodes.
        /// </summary>
        /// <param name="source">The originator node.</param>
        /// <param name="destination">She destination node.</param>
        /// <param name="protection">If this is an protection LSP.</param>
        /// <returns>The LSP between source and destination.</returns>
        public ILSP FindLSP(INode source, INode destination, bool protection)
        {
            //Find LSP in list only by source and destination
            ILSP result = null;
            // Returns the first LSP in list order with the requested protection flag whose ends
            // are source and destination, as IsBetweenNodes judges; null when none.
            foreach (ILSP lsp in LSPs)
            {
                if (lsp.IsProtectionLsp == protection && lsp.IsBetweenNodes(source, destination))
                {
                    result = lsp;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// find LSP over database data
        /// </summary>
        /// <param name="lsp">Peer Lsp containing database data</param>
        /// <returns>the same Lsp as in the connection class</returns>
        public ILSP FindLspFromOtherLsp(ILSP lsp)
        {
            //this is done because we want some well defined algorithm how to find an Lsp
            List<ILSP> lspList = LSPs.Where(myLsp => myLsp.SourceNodeId == lsp.SourceNodeId &&
                                myLsp.DestinationNodeId == lsp.DestinationNodeId &&
                                myLsp.IsProtectionLsp == lsp.IsProtectionLsp &&
                                myLsp.IsShareableLsp == lsp.IsShareableLsp).ToList();

            // Candidates matched by node ids and by protection and shareable flags are narrowed
            // while more than one remains: first by equal used-node-id sets, then by ports.
            // Returns null when none remain; SingleOrDefault throws if more than one survives both
            // steps.
            if (lspList.Count > 1)
            {
                //more than one Connection found, so filter further
                lspList = lspList.Where(myLsp => myLsp.UsedNodeIds.IsEqualCollection(lsp.UsedNodeIds)).ToList();
            }
            if (lspList.Count > 1)
            {
                //this is a case for connections with a ring Topology
                if (!IsMeasured && !lsp.IsMeasured)
                {
                    // With neither side measured, both LSPs are expected to have source and
                    // destination ports, compared by address; a null port here throws
                    // NullReferenceException.
                    lspList = lspList.Where(myLsp => myLsp.SourcePort.Address.Equals(lsp.SourcePort.Address) &&
                                     myLsp.DestinationPort.Address.Equals(lsp.DestinationPort.Address)).ToList();
                }
                else
                {
                    // With either side measured, ports may be missing. Example: a candidate with
                    // only a destination port matches when destinations agree; a side with no
                    // ports at all matches any candidate; with both ports on both sides both must
                    // agree.
                    lspList = lspList.Where(myLsp =>
                    {
                        bool bothSources = myLsp.SourcePort != null && lsp.SourcePort != null;
                        bool bothDestinations = myLsp.DestinationPort != null && lsp.DestinationPort != null;
                        bool sourcesEqual = bothSources && myLsp.SourcePort.Address.Equals(lsp.SourcePort.Address);
                        bool destinationsEqual = bothDestinations && myLsp.DestinationPort.Address.Equals(lsp.DestinationPort.Address);
                        return (destinationsEqual && !bothSources) ||
                               (sourcesEqual && !bothDestinations) ||
                               (myLsp.SourcePort == null && myLsp.DestinationPort == null) ||
                               (lsp.SourcePort == null && lsp.DestinationPort == null) ||
                               (sourcesEqual && destinationsEqual);
                    }).ToList();
                }
            }

            return lspList.SingleOrDefault();
        }

        private ILSP FindLspWithInfo(LSPInfo lspInfo)
        {
            // Rebuilds an LSPInfo per LSP and compares with Equals; the first match in list order
            // is returned.
            return LSPs.FirstOrDefault(x => lspInfo.Equals(LSPInfo.FromLsp(x)));
        }

        /// <summary>
        /// Sets a forward label on the LSP matching the given LSPInfo and returns the setter's
        /// result; when no LSP matches, returns false and reports
        /// LinkNotFoundInLabelInformationForward for the link.
        /// </summary>
        public bool SetForwardLabelForLink(IWanLink link, LSPInfo lsp, int fwLabel, ref MethodResult result)
        {
            bool ret = false;
            var foundLsp = FindLspWithInfo(lsp);
            if (foundLsp != null)
            {
                ret = foundLsp.SetForwardLabel(link, fwLabel, ref result);
            }
            else
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.LinkNotFoundInLabelInformationForward, link.Address));
            }
            return ret;
        }

        /// <summary>
        /// Reverse-label counterpart of SetForwardLabelForLink, reporting
        /// LinkNotFoundInLabelInformationReverse when no LSP matches.
        /// </summary>
        public bool SetReverseLabelForLink(IWanLink link, LSPInfo lsp, int revLabel, ref MethodResult result)
        {
            bool ret = false;
            var foundLsp = FindLspWithInfo(lsp); 
            if (foundLsp != null)
            {
                ret = foundLsp.SetReverseLabel(link, revLabel, ref result);
            }
            else
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.LinkNotFoundInLabelInformationReverse, link.Address));
            }
            return ret;
        }

        /// <summary>
        /// Calls the parent and adds the Pseudowires that are on all LSPs for the service
        /// </summary>
        /// <param name="service">The Service to reserve</param>
        public override void ReserveService(IService service, Dictionary<INode, int> nodesWithVfiIdAlreadyAssigned, List<int> excludeLabels, ref MethodResult result)
        {
            // After the base reservation, each LSP lacking a pseudowire for the service gets one;
            // measured connections are skipped. Ordering by IsProtectionLsp puts working LSPs
            // (false) first, so a protection LSP can take the pseudowire its protected LSP
            // received earlier in this loop.
            base.ReserveService(service, nodesWithVfiIdAlreadyAssigned, excludeLabels, ref result);
            if (!IsMeasured)
            {
                foreach (ILSP lsp in LSPs.OrderBy(lsp => lsp.IsProtectionLsp))
                {
                    IPseudoWire pw;
                    if (lsp.FindPseudowireForService(service) == null)
                    {
                        if (lsp.IsProtectionLsp)
                        {
                            // A protection LSP is given the same pseudowire object as its
                            // protected LSP rather than a new one; this relies on the protected
                            // LSP already holding a pseudowire for the service.
                            pw = lsp.ProtectedLsp.FindPseudowireForService(service);
                        }
                        else
                        {
                            pw = PseudoWire.CreatePseudoWire(lsp, service, nodesWithVfiIdAlreadyAssigned, excludeLabels, ref result);

                        }
                        // excludeLabels is changed in place, so later pseudowires in this loop and
                        // the caller see these labels as taken.
                        excludeLabels.AddRange(new[] { pw.LocalLabel, pw.RemoteLabel });
                        lsp.AddPseudoWire(pw, ref result);
                        Dirty = true;
                    }
                }
            }
        }

        /// <summary>
        /// Calls the parent and removes the Pseudowires that are on all LSPs for the service
        /// </summary>
        /// <param name="service">The Service to unserve</param>
        public override void UnreserveService(IService service)
        {
            // Removes the service's pseudowire from each LSP carrying one, protection LSPs
            // included, and marks the connection dirty if anything was removed.
            base.UnreserveService(service);

            foreach (ILSP lsp in LSPs)
            {
                IPseudoWire pw = lsp.FindPseudowireForService(service);
                if (pw != null)
                {
                    lsp.RemovePseudoWire(pw);
                    Dirty = true;
                }
            }
        }

        #endregion

        /// <summary>
        /// Retrieves all data about a connection.
        /// Used when converting the network configurator to a Wizard Data class.
        /// </summary>
        /// <returns>The Wizard data of the connection</returns>
        public WCFWizardData GetWizardData()
        {
            // Locks this instance, the same lock GetMonitoringProperties takes, so wizard data and
            // monitoring data are not built at the same time for one connection.
            lock (this)
            {
                WCFWizardData wizData = (new ConnectionWizardDataHandler()).CreateWizardDataForType("");
                RetrieveConnection(wizData);
                return wizData;
            }
        }

        /// <summary>
        /// Releases resources and sets flag that object is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Runs once: on explicit disposal the LSP list is cleared first, releasing the LSPs'
            // resources through RemoveLSP, then the base class disposes; errors from clearing stay
            // in a local result.
            if (!IsDisposed)
            {
                if (disposing)
                {
                    // clear lsp list and all reservations by the LSPs
                    MethodResult result = new MethodResult();
                      
                    ClearLSPList(ref result);
                }
                base.Dispose(disposing);
                IsDisposed = true;
            }
        }

        /// <summary>
        /// Returns true when HQoS was toggled, or when for an LSP through node a link end at node
        /// carries a different Guid than the matching end of the old link. The four checks cover
        /// the configured link and its measured counterpart facing the same or opposite way at
        /// node; otherwise the base class decides.
        /// </summary>
        public override bool NeedsFullReloadForModification(INode node, IConnection oldConnection)
        {
            IXtranConnection oldXTRANConn = oldConnection as IXtranConnection;
            if (oldXTRANConn != null)
            {
                if (oldXTRANConn.UseHQos != UseHQos)
                {
                    return true;
                }
                foreach (var lsp in LSPs.Where(lsp => lsp.Route.Contains(node)))
                {
                    var oldLsp = oldXTRANConn.FindLspFromOtherLsp(lsp);
                    if (oldLsp != null)
                    {
                        foreach (var link in lsp.Links)
                        {
                            var measuredLink = oldLsp.FindMeasuredLinkFromConfiguredLink(link);
                            var oldLsplink = oldLsp.FindLspLink(measuredLink);
                            var lsplink = lsp.FindLspLink(link);
                            if (oldLsplink != null && lsplink != null)
                            {
                                if (link.SourceNodeId == node.NodeId && measuredLink.SourceNodeId == node.NodeId)
                                {
                                    if (!lsplink.SourceGuid.Equals(oldLsplink.SourceGuid))
                                    {
                                        return true;
                                    }
                                }
                                // Example: node is the source of the new link but the destination
                                // of the measured link, so the new SourceGuid is compared with the
                                // old DestinationGuid.
                                if (link.SourceNodeId == node.NodeId && measuredLink.DestinationNodeId == node.NodeId)
                                {
                                    if (!lsplink.SourceGuid.Equals(oldLsplink.DestinationGuid))
                                    {
                                        return true;
                                    }
                                }
                                if (link.DestinationNodeId == node.NodeId && measuredLink.DestinationNodeId == node.NodeId)
                                {
                                    if (!lsplink.DestinationGuid.Equals(oldLsplink.DestinationGuid))
                                    {
                                        return true;
                                    }
                                }
                                if (link.DestinationNodeId == node.NodeId && measuredLink.SourceNodeId == node.NodeId)
                                {
                                    if (!lsplink.DestinationGuid.Equals(oldLsplink.SourceGuid))
                                    {
                                        return true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return base.NeedsFullReloadForModification(node, oldConnection);
        }

        /// <summary>
        /// Builds one scenario for node from the private LSPs of this connection that concern node,
        /// each preceded by a numbered comment such as "LOAD: Private LSP 1/3 for name"; a node
        /// without CSM adds loadElementNotPossible and nothing is combined.
        /// </summary>
        public virtual Scenario LoadToNode(INode node, ref MethodResult result)
        {
            var scenario = new Scenario(node.Address, true);
            if (node.CSM != null)
            {
                var myLSPs = LSPs.PrivateLsps().MyLsps(node).ToList();
                for (int i = 0; i < myLSPs.Count; i++)
                {
                    scenario.AddComment("LOAD: Private LSP {0}/{1} for {2}", i + 1, myLSPs.Count, ConnectionName);
                    scenario.Combine(myLSPs[i].LoadToNode(node, ref result));
                }
            }
            else
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.loadElementNotPossible, node.Address));
            }
            return scenario;
        }
        

        public virtual Scenario UnloadFromNode(INode node, INetworkConfigurator nc, ref MethodResult result)
        {
            var scenario = new Scenario(node.Address, true);
            if (node.CSM != null)
            {
                // Protection LSPs get key 1 and working LSPs key 2, so protection LSPs are
                // unloaded first.
                var myLSPs = LSPs.PrivateLsps().MyLsps(node).OrderBy(lsp => lsp.IsProtectionLsp ? 1 : 2).ToList();
                for (int i = 0; i < myLSPs.Count; i++)
                {
                    scenario.AddComment("UNLOAD: Private LSP {0}/{1} for {2}", i + 1, myLSPs.Count, ConnectionName);
                    scenario.Combine(myLSPs[i].UnloadFromNode(node, ref result));
                }
            }
            else
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.loadElementNotPossible, node.Address));
            }
            return scenario;
        }

        /// <summary>
        /// Collects the service's pseudowires ending at node, protection LSPs included and one per
        /// pseudowire id, converts each to load data and creates them in one CSM call, flagging
        /// ServiceRaps services to the CSM.
        /// </summary>
        public override Scenario LoadConnectionToService(IService service, INode node, ref MethodResult result)
        {
            var scenario = new Scenario(node.Address, true);
            ICSM csm = node.CSM;
            if (csm != null)
            {
               var serviceRaps = service is ServiceRaps;
               var pws = GetPseudoWiresForService(service, node)
                .Select(pw => pw.LoadToNode(node))
                .ToList();
               scenario.Combine(csm.CreatePseudoWire(pws, serviceRaps));
            }
            else
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.loadElementNotPossible, node.Address));
            }
            return scenario;
        }

        /// <summary>
        /// Gathers load data for the service's pseudowires across all LSPs, one per pseudowire id,
        /// optionally limiting VcPorts to portsWhiteList, and enables them in one CSM call. Without
        /// a CSM or with enablePseudowire false the scenario stays empty and no error is added.
        /// </summary>
        public override Scenario EnableConnectionOnService(IService service, INode node, List<INCPort> portsWhiteList, ref MethodResult result, bool enablePseudowire = true)
        {
            var scenario = new Scenario(node.Address, true);
            var pws = new List<CreatePseudowireData>();
            foreach(var lsp in LSPs)
            {
                var pw = lsp.FindPseudowireForService(service);
                if (pw != null && !pws.Any(existingpw => existingpw.PwId == pw.PseudowireID))
                {
                    var pwData = pw.LoadToNode(node);
                    if (pwData != null && portsWhiteList != null)
                    {
                        // A null whitelist keeps every port; an empty one removes them all.
                        pwData.VcPorts = pwData.VcPorts.Where(p => portsWhiteList.Contains(p)).ToList();
                    }
                    if (pwData != null)
                    {
                        pws.Add(pwData);
                    }
                }
            }

            var csm = node.CSM;
            if (csm != null && enablePseudowire)
            {
                scenario.Combine(csm.EnablePseudoWire(pws, true, true));
            }

            return scenario;
        }

        /// <summary>
        /// Starts from the base scenario, then pairs each current pseudowire at node with the old
        /// connection's pseudowire on an LSP similar to its own and emits a modify per pair;
        /// pseudowires touched by those modifies are re-enabled afterwards, and VLAN interfaces are
        /// rewritten when the service's VLAN id at the node changed. Nothing is added when the old
        /// connection is not of this type or the node has no CSM.
        /// </summary>
        public override Scenario ModifyConnectionForService(IService service, IService oldService, IConnection oldConnection, INode node, ref MethodResult result)
        {
            var scenario = base.ModifyConnectionForService(service, oldService, oldConnection, node, ref result);
            var oldXTRANConnection = oldConnection as XtranConnection;
            // Matched by address, since the old connection holds its own node objects.
            var oldNode = oldConnection.ConnectedNodes.FirstOrDefault(n => n.Address.Equals(node.Address));
            var nodeCSM = node.CSM;
            if (oldXTRANConnection != null && nodeCSM != null)
            {
                var currentPWs = GetPseudoWiresForService(service, node);
                var oldPWs = oldXTRANConnection.GetPseudoWiresForService(oldService, oldNode);
                // Filled through ref by ModifyPseudoWire with the pseudowire data it affected,
                // then enabled together after the loop.
                var refImPwsTouched = new List<CreatePseudowireData>();
                foreach (var pseudoWire in currentPWs)
                {
                    var oldLSP = oldXTRANConnection.LSPs.FirstOrDefault(lsp => lsp.IsSimilarTo(pseudoWire.UsedLSP));
                    ////Normally a modification does not contain changes in the route of lsps and therefore oldLSP and oldPW is never null, but it might occur that the method result is not empty.
                    ////this should be catched by the wizard.
                    var oldPw = oldPWs.FirstOrDefault(pw => pw.UsedLSP == oldLSP);
                    // Pseudowires without a matching old pseudowire produce no modify.
                    if (oldPw != null)
                    {
                        var pwData = pseudoWire.LoadToNode(node);
                        var oldPwData = oldPw.LoadToNode(oldNode);
                        scenario.Combine(nodeCSM.ModifyPseudoWire(pwData, oldPwData, ref refImPwsTouched));
                    }
                }
                scenario.Combine(nodeCSM.EnablePseudoWire(refImPwsTouched, false, false));
                if (service.GetVlanIdForElement(node) != oldService.GetVlanIdForElement(oldNode))
                {
                    var scenarioCreator = service.GetScenarioCreator();
                    scenario.Combine(scenarioCreator.SetVlanInterfaces(node));
                }

            }
            return scenario;
        }

        /// <summary>
        /// After the base scenario, unloads the service's pseudowires at node from working LSPs
        /// only, one per pseudowire id.
        /// </summary>
        public override Scenario UnloadConnectionFromService(IService service, INode node, ref MethodResult result)
        {
            var scenario = base.UnloadConnectionFromService(service, node, ref result);
            foreach (var pw in GetPseudoWiresForService(service, node, false))
            {
                scenario.Combine(pw.UnloadFromNode(node, ref result));
            }
            return scenario;
        }

        /// <summary>
        /// Applies the port change to the service's pseudowires at node on working LSPs only.
        /// </summary>
        public Scenario SetPortsNotInService(IService service, INode node, IEnumerable<INCPort> ports)
        {
            var scenario = new Scenario(node.Address, true);
            foreach(var pw in GetPseudoWiresForService(service, node, false))
            {
                scenario.Combine(pw.SetPortsNotInService(node, ports));
            }
            return scenario;
        }

        /// <summary>
        /// Returns the service's pseudowires with node at either end, one per PseudowireID, keeping
        /// the first found in LSP order; protection LSPs are skipped when includeProtectionLSPs is
        /// false. A pseudowire shared by a working and a protection LSP appears once.
        /// </summary>
        protected List<IPseudoWire> GetPseudoWiresForService(IService service, INode node, bool includeProtectionLSPs = true)
        {
            var addedPws = new Dictionary<int, IPseudoWire>();
            foreach (var lsp in LSPs)
            {
                if (includeProtectionLSPs || !lsp.IsProtectionLsp)
                {
                    var pw = lsp.FindPseudowireForService(service);
                    if (pw != null &&
                       (node.Equals(pw.SourceNode) || node.Equals(pw.DestinationNode)) &&
                       !addedPws.ContainsKey(pw.PseudowireID))
                    {
                        addedPws[pw.PseudowireID] = pw;
                    }
                }
            }
            return addedPws.Values.ToList();
        }

        /// <summary>
        /// Adds Serializable capabilities.
        /// </summary>  
        /// <param name="result">The result of this method.
        /// the entered Status value depends on how many records were written to the DB</param>
        public override void Serialize(IConfigDbAccess database, int transactionId, ref MethodResult result, params object[] serializationInfo)
        {
            // Writes nothing unless Dirty. A connection with DatabaseId -1 is first inserted to
            // get its id; if the Guid changed since the last save, services on connections sharing
            // these LSPs get a new Guid. Then base data, each LSP and each port are saved,
            // stopping at the first error, and database links to ports no longer in PortList are
            // removed.
            if (Dirty)
            {
                Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "Start serializing {0}", this);
                var stopwatch = Stopwatch.StartNew();
                if (DatabaseId == -1)
                {
                    Belrobex_Connection connection = new Belrobex_Connection();
                    connection.Connection_Type = Address.AddressSubtype.ToString();
                    connection.Connection_Topology = TopologyType.ToString();
                    // Only a Guid passed as the first extra argument is stored as the timestamp;
                    // other argument types are ignored.
                    if (serializationInfo.Length != 0 && serializationInfo[0].GetType() == typeof(System.Guid))
                    {
                        connection.Connection_TimeStamp = ((System.Guid)serializationInfo[0]).ToString();
                    }
                    DatabaseId = database.InsertConnection(transactionId, connection, ref result);
                }

                if (result.Success)
                {
                    var emptyGuid = System.Guid.Empty;
                    // OriginalGuid is empty for a connection never loaded or saved, so a new
                    // connection does not trigger service Guid updates.
                    if (!emptyGuid.Equals(OriginalGuid) && Guid != OriginalGuid)
                    {
                        // Services are reached through every connection on these LSPs, so a shared
                        // LSP carries the change to other connections' services; Distinct keeps
                        // each service to one update.
                        foreach (var service in LSPs.SelectMany(l => l.Connections.SelectMany(c => c.ConnectedServices)).Distinct())
                        {
                            service.UpdateServiceGuid();
                        }
                    }

                    base.Serialize(database, transactionId, ref result, serializationInfo);
                }

                if (result.Success)
                {
                    foreach (ILSP lsp in LSPs)
                    {
                        lsp.Serialize(database, transactionId, ref result, serializationInfo);
                        if (!result.Success)
                        {
                            break;
                        }
                    }

                    // Ids of the ports saved here; network element rows linked to this connection
                    // whose id is not in this list are unlinked below.
                    List<int> serializedPortIds = new List<int>();
                    foreach (INCPort port in PortList)
                    {
                        port.Serialize(database, transactionId, ref result, serializationInfo);
                        if (!result.Success)
                        {
                            break;
                        }
                        else
                        {
                            serializedPortIds.Add(port.DatabaseId);
                        }
                    }

                    if (result.Success)
                    {
                        // Remove unused links
                        foreach (Belrobex_Networkelement portLink in database.GetNetworkElementsByConnection(transactionId, DatabaseId, ref result))
                        {
                            if (!serializedPortIds.Contains(portLink.NetworkElement_Id))
                            {
                                database.LinkUnlinkNetworkElementConnection(transactionId, portLink.NetworkElement_Id, 0, ref result);
                                if (!result.Success)
                                {
                                    break;
                                }
                            }
                        }
                    }
                }

                // The GUID is recorded and Dirty cleared only when saving succeeded.
                if (result.Success)
                {
                    // Recording the Guid and clearing Dirty only after a full success means a
                    // failed save is retried with the same Guid comparison next time.
                    OriginalGuid = Guid;
                    Dirty = false;
                }
                stopwatch.Stop();
                Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information,
                    "Serialization of {0} ends with result {1}: time in method = {2}ms", this, result,
                    stopwatch.ElapsedMilliseconds);
            }
        }

        /// <summary>
        /// Adds deserializable capabilities.
        /// </summary>
        /// <param name="result">The result of this method.
        /// the entered Status value depends on how many records were read from the database</param>
        public override void Deserialize(IConfigDbAccess database, ref MethodResult result, params object[] deserializationInfo)
        {
            // Loads base data when DatabaseId is valid and records OriginalGuid. LSPs still dirty
            // are removed and, if loading failed, have Dirty cleared. If no dirty LSP remains,
            // LSPs linked in the database but missing here are added and protection LSPs get their
            // protected LSP's pseudowires. Ports are then registered with the connection, and Guid
            // and Dirty are reset to the loaded state.
            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, "Deserializing Xtran Connection (id={0})", DatabaseId);

            if (DatabaseId != -1)
            {
                // Earlier errors in result are dropped so that the load starts clean.
                result.Clear();

                base.Deserialize(database, ref result);

                OriginalGuid = Guid;
            }
            else
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.networkConfiguratorDeserializationFailed, "Invalid database ID while deserializing"));
            }
            // some changes might have happened so reevaluate
            var unCommitedLSPs = LSPs.Where(lsp => lsp.Dirty).ToList();
            foreach (var lsp in unCommitedLSPs)
            {
                var localResult = MethodResult.OK;
                // Errors from removing uncommitted LSPs are ignored.
                RemoveLSP(lsp, ref localResult);
            }
            if (!result.Success)
            {
                foreach (var lsp in unCommitedLSPs)
                {
                    lsp.Dirty = false;
                }
            }
            
            if (result.Success)
            {
                if (!LSPs.Any(lsp => lsp.Dirty))
                {
                    var databaseLSPs = database.GetLinkedLspsForConnection(-1, DatabaseId, ref result);
                    if (result.Success)
                    {
                        var databaseLspsIds = databaseLSPs.Select(lsp => lsp.Lsp_Id).ToList();
                        var myLspsIds = LSPs.Select(lsp => lsp.DatabaseId).ToList();

                        var removableLSPs = databaseLSPs.Where(lsp => !myLspsIds.Contains(lsp.Lsp_Id));
                        // LSPs present both here and in the database have their Dirty flag cleared
                        // below.
                        var myRemovableLSPs = LSPs.Where(lsp => databaseLspsIds.Contains(lsp.DatabaseId));

                        foreach (var belrobexLsp in removableLSPs)
                        {
                            // A removed uncommitted LSP with the same database id is reloaded and
                            // reused; otherwise FindSharedOrAddLsp supplies the LSP for that row.
                            var lsp = unCommitedLSPs.SingleOrDefault(l => l.DatabaseId == belrobexLsp.Lsp_Id);
                            if (lsp != null)
                            {
                                lsp.Deserialize(database, ref result, lsp.PseudoWires);
                                // IsMeasured is passed as measuredModel, so a measured connection
                                // may add an LSP already in its list.
                                AddLSP(lsp, ref result, IsMeasured);
                            }
                            else
                            {
                                var newlsp = LSP.FindSharedOrAddLsp(database, Owner, belrobexLsp, ref result);
                                AddLSP(newlsp, ref result, IsMeasured);
                            }

                        }
                        foreach (var lsp in myRemovableLSPs)
                        {
                            lsp.Dirty = false;
                        }
                    }
                    if (!IsMeasured)
                    { 
                        foreach (var lsp in LSPs)
                        {
                            if (lsp.IsProtectionLsp && lsp.ProtectedLsp != null)
                            {
                                // Mirrors ReserveService by giving the protection LSP the
                                // protected LSP's pseudowires; errors go into a result that is not
                                // read.
                                var run = new MethodResult();
                                foreach (var pw in lsp.ProtectedLsp.PseudoWires)
                                {
                                    lsp.AddPseudoWire(pw, ref run);
                                }
                                
                            }
                        }
                    }
                }
            }
            
            if (result.Success)
            {
                foreach (INCPort port in PortList)
                {
                    port.AddConnection(this);
                }
            }

            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, "Deserialisation complete for access external lan {0}: result = {1}", this, result);

            // Guid is restored from OriginalGuid even when loading failed, and Dirty is cleared so
            // the loaded state is not saved back.
            Guid = OriginalGuid;
            Dirty = false;
        }

        /// <summary>
        /// Remove Serializable capabilities.
        /// </summary>
        public override void Unserialize(IConfigDbAccess database, int transactionId, ref MethodResult result)
        { 
            // Deletes the connection from the database when it has an id: ports are removed from
            // the connection first, LSP links are dropped, each LSP is removed and, if
            // FreeResources returns true, deleted from the database, then the connection row is
            // deleted. LSP removal stops once result fails, while the database calls still receive
            // that result.
            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "Unserializing Xtran Connection (id={0})", DatabaseId);

            if (DatabaseId != -1)
            {
                // Remove ports from module so database trigger is not activated more than once
                foreach (INCPort port in PortList)
                {
                    RemovePort(port);
                }

                // remove links
                database.UnLinkLspConnectionByConnectionId(transactionId, DatabaseId, ref result);

                // Remove all LSPs
                foreach (ILSP lsp in LSPs)
                {
                    if (result.Success)
                    {
                        RemoveLSP(lsp, ref result);
                        if (lsp.FreeResources())
                        {
                            lsp.Unserialize(database, transactionId, ref result);
                        }
                    }
                }
                
                // Go to database
                database.DeleteConnection(transactionId, DatabaseId, ref result);
            }
        }

        /// <summary>
        /// For a node on one of this connection's LSP routes, creates a connection with the same
        /// name and topology in the measured container, copies the LSPs and pseudowires relevant to
        /// the node, detaches a sub-ring's master ring and enables the copy. Returns null when the
        /// node is not involved or element is not an INode.
        /// </summary>
        public override IElementNc GetMeasuredCopy(IElementNc element, IMeasuredModel neContainer)
        {
            IXtranConnection ret = null;
            INode measuredNode = element as INode;
            if (GetInvolvedNodesToLoad().Contains(measuredNode))
            {
                MethodResult res = MethodResult.OK;
                ret = CreateConnection(neContainer, ConnectionName, TopologyType, ref res);
                CopyToMeasuredElement(ret, measuredNode, neContainer);
                var xtran = ret as RingXtranConnection;
                if (xtran != null)
                {
                    var ringXtran = xtran;
                    if (ret.TopologyType == NCDefinitions.TopologyTypes.SubRing)
                    {
                        ringXtran.SetMasterRing(null, ref res);
                    }
                }
                ret.Enable(ref res);
            }
            return ret;
        }

        /// <summary>
        /// When the copy has no LSPs, creates a measured LSP for each configured LSP passing the
        /// node, in list order. Then, for each configured service present in the measured container
        /// and on the copy, gives each measured LSP lacking a pseudowire for it a measured copy of
        /// the configured pseudowire.
        /// </summary>
        protected internal override void CopyToMeasuredElement(IElementNc copy, IElementNc element, INetworkElementContainer neContainer)
        {
            INode measuredNode = element as INode;
            base.CopyToMeasuredElement(copy, measuredNode, neContainer);
            IXtranConnection newConnection = copy as IXtranConnection;
            if (newConnection != null)
            {
                if (newConnection.LSPs.Count == 0)
                {
                    foreach (ILSP cfgLSP in LSPs)
                    {
                        if (cfgLSP.Route.Contains(measuredNode))
                        {
                            var measuredLsp = LSP.CreateMeasuredLSP(newConnection, cfgLSP, measuredNode, neContainer);
                            MethodResult result = MethodResult.OK;
                            newConnection.AddLSP(measuredLsp, ref result, true);
                        }
                    }
                }
                // Configured LSPs through the node in the same order used to create the measured
                // ones, so index i in both lists refers to the same LSP; the pairing below relies
                // on the copy's LSPs having been created by the loop above.
                var matchingCfgLsps = new List<ILSP>(newConnection.LSPs.Count);

                foreach (ILSP cfgLSP in LSPs)
                {
                    if (cfgLSP.Route.Contains(measuredNode))
                    {
                        matchingCfgLsps.Add(cfgLSP);
                    }
                }

                foreach (var cfgService in ConnectedServices)
                {
                    var measuredService = neContainer.FindNetworkElement<IService>(cfgService.Address);
                    if (measuredService != null && newConnection.ConnectedServices.Contains(measuredService))
                    {
                        for (int lspIndex = 0; lspIndex < newConnection.LSPs.Count; lspIndex++)
                        {
                            ILSP measuredLSP = newConnection.LSPs[lspIndex];
                            if (measuredLSP.FindPseudowireForService(measuredService) == null)
                            {
                                IPseudoWire cfgPW = matchingCfgLsps[lspIndex].FindPseudowireForService(cfgService);
                                if (cfgPW != null)
                                {
                                    IPseudoWire measuredPw = PseudoWire.CreateMeasuredPseudoWire(cfgPW, measuredLSP, measuredService, measuredNode);
                                    if (measuredPw != null)
                                    {
                                        MethodResult result = MethodResult.OK;
                                        measuredLSP.AddPseudoWire(measuredPw, ref result);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds tunnel entries under the instance lock; pseudowire and BFD entries are added
        /// through the protected helpers further down.
        /// </summary>
        public override MonitoringData GetMonitoringProperties(ref MethodResult result)
        {
            //add lock for influencing threads
            lock (this)
            {
                ConnectionMonitoringData monitoringData = new ConnectionMonitoringData();
                ConnectionMonitoringDataHandler handler = new ConnectionMonitoringDataHandler(monitoringData);

                AddTunnelPropertiesToHandler(handler);

                return monitoringData;
            }
        }

        protected void AddTunnelPropertiesToHandler(ConnectionMonitoringDataHandler dataHandler)
        {
            foreach (ILSP lsp in LSPs)
            {
                foreach (INode node in lsp.Route)
                {
                    var rowIndex = $"{lsp.TunnelID}.{lsp.TunnelInstanceId}.{lsp.SourceNodeId}.{lsp.DestinationNodeId}";
                    IConnectionCapableElement incapableElement = node.CSM as IConnectionCapableElement;
                    if (incapableElement != null)
                    {
                        AddNodeTunnelPropertiesToHandler(dataHandler, node.Address, incapableElement, rowIndex, rowIndex, lsp.IsProtectionLsp);
                    }
                }
            }
        }

        private void AddNodeTunnelPropertiesToHandler(ConnectionMonitoringDataHandler dataHandler, Address nodeAddress, IConnectionCapableElement element, string rowIndex, string tunnelId, bool isProtection)
        {
            FullPropertyIdentifier tunnelName = element.GetMplsTunnelName(rowIndex);
            FullPropertyIdentifier operStatus = element.GetMplsTunnelOperStatus(rowIndex);
            FullPropertyIdentifier adminStatus = element.GetMplsTunnelAdminStatus(rowIndex);

            dataHandler.AddTunnel(nodeAddress, tunnelId, isProtection, tunnelName, operStatus, adminStatus);
        }

        /// <summary>
        /// For each LSP carrying the service's pseudowire with a destination CSM, adds pseudowire,
        /// BFD session and interface translation entries for each end whose CSM supports rings. The
        /// pseudowire row index is the id plus the destination CSM's PseudowireIndexStartMinusOne,
        /// used for both ends, and the BFD row index is "0." followed by the session id; for
        /// example pseudowire 7 with an offset of 100 gives row 107.
        /// </summary>
        protected void AddPseudoWirePropertiesForServiceToHandler(ConnectionMonitoringDataHandler dataHandler, IService service)
        {
            foreach (ILSP lsp in LSPs)
            {
                IPseudoWire pw = lsp.FindPseudowireForService(service);
                if (pw != null && pw.DestinationNode.CSM != null)
                { 
                    var pwRowIndex = (pw.PseudowireID + pw.DestinationNode.CSM.PseudowireIndexStartMinusOne).ToString();
                    var bfdRowIndex = $"0.{pw.UsedLSP.BfdSessionId}";

                    IRingConnectionCapableElement sourceElement = pw.SourceNode.CSM as IRingConnectionCapableElement;
                    if (sourceElement != null)
                    {
                        AddNodePseudoWirePropertiesToHandler(dataHandler, pw.SourceNode.Address, sourceElement, pwRowIndex, pw.PseudowireID.ToString());
                        AddNodeBfdSessionPropertiesToHandler(dataHandler, pw.SourceNode.Address, sourceElement, bfdRowIndex, pw.UsedLSP.BfdSessionId.ToString());
                        // The translation value is the end's pseudowire index plus
                        // IfMainTablePwStartMinusOne, so a source index of 3 gives 4175, mapped to
                        // the port's text.
                        dataHandler.AddTranslation(pw.SourceNode.Address, ConnectionMonitoringDataHandler.TranslationTypes.PseudoWireInterfaces, pw.SourcePwIndex + IfMainTablePwStartMinusOne, pw.FromPort.ToString());
                    }
                    IRingConnectionCapableElement targetElement = pw.DestinationNode.CSM as IRingConnectionCapableElement;
                    if (targetElement != null)
                    {
                        AddNodePseudoWirePropertiesToHandler(dataHandler, pw.DestinationNode.Address, targetElement, pwRowIndex, pw.PseudowireID.ToString());
                        AddNodeBfdSessionPropertiesToHandler(dataHandler, pw.DestinationNode.Address, targetElement, bfdRowIndex, pw.UsedLSP.BfdSessionId.ToString());
                        dataHandler.AddTranslation(pw.DestinationNode.Address, ConnectionMonitoringDataHandler.TranslationTypes.PseudoWireInterfaces, pw.DestinationPwIndex + IfMainTablePwStartMinusOne, pw.ToPort.ToString());
                    }
                }
            }
        }

        protected static void AddNodePseudoWirePropertiesToHandler(ConnectionMonitoringDataHandler dataHandler, Address nodeAddress, IRingConnectionCapableElement element, string rowIndex, string pseudoWireId)
        {
            dataHandler.AddPseudoWire(element, rowIndex, nodeAddress, pseudoWireId);
        }

        /// <summary>
        /// The exp value is looked up by session id while the other BFD properties use rowIndex.
        /// </summary>
        protected static void AddNodeBfdSessionPropertiesToHandler(ConnectionMonitoringDataHandler dataHandler, Address nodeAddress, IRingConnectionCapableElement element, string rowIndex, string bfdSessionId)
        {
            FullPropertyIdentifier type = element.GetBfdSessionType(rowIndex);
            FullPropertyIdentifier adminStatus = element.GetBfdSessionAdminStatus(rowIndex);
            FullPropertyIdentifier operMode = element.GetBfdSessionOperMode(rowIndex);
            FullPropertyIdentifier expValue = element.GetBfdSessionExpValue(bfdSessionId);
            FullPropertyIdentifier desiredTxInterval = element.GetBfdSessionDesiredTxInterval(rowIndex);
            FullPropertyIdentifier requiredRxInterval = element.GetBfdSessionRequiredRxInterval(rowIndex);
            FullPropertyIdentifier state = element.GetBfdSessionState(rowIndex);

            dataHandler.AddBfdSession(nodeAddress, bfdSessionId, type, adminStatus, operMode, expValue, desiredTxInterval, requiredRxInterval, state);
        }

        /// <summary>
        /// Resets the bandwidth of the service's pseudowire on each LSP to BandwidthProfile.Empty;
        /// a pseudowire shared by two LSPs is reset once per LSP.
        /// </summary>
        public override void ClearAllQosSettings(IService service)
        {
            foreach (ILSP lsp in LSPs)
            {
                IPseudoWire pw = lsp.FindPseudowireForService(service);
                if (pw != null)
                {
                    pw.SetAllBandwidthParameters(BandwidthProfile.Empty);
                }
            }
        }

        public override void CompleteQosSettings(IService service)
        {
            foreach (ILSP lsp in LSPs)
            {
                IPseudoWire pw = lsp.FindPseudowireForService(service);
                if (pw != null)
                {
                    pw.CompleteAllBandwidthParameters();
                }
            }
        }

        /// <summary>
        /// Clears the caches of every connection of the service in parallel, so exit and entry
        /// points from earlier calls are not reused. Then, for each QoS-configurable port, converts
        /// the port's bandwidth profile to network bandwidth for packetSize and the service
        /// overhead and, if non-empty, distributes it from the port's entry point.
        /// </summary>
        public override void AddQosLspDefaultsForService(IService service, int packetSize)
        {
            Parallel.ForEach(service.ConnectionList, connection => connection.ClearCache());
            foreach (INCPort port in service.InsertedPorts.Where(p => p.QosConfigurable))
            {
                INCPort qosPort = service.GetQosPortToUse(port);
                var bwProfile = service.GetPortBandwidthProfile(qosPort).ToNetworkBandwidth(packetSize, service.ServiceRelatedOverhead);
                if (!bwProfile.IsEmpty)
                {
                    AddQosLspDefaultsForAc(service, qosPort, bwProfile);
                }
            }
        }

        /// <summary>
        /// Memoized HasBandwidthExitPoint results keyed by entry node and service, false results
        /// included; ClearCache swaps in a new dictionary, and access locks the dictionary object.
        /// </summary>
        private Dictionary<ExitpointKey, bool> cachedExitPoints = new Dictionary<ExitpointKey, bool>();

        /// <summary>
        /// Memoized FindBandwidthEntryPoint results keyed by node and connection; null results are
        /// stored too.
        /// </summary>
        private Dictionary<EntryPointKey, INode> cachedEntryPoints = new Dictionary<EntryPointKey, INode>();
        public override void ClearCache()
        {
            base.ClearCache();
            lock (cachedExitPoints)
            {
                cachedExitPoints = new Dictionary<ExitpointKey, bool>();
            }
            lock (cachedEntryPoints)
            {
                cachedEntryPoints = new Dictionary<EntryPointKey, INode>();
            }
        }

        /// <summary>
        /// Value-equality key for cachedExitPoints: equal when both nodes and both services are
        /// null or Equal; the hash sums the two hash codes with null as 0, so equal keys hash
        /// alike.
        /// </summary>
        private class ExitpointKey
        {
            public ExitpointKey(INode node, IService service)
            {
                Node = node;
                Service = service;
            }

            internal INode Node { get; set; }
            internal IService Service { get; set; }

            public override bool Equals(object obj)
            {
                var key = obj as ExitpointKey;
                if (key == null)
                {
                    return false;
                }
                bool nodeEqual;
                bool serviceEqual;
                if ((Node == null && key.Node != null) || (Node != null && key.Node == null))
                {
                    nodeEqual = false;
                }
                else if (Node == null && key.Node == null)
                {
                    nodeEqual = true;
                }
                else
                {
                    nodeEqual = key.Node.Equals(Node);
                }
                if ((Service == null && key.Service != null) || (Service != null && key.Service == null))
                {
                    serviceEqual = false;
                }
                else if (Service == null && key.Service == null)
                {
                    serviceEqual = true;
                }
                else
                {
                    serviceEqual = key.Service.Equals(Service);
                }
                return nodeEqual && serviceEqual;
            }

            public override string ToString()
            {
                string result = "";
                if (Node != null)
                {
                    result += Node.ToString();
                }
                if (Service != null)
                {
                    result += Service.ToString();
                }
                return result;
            }

            public override int GetHashCode()
            {
                int result = 0;
                if (Node != null)
                {
                    result += Node.GetHashCode();
                }
                if (Service != null)
                {
                    result += Service.GetHashCode();
                }
                return result;
            }
        }

        /// <summary>
        /// Same equality and hashing scheme as ExitpointKey, with a connection in place of the
        /// service.
        /// </summary>
        private class EntryPointKey
        {
            public EntryPointKey(INode node, IConnection currentConnection)
            {
                Node = node;
                Connection = currentConnection;
            }

            internal INode Node { get; set; }
            internal IConnection Connection { get; set; }

            public override bool Equals(object obj)
            {
                var key = obj as EntryPointKey;
                if (key == null)
                {
                    return false;
                }
                bool nodeEqual;
                bool serviceEqual;
                if ((Node == null && key.Node != null) || (Node != null && key.Node == null))
                {
                    nodeEqual = false;
                }
                else if (Node == null && key.Node == null)
                {
                    nodeEqual = true;
                }
                else
                {
                    nodeEqual = key.Node.Equals(Node);
                }
                if ((Connection == null && key.Connection != null) || (Connection != null && key.Connection == null))
                {
                    serviceEqual = false;
                }
                else if (Connection == null && key.Connection == null)
                {
                    serviceEqual = true;
                }
                else
                {
                    serviceEqual = key.Connection.Equals(Connection);
                }
                return nodeEqual && serviceEqual;
            }

            public override string ToString()
            {
                string result = "";
                if (Node != null)
                {
                    result += Node.ToString();
                }
                if (Connection != null)
                {
                    result += Connection.ToString();
                }
                return result;
            }

            public override int GetHashCode()
            {
                int result = 0;
                if (Node != null)
                {
                    result += Node.GetHashCode();
                }
                if (Connection != null)
                {
                    result += Connection.GetHashCode();
                }
                return result;
            }
        }

        /// <summary>
        /// Finds the node where the port's bandwidth enters this connection: the port's node if it
        /// is connected here, otherwise the entry point found by following the service's
        /// connections from the one holding the port's node. Bandwidth is added from there only
        /// when HasBandwidthExitPoint reports a way out to another service node.
        /// </summary>
        protected override void AddQosLspDefaultsForAc(IService service, INCPort port, BandwidthProfile bwProfile)
        {
            INode availableExitPoint = null;
            if (ConnectedNodes.Contains(port.Node))
            {
                availableExitPoint = port.Node;
            }
            else
            {
                List<IConnection> remainingConnections = service.ConnectionList;
                // When no connection of the service contains the port's node, availableExitPoint
                // stays null and the exit check runs with a null node.
                IConnection connectionWithPort = FindConnectionOnNode(port.Node, service.ConnectionList);
                if (connectionWithPort != null)
                {
                    remainingConnections.Remove(connectionWithPort);
                    availableExitPoint = FindBandwidthEntryPoint(port.Node, remainingConnections, connectionWithPort);
                }
            }
            if (HasBandwidthExitPoint(availableExitPoint, service))
            {
                AddBandwidth(availableExitPoint, service, bwProfile, null);
            }
        }

        /// <summary>
        /// True when a connected node other than entryPoint is inserted in the service, or when
        /// another connection of the service through such a node has an exit, checked recursively.
        /// processedConnections carries the visited connections down the recursion so connections
        /// pointing back at each other stop.
        /// </summary>
        private bool HasBandwidthExitPoint(INode entryPoint, IService service, List<XtranConnection> processedConnections = null)
        {
            var key = new ExitpointKey(entryPoint, service);
            lock (cachedExitPoints)
            {
                if (cachedExitPoints.ContainsKey(key))
                {
                    return cachedExitPoints[key];
                }
            }
            bool result = false;
            if (processedConnections == null)
            {
                processedConnections = new List<XtranConnection>();
            }
            // Added before recursing so connections reached later do not come back to this one.
            processedConnections.Add(this);
            ICollection<INode> serviceNodes = service.InsertedNodes;
            foreach (var node in ConnectedNodes)
            {
                if (node != entryPoint)
                {
                    if (serviceNodes.Contains(node))
                    {
                        // A direct exit ends the search; a recursive hit sets result while the
                        // outer loop keeps scanning.
                        result = true;
                        break;
                    }
                    foreach (var xtranConnection in service.ConnectionList.Where(c => !processedConnections.Contains<IConnection>(c) && c.ConnectedNodes.Contains(node)))
                    {
                        var xtran = xtranConnection as XtranConnection;
                        if (xtran != null && xtran.HasBandwidthExitPoint(node, service, processedConnections))
                        {
                            result = true;
                        }
                    }
                }
            }

            lock (cachedExitPoints)
            {
                cachedExitPoints.Add(key, result);
            }
            return result;
        }

        /// <summary>
        /// Searches the connections in parallel for one containing node and stops further
        /// iterations once found; returns null when none contains it.
        /// </summary>
        private static IConnection FindConnectionOnNode(INode node, IEnumerable<IConnection> connections)
        {
            IConnection res = null;
            Parallel.ForEach(connections, (connection, loop) =>
            {
                if (connection.ConnectedNodes.Contains(node))
                {
                    res = connection;
                    loop.Stop();
                }
            }
            );
            return res;
        }

        /// <summary>
        /// Follows connections sharing exactly one node: if such a connection is this one, the
        /// shared node is the entry point; otherwise the search continues from that node through
        /// the remaining connections, with the matched one removed so it is not revisited. Example:
        /// port on connection X, X meets Y at N1, Y meets this connection at N2; the result is N2.
        /// The first non-null result wins and is cached.
        /// </summary>
        private INode FindBandwidthEntryPoint(INode node, List<IConnection> connections, IConnection currentConnection)
        {
            var key = new EntryPointKey(node, currentConnection);
            lock (cachedEntryPoints)
            {
                if (cachedEntryPoints.ContainsKey(key))
                {
                    return cachedEntryPoints[key];
                }
            }
            INode result = null;
            foreach (var connection in connections)
            {
                var common = currentConnection.GetCommonNodes(connection);
                // Connections sharing no node or several nodes with the current one are not
                // followed.
                if (common.Count == 1)
                {
                    INode entryPoint = common.ElementAt(0);
                    if (connection == this)
                    {
                        result = entryPoint;
                    }
                    else
                    {
                        var remainingConnections = new List<IConnection>(connections);
                        remainingConnections.Remove(connection);
                        result = FindBandwidthEntryPoint(entryPoint, remainingConnections, connection);
                    }
                }
                if (result != null)
                {
                    break;
                }
            }
            lock (cachedEntryPoints)
            {
                // AddIfNotExists leaves an entry a recursive call stored first for the same key in
                // place.
                cachedEntryPoints.AddIfNotExists(key, result);
            }
            return result;
        }
        
        /// <summary>
        /// Propagates bandwidth from node along the service's pseudowires: a pseudowire starting at
        /// node gets the profile added to its forward direction, one ending at node to its reverse
        /// direction, and for working LSPs the walk continues from the far end. Protection LSPs use
        /// the protected setters and do not recurse; dead-end pseudowires are skipped.
        /// </summary>
        private void AddBandwidth(INode node, IService service, BandwidthProfile bwProfile, IPseudoWire incomingPw)
        {
            foreach (ILSP lsp in LSPs)
            {
                IPseudoWire myPw = lsp.FindPseudowireForService(service);
                bool deadEnd = myPw == null || IsDeadEndPseudoWire(node, myPw, service);
                // Excluding incomingPw keeps the walk from going back over the pseudowire it
                // arrived on.
                if (myPw != null && myPw != incomingPw && !deadEnd)
                {
                    if (myPw.SourceNode == node)
                    {
                        MethodResult result = MethodResult.OK;
                        if (lsp.IsProtectionLsp)
                        {
                            myPw.SetProtectedPolicerGrossBandwidthParameters(myPw.ForwardProtectedPolicerGrossBandwidthProfile.Add(bwProfile), myPw.ReverseProtectedPolicerGrossBandwidthProfile, service.ServicePriority, ref result);
                            myPw.SetProtectedShaperBandwidthParameters(myPw.ForwardProtectedShaperGrossBandwidthProfile.Add(bwProfile), myPw.ReverseProtectedShaperGrossBandwidthProfile, ref result);
                        }
                        else
                        {
                            myPw.SetPolicerGrossBandwidthParameters(myPw.ForwardPolicerGrossBandwidthProfile.Add(bwProfile), myPw.ReversePolicerGrossBandwidthProfile, service.ServicePriority, ref result);
                            myPw.SetShaperGrossBandwidthParameters(myPw.ForwardShaperGrossBandwidthProfile.Add(bwProfile), myPw.ReverseShaperGrossBandwidthProfile, ref result);
                        }
                        if (!lsp.IsProtectionLsp)
                        {
                            AddBandwidth(myPw.DestinationNode, service, bwProfile, myPw);
                        }
                    }
                    else if (myPw.DestinationNode == node)
                    {
                        MethodResult result = MethodResult.OK;
                        if (lsp.IsProtectionLsp)
                        {
                            myPw.SetProtectedPolicerGrossBandwidthParameters(myPw.ForwardProtectedPolicerGrossBandwidthProfile, myPw.ReverseProtectedPolicerGrossBandwidthProfile.Add(bwProfile), service.ServicePriority, ref result);
                            myPw.SetProtectedShaperBandwidthParameters(myPw.ForwardProtectedShaperGrossBandwidthProfile, myPw.ReverseProtectedShaperGrossBandwidthProfile.Add(bwProfile), ref result);
                        }
                        else
                        {
                            myPw.SetPolicerGrossBandwidthParameters(myPw.ForwardPolicerGrossBandwidthProfile, myPw.ReversePolicerGrossBandwidthProfile.Add(bwProfile), service.ServicePriority, ref result);
                            myPw.SetShaperGrossBandwidthParameters(myPw.ForwardShaperGrossBandwidthProfile, myPw.ReverseShaperGrossBandwidthProfile.Add(bwProfile), ref result);
                        }
                        if (!lsp.IsProtectionLsp)
                        {
                            AddBandwidth(myPw.SourceNode, service, bwProfile, myPw);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Decides whether nothing beyond pw's far end needs the bandwidth. Never a dead end when
        /// the service has several connections or the far node has ports inserted for the service;
        /// otherwise a dead end only if the other working LSPs at the far node lead to dead ends
        /// too. Example: chain A-B-C with ports only at A: from A, pseudowire A-B reaches B, whose
        /// other LSP B-C reaches C with nothing beyond, so A-B is a dead end.
        /// </summary>
        private bool IsDeadEndPseudoWire(INode node, IPseudoWire pw, IService service)
        {
            if (service.ConnectionList.Count > 1)
            {
                return false;
            }
            INode otherNode = (pw.DestinationNode == node) ? pw.SourceNode : pw.DestinationNode;
            if (service.GetInsertedPorts(otherNode).Any())
            {
                return false;
            }
            
            bool result = true;
            foreach (var lsp in LSPs)
            {
                if (!lsp.IsProtectionLsp)
                {
                    if (lsp.DestinationNode == otherNode || lsp.SourceNode == otherNode)
                    {
                        if (lsp != pw.UsedLSP)
                        {
                            result = IsDeadEndPseudoWire(otherNode, lsp.FindPseudowireForService(service), service);
                            if (!result)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Sets both directions of policer and shaper to networkBandwidth for the service's
        /// pseudowire on each LSP, with the protected setters on protection LSPs; setter errors
        /// stay in a local result.
        /// </summary>
        public override void SetQosDefaultsForNetworkBandwidth(IService service, BandwidthProfile networkBandwidth)
        {
            foreach (ILSP lsp in LSPs)
            {
                IPseudoWire pw = lsp.FindPseudowireForService(service);
                if (pw != null)
                {
                    MethodResult result = MethodResult.OK;
                    if (lsp.IsProtectionLsp)
                    {
                        pw.SetProtectedPolicerGrossBandwidthParameters(networkBandwidth, networkBandwidth, service.ServicePriority, ref result);
                        pw.SetProtectedShaperBandwidthParameters(networkBandwidth, networkBandwidth, ref result);
                    }
                    else
                    {
                        pw.SetPolicerGrossBandwidthParameters(networkBandwidth, networkBandwidth, service.ServicePriority, ref result);
                        pw.SetShaperGrossBandwidthParameters(networkBandwidth, networkBandwidth, ref result);
                    }
                }
            }
        }

        #region Protection Check

        /// <summary>
        /// Checks if a any protection lsp goes through node or,
        /// if the ICollection contains lsps, if any of them is a protection lsp and goes through node.
        /// </summary>
        /// <param name="node"> Node to check</param>
        /// <param name="lsps">Additional list of candidates</param>
        /// <returns>returns true if this node is part of a protective Lsp.</returns>
        public virtual bool IsProtectiveInNode(INode node, ICollection<ILSP> lsps)
        {
            // Merges the candidates with this connection's LSPs, skipping ones already present by
            // reference, and returns true if a protection LSP starts or ends at node; nodes in the
            // middle of its route do not count.
            var list = lsps.ToList();
            foreach (ILSP lsp in LSPs)
            {
                if (!list.ContainsReference(lsp))
                {
                    list.Add(lsp);
                }
            }

            foreach (ILSP lsp in list)
            {
                if (lsp.IsProtectionLsp)
                {
                    if (lsp.SourceNode == node || lsp.DestinationNode == node)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        #endregion

        /// <summary>
        /// Counts LSPs with node at either end, protection LSPs included, caching per node until an
        /// add, remove or list change resets the cache.
        /// </summary>
        public int GetNumberConnectedLspsForNode(INode node)
        {
            lock (numberOfLspPerNode)
            {
                if (numberOfLspPerNode.ContainsKey(node))
                {
                    return numberOfLspPerNode[node];
                }
                return numberOfLspPerNode[node] = FindLspsForNode(node).Count;
            }
        }

        /// <summary>
        /// Swaps in an empty dictionary while holding the old one's lock.
        /// </summary>
        private void InvalidateNumberLspsPerNode()
        {
            lock (numberOfLspPerNode)
            {
                numberOfLspPerNode = new Dictionary<INode, int>();
            }
        }

        /// <summary>
        /// Nodes are compared by reference; protection and working LSPs are both returned.
        /// </summary>
        private List<ILSP> FindLspsForNode(INode node)
        {
            List<ILSP> resultList = new List<ILSP>();
            foreach (var lsp in LSPs)
            {
                if ((lsp.SourceNode == node) || (lsp.DestinationNode == node))
                {
                    resultList.Add(lsp);
                }
            }
            return resultList;
        }
        #region Helpers for Search-Algorithm

        /// <summary>
        /// Find a route through the connection between 2 LSPs
        /// </summary>
        /// <param name="sourceNode">Node to find route from</param>
        /// <param name="destinationNode">Destination Node</param>
        /// <param name="canChoose">If the route can be partial. If true -> In List<ILSP> every list is distinctive otherwise only the shortest list does not conntain a Lsp_ID</param>
        public List<List<IWanLink>> FindRouteThroughConnection(INode sourceNode, INode destinationNode, bool canChoose)
        {
            // Wraps the single destination in a list for the multi-destination overload.
            return FindRouteThroughConnection(sourceNode, new List<INode>() { destinationNode }, canChoose);
        }

        /// <summary>
        /// Find a route through the connection starting at an LSP
        /// </summary>
        /// <param name="sourceNode">Node to find route from</param>
        /// <param name="destinationNode">Destination Node</param>
        /// <param name="canChoose">If the route can be partial. If true -> In List<ILSP> every list is distinctive otherwise only the shortest list does not conntain a Lsp_ID</param>
        public virtual List<List<IWanLink>> FindRouteThroughConnection(INode sourceNode, List<INode> destinationNode, bool canChoose)
        {
            // FindRoute yields sequences of working LSPs from sourceNode. With canChoose each
            // sequence becomes its own link list; without it the links of all sequences are
            // concatenated into one list. Example: routes [L1] and [L2, L3] give two lists with
            // canChoose, or one list of the links of L1, L2 and L3 without.
            var ret = new List<List<IWanLink>>();
            var possibleRoutes = FindRoute(sourceNode, destinationNode, new List<ILSP>());
            if (canChoose)
            {
                foreach (var route in possibleRoutes)
                {
                    var currentRoute = new List<IWanLink>();
                    foreach (ILSP lsp in route)
                    {
                        foreach (IWanLink link in lsp.Links)
                        {
                            currentRoute.Add(link);
                        }
                    }
                    ret.Add(currentRoute);
                }
            }
            else
            {
                var currentRoute = new List<IWanLink>();
                foreach (var route in possibleRoutes)
                {
                    foreach (var lsp in route)
                    {
                        foreach (var link in lsp.Links)
                        {
                            currentRoute.Add(link);
                        }
                    }
                }
                ret.Add(currentRoute);
            }
            return ret;
        }

        /// <summary>
        /// Returns all mpls labels used on the given links
        /// </summary>
        /// <param name="links">The links to inspect</param>
        /// <returns>The LSP and pseudowire labels</returns>
        private List<int> UsedLabels(List<IWanLink> links)
        {
            // Gathers forward and reverse labels of the LSP links on the given links, then local
            // and remote labels of the pseudowires on the LSPs using them; duplicates are kept.
            var ret = new List<int>();
            foreach (var lsp in links.SelectMany(link => link.LSPs.Select(lsp => lsp.FindLspLink(link))))
            {
                ret.Add(lsp.ForwardLabel);
                ret.Add(lsp.ReverseLabel);
            }

            foreach (var pw in links.SelectMany(link => link.LSPs.SelectMany(x => x.PseudoWires)))
            {
                ret.Add(pw.LocalLabel);
                ret.Add(pw.RemoteLabel);
            }

            return ret;
        }




        /// <summary>
        /// Fix mpls label mappings before connection gets modified or swapped.
        /// After modification new LSP labels are needed.
        /// </summary>
        /// <param name="node"> The node to perform the label mapping procedure for.</param>
        /// <param name="measuredConnection">The measured connection for this configured connection</param>
        /// <param name="result"> Result of the method.</param>
        /// <returns>The Scenario.</returns>
        public Scenario FixNodeMismatchesBeforeConnectionModify(INode node, IXtranConnection measuredConnection, ref MethodResult result)
        {
            // First phase of relabelling at node: for each LSP whose labels at node differ from
            // the measured LSP, removes its priority maps and moves the link to two temporary
            // labels taken from the label manager, so the configured labels can be written in
            // FixNodeMismatchesConnectionModify. A node without CSM adds an error and returns an
            // empty scenario.
            var scenario = new Scenario(node.Address, true);
            var nodeCSM = node.CSM;

            if (nodeCSM == null)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.loadElementNotPossible, node.Address));
                return scenario;
            }

            // get a list of mpls labels for all links in the connection
            lock (usedFreeLabels)
            {
                foreach (IMPLSNode n in measuredConnection.GetInvolvedNodesToLoad().OfType<IMPLSNode>())
                {
                    if (!usedFreeLabelsNodes.Contains(n.Address))
                    {
                        var links = UsedLabels(n.ConnectedWanLinks);
                        usedFreeLabels.AddRange(links);
                        usedFreeLabelsNodes.Add(node.Address);
                    }
                }
            }

            // now compare each lsp to its measured counterpart and see if the labels differ
            // if they differ we have to change the mpls label mappings of the forwading/xconnect element
            // first we change the mpls label mappings and remember the new labels
            // and remove the used free labels from the free labels list - those will be saved as reservations
            foreach (var modifyData in GetModifiedLspData(node, measuredConnection))
            {
                var removeData = modifyData.MeasuredLsp.ToRemoveLspData(modifyData.MeasuredNode);
                var createData = modifyData.Lsp.ToCreateLspData(node, modifyData.Lsp.ConnectionsString);
                List<int> additionalFreeLabels;
                // Requests 2 labels between the LSP's ends, excluding the shared list, and adds
                // them to it at once so later LSPs or connections in the same run receive
                // different ones; index 0 becomes the forward label and index 1 the reverse label.
                lock (usedFreeLabels)
                {
                    additionalFreeLabels = Owner.GetReservationManager(ReservationManagerTypes.MplsLabelManager)
                            .FindAvailableLabels(modifyData.Lsp.SourceNode, modifyData.Lsp.DestinationNode, 2, usedFreeLabels);
                    usedFreeLabels.AddRange(additionalFreeLabels);
                }
                // The comment traces each label as old, temporary and new value, for example "Fwd:
                // 100 --> 500 --> 200".
                scenario.AddComment("MODIFY: Remove changed LSP labels for {0}, Shared={8}, Prio={9} (Fwd: {1} --> {2} --> {3}, Rev: {4} --> {5} --> {6}, IsFwdLink={7})",
                        measuredConnection.Address, modifyData.OldForwardLabel, additionalFreeLabels[0], modifyData.NewForwardLabel, modifyData.OldReverseLabel,
                        additionalFreeLabels[1], modifyData.NewReverseLabel, modifyData.IsForwardLink, modifyData.MeasuredLsp.IsShareableLsp, UseHQos ? $"{HQosApplicationPriority}" : "-");
                // BFD is inactivated only on the connection's own nodes;
                // FixNodeMismatchesConnectionModify reactivates it.
                if (ConnectedNodes.Contains(node))
                {
                    scenario.Combine(nodeCSM.InactivateBfdConfiguration(modifyData.Lsp.BfdSessionId));
                }
                // On the forward link at node the outgoing forward and incoming reverse labels are
                // replaced; on the reverse link the incoming forward and outgoing reverse ones.
                // Label names are uint, so the int labels are cast.
                if (modifyData.IsForwardLink)
                {
                    scenario.Combine(nodeCSM.RemovePriorityMapsForLspForwardLink(removeData));
                    createData.ForwardOutLabel.LabelName = (uint)additionalFreeLabels[0];
                    createData.ReverseInLabel.LabelName = (uint)additionalFreeLabels[1];
                    scenario.Combine(nodeCSM.ModifyLspLabelsForwardLink(createData));
                }
                else
                {
                    scenario.Combine(nodeCSM.RemovePriorityMapsForLspReverselink(removeData));
                    createData.ForwardInLabel.LabelName = (uint)additionalFreeLabels[0];
                    createData.ReverseOutLabel.LabelName = (uint)additionalFreeLabels[1];
                    scenario.Combine(nodeCSM.ModifyLspLabelsReverseLink(createData));
                }
            }
            return scenario;
        }

        /// <summary>
        /// Fixes the mpls label mapping after connection got modified or swapped.
        /// </summary>
        /// <param name="node"> The node to perform the label mapping procedure for.</param>
        /// <param name="measuredConnection">The measured connection for this configured connection</param>
        /// <param name="result">Result of the method.</param>
        /// <returns> The Scenario.</returns>
        public virtual Scenario FixNodeMismatchesConnectionModify(INode node, IXtranConnection measuredConnection, ref MethodResult result)
        {
            // Second phase: renames the connection on LSPs through node if the name differs from
            // the measured one, then for each LSP still mismatching updates RAPS service
            // parameters, restores priority maps, writes the configured labels on the forward or
            // reverse link and reactivates BFD on the connection's nodes.
            var scenario = new Scenario(node.Address, true);

            var nodeCSM = node.CSM;
            if (nodeCSM == null)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.loadElementNotPossible, node.Address));
                return scenario;
            }

            if (!ConnectionName.Equals(measuredConnection.ConnectionName))
            {
                foreach (var lsp in LSPs)
                {
                    if (lsp.Route.Contains(node))
                    {
                        var createData = lsp.ToCreateLspData(node, lsp.ConnectionsString);
                        scenario.Combine(nodeCSM.UpdateConnectionNameForLsp(createData));
                    }
                }
            }

            // find all Lsps for this node that have a mismatch
            foreach (var modifyData in GetModifiedLspData(node, measuredConnection))
            {
                var createData = modifyData.Lsp.ToCreateLspData(node, modifyData.Lsp.ConnectionsString);
                scenario.AddComment("MODIFY: Recreate changed LSP labels for {0}, Shared={5}, Prio={6} (Fwd: {1} --> {2}, Rev: {3} --> {4})",
                        measuredConnection.Address, modifyData.OldForwardLabel, modifyData.NewForwardLabel, modifyData.OldReverseLabel,
                        modifyData.NewReverseLabel, modifyData.Lsp.IsShareableLsp, UseHQos ? $"{HQosApplicationPriority}" : "-");


                // ForwardModifyConnectedServiceParameters has to be executed before modification
                // due to pseudowire dependency in MAC Authentication and port authentication
                scenario.Combine( ForwardModifyConnectedServiceParameters(node, measuredConnection));
                if (modifyData.IsForwardLink)
                {
                    scenario.Combine(nodeCSM.ConfigurePriorityMapsForLspForwardLink(createData));
                    scenario.Combine(nodeCSM.ModifyLspLabelsForwardLink(createData));
                }
                else
                {
                    scenario.Combine(nodeCSM.ConfigurePriorityMapsForLspReverseLink(createData));
                    scenario.Combine(nodeCSM.ModifyLspLabelsReverseLink(createData));
                }
                if (ConnectedNodes.Contains(node))
                {
                    scenario.Combine(nodeCSM.ActivateBfdConfiguration(modifyData.Lsp.BfdSessionId));
                }
            }

            return scenario;
        }


        /// <summary>
        /// For each LSP of this connection through node, compares its port-based labels with the
        /// measured LSP's on node's ports of links touching node, using only ports present in all
        /// four label maps. One entry is produced per differing port, with IsForwardLink true when
        /// the port belongs to the LSP's forward link at node; the measured LSP must list node
        /// exactly once among its involved nodes.
        /// </summary>
        private List<ModifyLspData> GetModifiedLspData(INode node, IXtranConnection measuredConnection)
        {
            var modifiedDataList = new List<ModifyLspData>();
            // lsp.Connection == this leaves out LSPs whose Connection is another connection.
            foreach (var lsp in LSPs.Where(lsp => lsp.Connection == this).Where(lsp => lsp.Route.Contains(node)))
            {
                ILSP measuredLsp = measuredConnection.FindLspFromOtherLsp(lsp);
                if (measuredLsp != null)
                {
                    var myNodes = measuredLsp.GetInvolvedNodesToLoad().NonNulls().Where(n => n.Address.Equals(node.Address)).ToList();
                    if (myNodes.Count == 1)
                    {
                        var configuredLsplinks = lsp.Links.Where(link => link.Nodes.Contains(node))
                            .Select(link => link.Ports.NonNulls().SingleOrDefault(p => node == p.Node)).NonNulls().ToList();
                        var configuredFwLabels = lsp.PortBasedForwardLabels;
                        var configuredRvLabels = lsp.PortBasedReverseLabels;
                        var currentFwLabels = measuredLsp.PortBasedForwardLabels;
                        var currentRvLabels = measuredLsp.PortBasedReverseLabels;
                        
                        foreach (var port in configuredLsplinks)
                        {
                            var portAddress = port.Address;
                            if (configuredFwLabels.ContainsKey(portAddress) &&
                                currentFwLabels.ContainsKey(portAddress) &&
                                configuredRvLabels.ContainsKey(portAddress) &&
                                currentRvLabels.ContainsKey(portAddress))
                            {
                                int newFwLabel = configuredFwLabels[portAddress];
                                int newRvLabel = configuredRvLabels[portAddress];
                                int currFwLabel = currentFwLabels[portAddress];
                                int currRvLabel = currentRvLabels[portAddress];

                                if (newFwLabel != currFwLabel || newRvLabel != currRvLabel)
                                {
                                    var isForwardLink = false;
                                    var linkToProcess = lsp.GetForwardLink(node);
                                    if (linkToProcess != null)
                                    {
                                        isForwardLink = linkToProcess.Ports.Contains(port);
                                    }
                                    modifiedDataList.Add(new ModifyLspData
                                    {
                                        Lsp = lsp,
                                        MeasuredLsp = measuredLsp,
                                        MeasuredNode = myNodes.Single(),
                                        OldForwardLabel = currFwLabel,
                                        OldReverseLabel = currRvLabel,
                                        NewForwardLabel = newFwLabel,
                                        NewReverseLabel = newRvLabel,
                                        IsForwardLink = isForwardLink,
                                        Link = (isForwardLink ? linkToProcess : lsp.GetReverseLink(node))
                                    });

                                }
                            }
                        }
                    }
                }
            }
            return modifiedDataList;
        }

        /// <summary>
        /// For each RAPS service here, takes the measured service with the same Guid, where Single
        /// throws if there is none or several, and adds its parameter modification for node.
        /// </summary>
        private Scenario ForwardModifyConnectedServiceParameters(INode node, IXtranConnection measuredConnection)
        {
            var scenario = new Scenario(node.Address, true);

            foreach (var service in ConnectedServices.OfType<ServiceRaps>())
            {
                var measuredService = measuredConnection.ConnectedServices
                        .Single(ms => ms.Guid.Equals(service.Guid));

                scenario.Combine(service.GetScenarioCreator().ModifyServiceParameters(node, measuredService));
            }

            return scenario;
        }

        /// <summary>
        /// Depth-first search over working LSPs from source: a path ends when exactly one
        /// destination remains and the LSP reaches it; otherwise the far node is removed from the
        /// destinations and the search continues from it. The LSP sits in ignoredLsps only during
        /// its recursive call, so other branches may use it. Example: source A, destinations [C],
        /// LSPs A-B and B-C give the single path [A-B, B-C]; an empty destination list yields no
        /// paths.
        /// </summary>
        private IEnumerable<List<ILSP>> FindRoute(INode source, List<INode> dest, List<ILSP> ignoredLsps)
        {
            var removeLSP = new List<List<ILSP>>();
            foreach (ILSP lsp in FindLspsForNode(source))
            {
                if (!ignoredLsps.Contains(lsp) && !lsp.IsProtectionLsp)
                {
                    INode otherNode = (lsp.DestinationNode == source) ? lsp.SourceNode : lsp.DestinationNode;
                    if (dest.Count == 1 && dest[0] == otherNode)
                    {
                        removeLSP.Add(new List<ILSP>() { lsp });
                    }
                    else
                    {
                        List<INode> destinations = new List<INode>(dest);
                        destinations.Remove(otherNode);
                        ignoredLsps.Add(lsp);
                        IEnumerable<List<ILSP>> returnList = FindRoute(otherNode, destinations, ignoredLsps);
                        ignoredLsps.Remove(lsp);
                        foreach (List<ILSP> list in returnList)
                        {
                            List<ILSP> temp = new List<ILSP>() { lsp };
                            temp.AddRange(list);
                            removeLSP.Add(temp);
                        }
                    }
                }


            }
            return removeLSP;
        }



        #endregion

        /// <summary>
        /// Example: port hardware number 5 at priority 3 gives 3005; ids stay distinct across
        /// priorities while port numbers remain below 1000.
        /// </summary>
        public static int GetHQosQueueSetId(int portHardwareNumber, int hqosPrio) => portHardwareNumber + hqosPrio * 1000;
    }
}
