/*
 * Contract for a loadable network element that can take CPU QoS settings. These cover total and
 * per-queue rate limits, protocol-to-queue mappings for ingress and egress, a MAC move queue with
 * its own rate limit, and card defaults. Each load call returns a Scenario.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using System;
using System.Collections.Generic;

namespace BELROBEX.NetworkConfigurator.CpuQos
{
    public interface ICpuQosEnabledElement : ILoadableElementNC, INetworkElementElementNc
    {
        Scenario LoadCpuQosTotalRateLimit(int maxRate, int maxBurst);
        Scenario LoadCpuQosQueueRateLimit(IEnumerable<KeyValuePair<byte, Tuple<int, int>>> mappings);
        Scenario LoadCpuQosProtocolIngressQueueMapping(IEnumerable<KeyValuePair<CpuQos.Protocols, int>> mappings);
        /// <summary>
        /// Both arguments share one shape: protocol and priority type map to a pair of ints, with
        /// measuredMappings given alongside mappings.
        /// </summary>
        Scenario LoadCpuQosProtocolEgressQueueMapping(IEnumerable<KeyValuePair<Tuple<CpuQos.Protocols, CpuQos.PriorityType>, Tuple<int, int>>> mappings, IEnumerable<KeyValuePair<Tuple<CpuQos.Protocols, CpuQos.PriorityType>, Tuple<int, int>>> measuredMappings);
        Scenario LoadMacMoveQueue(int queue);
        Scenario LoadMacMoveRateLimit(int maxRate, int maxBurst);      
        Scenario LoadCpuDefaults(CpuQosCardProperty cardProperty);     
    }
}
