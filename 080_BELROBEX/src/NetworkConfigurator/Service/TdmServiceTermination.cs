/*
 * Holds the settings of one TDM service termination as a set of mutable properties: TDM type and
 * protocol, VLANs, bundle, hitless switching, CESoP timing and jitter buffer values, and serial
 * interface settings. Value equality covers only part of these: the TDM type, the flags, the
 * identifiers, and the hitless switching and CESoP values, with the timeslot list compared through
 * IsEqualCollection from the Common namespace. GetHashCode combines the same scalar fields plus
 * the timeslot count, so instances can serve as keys in hashed collections.
 */
namespace BELROBEX.NetworkConfigurator.Service
{
    using BELROBEX.Common;
    using System.Collections.Generic;

    /// <summary>
    /// No constructor is declared, so CESoPUsedTimeslots stays null until it is assigned, and every
    /// other property starts at its type default of zero or false.
    /// </summary>
    public class TdmServiceTermination
    {
        public TdmDefines.TdmType TdmType { get; set; }
        public TdmDefines.TdmProtocol TdmProtocol { get; set; }
        public bool DifferentialClocking { get; set; }
        public bool HitlessSwitching { get; set; }
        public bool SinglePath { get; set; }
        public int Id { get; set; }
        public int VlanId { get; set; }
        public int SecondaryVlanId { get; set; }
        public int BundleNumber { get; set; }
        public int NumberOfFramesPerTimeslot { get; set; }
        public int PacketDelayVariation { get; set; }
        public bool ShortHaulLink { get; set; }
        // Hitless Switching Configuration
        public int NumBuffersForHitlessSwitching { get; set; }
        public int HitlessSwitchingTimeout { get; set; }
        // CESoP Configuration
        public List<int> CESoPUsedTimeslots { get; set; }
        public int ExpectedIntroducedRxDelay { get; set; }
        public int PacketizationDepacketizationDelay { get; set; }
        public int ExpectedIntroducedTxDelay { get; set; }
        public int MaximumIntroducedTxDelay { get; set; }
        public int NetworkBandwidth { get; set; }
        public int MaxNetworkPathDelayDiff { get; set; }
        public int JitterBufferSize { get; set; }
        public int JitterBufferInitialLevel { get; set; }
        public int PllTrackingBuffer { get; set; }
        //Serial Configuration
        public TdmDefines.SerialSyncType SerialSyncType { get; set; }
        public TdmDefines.SerialAsyncInterface SerialAsyncInterface { get; set; }
        public TdmDefines.SerialSyncInterface SerialSyncInterface { get; set; }
        public int SerialBaudrate { get; set; }
        public bool SerialFullMode { get; set; }



        /// <summary>
        /// The &amp;&amp; chain stops at the first field that differs. TdmProtocol and the serial
        /// settings, SerialSyncType through SerialFullMode, are not compared, so two instances that
        /// differ only in those fields count as equal. The method is protected, so other callers
        /// reach it through Equals(object).
        /// </summary>
        protected bool Equals(TdmServiceTermination other)
        {
            return this.TdmType == other.TdmType
                   && this.DifferentialClocking == other.DifferentialClocking
                   && this.HitlessSwitching == other.HitlessSwitching
                   && this.SinglePath == other.SinglePath
                   && this.Id == other.Id
                   && this.VlanId == other.VlanId
                   && this.SecondaryVlanId == other.SecondaryVlanId
                   && this.BundleNumber == other.BundleNumber
                   && this.NumberOfFramesPerTimeslot == other.NumberOfFramesPerTimeslot
                   && this.PacketDelayVariation == other.PacketDelayVariation
                   && this.ShortHaulLink.Equals(other.ShortHaulLink)
                   && this.NumBuffersForHitlessSwitching == other.NumBuffersForHitlessSwitching
                   && this.HitlessSwitchingTimeout == other.HitlessSwitchingTimeout
                   && this.ExpectedIntroducedRxDelay == other.ExpectedIntroducedRxDelay
                   && this.PacketizationDepacketizationDelay == other.PacketizationDepacketizationDelay
                   && this.ExpectedIntroducedTxDelay == other.ExpectedIntroducedTxDelay
                   && this.MaximumIntroducedTxDelay == other.MaximumIntroducedTxDelay
                   && this.NetworkBandwidth == other.NetworkBandwidth
                   && this.MaxNetworkPathDelayDiff == other.MaxNetworkPathDelayDiff
                   && this.JitterBufferSize == other.JitterBufferSize
                   && this.JitterBufferInitialLevel == other.JitterBufferInitialLevel
                   && this.PllTrackingBuffer == other.PllTrackingBuffer
                   && CESoPUsedTimeslots.IsEqualCollection(other.CESoPUsedTimeslots);
        }

        /// <summary>
        /// The as cast yields null for a null argument or for an object of another type, and the
        /// result is then false. The same reference returns true without walking the fields.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as TdmServiceTermination;
            return other != null && (ReferenceEquals(this, other) || Equals(other));
        }

        public override int GetHashCode()
        {
            // unchecked lets the repeated multiplication by 397 wrap on overflow instead of
            // throwing when the build checks arithmetic.
            unchecked
            {
                // As a worked example, TdmType cast to 2 with DifferentialClocking true gives (2 *
                // 397) ^ 1 = 794 ^ 1 = 795 at the next step. A bool hashes to 1 for true and 0 for
                // false.
                var hashCode = (int)this.TdmType;
                hashCode = (hashCode * 397) ^ this.DifferentialClocking.GetHashCode();
                hashCode = (hashCode * 397) ^ this.HitlessSwitching.GetHashCode();
                hashCode = (hashCode * 397) ^ this.SinglePath.GetHashCode();
                hashCode = (hashCode * 397) ^ this.Id;
                hashCode = (hashCode * 397) ^ this.VlanId;
                hashCode = (hashCode * 397) ^ this.SecondaryVlanId;
                hashCode = (hashCode * 397) ^ this.BundleNumber;
                hashCode = (hashCode * 397) ^ this.NumberOfFramesPerTimeslot;
                hashCode = (hashCode * 397) ^ this.PacketDelayVariation;
                hashCode = (hashCode * 397) ^ this.ShortHaulLink.GetHashCode();
                hashCode = (hashCode * 397) ^ this.NumBuffersForHitlessSwitching;
                hashCode = (hashCode * 397) ^ this.HitlessSwitchingTimeout;
                // Only the timeslot count is mixed in, with 0 for a null list. Lists of the same
                // length but with different timeslots therefore hash alike and are told apart only
                // by Equals.
                hashCode = (hashCode * 397) ^ (this.CESoPUsedTimeslots != null ? this.CESoPUsedTimeslots.Count : 0);
                hashCode = (hashCode * 397) ^ this.ExpectedIntroducedRxDelay;
                hashCode = (hashCode * 397) ^ this.PacketizationDepacketizationDelay;
                hashCode = (hashCode * 397) ^ this.ExpectedIntroducedTxDelay;
                hashCode = (hashCode * 397) ^ this.MaximumIntroducedTxDelay;
                hashCode = (hashCode * 397) ^ this.NetworkBandwidth;
                hashCode = (hashCode * 397) ^ this.MaxNetworkPathDelayDiff;
                hashCode = (hashCode * 397) ^ this.JitterBufferSize;
                hashCode = (hashCode * 397) ^ this.JitterBufferInitialLevel;
                // This is the last field mixed in. A field added to the Equals comparison should
                // also be combined here, so that equal instances keep equal hashes.
                hashCode = (hashCode * 397) ^ this.PllTrackingBuffer;

                return hashCode;
            }
        }
    }
}
