/*
 * Declares the enumerations the report server shares: property keys for reading port status from
 * hardware, the available report kinds, report run states, output formats and the two optical
 * module kinds. Every member carries EnumMember, the System.Runtime.Serialization attribute for
 * data-contract enum values. Numeric values follow declaration order, except in ReportFormat,
 * which assigns them explicitly.
 */
using System.Linq;
using System.Runtime.Serialization;

namespace BELROBEX.ReportServer
{
    /// <summary>
    /// The different types of property names, used for fetching port status from hardware
    /// </summary>
    public enum PropertyName
    {
        /// <summary>
        /// AlarmStateProperty is 0, and each later member is one more than the one before it.
        /// Inserting a member mid-list renumbers everything after it, which matters wherever the
        /// numeric value is stored or sent.
        /// </summary>
        [EnumMember]
        AlarmStateProperty,

        [EnumMember]
        LineState,

        [EnumMember]
        ConnectionState,

        /// <summary>
        /// Five transceiver blocks start here: Glan10Xfp, GolwSfp, GlanSfp, Ifm9l3Sfp and
        /// Ifm9l3Xfp. Each has eight members in the same order: wavelength, range, loss-of-signal
        /// alarm, hardware alarm, transmit fault, temperature, transmit power and receive power.
        /// Only the first three blocks name their two alarm members with a WithAlarm suffix.
        /// </summary>
        [EnumMember]
        Glan10XfpWaveLength,

        [EnumMember]
        Glan10XfpRange,

        [EnumMember]
        Glan10XfpAlarmLosWithAlarm,

        [EnumMember]
        Glan10XfpAlarmHwWithAlarm,

        [EnumMember]
        Glan10XfpAlarmTxFault,

        [EnumMember]
        Glan10XfpTemperature,

        [EnumMember]
        Glan10XfpTxPower,

        [EnumMember]
        Glan10XfpRxPower,

        [EnumMember]
        GolwSfpWaveLength,

        [EnumMember]
        GolwSfpRange,

        [EnumMember]
        GolwSfpAlarmLosWithAlarm,

        [EnumMember]
        GolwSfpAlarmHwWithAlarm,

        [EnumMember]
        GolwSfpAlarmTxFault,

        [EnumMember]
        GolwSfpTemperature,

        [EnumMember]
        GolwSfpTxPower,

        [EnumMember]
        GolwSfpRxPower,

        [EnumMember]
        GlanSfpWaveLength,

        [EnumMember]
        GlanSfpRange,

        [EnumMember]
        GlanSfpAlarmLosWithAlarm,

        [EnumMember]
        GlanSfpAlarmHwWithAlarm,

        [EnumMember]
        GlanSfpAlarmTxFault,

        [EnumMember]
        GlanSfpTemperature,

        [EnumMember]
        GlanSfpTxPower,

        [EnumMember]
        GlanSfpRxPower,

        [EnumMember]
        Ifm9l3SfpWaveLength,

        [EnumMember]
        Ifm9l3SfpRange,

        [EnumMember]
        Ifm9l3SfpAlarmLos,

        [EnumMember]
        Ifm9l3SfpAlarmHw,

        [EnumMember]
        Ifm9l3SfpAlarmTxFault,

        [EnumMember]
        Ifm9l3SfpTemperature,

        [EnumMember]
        Ifm9l3SfpTxPower,

        [EnumMember]
        Ifm9l3SfpRxPower,

        [EnumMember]
        Ifm9l3XfpWaveLength,

        [EnumMember]
        Ifm9l3XfpRange,

        [EnumMember]
        Ifm9l3XfpAlarmLos,

        [EnumMember]
        Ifm9l3XfpAlarmHw,

        [EnumMember]
        Ifm9l3XfpAlarmTxFault,

        [EnumMember]
        Ifm9l3XfpTemperature,

        [EnumMember]
        Ifm9l3XfpTxPower,

        [EnumMember]
        Ifm9l3XfpRxPower,

        /// <summary>
        /// This comes after three leading members plus 5 × 8 transceiver members, so
        /// EtherStatsCRCAlignErrors is 43. Per-port state and configuration keys follow it.
        /// </summary>
        [EnumMember]
        EtherStatsCRCAlignErrors,

        [EnumMember]
        LinkState,

        [EnumMember]
        IfMainAdminStatus,

        [EnumMember]
        IfMainOperStatus,

        [EnumMember]
        GlanPortLanMode,

        [EnumMember]
        Glan10PortLanMode,

        [EnumMember]
        IfMainMtu,

        [EnumMember]
        FsDot1qPortAcceptableFrameTypes,

        [EnumMember]
        MelremexExtRateCtrlDLFLimitValue,
        
        [EnumMember]
        MelremexExtRateCtrlBCASTLimitValue,

        [EnumMember]
        MelremexExtRateCtrlMCASTLimitValue,

        [EnumMember]
        MelremexExtRateCtrlPortRateLimit,

        [EnumMember]
        MelremexExtRateCtrlPortBurstSize,

        [EnumMember]
        XtranIEEE1588PortConfigEnable,

        [EnumMember]
        PethPsePortAdminEnable,

        [EnumMember]
        IfMainPortSecurityBPDUGuard,

        /// <summary>
        /// The SyncE keys close the enum, running from SynceActiveSource = 59 to SynceTimingQL =
        /// 63, for 64 members in all.
        /// </summary>
        [EnumMember]
        SynceActiveSource,

        [EnumMember]
        SynceSwitchStat,

        [EnumMember]
        SynceActiveTimingMode,

        [EnumMember]
        SynceTimingStatus,

        [EnumMember]
        SynceTimingQL
    }

    /// <summary>
    /// A set of reports available for report generation.
    /// </summary>
    public enum ReportName
    {
        /// <summary>
        /// HardwareInventoryReport is 0, so an unassigned ReportName selects it.
        /// </summary>
        [EnumMember]
        HardwareInventoryReport,

        [EnumMember]
        LinkConfigurationReport,

        [EnumMember]
        EventReport,

        [EnumMember]
        ServiceConfigurationReport,

        [EnumMember]
        HardwareInventoryStatusReport,

        [EnumMember]
        FiberOpticsReport,

        [EnumMember]
        TunnelConfigurationReport,

        [EnumMember]
        PortOccupancyReport,

        [EnumMember]
        SyncEReport,

        [EnumMember]
        SoftwareReport
    }

    /// <summary>
    /// All possible report statuses during and after the report generation.
    /// </summary>
    public enum ReportStatus
    {
        /// <summary>
        /// ReportStatusPendingToRun is 0, the value of an unassigned ReportStatus. The states then
        /// run in declaration order up to ReportStatusNotRunning = 4.
        /// </summary>
        [EnumMember]
        ReportStatusPendingToRun,

        [EnumMember]
        ReportStatusRunning,

        [EnumMember]
        ReportStatusRunSuccessful,

        [EnumMember]
        ReportStatusRunFailed,

        [EnumMember]
        ReportStatusNotRunning
    }

    /// <summary>
    /// Supported report formats
    /// </summary>
    public enum ReportFormat
    {
        /// <summary>
        /// Each format is a distinct single bit, skipping 16, 32 and 64, so formats OR'ed together
        /// give distinct sums, for example Pdf | Csv = 3. No member is 0, so the default
        /// ReportFormat matches no named format.
        /// </summary>
        [EnumMember]
        Pdf = 1,

        [EnumMember]
        Csv = 2,

        [EnumMember]
        Docx = 4,

        [EnumMember]
        Html = 8,

        [EnumMember]
        Txt = 128,

        [EnumMember]
        Xls = 256,

        [EnumMember]
        Xlsx = 512
    }

    /// <summary>
    /// SFP is 0 and XFP is 1, so an unassigned SFPTypeName reads as SFP.
    /// </summary>
    public enum SFPTypeName
    {
        [EnumMember]
        SFP,
        [EnumMember]
        XFP
    }
}
