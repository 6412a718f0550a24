/*
 * Models a WAN link between two MPLS-capable nodes, whose settings live in named properties that
 * InitProperties registers, one for each nested property class. Construction registers those
 * properties, sets the capacity to MaximumCapacity and picks a VLAN id that both nodes offer. The
 * link keeps the LSPs routed over it. Bandwidth queries add up the pseudo-wire profiles of those
 * LSPs and the DCN reservation that the end nodes' CSM reports. To validate a new capacity or DCN
 * profile, a network verification of this link runs while cachedCapacity and cachedBwProfile hold
 * the candidate values. The Capacity and DcnBandwidthProfile getters therefore report the
 * candidates during that check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Port;
using BELROBEX.NetworkConfigurator.PropertyContainer;
using BELROBEX.Common;
using BELROBEX.Common.Util;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Service;


namespace BELROBEX.NetworkConfigurator
{
	public class WanLink : Link, IWanLink
    {
	    /// <summary>
	    /// While non-null, these replace the stored property values in the Capacity and
	    /// DcnBandwidthProfile getters. They are set only for the duration of
	    /// CheckLinkParameterModification.
	    /// </summary>
	    private ulong? cachedCapacity;
	    private LinkDcnBandwidthProfile? cachedBwProfile;

	    #region Constructor & NetworkElement implementation

        #region Properties

        public int LinkVlanID
		{
			get 
            {
			    var result = MethodResult.OK;
			    // Properties are stored and looked up by the type name of the nested property
			    // class, here and in the other accessors.
			    return GetPropertyValue<int>(typeof(LinkVLANIdProperty).Name, ref result);
			}
			set
			{
			    var result = MethodResult.OK; 
                SetPropertyValue(typeof(LinkVLANIdProperty).Name, value, ref result);
			}
		}

        #region Publics

        private void InitLinkVlanID()
        {
            // When either port is missing or either node is not an IMPLSNode, the VLAN id keeps
            // its default and no VLAN is added.
            var fromNode = FrontPorts[0] == null ? null : ((INCPort)FrontPorts[0]).Node as IMPLSNode;
            var toNode = FrontPorts[1] == null ? null : ((INCPort)FrontPorts[1]).Node as IMPLSNode;
            if(fromNode != null && toNode != null)
            {
                List<int> fromNodeVlanIDs = fromNode.AvailableVlanIDs;
                List<int> toNodeVlanIDs = toNode.AvailableVlanIDs;

                int commonVlanID = 0;
                if (fromNodeVlanIDs != null && toNodeVlanIDs != null)
                {
                    // Takes the first id in the source node's list that the destination node also
                    // offers, so list order decides. With no common id, or a null list, the id
                    // stays 0, and that value is still added as a VLAN on both nodes.
                    foreach (var id in fromNodeVlanIDs)
                    {
                        if (toNodeVlanIDs.Contains(id))
                        {
                            commonVlanID = id;
                            break;
                        }
                    }
                }
                LinkVlanID = commonVlanID;
                                         
                var result = new MethodResult();
                // The same result goes to both AddVlan calls, so an error from the source node is
                // still in it during the destination call. MplsVlanIndex is set only from the
                // source node's VLAN.
                VLan vlan = fromNode.AddVlan(LinkVlanID, ref result, true);

                if(result.Success && vlan != null)
                {
                    MplsVlanIndex = vlan.IFMplsTableIndex;
                }

                toNode.AddVlan(LinkVlanID, ref result, true);

            }
        }

        /// <summary>
        /// Subclasses return another property type to change capacity validation. Its Name is also
        /// the key that Capacity reads and writes, and CreateLinkCapacityProperty needs it to have
        /// a public parameterless constructor.
        /// </summary>
        protected virtual Type GetLinkCapacityProperty()
        {
            return typeof(LinkCapacityProperty);
        }

        #endregion
        #endregion

		#region PropertyContainer

		public class LinkVLANIdProperty : NCPropertyImplementation<int>
		{
			public override int GetDefaultValue() 
			{
				return 0;
			}
		}
		
		public class LinkCapacityProperty : NCPropertyImplementation<ulong>
		{
		    public override ulong GetDefaultValue() 
			{
				return 0;
			}

            /// <summary>
            /// Bounds exposed for this property (10 to 100000). The owning link's MaximumCapacity
            /// is checked separately in ValidateValue and can be lower.
            /// </summary>
            public override int GetMinimum()
            {
                return 10;
            }

            public override int GetMaximum()
            {
                return 100000;
            }

            #region NCPropertyImplementation<ulong> overwritten methods

			public override void ValidateValue(ulong value, ref MethodResult result)
            {
				base.ValidateValue(value, ref result);

			    var linkOwner = Owner as WanLink;
			    if (linkOwner != null)
                {
			        // A candidate capacity passes only if it does not exceed the owner's
			        // MaximumCapacity, is strictly greater than the current DCN profile's
			        // bandwidth (equal fails), and passes a network verification run with this
			        // capacity in place.
			        if(value > linkOwner.MaximumCapacity)
			            result.AddErrorCode(CommonErrorCode.propertyValueNotValid);

                    LinkDcnBandwidthProfile dcnBwProfile = linkOwner.DcnBandwidthProfile;
			        if (dcnBwProfile.GetBandWidth() >= value)
			            result.AddErrorCode(CommonErrorCode.validateValueBelowMinimum);

			        linkOwner.CheckLinkParameterModification((ulong)value, dcnBwProfile, ref result);
                }
            }

			#endregion
		}

        public class LinkShaperCapacityProperty : NCPropertyImplementation<ulong>
		{
            public override ulong GetDefaultValue()
			{
                return 10000000000;
			}
		}

        public class LinkMTUProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return 0;
            }
        }

		public class LinkDcnBandwidthProfileProperty : NCPropertyImplementation<int>
		{
			public override Type GetEnumType() 
			{
				return typeof(LinkDcnBandwidthProfile);
			}

			public override int GetDefaultValue()
			{
				// The default is stored as the enum's underlying int; GetEnumType lets the
				// property framework read the int as a LinkDcnBandwidthProfile.
				return 40;
			}

		    public override void ValidateValue(int value, ref MethodResult result)
			{
				base.ValidateValue(value, ref result);

			    var linkOwner = Owner as WanLink;
			    if (linkOwner != null)
			    {
			        // Verification runs with the current capacity and the candidate profile. Any
			        // failure is turned into a DCN bandwidth profile error that carries the link's
			        // address.
			        linkOwner.CheckLinkParameterModification(linkOwner.Capacity, (LinkDcnBandwidthProfile)value, ref result);

			        if (!result.Success)
			        {
			            result.ChangeErrorCode(ErrorCode.ErrorDomain.NetworkConfiguration, (int)NCErrorCode.illegalValue,
			                                   new NCMethodResult(NCErrorCode.dcnBandwidthProfileModificationFailedNotEnoughBandwidthAvailable,
			                                                      new object[] {linkOwner.Address}));
			        }

			        // Separately, the candidate profile fails when more LSPs on this link have a
			        // BFD session (BfdSessionId > 0) than the profile allows. For example, 130
			        // sessions against a limit of 128 fail.
			        int numberOfBfdSessions = linkOwner.LSPs.Count(lsp => lsp.BfdSessionId > 0);
			        int maxBfdSessions = linkOwner.GetMaxNumberOfBfdSessions((LinkDcnBandwidthProfile)value);
			        if (numberOfBfdSessions > maxBfdSessions)
			        {
			            result.AddErrorCode(new NCMethodResult(NCErrorCode.dcnBandwidthProfileModificationFailedNotEnoughBandwidthAvailable,
			                                                   new object[] {maxBfdSessions, linkOwner.Address}));
			        }
			    }
			}

			public override void OnPropertyChanged()
			{
				base.OnPropertyChanged();

			    var linkOwner = Owner as WanLink;
			    // A new profile changes what both end nodes should hold, so each node is asked to
			    // raise a configuration mismatch. A link with a missing end is skipped.
			    if (linkOwner != null && linkOwner.FromNode != null && linkOwner.ToNode != null)
			    {
			        linkOwner.FromNode.RaiseConfigurationMismatch();
			        linkOwner.ToNode.RaiseConfigurationMismatch();
			    }
			}
		}
		#endregion

		#region Constructor/Destructor
	    /// <summary>
	    /// These properties must be registered before any accessor is called, because every
	    /// accessor reads or writes one of them by name.
	    /// </summary>
	    private void InitProperties()
        {
            AddProperty(new GenericNCProperty<int>(this, new MPLSVLANIndexProperty()));
            AddProperty(new GenericNCProperty<int>(this, new LinkVLANIdProperty()));
            AddProperty(CreateLinkCapacityProperty());
            AddProperty(new GenericNCProperty<ulong>(this, new LinkShaperCapacityProperty()));
            AddProperty(new GenericNCProperty<int>(this, new LinkMTUProperty()));
            AddProperty(new GenericNCProperty<int>(this, new LinkDcnBandwidthProfileProperty()));
        }

        private GenericNCProperty<ulong> CreateLinkCapacityProperty()
        {
            NCPropertyImplementation<ulong> linkCapacityProperty = null;
            // This runs from the constructor, so an override of GetLinkCapacityProperty executes
            // before a derived class's constructor body. A type without a public parameterless
            // constructor falls back to LinkCapacityProperty.
            var linkCapacityConstructor = GetLinkCapacityProperty().GetConstructor(Type.EmptyTypes);
            if(linkCapacityConstructor != null)
            {
                linkCapacityProperty = linkCapacityConstructor.Invoke(new object[] {}) as NCPropertyImplementation<ulong>;
            } else
            {
                linkCapacityProperty = new LinkCapacityProperty();
            }
            return new GenericNCProperty<ulong>(this, linkCapacityProperty);
        }

	    private readonly List<ILSP> lsps = new List<ILSP>();

		/// <summary>
		/// Order matters: the properties must exist before Capacity is set, and InitLinkVlanID
		/// writes LinkVlanID and MplsVlanIndex.
		/// </summary>
		public WanLink(IFrontPort from, IFrontPort to) : base(from, to)
		{
		    InitProperties();
		    Capacity = MaximumCapacity;
			InitLinkVlanID();
		}

        public void AddLSP(ILSP lsp)
        {
			// An LSP is kept only once, compared by reference, and only if it already lists this
			// link among its Links.
			if (!lsps.ContainsReference(lsp) && lsp.Links.Contains(this))
                lsps.Add(lsp);
		}

        public void RemoveLSP(ILSP lsp)
        {
            int pos = lsps.IndexOfReference(lsp);
            if(pos != -1)
                lsps.RemoveAt(pos);
		}

        public List<ILSP> LSPs
        {
            // Returns a copy, so callers that add or remove entries do not change the link's own
            // list.
            get { return new List<ILSP>(lsps); }
        }

        public int NextAvailableLspId(ILSP lsp, bool source, List<int> excludedLspIds)
        {
            // 1 is the lowest permitted value
            int id = 1;
            // usedLspIds is the caller's list itself, so the indices collected below are appended
            // to excludedLspIds.
            List<int> usedLspIds = excludedLspIds;
            // Store the LSP ids along this link that are in use (except for those in excludedLspIds)
            foreach(var existingLSP in LSPs)
            {
                // For every other LSP with a hop on this link, the index used at the requested end
                // (source or destination port) is marked as taken.
                LSPLink link = existingLSP.FindLspLink(this);
                if(link != null && existingLSP != lsp)
                {
                    //the lsp dirrection from source to destination
                    usedLspIds.Add(source ? link.SourcePortLspIndex : link.DestinationPortLspIndex);
                }
            }
            // Find first value not in usedLspIds
            while(usedLspIds.Contains(id))
                id++;
            // Returns the smallest id from 1 upward that is not taken. For example, taken ids {1,
            // 2, 4} give 3.
            return id;
		}

	    #endregion
        #endregion

        #region IWanLink Members

		public int MplsVlanIndex
		{
			get 
            {
			    var result = MethodResult.OK;
			    return GetPropertyValue<int>(typeof(MPLSVLANIndexProperty).Name, ref result);
			}
			set 
            {
			    var result = MethodResult.OK;
                SetPropertyValue(typeof(MPLSVLANIndexProperty).Name, value, ref result);
			}
		}

        private void CheckLinkParameterModification(ulong capacity, LinkDcnBandwidthProfile dcnBandwidthProfile, ref MethodResult result)
        {
            // Measured links are not verified, so these checks add no errors for them.
            if (IsMeasured)
                return;

            var networkConfigurator = GetNetworkConfigurator();
            if (networkConfigurator != null)
            {
                cachedCapacity = capacity;
                cachedBwProfile = dcnBandwidthProfile;
                // The verification reads this link's Capacity and DcnBandwidthProfile, which
                // return the cached candidates until they are cleared right after.
                networkConfigurator.PerformNetworkVerification(new List<IElementNc> { this }, ref result);
                cachedCapacity = null;
                cachedBwProfile = null;
            }
        }

        public bool IsMeasured
        {
            get
            {
                // The source node decides when it is present; the destination node is consulted
                // only when there is no source node.
                if (FromNode != null)
                    return FromNode.IsMeasured;
                return ToNode != null && ToNode.IsMeasured;
            }
        }

        public virtual ulong Capacity
        {
            get
            {
                if (cachedCapacity != null) return (ulong)cachedCapacity;
                var result = MethodResult.OK;
                return GetPropertyValue<ulong>(GetLinkCapacityProperty().Name, ref result);
            }
            protected set
            {
                var result = MethodResult.OK;
                SetPropertyValue(GetLinkCapacityProperty().Name, value, ref result);
            }
        }

        protected virtual ulong MaximumCapacity
        {
            get
            {
                // Upper limit for capacity validation and the capacity set at construction.
                // Subclasses override it.
                return 1000;
            }
        }

	    /// <summary>
	    /// The capacity that is left over for the user to allocate. This takes account of the DCN bandwidth reservation.
	    /// </summary>
        public long ActualCapacity
        {
            get { return CalculateActualCapacity((long)Capacity); }
        }

        public long Layer2Capacity
        {
            get
            {
                return GetLayer2Capacity();
            }
        }

        public long GetLayer2Capacity(ulong capacity = 0, IElementNc[] newElements = null)
        {
            // A capacity of 0 means the link's current capacity is used.
            if (capacity == 0)
                capacity = Capacity;

            // Services among newElements are left out of every used-bandwidth sum below.
            List<IService> servicesToIgnore = ToServiceList(newElements);

            // The smaller of the forward and reverse layer-1 CIR, times 1000, is deducted as
            // layer-2 overhead. After scaling by BandwidthCapacityFactor, the smaller layer-2 CIR,
            // times 1000, is added back. For example, capacity 100, an L1 minimum of 2000 and an
            // L2 minimum of 1500 give (100,000,000 - 2,000,000) * factor + 1,500,000.
            long L2BandwidthOverhead = (Math.Min(GetUsedForwardL1Bandwidth(servicesToIgnore).Cir, GetUsedReverseL1Bandwidth(servicesToIgnore).Cir)) * 1000;
            long capacityForwardReverse = Math.Min(GetUsedForwardL2Bandwidth(servicesToIgnore).Cir, GetUsedReverseL2Bandwidth(servicesToIgnore).Cir) * 1000;

            return (long)(((long)capacity * 1000000 - L2BandwidthOverhead) * NetworkConfigurator.BandwidthCapacityFactor) + capacityForwardReverse;
        }
        
        public long GetUsedLayer1Capacity(IElementNc[] newElements = null)
        {
            List<IService> servicesToIgnore = ToServiceList(newElements);

            // Takes the larger direction, whereas GetLayer2Capacity uses the smaller one.
            return Math.Max(GetUsedForwardL1Bandwidth(servicesToIgnore).Cir, GetUsedReverseL1Bandwidth(servicesToIgnore).Cir);
        }

        private List<IService> ToServiceList(IElementNc[] newElements)
        {
            List<IService> servicesToIgnore = new List<IService>();
            if (newElements != null)
            {
                IEnumerable<IService> services = newElements.OfType<IService>();
                servicesToIgnore.AddRange(services);
            }

            return servicesToIgnore;
        }

        /// <summary>
        /// The four GetUsed*Bandwidth helpers walk every pseudo-wire of every LSP on this link. The
        /// L1 variants first turn each policer gross profile into layer-1 bandwidth for that wire's
        /// packet size, then add it up.
        /// </summary>
        private BandwidthProfile GetUsedForwardL1Bandwidth(List<IService> servicesToIgnore)
         {
             var usedForwardL1Bandwidth = BandwidthProfile.Empty;
             foreach (var lsp in LSPs)
             {
                 foreach (var wire in lsp.PseudoWires)
                 {
                     if (!servicesToIgnore.Contains(wire.Service))
                     {
                         usedForwardL1Bandwidth = usedForwardL1Bandwidth.Add(
                             wire.ForwardPolicerGrossBandwidthProfile.ToLayerOneBandwidth(
                                 wire.ServicePacketSize,
                                 0));

                     }
                 }
             }
             return usedForwardL1Bandwidth;
         }

         private BandwidthProfile GetUsedReverseL1Bandwidth(List<IService> servicesToIgnore)
         {
             var usedReverseL1Bandwidth = BandwidthProfile.Empty;
             foreach (var lsp in LSPs)
             {
                 foreach (var wire in lsp.PseudoWires)
                 {
                     if (!servicesToIgnore.Contains(wire.Service))
                     {
                         usedReverseL1Bandwidth = usedReverseL1Bandwidth.Add(
                             wire.ReversePolicerGrossBandwidthProfile.ToLayerOneBandwidth(
                                 wire.ServicePacketSize,
                                 0));
                     }
                 }
             }
             return usedReverseL1Bandwidth;
         }

         private BandwidthProfile GetUsedForwardL2Bandwidth(List<IService> servicesToIgnore)
         {
             var usedForwardL2Bandwidth = BandwidthProfile.Empty;
             foreach (var lsp in LSPs)
             {
                 foreach (var wire in lsp.PseudoWires)
                 {
                     if (!servicesToIgnore.Contains(wire.Service))
                     {
                         usedForwardL2Bandwidth = usedForwardL2Bandwidth.Add(wire.ForwardPolicerGrossBandwidthProfile);
                     }
                 }
             }
             return usedForwardL2Bandwidth;
         }

         private BandwidthProfile GetUsedReverseL2Bandwidth(List<IService> servicesToIgnore)
         {
             var usedReverseL2Bandwidth = BandwidthProfile.Empty;
             foreach (var lsp in LSPs)
             {
                 foreach (var wire in lsp.PseudoWires)
                 {
                     if (!servicesToIgnore.Contains(wire.Service))
                     {
                         usedReverseL2Bandwidth = usedReverseL2Bandwidth.Add(wire.ReversePolicerGrossBandwidthProfile);
                     }
                 }
             }
             return usedReverseL2Bandwidth;
         }
        

	    /// <summary>
	    /// The amount of bandwith reserved for DCN
	    /// </summary>
	    public long ReservedBandwidth
	    {
			get { return GetReservedBandwidth(DcnBandwidthProfile); }
	    }

        public long ReservedLayer1Bandwidth
        {
            // Layer-1 figure for the same DCN reservation, converted at a packet size of 64.
            get { return GetDcnBandwidthProfile(DcnBandwidthProfile).ToLayerOneBandwidth(64, 0).Cir; }
        }

        private BandwidthProfile GetDcnBandwidthProfile(LinkDcnBandwidthProfile linkDcnBandwidthProfile)
        {
            var egressBandwidth = BandwidthProfile.Empty;
            var ingressBandwidth = BandwidthProfile.Empty;

            if (FromPort != null)
            {
                var ncm = FromPort.Node.CSM;
                if (ncm != null)
                {
                    // Adds up the reserved shaper profiles of indices 0 to 7 on this port for the
                    // given DCN profile, then converts the sum to network bandwidth at packet size
                    // 64. A port whose node has no CSM contributes an empty profile.
                    for (int i = 0; i < 8; i++)
                        egressBandwidth = egressBandwidth.Add(ncm.GetReservedShaperBandwidthProfile(FromPort, i, false, linkDcnBandwidthProfile));

                    egressBandwidth = egressBandwidth.ToNetworkBandwidth(64, 0);
                }
            }

            if (ToPort != null)
            {
                var ncm = ToPort.Node.CSM;
                if (ncm != null)
                {
                    for (int i = 0; i < 8; i++)
                        ingressBandwidth = ingressBandwidth.Add(ncm.GetReservedShaperBandwidthProfile(ToPort, i, false, linkDcnBandwidthProfile));

                    ingressBandwidth = ingressBandwidth.ToNetworkBandwidth(64, 0);
                }
            }

			// The end with the larger CIR is returned; on a tie, the destination side's profile is
			// used.
			if (egressBandwidth.Cir > ingressBandwidth.Cir)
				return egressBandwidth;
			else
				return ingressBandwidth;
        }

		private long GetReservedBandwidth(LinkDcnBandwidthProfile linkDcnBandwidthProfile)
		{
			// The CIR is multiplied by 1000 and then rounded: UltraLow to the nearest 100,000,
			// other profiles to the nearest 1,000,000. For example, CIR 1234 gives 1,234,000,
			// which rounds to 1,200,000 for UltraLow and to 1,000,000 otherwise. Math.Round sends
			// exact midpoints to the even neighbour.
			long bytePerSec = GetDcnBandwidthProfile(linkDcnBandwidthProfile).Cir * 1000;

			// round to tenths of mbytes/sec for ultra low - rounding to whole mbytes/sec would lead to equipment mismatches
			if (linkDcnBandwidthProfile == LinkDcnBandwidthProfile.UltraLow)
				return (long)Math.Round(bytePerSec / 100000.0) * 100000;

			// round to whole mbytes/sec if bwProfile is != UltraLow
			bytePerSec = (long)Math.Round(bytePerSec / 1000000.0) * 1000000;
			return bytePerSec;
		}

        internal long CalculateActualCapacity(long linkCapacity)
        {
            return CalculateActualCapacity(linkCapacity, DcnBandwidthProfile);
        }

        private long CalculateActualCapacity(long linkCapacity, LinkDcnBandwidthProfile profile)
        {
            // Capacity times 1,000,000, minus the DCN reservation divided by
            // BandwidthCapacityFactor, with the quotient truncated to long. For example, capacity
            // 100 with a reservation of 1,000,000 and factor f gives 100,000,000 - 1,000,000 / f.
            return linkCapacity * 1000000
                   - (long)(GetReservedBandwidth(profile) / NetworkConfigurator.BandwidthCapacityFactor);
        }

	    public ulong ShaperCapacity
		{
			get
			{
			    var result = MethodResult.OK;
			    return GetPropertyValue<ulong>(typeof(LinkShaperCapacityProperty).Name, ref result);
			}
			protected set
			{
			    var result = MethodResult.OK; 
                SetPropertyValue(typeof(LinkShaperCapacityProperty).Name, value, ref result);
			}
		}

		public LinkDcnBandwidthProfile DcnBandwidthProfile
		{
			get
			{
                if (cachedBwProfile != null)
			        return (LinkDcnBandwidthProfile)cachedBwProfile;

                var result = MethodResult.OK;
                return (LinkDcnBandwidthProfile)GetPropertyValue<int>(typeof(LinkDcnBandwidthProfileProperty).Name, ref result);
			}
		}

        public int MaxNumberOfBfdSessions
        {
            get
            {
                return GetMaxNumberOfBfdSessions(DcnBandwidthProfile);
            }
        }

	    private int GetMaxNumberOfBfdSessions(LinkDcnBandwidthProfile linkDcnBandwidthProfile)
	    {
	        // The value 128 applies only when no NetworkConfigurator is reachable. Otherwise the
	        // limit is the database parameter "MaxNumberOfBfdSessions" with the profile's enum
	        // name appended, and nothing appended for Normal.
	        int maxNumberOfBfdSessions = 128;

	        var networkConfigurator = GetNetworkConfigurator() as NetworkConfigurator;
	        if (networkConfigurator != null)
	        {
	            string parameterSuffix = linkDcnBandwidthProfile == LinkDcnBandwidthProfile.Normal ? "" : linkDcnBandwidthProfile.ToString();
	            maxNumberOfBfdSessions = networkConfigurator.GetDatabaseParameter("MaxNumberOfBfdSessions" + parameterSuffix);
	        }

	        return maxNumberOfBfdSessions;
	    }

		/// <summary>
		/// The actual MTU size of the link.
		/// </summary>
		public int Mtu
		{
			get
			{
			    var result = MethodResult.OK;
			    return GetPropertyValue<int>(typeof(LinkMTUProperty).Name, ref result);
			}
			protected set
			{
			    var result = MethodResult.OK; 
                SetPropertyValue(typeof(LinkMTUProperty).Name, value, ref result);
			}
		}
		#endregion
	}
}
