using System;
using static BELROBEX.NetworkConfigurator.Service.TdmDefines;

namespace BELROBEX.NetworkConfigurator.ServiceWizard
{
    /// <summary>
    /// Derives packet sizes, delays, buffer levels and bandwidths for a TDM service from the
    /// owner's current settings; every value is recomputed on each read.
    /// </summary>
    public class TdmHelper
    {
        private readonly ITdmServiceHelperData owner;

        #region constants

        /// <summary>
        /// Size of RTP header.
        /// </summary>
        private const int RTPLength = 12;

        /// <summary>
        /// Size of TDMoP jitter.
        /// </summary>
        private const int TDMoPJitterSize = 40;

        /// <summary>
        /// Size of ethernet VLAN header.
        /// </summary>
        private const int EthPacketVlanLength = 18;

        /// <summary>
        /// Size of ethernet FCS (4 bytes).
        /// </summary>
        private const int EthPacketFcsLength = 4;

        /// <summary>
        /// Size of IP UDP needed for voip (28 bytes).
        /// </summary>
        private const int EthPacketIpUdpLength = 28;

        /// <summary>
        ///Size of control word(4 bytes).
        /// </summary>
        private const int EthPacketCwLength = 4;

        /// <summary>
        /// MPLS header length.
        /// </summary>
        private const int MplsHeader = 22;

        /// <summary>
        /// No MPLS header length.
        /// </summary>
        private const int NoMplsHeader = 0;

        /// <summary>
        /// IFG + Preamble length.
        /// </summary>
        private const int IfgPreamble = 21;

        /// <summary>
        /// No IFG + Preamble length.
        /// </summary>
        private const int NoIfgPreamble = 0;

        /// <summary>
        /// Card jitter with satop.
        /// </summary>
        private const int CardJitterSatop = 516;
        /// <summary>
        /// Card jitter with cesop.
        /// </summary>
        private const int CardJitterCesop = 837;

        /// <summary>
        /// TDM encapsulated the length should not be under 42 bytes.
        /// </summary>
        private const int MinimalPayloadLength = 42;

        /// <summary>
        /// Bit rate(Mbit/s) for E1.
        /// </summary>
        private const double E1Bitrate = 2.048;           // for E1

        /// <summary>
        /// Bit rate(Mbit/s) for T1 use satop.
        /// </summary>
        private const double T1BitrateSatop = 1.544;       // for T1 use satop

        /// <summary>
        /// Bit rate(Mbit/s) for T1 use cesop.
        /// </summary>
        private const double T1BitrateCesop = 1.536;       // for T1 use cesop

        /// <summary>
        /// Used as rouding.
        /// </summary>
        private const double E1RoundSatop = 15;

        /// <summary>
        /// Used for T1 initial buffer rounding at Satop.
        /// </summary>
        private const double T1RoundSatopForSize = 663.2124352331606;

        /// <summary>
        /// Used for T1 initial buffer rouding at CESoP.
        /// </summary>
        private const double RoundCesop = 500;

        /// <summary>
        /// E1 maximum number of time slots.
        /// </summary>
        private const int E1MaxTimeSlots = 32;

        /// <summary>
        /// T1 maximum number of time slots.
        /// </summary>
        private const int T1MaxTimeSlots = 24;
        /// <summary>
        /// main constructor.
        /// </summary>
        /// <param name="owner"></param>
        public TdmHelper(ITdmServiceHelperData owner)
        {
            this.owner = owner;
        }

        #endregion

        #region public static methodes
        /// <summary>
        /// round and down conversion to int.
        /// <param name="input">input to be converted</param>
        /// <param name="precision">accuracy of round</param>
        /// </summary>
        public static int IntCeil(double input, int precision = 1)
        {
            return (int)Ceil(input, precision);
        }
        /// <summary>
        /// round and down conversion.
        /// <param name="input">input to be converted</param>
        /// <param name="precision">accuracy of round</param>
        /// </summary>
        public static double Ceil(double input, double precision = 1)
        {
            // Rounds up to a multiple of precision, e.g. Ceil(130, 125) gives 250. A precision of
            // 0 yields NaN or infinity, not an exception.
            return Math.Ceiling(input / precision) * precision;
        }
        /// <summary>
        /// round and down conversion.
        /// <param name="input">input to be converted</param>
        /// <param name="precision">accuracy of round</param>
        /// </summary>
        public static int Floor(double input, double precision = 1)
        {
            // Rounds down to a multiple of precision before truncating to int, e.g. Floor(26.9)
            // gives 26.
            return (int)(Math.Floor(input / precision) * precision);
        }

        #endregion

        #region properties

        /// <summary>
        /// returns true if T1.
        /// </summary>
        public bool T1
        {
            get { return owner.TdmProtocol == TdmProtocol.T1; }
        }

        /// <summary>
        /// returns true if CESoP.
        /// </summary>
        public bool Cesop
        {
            get { return owner.TdmType == TdmType.Cesop; }
        }

        /// <summary>
        /// returns true if Satop.
        /// </summary>
        public bool Satop
        {
            get { return owner.TdmType == TdmType.Satop; }
        }

        /// <summary>
        /// returns true if T1 and Satop.
        /// </summary>
        public bool T1Satop
        {
            get { return T1 && Satop; }
        }

        /// <summary>
        /// returns the number of maximum timeslots correspondent of the TDM protocol.
        /// </summary>
        public int MaxTimeSlots
        {
            get { return T1 ? T1MaxTimeSlots : E1MaxTimeSlots; }
        }

        /// <summary>
        /// returns the bit rate of the selected TDM protocol.
        /// </summary>
        public double BitRate
        {
            // T1 SAToP and T1 CESoP use different rates; every non-T1 protocol falls back to the
            // E1 rate.
            get { return T1 ? Satop ? T1BitrateSatop : T1BitrateCesop : E1Bitrate; }
        }

        /// <summary>
        /// returns the TDM frame size in bits.
        /// </summary>
        public int BitsPerTdmFrame
        {
            get
            {
                // T1 SAToP adds one extra bit per frame: 8 * 24 + 1 = 193 bits, against 8 * 32 =
                // 256 for E1.
                return 8 * MaxTimeSlots + (T1Satop ? 1 : 0);
            }
        }

        /// <summary>
        /// returns card jitter.
        /// </summary>
        public int CardJitter
        {
            get { return Cesop ? CardJitterCesop : CardJitterSatop; }
        }

        /// <summary>
        /// returns a rounding used for calculating the jitter buffer size.
        /// </summary>
        public double JitterBufferInitialLevelRounding(CardType type)
        {
            switch (type)
            {
                case CardType.FrontPanel: return 125;  // msec
                case CardType.BackPanel:
                    {
                        // For a non-CESoP back panel the rounding depends on the bit rate, e.g. 32
                        // / 2.048 = 15.625 for E1.
                        if (!Cesop) return 32 / BitRate;
                        return RoundCesop;
                    }
                // Zero is returned for other card types and makes the Ceil callers divide by zero.
                default: return 0;
            }
        }

        /// <summary>
        /// returns a rounding used for calculating the jitter buffer size.
        /// </summary>
        public double JitterBufferSizeRounding(CardType type)
        {
            switch (type)
            {
                case CardType.BackPanel: return (T1Satop) ? T1RoundSatopForSize : RoundCesop;
                default: return RoundCesop;
            }
        }

        /// <summary>
        /// returns the size of RTP header if RTP is used or 0 if not.
        /// </summary>
        public int UsedRtpLength
        {
            get { return owner.DifferentialClocking ? RTPLength : 0; }
        }

        /// <summary>
        /// returns the jitter caused by hitless buffer.
        /// </summary>
        public int TdmopJitter
        {
            get { return TDMoPJitterSize * (owner.HitlessSwitching ? 2 : 1); }
        }

        /// <summary>
        /// returns the minimum numer of frames allowed.
        /// </summary>
        public int MinFrames
        {
            get
            {
                // CESoP with only one or two timeslots needs more frames per packet; SAToP always
                // allows a single frame.
                if (owner.TdmType == TdmType.Satop) return 1;

                if (owner.NumSelectedTimeslots == 1) return 3;
                if (owner.NumSelectedTimeslots == 2) return 2;
                return 1;
            }
        }

        /// <summary>
        /// returns the max numer of frames allowed.
        /// </summary>
        public int MaxFrames
        {
            get
            {
                if (owner.HitlessSwitching) return 10;
                return T1MaxTimeSlots;
            }
        }

        /// <summary>
        /// returns the packetization delay.
        /// </summary>
        public int PacketizationDelay
        {
            get
            {
                return 125 * owner.NumberOfFramesPerPacket;
            }
        }

        #region ethernet packet properties
        /// <summary>
        /// Cached selected time slots constraining by the service probably.
        /// </summary>
        private int SelectedTimeslots
        {
            get
            {
                // Unframed E1 gives the port no timeslot list, so the full 32 slots are counted.
                if (Satop && owner.TdmProtocol == TdmProtocol.E1Unframed)
                    // in this case no information about timeslots is provided to the port
                    return MaxTimeSlots;
                return owner.NumSelectedTimeslots;
            }
        }

        /// <summary>
        /// returns TDMoP length.
        /// </summary>
        public int EthPayloadLength
        {
            // E1: timeslots is not read from port but maximal timeslots are used
            get
            {
                // T1 SAToP uses the bit-packed payload length; everything else uses timeslots
                // times frames. For example, 4 timeslots and 8 frames without RTP give 32 + 32 =
                // 64.
                return E1MaxTimeSlots + (T1Satop ? TdmPayloadLength : SelectedTimeslots*owner.NumberOfFramesPerPacket) +
                       UsedRtpLength;
            }
        }


        /// <summary>
        /// returns the adjusted TDMoP length.
        /// </summary>
        public int AdjustedPayloadLength
        {
            // Payload is padded up to the 42-byte minimum, so small bundles still produce packets
            // of at least 18 + 42 + 4 = 64 bytes.
            get { return Math.Max(EthPayloadLength, MinimalPayloadLength); }
        }

        /// <summary>
        /// returns the number of payload bytes per packet.
        /// </summary>
        public int TdmPayloadLength
        {
            get
            {
                // Adding 7 before dividing by 8 rounds bits up to whole bytes, e.g. 193 * 8 = 1544
                // bits gives 193 bytes.
                return Floor(((double)BitsPerTdmFrame * owner.NumberOfFramesPerPacket + 7) / 8);
            }
        }

        /// <summary>
        /// returns the time needed to fill the payload of one packet.
        /// </summary>
        public int TdmPayloadTime
        {
            get
            {
                // Time in microseconds, e.g. 256 bytes at 2.048 Mbit/s gives 1000.
                return IntCeil(TdmPayloadLength / BitRate * 8, 1);
            }
        }

        /// <summary>
        /// returns the ethernet packet length.
        /// </summary>
        public int EthPacketLength
        {
            get { return EthPacketVlanLength + AdjustedPayloadLength + EthPacketFcsLength; }
        }

        /// <summary>
        /// returns the FPGA delay through link.
        /// </summary>
        public double FpgaDelay
        {
            get { return EthPacketLength * 0.08; }
        }

        /// <summary>
        /// returns the TDMoP delay through link.
        /// </summary>
        public double TDMOPDelay
        {
            get { return EthPacketLength * 0.08; }
        }

        /// <summary>
        /// returns the number of packets sent per second.
        /// </summary>
        public double PacketsPerSecond
        {
            // The rate is fixed at 1.544 Mbit/s, and it is only read on the T1 SAToP path.
            // TdmPayloadLength is never zero while frames per packet is positive.
            get { return 1.544e6/TdmPayloadLength/8; }
        }

        /// <summary>
        /// returns the bitrate in bits per seconds considering all relaying to it (RTP, IP, UDP etc.).
        /// </summary>
        public double InformationBitrate
        {
            get
            {
                // At 8000 frames per second, e.g. 8 frames per packet gives 1000 packets per
                // second. Zero frames per packet gives infinity.
                double multiplier = T1Satop ? PacketsPerSecond : (8000d / owner.NumberOfFramesPerPacket);
                return EthPacketLength * 8 * multiplier / 1000; // this function output will be used for calculation with kbps
            }     
        }

        /// <summary>
        /// returns the hitless switching buffer delay (only if hitless switching is enabled, otherwise it will be zero).
        /// </summary>
        public double HitlessBufferDelay
        {
            // The buffer count is converted to bits (8 * 1024 per buffer) and divided by the kbps
            // rate, then scaled by 1000.
            get { return owner.HitlessSwitching ? owner.NumberOfBuffersForHitlessSwitching * 8 * 1024 * 1000 / InformationBitrate : 0; }
        }

        /// <summary>
        /// Returns the maximum introduced TX delay in microseconds.
        /// </summary>
        public int MaximumIntroducedTxDelay
        {
            get { return owner.HitlessSwitching ? 0 : 0; }
        }

        /// <summary>
        /// Returns the expected introduced TX delay in microseconds.
        /// </summary>
        public int ExpectedIntroducedTxDelay
        {
            get { return owner.HitlessSwitching ? 0 : 0; }
        }
        #endregion

        #endregion

        #region public methods

        /// <summary>
        /// returns the jitter buffer initial level.
        /// </summary>
        public int JitterBufferInitialLevel(CardType type)
        {
            switch (type)
            {
                case CardType.FrontPanel:
                    if (!owner.HitlessSwitching)
                        return
                            IntCeil(Ceil(owner.NetworkJitter/2, JitterBufferInitialLevelRounding(type)));
                    return
                        IntCeil(Ceil(owner.NetworkJitter / 2 + owner.HitlessSwitchingTimeout + TdmPayloadTime,
                                     JitterBufferInitialLevelRounding(type)));
                case CardType.BackPanel:
                    if (!owner.HitlessSwitching)
                        return
                            IntCeil(Ceil(owner.NetworkJitter / 2 - TdmPayloadTime / 2,
                                         JitterBufferInitialLevelRounding(type)));
                    return
                        IntCeil(Ceil(owner.NetworkJitter / 2 - TdmPayloadTime / 2 + owner.HitlessSwitchingTimeout + TdmPayloadTime,
                                     JitterBufferInitialLevelRounding(type)));
            }
            return 0;
        }

        /// <summary>
        /// returns the jitter buffer size.
        /// </summary>
        public int JitterBufferSize(CardType type)
        {
            if (!owner.HitlessSwitching)
                return
                    IntCeil(Ceil(owner.NetworkJitter, JitterBufferSizeRounding(type)));

            return
                IntCeil(Ceil(owner.NetworkJitter + owner.HitlessSwitchingTimeout + TdmPayloadTime,
                             JitterBufferSizeRounding(type)));
        }

        /// <summary>
        /// returns the hitless switching timeout.
        /// </summary>
        public int HitlessSwitchingTimeout(CardType type)
        {
            switch (type)
            {
                // The front panel uses a 100 base, the back panel 250 plus the card jitter; both
                // are rounded up to a 25 step.
                case CardType.FrontPanel: return IntCeil(100 + TdmPayloadTime, 25);
                case CardType.BackPanel: 
                default: return IntCeil(250 + CardJitter + TdmPayloadTime, 25);
            }
       
        }

        /// <summary>
        /// returns the hitless switching buffer.
        /// </summary>
        public int HitlessSwitchingBuffer
        {
            get
            {
                // The buffer count is rounded up, so any part-filled buffer counts as a whole one.
                return IntCeil((owner.HitlessSwitchingTimeout + owner.HitlessSwitchingPathDelayDifference)*
                                InformationBitrate/8.192e6 + EthPacketLength/1024d);
            }
        }

        /// <summary>
        /// returns the packetization and depacketization delays.
        /// </summary>
        public int PacketizationDepacketizationDelay(CardType type)
        {
            int retVal;
            if (!owner.HitlessSwitching)
                retVal = IntCeil(JitterBufferInitialLevel(type) + TdmPayloadTime + 2*TDMOPDelay + 2*FpgaDelay + ElasticStoreDelay);
            else
                retVal =
                    IntCeil(JitterBufferInitialLevel(type) + owner.HitlessSwitchingPathDelayDifference + TdmPayloadTime +
                            2*TDMOPDelay + 2*FpgaDelay + ElasticStoreDelay);

            if (Cesop)
                retVal += 250;
            
            return retVal;
        }

        /// <summary>
        /// returns the delay caused by the elastic store.
        /// </summary>
        public double ElasticStoreDelay
        {
            get
            {
                if (owner.TdmProtocol == TdmProtocol.Ds0Bundle)
                    return 125d + 2d * (125d + 125d / owner.NumSelectedTimeslots);
                return 125d;
            }
        }

        /// <summary>
        /// returns the average network bandwidth in kbps.
        /// </summary>
        public int AverageNetworkBandwidth
        {
            get
            {
                double multiplier = T1Satop ? PacketsPerSecond : (8000d / owner.NumberOfFramesPerPacket);
                // Average bandwidth counts MPLS overhead and the inter-frame gap plus preamble; it
                // does not double for hitless switching.
                return IntCeil((MplsHeader + EthPacketLength + IfgPreamble) * 8 * multiplier / 1000);
            }
        }

        /// <summary>
        /// returns the bandwidth used by the bundle in kbps.
        /// </summary>
        public int UsedBundleBandwidth
        {
            get
            {
                double multiplier = T1Satop ? PacketsPerSecond : (8000d / owner.NumberOfFramesPerPacket);
                // The bundle bandwidth leaves out MPLS but doubles with hitless switching, which
                // sends over two paths.
                return IntCeil((EthPacketLength + IfgPreamble) * 8 * multiplier / 1000 * (owner.HitlessSwitching ? 2 : 1));
            }
        }

        #endregion
    }
}
