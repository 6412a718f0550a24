/*
 * Wizard-side store for CPU QoS data: name, current step, modify mode, created protocol address
 * and per-card properties. Its setters each change one card's settings, found by address, and
 * report through a ref MethodResult.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Wizard;
using System.Collections.Generic;
using System.Net.Sockets;

namespace BELROBEX.NetworkConfigurator.CpuQos
{
    public interface ICpuQosWizardDataHandler : IWizardDataHandler
    {
        string Name { get; set; }
        CpuQosWizardStep CpuQosWizardStep { get; set; }    
        /// <summary>
        /// Keyed by address, not by card object, as SerializeProtocolToDataHandler fills it.
        /// </summary>
        Dictionary<Common.Address, CpuQosCardProperty> CpuQosCards { get; set; }
        Common.Address CreatedProtocol { get; set; }
        bool ModifyMode { get; set; }
        void SetMaxBurstMaxRate(Common.Address address, int maxBurstValue, int maxRateValue, ref Common.MethodResult result);
        /// <summary>
        /// Queue is a byte here, like the queue keys of LoadCpuQosQueueRateLimit.
        /// </summary>
        void SetRateLimit2QueueMapping(Common.Address address, byte queue, int maxRate, int maxBurst, ref Common.MethodResult result);
        /// <summary>
        /// Protocol and priority type arrive as strings, while ICpuQosEnabledElement takes
        /// CpuQos.Protocols and CpuQos.PriorityType values.
        /// </summary>
        void SetProtocolIngressQueueMapping(Common.Address address, string protocol, int queue, ref Common.MethodResult result);
        void SetProtocolEgressQueueMapping(Common.Address address, string protocol, string priorityType, int priority, int queue, ref Common.MethodResult result);
        void ClearModuleSettings(Common.Address card, ref Common.MethodResult result);
        void SetMacMoveQueue(Common.Address address, int queue, ref Common.MethodResult result);
        void SetRateLimitMacMove(Common.Address address, int maxRate, int maxBurst, ref Common.MethodResult result);
    }
}
