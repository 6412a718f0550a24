/*
 * Attachment-circuit QoS for one port: four integer bandwidth fields that mirror a
 * BandwidthProfile, plus a maximum frame size. SetAcBandwidth and GetAcBandwidth convert between
 * the profile and the flat integers.
 */
using System.Diagnostics;
using System.Runtime.Serialization;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.NetworkConfigurator.ServiceWizard.DAO
{
    [DataContract]
    [DebuggerDisplay("{PortAddress} = {AcBandwidth}/{AcBurstSize}, {AcPeekBandwidth}/{AcPeekBurstSize}, {AcMaximumFrameSize}")]
    public class PortQosSettings
    {
        [DataMember]
        public Address PortAddress { get; set; }

        [DataMember]
        public int AcBandwidth { get; set; }

        [DataMember]
        public int AcBurstSize { get; set; }

        [DataMember]
        public int AcPeekBandwidth { get; set; }

        [DataMember]
        public int AcPeekBurstSize { get; set; }

        [DataMember]
        public int AcMaximumFrameSize { get; set; }

        public void SetAcBandwidth(BandwidthProfile bw)
        {
            // Cir goes to AcBandwidth, Pir to AcPeekBandwidth, Cbs to AcBurstSize and Pbs to
            // AcPeekBurstSize; the assignment order here has no effect.
            AcBandwidth = bw.Cir;
            AcPeekBandwidth = bw.Pir;
            AcBurstSize = bw.Cbs;
            AcPeekBurstSize = bw.Pbs;
        }

        public BandwidthProfile GetAcBandwidth()
        {
            // AcMaximumFrameSize is not part of the profile, so a round trip through these two
            // methods leaves it unchanged.
            return new BandwidthProfile(AcBandwidth, AcBurstSize, AcPeekBandwidth, AcPeekBurstSize);
        }
    }
}
