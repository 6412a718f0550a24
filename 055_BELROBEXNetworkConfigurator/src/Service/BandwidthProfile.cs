/*
 * Models a metering bandwidth profile of committed and peak rates and burst sizes (Cir, Cbs, Pir,
 * Pbs) that can be serialized as a data contract. Static helpers convert a value between user,
 * network and layer-one bandwidth. They scale it by ratios built from packet size, the fixed MPLS
 * overhead, an optional per-service overhead and the inter-frame gap. The To...Bandwidth methods
 * apply one such conversion to all four fields and return a new profile, leaving this one
 * unchanged. Equality compares all four fields, ordering compares Cir only, and IsEmpty tests
 * against an all-zero profile.
 */
using System;

namespace BELROBEX.NetworkConfigurator.Service
{
	/// <summary>
	/// It contains information of Metering
	/// </summary>
	[System.Runtime.Serialization.DataContract]
	public class BandwidthProfile : IComparable<BandwidthProfile>
	{
		public const int MIN_PACKET_SIZE = 64;
		public const int MAX_PACKET_SIZE_NO_VLAN = 1518;
		public const int MAX_PACKET_SIZE = 1522;

		/// <summary>
		/// Packet size + max possible MPLS tags + msmve services profile
		/// </summary>
		public const int MPLS_OVERHEAD = 22;

		/// <summary>
		/// Inter frame gap 12 Bytes + preamble 8 Bytes
		/// </summary>
		public const int INTER_FRAME_GAP = 20;

		private static int AddOverhead(int userBandwidth, int packetSize, int serviceOverhead)
		{
			// Scales up by (packet + 22 + serviceOverhead) / packet. For 64-byte packets and no
			// service overhead the ratio is 86/64 = 1.34375, so 1000 becomes ceil(1343.75) = 1344;
			// rounding up keeps overhead from being under-counted.
			var multiplicator = (float)(packetSize + MPLS_OVERHEAD + serviceOverhead) / packetSize;
			return (int)Math.Ceiling((float)userBandwidth * multiplicator);
		}

		private static int AddLayerOneOverhead(int networkBandwidth, int packetSize, int serviceOverhead)
		{
			// The denominator already holds MPLS and service overhead, so the input is read as
			// network bandwidth and only the 20-byte gap is added: with 64-byte packets 1344 *
			// 106/86 = 1656.6, rounded up to 1657.
			var multiplicator = (float)(packetSize + MPLS_OVERHEAD + INTER_FRAME_GAP + serviceOverhead) /
				(packetSize + MPLS_OVERHEAD + serviceOverhead);
			return (int)Math.Ceiling((float)networkBandwidth * multiplicator);
		}

		/// <summary>
		/// The smallest packet carries the largest relative overhead, giving the lowest user share
		/// of a network rate.
		/// </summary>
		public static int GetWorstCaseUserBw(int nwBandwidth, int serviceOverhead = 0)
		{
			return GetUserBw(nwBandwidth, MIN_PACKET_SIZE, serviceOverhead);
		}

		private static int GetUserBw(int nwBandwidth, int packetSize, int serviceOverhead)
		{
			// Inverse of AddOverhead, but the cast truncates instead of rounding up: 1344 * 64/86
			// = 1000.19 becomes 1000.
			float multiplicator = (float)packetSize / (packetSize + MPLS_OVERHEAD + serviceOverhead);
			return (int)(nwBandwidth * multiplicator);
		}

		public static int GetBestCaseUserBw(int nwBandwidth, int serviceOverhead = 0)
		{
			// Same formula with the 1522-byte maximum packet, where overhead weighs least: 1000 *
			// 1522/1544 = 985.75 becomes 985.
			var multiplicator = (float)MAX_PACKET_SIZE / (MAX_PACKET_SIZE + MPLS_OVERHEAD + serviceOverhead);
			return (int)(nwBandwidth * multiplicator);
		}

		public BandwidthProfile()
		{
		}

		/// <summary>
		/// Peak values are set equal to the committed ones.
		/// </summary>
		public BandwidthProfile(int cir, int cbs)
		{
			Cir = cir;
			Pir = cir;
			Cbs = cbs;
			Pbs = cbs;
		}

		public BandwidthProfile(int cir, int cbs, int pir, int pbs)
		{
			Cir = cir;
			Pir = pir;
			Cbs = cbs;
			Pbs = pbs;
		}

		public BandwidthProfile(BandwidthProfile profile)
		{
			Cir = profile.Cir;
			Pir = profile.Pir;
			Cbs = profile.Cbs;
			Pbs = profile.Pbs;
		}

		public static BandwidthProfile Empty { get { return new BandwidthProfile(); } }

		[System.Runtime.Serialization.DataMember]
		public int Cir { get; set; }

		[System.Runtime.Serialization.DataMember]
		public int Cbs { get; set; }

		[System.Runtime.Serialization.DataMember]
		public int Pir { get; set; }

		[System.Runtime.Serialization.DataMember]
		public int Pbs { get; set; }

		public bool IsEmpty { get { return Equals(Empty); } }

		/// <summary>
		/// Committed rate measurement interval (CRMI) is the time interval in seconds
		/// used to measure the committed rate, or CIR, for a virtual connection.
		/// It is defined as Committed Burst Size / Committed Index Rate.
		/// </summary>
		public float Crmi { get { return Cbs * 8f / Cir; } }

		/// <summary>
		/// Checks the profile to see if all its value are filled properly
		/// i.e. Cir is not greater than Pir etc.
		/// Also checks that Cir = Pir and Cbs = Pbs
		/// </summary>
		public bool CheckValidProfile(ref BELROBEX.Common.MethodResult result)
		{
			var valid = true;
		    if (Cir > Pir || Cbs > Pbs)
			{
                result.AddErrorCode((BELROBEX.Common.ErrorCode)new BELROBEX.Common.NCMethodResult(BELROBEX.Common.NCErrorCode.illegalBandwidthProfilePeekSmallerThanCommitted, ToString()));
				valid = false;
			}
		    // This check rejects any difference, so Cir below Pir fails only here, while Cir above
		    // Pir records both error codes.
		    if (Cir != Pir || Cbs != Pbs)
			{
                result.AddErrorCode((BELROBEX.Common.ErrorCode)new BELROBEX.Common.NCMethodResult(BELROBEX.Common.NCErrorCode.qosIllegalPercentagesForCustomPacketSize, ToString()));
				valid = false;
			}
			return valid;
		}

		/// <summary>
		/// Add incoming BW profile to the existing object
		/// </summary>
		public BandwidthProfile Add(BandwidthProfile other)
		{
			return new BandwidthProfile(Cir + other.Cir, Cbs + other.Cbs, Pir + other.Pir, Pbs + other.Pbs);
		}

		public BandwidthProfile ToNetworkBandwidth(int packetSize = MIN_PACKET_SIZE, int serviceOverhead = 0)
		{
			return new BandwidthProfile
			{
				Cir = AddOverhead(Cir, packetSize, serviceOverhead),
				Cbs = AddOverhead(Cbs, packetSize, serviceOverhead),
				Pir = AddOverhead(Pir, packetSize, serviceOverhead),
				Pbs = AddOverhead(Pbs, packetSize, serviceOverhead)
			};
		}

		public BandwidthProfile ToLayerOneBandwidth(int packetSize = MIN_PACKET_SIZE, int serviceOverhead = 0)
		{
			return new BandwidthProfile
			{
				Cir = AddLayerOneOverhead(Cir, packetSize, serviceOverhead),
				Cbs = AddLayerOneOverhead(Cbs, packetSize, serviceOverhead),
				Pir = AddLayerOneOverhead(Pir, packetSize, serviceOverhead),
				Pbs = AddLayerOneOverhead(Pbs, packetSize, serviceOverhead)
			};
		}

		public BandwidthProfile ToUserBandwidth(int packetSize, int serviceOverhead = 0)
		{
			return new BandwidthProfile
			{
				Cir = GetUserBw(Cir, packetSize, serviceOverhead),
				Cbs = GetUserBw(Cbs, packetSize, serviceOverhead),
				Pir = GetUserBw(Pir, packetSize, serviceOverhead),
				Pbs = GetUserBw(Pbs, packetSize, serviceOverhead)
			};
		}

		public int CompareTo(BandwidthProfile other)
		{
			// Only Cir is compared, so profiles that differ in other fields compare as 0 even
			// though Equals is false.
			return Cir.CompareTo(other.Cir);
		}

		public override string ToString()
		{
			return string.Format("CIR: {0}; CBS: {1}; PIR:  {2}; PBS: {3}", Cir, Cbs, Pir, Pbs);
		}

		public override bool Equals(object obj)
		{
			if (obj == null) return false;
			if (ReferenceEquals(this, obj)) return true;
			// Exact type match, so a derived instance never equals a base instance with the same
			// values.
			if (obj.GetType() != GetType()) return false;
			return Equals((BandwidthProfile)obj);
		}

		protected bool Equals(BandwidthProfile other)
		{
			return Cir == other.Cir && Cbs == other.Cbs && Pir == other.Pir && Pbs == other.Pbs;
		}

		public override int GetHashCode()
		{
			unchecked
			{
				const int prime = 397;
				// Only Cir and Cbs feed the hash; equal profiles still hash alike because Equals
				// compares these fields too.
				return (Cir * prime) ^ Cbs;
			}
		}
	}
}
