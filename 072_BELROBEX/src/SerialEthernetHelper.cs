/*
 * Estimates the network bandwidth in kbit/s that a serial-over-Ethernet service needs, using the
 * serial settings read through the owner: baud rate, speed offset, data bits and parity. A byte
 * rate derived from those settings drives three sending modes: N-byte polling, fixed transmit
 * timer and LTC timeout. Each mode multiplies a packet rate by a layer-2 size plus preamble, gap
 * and an optional 22-byte MPLS header, then adds the polling traffic of all masters. The Ac
 * results leave out the MPLS header and the Pw results include it.
 */
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using System;

public class SerialEthernetHelper
{

    #region class variables

    #region init
    private readonly ISerialEthernetServiceData owner;
    #endregion

    #endregion


    #region constructor
    /// <summary>
    /// Only the owner reference is stored, so every result is recomputed from the owner's current
    /// settings each time it is read.
    /// </summary>
    public SerialEthernetHelper(ISerialEthernetServiceData owner)
    {
        this.owner = owner;

        // Polling N-Byte
        PollingNBytes = 1;
    }

    #endregion


    #region static methods

    /// <summary>
    /// Rounds up to a multiple of precision and truncates to int, e.g. IntCeil(678.656) is 679 and
    /// IntCeil(13, 5) is 15.
    /// </summary>
    public static int IntCeil(double input, int precision = 1)
    {
        return (int)Ceil(input, precision);
    }

    public static int IntFloor(double input, int precision = 1)
    {
        return (int)Floor(input, precision);
    }

    public static double Ceil(double input, double precision = 1)
    {
        return Math.Ceiling(input / precision) * precision;
    }

    /// <summary>
    /// A precision of zero falls back to a plain floor instead of dividing by zero; Floor(10.6) is
    /// 10 and Floor(17, 5) is 15.
    /// </summary>
    public static double Floor(double input, int precision = 1)
    {
        if (precision == 0)
        {
            return Math.Floor(input);
        }
        return Math.Floor(input / precision) * precision;
    }

    #endregion


    #region calculations


    // Layer 2 Ethernet-Packet Length in Bytes:
    // 14 Header + 8 Mac-To-Mac + 4 FCS (14 -> 22 with MPLS) + 40 max(check with AdvancedModeNumberOfBytes)
    public int EthPacketLength
    {
        get
        {
            // In Fixed Timer Mode the Packet length depends on host settings: (data bits + [Parity] + 2 start/stop bits/characters) * 1ms/character * 1,01 safety factor
            if (owner.AdvancedMode == SerialEthernet.AdvancedModeProperty.SerialMode.FixedTransmitTimer)
            {
                // Characters per second with a 1.01 margin: at 9600 baud, 8 data bits and no
                // parity this is 9600 * 1.01 / 10 = 969.6.
                double xResult = owner.Baudrate * 1.01f /
                              (owner.DataBits + (owner.Parity == SerialEthernetDefines.SerialParitySetting.NoParity ? 0 : 1) + 2);

                // Characters arriving within the timeout plus one, capped at 1000 and truncated: a
                // 10 ms timeout gives 9.696 + 1, so 10, and the packet length is 28 + max(40, 10)
                // = 68.
                var xSer = (int)Math.Min(owner.AdvancedModeTimerTimeout * xResult / 1000 + 1, 1000);
                return 28 + Math.Max(40, xSer);
            }
            return 28 + Math.Max(40, owner.AdvancedModeNumberOfBytes);
        }
    }

    // Layer 1 network PacketLength
    // m_le2PacketLength + 8 (preamble) + 12 (Inter Frame gap) = 28 + max(40, NumberOfBytes) + 20
    public int PacketSizeL1
    {
        get
        {
            const int l2Byte = 28;
            const int preambleAndInterPacketGap = 20;
            const int serialFrameSize = 40;

            // Always 88 bytes whatever the owner settings are, so every bandwidth built on
            // PacketSizeL1 uses this fixed frame.
            return l2Byte + serialFrameSize + preambleAndInterPacketGap;
        }
    }

    // Calculations

    public int PollingNBytes { get; set; }


    private const int MplsHeader = 22;
    private const int NoMplsHeader = 0;
    private const int PreambleAndInterPacketGap = 20;
    private const int PacketSizeMinimum = 68;
    private const int StartStopbitsWorstCase = 2;
    private const double PollTimePollingMechanism = 0.5;
    private const int NRateBandwidthAcMinimum = 13;
    private const int NRateBandwidthPwMinimum = 16;

    // Polling bandwidth without MPLS header
    private double PollingBandwidthAc
    {
        get
        {
            // Poll traffic for all masters, with two packets each per 0.5 s poll period: 88 * 8 *
            // 2 / 0.5 / 1000 = 2.816 kbit/s per master.
            return PacketSizeL1 * 8 * SerialEthernet.MaximumNumberOfMasters * 2 / PollTimePollingMechanism / 1000;
        }
    }

    // Polling bandwidth with MPLS header
    private double PollingBandwidthPw
    {
        get
        {
            return (PacketSizeL1 + MplsHeader) * 8 * SerialEthernet.MaximumNumberOfMasters * 2 / PollTimePollingMechanism / 1000;
        }
    }

    // Byte rate
    private double ByteRate
    {
        get
        {
            return NByteRate(1);
        }
    }

    // N-Byte Rate
    private double NByteRate(int pollingMechanismFactorN)
    {
        var parityBit = owner.Parity == SerialEthernetDefines.SerialParitySetting.NoParity ? 0 : 1;
        // AsyncSpeedOffset is a percentage added to the baud rate, so an offset of 2 turns 9600
        // into 9792.
        var baudrate = owner.Baudrate * (1 + owner.AsyncSpeedOffset / 100d);
        // Bits per character times N, so the quotient is the number of N-byte groups per second:
        // 9600 / (8 + 0 + 2) = 960 for N = 1.
        double serialFramePerSecond = (owner.DataBits + parityBit + StartStopbitsWorstCase) * pollingMechanismFactorN;
        var sByteRate = baudrate / serialFramePerSecond;

        return sByteRate;
    }

    // Layer 2 Ethernet packet size in Bytes
    private int PacketSizeL2(int pollingMechanismFactorN)
    {
        const int l2Byte = 28;//14 Header + 8 Mac-to-Mac + 4 FSC + 2 MPLS Header
        const int minimumSerialFrameSize = 40;

        // The serial payload counts as at least 40 bytes, so any N up to 40 gives 68 bytes.
        return l2Byte + (pollingMechanismFactorN > minimumSerialFrameSize ? pollingMechanismFactorN : minimumSerialFrameSize);
    }

    private int NRateBandwidth(int mplsHeader)
    {
        // Group rate times the layer-1 size in kbit/s, plus the polling share: with N = 1, 9600
        // baud, 8 data bits, no parity and one master, 960 * 88 * 8 / 1000 + 2.816 = 678.656,
        // which rounds up to 679.
        return IntCeil(NByteRate(PollingNBytes) * (PacketSizeL2(PollingNBytes) + PreambleAndInterPacketGap + mplsHeader) * 8 / 1000 + (mplsHeader > 0 ? PollingBandwidthPw : PollingBandwidthAc));

    }

    public int NRateBandwidthAc
    {
        get
        {
            var nRateBandwidthAc = NRateBandwidth(NoMplsHeader) + 1;
            // One is added after rounding up, and the result never drops below 13; the Pw variant
            // below uses 16 as its floor.
            return nRateBandwidthAc <= NRateBandwidthAcMinimum ? NRateBandwidthAcMinimum : nRateBandwidthAc;
        }
    }

    public int NRateBandwidthPw
    {
        get
        {
            var nRateBandwidthPw = NRateBandwidth(MplsHeader) + 1;
            return nRateBandwidthPw <= NRateBandwidthPwMinimum ? NRateBandwidthPwMinimum : nRateBandwidthPw;
        }
    }

    // Fixed Transmit Timer Mode: Number of Bytes transmitted in "Fixed Transmit Timer"
    public int TransmitTimer { get; set; }

    private double TransmitTimerNumberN
    {
        get
        {
            const double maximumTransmitTimerNumberN = 1000d;
            // Bytes that fit in the timer window plus one, floored and capped at 1000: 10 ms at
            // 960 bytes/s gives 9.6 + 1, so 10.
            var transmitTimerNumberN = TransmitTimer * ByteRate / 1000 + 1;
            double cTrTiNByte = maximumTransmitTimerNumberN;
            if (transmitTimerNumberN < maximumTransmitTimerNumberN)
            {
                cTrTiNByte = IntFloor(transmitTimerNumberN);
            }
            return cTrTiNByte;
        }
    }

    // Fixed Transmit Timer Mode: packet rate in packets/second
    private double TransmitTimerRate
    {
        get
        {
            // Corrected byte rate: Only full packages are transmitted
            var transmitTimerRate = ByteRate;
            transmitTimerRate /= TransmitTimerNumberN;

            // MaxRate = 1/(2ms+1) is the worst case if it works with host device   
            const double maxTransmittingRate = 1000d;
            // The result is the larger of the data-driven packet rate and one packet per timer
            // period: 960 / 10 = 96 against 1000 / 10 = 100 gives 100.
            var correctByteRate = maxTransmittingRate;
            correctByteRate /= TransmitTimer;
            var minTransmittingRate = correctByteRate;

            // Byte rate between
            if (transmitTimerRate > correctByteRate)
            {
                minTransmittingRate = transmitTimerRate;
            }

            return minTransmittingRate;
        }
    }

    private double TransmitTimerPacketSizeL2
    {
        get
        {
            // Average packet Size
            double averageL2PacketSize = PacketSizeMinimum;
            // The frame is at least 68 bytes and grows as 28 plus N once N exceeds 40.
            var mindestFrameSize = 28 + TransmitTimerNumberN; // 14 Header + 8 Mac-to-Mac + 4 FSC + 2 MPLS Header

            if (mindestFrameSize > averageL2PacketSize)
            {
                averageL2PacketSize = mindestFrameSize;
            }

            return averageL2PacketSize;
        }
    }

    private int TransmitTimerBandwidth(int mplsHeader)
    {
        return IntCeil(TransmitTimerRate * (TransmitTimerPacketSizeL2 + PreambleAndInterPacketGap + mplsHeader) * 8 / 1000 + (mplsHeader > 0 ? PollingBandwidthPw : PollingBandwidthAc));
    }

    public int TransmitTimerBandwidthAc
    {
        // Unlike the N-byte results, these get one added but have no lower bound.
        get { return TransmitTimerBandwidth(NoMplsHeader) + 1; }
    }

    public int TransmitTimerBandwidthPw
    {
        get { return TransmitTimerBandwidth(MplsHeader) + 1; }
    }

    // LTC Mode: Minimum number of byte to detect a message... 2 byte for header + N data  
    public int TimeoutLTCMinimumMessageSize { get; set; }

    // LTC Mode: Message rate in message/second
    private double TimeoutLTCRate
    {
        get
        {
            // Messages per second when each message has the minimum size, e.g. 960 / 4 = 240.
            return ByteRate / TimeoutLTCMinimumMessageSize;
        }
    }

    private double TimeoutLTCPacketSizeL2
    {
        get
        {
            double averageL2PacketSize = PacketSizeMinimum;
            // Follows the same rule as the transmit timer frame: 68 bytes or 28 plus the message
            // size, whichever is larger.
            var mindestFrameSize = 28 + TimeoutLTCMinimumMessageSize; // 14 Header + 8 Mac-to-Mac + 4 FSC + 2 MPLS Header

            if (mindestFrameSize > averageL2PacketSize)
            {
                averageL2PacketSize = mindestFrameSize;
            }

            return averageL2PacketSize;
        }
    }

    private int TimeoutLTCBandwidth(int mplsHeader)
    {
        return IntCeil(TimeoutLTCRate * (TimeoutLTCPacketSizeL2 + PreambleAndInterPacketGap + mplsHeader) * 8 / 1000 + (mplsHeader > 0 ? PollingBandwidthPw : PollingBandwidthAc));
    }

    public int TimeoutLTCBandwidthAc
    {
        get { return TimeoutLTCBandwidth(NoMplsHeader) + 1; }
    }

    public int TimeoutLTCBandwidthPw
    {
        get { return TimeoutLTCBandwidth(MplsHeader) + 1; }
    }

    /// <summary>
    /// Uses the fixed 88-byte layer-1 frame and float arithmetic, and adds no polling share, unlike
    /// the mode-specific results.
    /// </summary>
    private int CalculateBandwidth(int pollingMechanismFactorN, int mplsHeader)
    {
        // calculating static value
        var parityBit = owner.Parity == SerialEthernetDefines.SerialParitySetting.NoParity ? 0 : 1;
        float baudrate = owner.Baudrate * (1f + owner.AsyncSpeedOffset / 100f);
        var serialFramePerSecond = (owner.DataBits + parityBit + StartStopbitsWorstCase) * pollingMechanismFactorN;

        // count length of layer 1 packet plus MPLS header in bits
        float packetBits = (PacketSizeL1 + mplsHeader) * 8;
        // At 9600 baud, 8 data bits, no parity and N = 1, the MPLS case is 960 * 110 * 8 / 1000 =
        // 844.8, which rounds up to 845, and the case without MPLS is 675.84, which rounds up to
        // 676.
        const float factorBytes2Kbit = 1000f;

        // calculating traffic in Kbit/s
        return IntCeil(baudrate / serialFramePerSecond * packetBits / factorBytes2Kbit);
    }

    /// <summary>
    /// This result includes the MPLS header; AverageACBandwidth below leaves it out.
    /// </summary>
    public int AverageNetworkBandwidth
    {
        get
        {
            return CalculateBandwidth(PollingNBytes, MplsHeader);
        }
    }

    public int AverageACBandwidth
    {
        get
        {
            return CalculateBandwidth(PollingNBytes, NoMplsHeader);
        }
    }

    #endregion

}
