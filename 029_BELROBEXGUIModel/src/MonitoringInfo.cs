/*
 * Describes one kind of counter monitoring for the GUI. Each concrete subclass supplies a
 * description text, the counter properties to show and its monitoring kind, while the wizard
 * resource dictionary is set from outside.
 */
using System.Windows;
using BELROBEX.Common;
namespace BELROBEX.GUIModel
{
    using BELROBEX.GuiRD;

    public abstract class MonitoringInfo
    {
        /// <summary>
        /// Holds no value until a caller assigns it, because the class itself never fills it.
        /// </summary>
        public ResourceDictionary WizardXamlResourceDict { get; set; }
        public abstract string MonitoringInfoDescription { get; }
        public abstract ICounterProperties CounterProperties { get; }
        public abstract EnumMonitoringType MonitoringType { get; }
        /// <summary>
        /// Lists every counter group that a subclass can report through MonitoringType.
        /// </summary>
        public enum EnumMonitoringType
        {
            eMonitorPortCounters,
            eMonitorE1Counters,
            eMonitorE1T1DebugCounters,
            eMonitorC3794DebugCounters,
            eMonitorSyncECounters,
            eMonitorQosPolicerCounters,
            eMonitorQosQueueCounters,
            eMonitorCpuQosQueueCounters,
            eMonitorHQosQueueCounters,
            eMonitorSerialDebugCounters,
            eMonitorSerialEthernetCounters,
            eMonitor2W4WDebugCounters,
            eMonitorCodirDebugCounters,
            eMonitorCodirPortDebugCounters,
            eMonitorOLSDebugCounters,
            eMonitorOLSPortDebugCounters,
            eMonitorIEEE1588Counters,
            eMonitorHealthMonitorMemoryStatusCounters,
            eMonitorHealthMonitorCPUStatusCounters,
            eMonitorHealthMonitorDiskStatusCounters
        }
    }
}
