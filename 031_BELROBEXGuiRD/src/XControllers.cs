/*
 * Defines the shared enums of the GUI layer. They cover the server holding an element, LED
 * visibility and status, three-state check boxes, property change kind and owner, and element and
 * load actions. They also cover alarm levels, counter kinds, graph control kinds and port
 * locations.
 */
using BELROBEX.Common;
using BELROBEX.Common.Util;
using System.Threading;
using System.Windows;
using BELROBEX.GuiRD;

namespace BELROBEX.GuiRD
{
    /// <summary>
    /// Used as IElement.NdacServerId; the e-prefixed values name servers, and the last two cover
    /// special cases.
    /// </summary>
    public enum EnumNdacServerId
    {
        eNdacElementManager,
        eNdacNetworkConfigurator,
        eNdacNetworkMonitor,
        eNdacInventoryManager,
        eNdacLogServer,
        eNdacSnmpNorthbound,
        /// <summary>An element that no server holds (the configured root, a generic element).</summary>
        Unknown,
        /// <summary>An ID card whose configured and measured values come from the same element manager.</summary>
        ID_CARD
    }

    public enum EnumLedVisibility
    {
        None,
        Status,
        Config
    }

    /// <summary>
    /// Underlying int values are 0, 1 and 2 in order, placing TreeState between NotChecked and
    /// Checked.
    /// </summary>
    public enum EnumCheckBox : int
    {
        NotChecked,
        TreeState,
        Checked
    }

    public enum ChangedPropertyType
    {
        eConfiguredProperty,
        eMeasuredProperty
    }

    public enum CounterControlMode
    {
        Monitor,
        SnmpNorthboundConfig
    }

    public enum EPropertyOwner
    {
        eEm,
        eNc
    }

    /// <summary>
    /// Passed to IGraphControlVM.GraphChangeElement for a parent-child change.
    /// </summary>
    public enum ElementAction
    {
        Add,
        Remove,
        UpdateToRemove
    }

    public enum EnumAction
    {
        GetScenariosFirst,
        LoadElement,
        UnloadElement
    }

    /// <summary>
    /// Underlying values run 0 to 3 from None up to CriticalAlarm.
    /// </summary>
    public enum EnumAlarmStatus
    {
        None,
        MinorAlarm,
        MajorAlarm,
        CriticalAlarm
    }

    /// <summary>
    /// Counter kinds for ports, cards, QoS queues, synchronization, IEEE1588 and health monitoring.
    /// </summary>
    public enum EnumCounterType
    {
        Port,
        Mstp,
        E1Module,
        E1Bundle,
        E1T1Port,
        SyncESystemStatus,
        SyncEClockStatus,
        C3794Card,
        QosPolicers,
        QosQueues,
        CpuQosQueues,
        HQosQueues,
        SerialCard,
        SerialEthernetServiceModuleStats,
        SerialEthernetServicePortStats,
        C2W4WCard,
        FourCodirCard,
        FourCodirPort,
        OLSCard,
        OLSPort,
        IEEE1588,
        HealthMonitorMemoryStatus,
        HealthMonitorCPUStatus,
        HealthMonitorDiskStatus,
        /// <summary>A row without counters (the row tags' default).</summary>
        Undefined
    }

    /// <summary>
    /// Used by IElement.ElementStatus and ITreeViewHandler.GetItemStatus. The alarm names match
    /// EnumAlarmStatus but their ints differ: MinorAlarm is 2 here and 1 there.
    /// </summary>
    public enum EnumLedStatus
    {
        Init,
        Active,
        MinorAlarm,
        MajorAlarm,
        CriticalAlarm,
        Standby,
        Invisible,
        Unreachable
    }

    /// <summary>
    /// Chosen when IAppControlFactory.CreateGraph builds a graph view model.
    /// </summary>
    public enum GraphControlType
    {
        MainNetwork,
        ElementNetwork,
        Zoom3LElementNetwork,
        Zoom2LElementNetwork,
        MainElement,
        ElementElement
    }

    /// <summary>
    /// Used when adding ports to a graph and when filtering view-content ports by side.
    /// </summary>
    public enum PortLocation
    {
        North,
        South
    }
}
