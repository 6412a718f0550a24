/*
 * QoS settings for an LSP from one node to another, holding a policer and a shaper, each in a
 * gross and a useful variant. Each of the four variants is stored as four flat integers:
 * bandwidth, burst size, peak bandwidth and peak burst size. The paired Set and Get methods move
 * one variant between those integers and a BandwidthProfile, mapping Cir, Cbs, Pir and Pbs in that
 * order. Flat integer members keep the whole object serializable as a data contract.
 */
using System.Diagnostics;
using System.Runtime.Serialization;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.NetworkConfigurator.ServiceWizard.DAO
{
    [DataContract]
    [DebuggerDisplay("{FromNodeAddress} --> {ToNodeAddress} = {PolicerGrossBandwidth}/{PolicerGrossBurstSize}, {PolicerGrossPeekBandwidth}/{PolicerGrossPeekBurstSize}")]
    public class LspQosSettings
    {
        /// <summary>
        /// Sets the gross policer and shaper bandwidth and burst to 0 explicitly; every other
        /// integer member also starts at 0, and ProtectedPath starts false.
        /// </summary>
        public LspQosSettings()
        {
            PolicerGrossBandwidth = 0;
            PolicerGrossBurstSize = 0;
            ShaperGrossBandwidth = 0;
            ShaperGrossBurstSize = 0;
        }

        /// <summary>
        /// Chaining to this() runs the zeroing first, then the two node addresses are set.
        /// </summary>
        public LspQosSettings(Address fromNode, Address toNode) : this()
        {
            FromNodeAddress = fromNode;
            ToNodeAddress = toNode;
        }

        [DataMember]
        public Address FromNodeAddress { get; set; }

        [DataMember]
        public Address ToNodeAddress { get; set; }

        /// <summary>
        /// Neither constructor sets this, so it stays false until assigned.
        /// </summary>
        [DataMember]
        public bool ProtectedPath { get; set; }

        [DataMember]
        public int PolicerGrossBandwidth { get; set; }

        [DataMember]
        public int PolicerGrossBurstSize { get; set; }

        [DataMember]
        public int PolicerGrossPeekBandwidth { get; set; }

        [DataMember]
        public int PolicerGrossPeekBurstSize { get; set; }

        [DataMember]
        public int PolicerUsefulBandwidth { get; set; }

        [DataMember]
        public int PolicerUsefulBurstSize { get; set; }

        [DataMember]
        public int PolicerUsefulPeekBandwidth { get; set; }

        [DataMember]
        public int PolicerUsefulPeekBurstSize { get; set; }

        [DataMember]
        public int ShaperGrossBandwidth { get; set; }

        [DataMember]
        public int ShaperGrossBurstSize { get; set; }

        [DataMember]
        public int ShaperGrossPeekBandwidth { get; set; }

        [DataMember]
        public int ShaperGrossPeekBurstSize { get; set; }

        [DataMember]
        public int ShaperUsefulBandwidth { get; set; }

        [DataMember]
        public int ShaperUsefulBurstSize { get; set; }

        [DataMember]
        public int ShaperUsefulPeekBandwidth { get; set; }

        [DataMember]
        public int ShaperUsefulPeekBurstSize { get; set; }

        /// <summary>
        /// Cir goes to bandwidth, Cbs to burst size, Pir to peak bandwidth and Pbs to peak burst
        /// size; a profile with Cir 1000, Cbs 64, Pir 2000 and Pbs 128 sets the four useful policer
        /// fields to exactly those values.
        /// </summary>
        public void SetPolicerUsefulBandwidthProfile(BandwidthProfile profile)
        {
            PolicerUsefulBandwidth = profile.Cir;
            PolicerUsefulBurstSize = profile.Cbs;
            PolicerUsefulPeekBandwidth = profile.Pir;
            PolicerUsefulPeekBurstSize = profile.Pbs;
        }

        public BandwidthProfile GetPolicerUsefulBandwidthProfile()
        {
            // Arguments go in the order bandwidth, burst, peak bandwidth, peak burst, the same
            // order used by every getter here, so Set followed by Get gives back the same four
            // values.
            return new BandwidthProfile(PolicerUsefulBandwidth, PolicerUsefulBurstSize, PolicerUsefulPeekBandwidth, PolicerUsefulPeekBurstSize);
        }

        /// <summary>
        /// Same mapping as the useful policer setter, applied to the gross policer fields.
        /// </summary>
        public void SetPolicerGrossBandwidthProfile(BandwidthProfile profile)
        {
            PolicerGrossBandwidth = profile.Cir;
            PolicerGrossBurstSize = profile.Cbs;
            PolicerGrossPeekBandwidth = profile.Pir;
            PolicerGrossPeekBurstSize = profile.Pbs;
        }

        public BandwidthProfile GetPolicerGrossBandwidthProfile()
        {
            return new BandwidthProfile(PolicerGrossBandwidth, PolicerGrossBurstSize, PolicerGrossPeekBandwidth, PolicerGrossPeekBurstSize);
        }

        /// <summary>
        /// Same mapping, applied to the useful shaper fields.
        /// </summary>
        public void SetShaperUsefulBandwidthProfile(BandwidthProfile profile)
        {
            ShaperUsefulBandwidth = profile.Cir;
            ShaperUsefulBurstSize = profile.Cbs;
            ShaperUsefulPeekBandwidth = profile.Pir;
            ShaperUsefulPeekBurstSize = profile.Pbs;
        }

        public BandwidthProfile GetShaperUsefulBandwidthProfile()
        {
            return new BandwidthProfile(ShaperUsefulBandwidth, ShaperUsefulBurstSize, ShaperUsefulPeekBandwidth, ShaperUsefulPeekBurstSize);
        }

        /// <summary>
        /// Same mapping, applied to the gross shaper fields.
        /// </summary>
        public void SetShaperGrossBandwidthProfile(BandwidthProfile profile)
        {
            ShaperGrossBandwidth = profile.Cir;
            ShaperGrossBurstSize = profile.Cbs;
            ShaperGrossPeekBandwidth = profile.Pir;
            ShaperGrossPeekBurstSize = profile.Pbs;
        }

        public BandwidthProfile GetShaperGrossBandwidthProfile()
        {
            return new BandwidthProfile(ShaperGrossBandwidth, ShaperGrossBurstSize, ShaperGrossPeekBandwidth, ShaperGrossPeekBurstSize);
        }
    }
}
