using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.PropertyContainer;
using BELROBEX.NetworkConfigurator.Protocol;

namespace BELROBEX.NetworkConfigurator.UserQos
{
    /// <summary>
    /// The user QoS protocol: one instance for the network, holding per port (one dependent
    /// element per port) the default CoS, the preferred priority source, the queue scheduler with
    /// its weights and the CoS, DSCP and VLAN to internal priority and internal priority to queue
    /// mappings. The switch gets them through IUserQosEnabledElement.
    /// </summary>
    public class UserQos : NCProtocol, IUserQosProtocol
    {
        public static string DefaultName { get; } = "DefaultUserQos";

        public static string ProtocolTypeName { get; } = "UserQos";

        public static Address ProtocolAddress => Address.FromString("PROTOCOL://" + ProtocolTypeName + "/" + DefaultName);

        /// <summary>Which priority of a frame the port takes: its CoS or its DSCP.</summary>
        [DataContract]
        public enum PreferedPriorityMapping
        {
            [EnumMember]
            Cos,
            [EnumMember]
            Dscp
        }

        /// <summary>How the port serves its queues; only the weighted ones take queue weights.</summary>
        [DataContract]
        public enum QueueSchedulerAlgorithm
        {
            [EnumMember]
            StrictPriority,
            [EnumMember]
            WeightedRoundRobin,
            [EnumMember]
            WeightedDeficitRoundRobin
        }

        #region Properties of a port

        public class DefaultCoSValue : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue() => 0;
        }

        public class PreferedPriorityMappingValue : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue() => (int)PreferedPriorityMapping.Cos;
        }

        public class QueueSchedulerAlgorithmValue : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue() => (int)QueueSchedulerAlgorithm.StrictPriority;
        }

        public class Cos2IntPrioMapping : NCPropertyImplementation<string>
        {
            public override string GetDefaultValue() => "";
        }

        public class QueueWeight : NCPropertyImplementation<string>
        {
            public override string GetDefaultValue() => "";
        }

        public class Dscp2IntPrioMapping : NCPropertyImplementation<string>
        {
            public override string GetDefaultValue() => "";
        }

        public class VlanId2IntPrioMapping : NCPropertyImplementation<string>
        {
            public override string GetDefaultValue() => "";
        }

        public class IntPrio2QueueMapping : NCPropertyImplementation<string>
        {
            public override string GetDefaultValue() => "";
        }

        #endregion

        public UserQos(INetworkElementContainer nc, ref MethodResult result) : base(nc, DefaultName, ProtocolTypeName, ref result)
        {
        }

        public UserQos(INetworkElementContainer nc, int databaseId) : base(nc, databaseId)
        {
            ConfiguringState = Protocol.ConfiguringState.Unknown;
        }

        public UserQos(INetworkElementContainer nc, string name, Guid guid) : base(nc, name, ProtocolTypeName, guid)
        {
            ConfiguringState = Protocol.ConfiguringState.Unknown;
        }

        public override void AddElementToProtocol(IElementNc element, ref MethodResult result)
        {
            if (element is IUserQosPort)
            {
                AddProtocolDependentElement(element);
                return;
            }
            result.AddErrorCode(new NCMethodResult(NCErrorCode.cannotAddElementToProtocol, element));
        }

        public override List<IProperty> CreatePropertiesForDependentElement(List<IElementNc> elementList, bool shared)
        {
            var properties = new List<IProperty>();
            if (elementList.Count == 1 && elementList[0].AddressType == AddressType.PortAddress)
            {
                properties.Add(new GenericNCProperty<int>(this, new DefaultCoSValue(), setDefaultValue: false));
                properties.Add(new GenericNCProperty<int>(null, new PreferedPriorityMappingValue(), setDefaultValue: false));
                properties.Add(new GenericNCProperty<int>(null, new QueueSchedulerAlgorithmValue(), setDefaultValue: false));
                properties.Add(new GenericNCSequentialListProperty<string>(null, new Cos2IntPrioMapping()));
                properties.Add(new GenericNCSequentialListProperty<string>(null, new QueueWeight()));
                properties.Add(new GenericNCSequentialListProperty<string>(null, new Dscp2IntPrioMapping()));
                properties.Add(new GenericNCSequentialListProperty<string>(null, new VlanId2IntPrioMapping()));
                properties.Add(new GenericNCSequentialListProperty<string>(null, new IntPrio2QueueMapping()));
            }
            return properties;
        }

        // One instance for the whole network.
        public override int GetMaximumAllowedProtocolsOfThisType(IElementNc element) => 1;

        public override void RemoveElementFromProtocol(IElementNc element, ref MethodResult result)
        {
            result = MethodResult.OK;
            if (element.AddressType == AddressType.PortAddress)
            {
                DeleteProtocolDependentElement(element);
                element.DisableProtocol(this);
            }
        }

        public override List<string> GetSpecificDDMibPropertyNames()
        {
            return new List<string>();
        }

        public override T GetDefaultDDMibPropertyValue<T>(IProtocolDependentElement pde, string propertyName, int ddmibVersion)
        {
            return default(T);
        }

        public override bool CanBeAutoRemoved(IElementNc elementNc, ref MethodResult result)
        {
            return true;
        }

        public override bool DeleteAllowed(ref MethodResult result)
        {
            return true;
        }

        public override MonitoringData GetMonitoringProperties(ref MethodResult result)
        {
            return new UserQosMonitoringData();
        }

        #region Settings per port

        /// <summary>
        /// Rebuilt from the port dependent elements on every read; assigning replaces them (ports
        /// left out lose their settings).
        /// </summary>
        public Dictionary<IUserQosPort, UserQosPortProperty> UserQosPorts
        {
            get
            {
                var ports = new Dictionary<IUserQosPort, UserQosPortProperty>();
                foreach (var pde in GetDependentElements(AddressType.PortAddress))
                {
                    var port = pde.NcElement as IUserQosPort;
                    if (port != null)
                    {
                        ports.Add(port, ReadPortProperty(pde));
                    }
                }
                return ports;
            }
            set
            {
                foreach (var port in UserQosPorts.Keys.Except(value.Keys))
                {
                    DeleteProtocolDependentElement(port);
                }
                foreach (var port in value)
                {
                    MethodResult result = MethodResult.OK;
                    var pde = AddProtocolDependentElement(port.Key);
                    pde.SetPropertyValue(nameof(DefaultCoSValue), port.Value.DefaultCoS, ref result);
                    pde.SetPropertyValue(nameof(PreferedPriorityMappingValue), (int)port.Value.PreferedPriorityMapping, ref result);
                    pde.SetPropertyValue(nameof(QueueSchedulerAlgorithmValue), (int)port.Value.QueueSchedulerAlgorithm, ref result);
                    pde.SetPropertyDictionary(nameof(Cos2IntPrioMapping), port.Value.Cos2IntPrioMapping ?? new Dictionary<byte, byte>(), ref result);
                    pde.SetPropertyDictionary(nameof(QueueWeight), port.Value.QueueWeight ?? new Dictionary<byte, byte>(), ref result);
                    pde.SetPropertyDictionary(nameof(Dscp2IntPrioMapping), port.Value.Dscp2IntPrioMapping ?? new Dictionary<byte, byte>(), ref result);
                    pde.SetPropertyDictionary(nameof(VlanId2IntPrioMapping), port.Value.VlanId2IntPrioMapping ?? new Dictionary<short, byte>(), ref result);
                    pde.SetPropertyDictionary(nameof(IntPrio2QueueMapping), port.Value.IntPrio2QueueMapping ?? new Dictionary<byte, byte>(), ref result);
                }
            }
        }

        private static UserQosPortProperty ReadPortProperty(IProtocolDependentElement pde)
        {
            MethodResult result = MethodResult.OK;
            return new UserQosPortProperty
            {
                Address = pde.NcElement.Address,
                DefaultCoS = pde.GetPropertyValue<int>(nameof(DefaultCoSValue), ref result),
                PreferedPriorityMapping = (PreferedPriorityMapping)pde.GetPropertyValue<int>(nameof(PreferedPriorityMappingValue), ref result),
                QueueSchedulerAlgorithm = (QueueSchedulerAlgorithm)pde.GetPropertyValue<int>(nameof(QueueSchedulerAlgorithmValue), ref result),
                Cos2IntPrioMapping = pde.GetPropertyDictionary<byte, byte>(nameof(Cos2IntPrioMapping), ref result),
                QueueWeight = pde.GetPropertyDictionary<byte, byte>(nameof(QueueWeight), ref result),
                Dscp2IntPrioMapping = pde.GetPropertyDictionary<byte, byte>(nameof(Dscp2IntPrioMapping), ref result),
                VlanId2IntPrioMapping = pde.GetPropertyDictionary<short, byte>(nameof(VlanId2IntPrioMapping), ref result),
                IntPrio2QueueMapping = pde.GetPropertyDictionary<byte, byte>(nameof(IntPrio2QueueMapping), ref result)
            };
        }

        #endregion

        #region Scenarios

        public override Scenario GetLoadNCElementScenarios(ILoadableElementNC element)
        {
            return new Scenario(element.Address);
        }

        /// <summary>
        /// Unloading removes the mappings the device holds (as measured) from the ports of this
        /// element.
        /// </summary>
        protected internal override Scenario GetUnloadNCElementScenarios(ILoadableElementNC element, IMeasuredModel measuredModel, INetworkConfigurator nc)
        {
            var scenario = new Scenario(element.Address);
            var switchElement = element as IUserQosEnabledElement;
            if (switchElement != null)
            {
                scenario.Combine(UnloadPdes(switchElement, DependentElements.Where(pde => pde.NcElement is IUserQosPort).ToList(), measuredModel));
            }
            return scenario;
        }

        public override Scenario GetModifyNCElementScenarios(ILoadableElementNC element, ICollection<string> changedProperties, IMeasuredModel measuredModel)
        {
            // The protocol itself has no settings for the device; they are all per port.
            return new Scenario(element.Address);
        }

        public override Scenario GetPDEModificationScenarios(ILoadableElementNC element,
                                                            ICollection<IProtocolDependentElement> pdesToLoad,
                                                            ICollection<IProtocolDependentElement> pdesToUnload,
                                                            ICollection<PDEModificationInfo> pdesToModify,
                                                            IMeasuredModel measuredModel)
        {
            var scenario = new Scenario(element.Address);
            var switchElement = element as IUserQosEnabledElement;
            if (switchElement != null)
            {
                scenario.Combine(UnloadPdes(switchElement, pdesToUnload, measuredModel));
                scenario.Combine(ModifyPdes(switchElement, pdesToModify));
                scenario.Combine(LoadPdes(switchElement, pdesToLoad));
            }
            return scenario;
        }

        /// <summary>
        /// Sends all settings of each port: its default CoS, preferred mode and scheduler, then the
        /// queue weights and the mappings that hold entries.
        /// </summary>
        private Scenario LoadPdes(IUserQosEnabledElement element, ICollection<IProtocolDependentElement> pdesToLoad)
        {
            var scenario = new Scenario(element.Address);
            foreach (var pde in pdesToLoad)
            {
                var port = pde.NcElement as IUserQosPort;
                if (port == null)
                {
                    continue;
                }
                scenario.AddComment($"LOAD: UserQos for port {port}");
                UserQosPortProperty settings = ReadPortProperty(pde);
                scenario.Combine(element.LoadUserQosDefaultCosValuePriority(port, settings.DefaultCoS));
                scenario.Combine(element.LoadUserQosPreferedMode(port, settings.PreferedPriorityMapping == PreferedPriorityMapping.Dscp));
                scenario.Combine(element.LoadUserQosQueueSchedulerAlgorithm(port, settings.QueueSchedulerAlgorithm));
                if (settings.QueueWeight.Any())
                {
                    scenario.Combine(element.LoadUserQosQueueWeights(port, settings.QueueWeight));
                }
                if (settings.Cos2IntPrioMapping.Any())
                {
                    scenario.Combine(element.LoadUserQosCosMapping(port, settings.Cos2IntPrioMapping));
                }
                if (settings.Dscp2IntPrioMapping.Any())
                {
                    scenario.Combine(element.LoadUserQosDscpMapping(port, settings.Dscp2IntPrioMapping));
                }
                if (settings.VlanId2IntPrioMapping.Any())
                {
                    scenario.Combine(element.LoadUserQosVlanMapping(port, settings.VlanId2IntPrioMapping));
                }
                if (settings.IntPrio2QueueMapping.Any())
                {
                    scenario.Combine(element.LoadUserQosInternalPriorityMapping(port, settings.IntPrio2QueueMapping));
                }
            }
            return scenario;
        }

        /// <summary>
        /// Removes the mappings the measured protocol (same Guid) holds for each port.
        /// </summary>
        private Scenario UnloadPdes(IUserQosEnabledElement element, ICollection<IProtocolDependentElement> pdesToUnload, IMeasuredModel measuredModel)
        {
            var scenario = new Scenario(element.Address);
            var measuredProtocol = measuredModel.FindNetworkElement<IUserQosProtocol>(Guid);
            if (measuredProtocol == null)
            {
                return scenario;
            }
            Dictionary<IUserQosPort, UserQosPortProperty> measuredPorts = measuredProtocol.UserQosPorts;
            foreach (var pde in pdesToUnload)
            {
                var port = pde.NcElement as IUserQosPort;
                UserQosPortProperty measured = port == null ? null
                    : measuredPorts.Where(p => p.Key.Address.Equals(port.Address)).Select(p => p.Value).FirstOrDefault();
                if (measured == null)
                {
                    continue;
                }
                if (measured.Cos2IntPrioMapping.Any())
                {
                    scenario.Combine(element.UnloadUserQosCosMapping(port, measured.Cos2IntPrioMapping.Keys));
                }
                if (measured.Dscp2IntPrioMapping.Any())
                {
                    scenario.Combine(element.UnloadUserQosDscpMapping(port, measured.Dscp2IntPrioMapping.Keys));
                }
                if (measured.VlanId2IntPrioMapping.Any())
                {
                    scenario.Combine(element.UnloadUserQosVlanMapping(port, measured.VlanId2IntPrioMapping.Keys));
                }
                if (measured.IntPrio2QueueMapping.Any())
                {
                    scenario.Combine(element.UnloadUserQosInternalPriorityMapping(port, measured.IntPrio2QueueMapping.Keys));
                }
            }
            return scenario;
        }

        /// <summary>
        /// Sends only what differs from the device: changed single settings again, removed mapping
        /// entries unloaded, new and changed entries loaded (changed internal priority entries
        /// modified).
        /// </summary>
        private Scenario ModifyPdes(IUserQosEnabledElement element, ICollection<PDEModificationInfo> pdesToModify)
        {
            var scenario = new Scenario(element.Address);
            foreach (var info in pdesToModify)
            {
                var port = info.ExpectedPDE.NcElement as IUserQosPort;
                if (port == null)
                {
                    continue;
                }
                UserQosPortProperty expected = ReadPortProperty(info.ExpectedPDE);
                UserQosPortProperty measured = ReadPortProperty(info.MeasuredPDE);

                if (expected.DefaultCoS != measured.DefaultCoS)
                {
                    scenario.Combine(element.LoadUserQosDefaultCosValuePriority(port, expected.DefaultCoS));
                }
                if (expected.PreferedPriorityMapping != measured.PreferedPriorityMapping)
                {
                    scenario.Combine(element.LoadUserQosPreferedMode(port, expected.PreferedPriorityMapping == PreferedPriorityMapping.Dscp));
                }
                if (expected.QueueSchedulerAlgorithm != measured.QueueSchedulerAlgorithm)
                {
                    scenario.Combine(element.LoadUserQosQueueSchedulerAlgorithm(port, expected.QueueSchedulerAlgorithm));
                }
                var weights = Changes(expected.QueueWeight, measured.QueueWeight);
                if (weights.Item1.Any())
                {
                    scenario.Combine(element.LoadUserQosQueueWeights(port, weights.Item1));
                }

                var cos = Changes(expected.Cos2IntPrioMapping, measured.Cos2IntPrioMapping);
                if (cos.Item2.Any())
                {
                    scenario.Combine(element.UnloadUserQosCosMapping(port, cos.Item2));
                }
                if (cos.Item1.Any())
                {
                    scenario.Combine(element.LoadUserQosCosMapping(port, cos.Item1));
                }

                var dscp = Changes(expected.Dscp2IntPrioMapping, measured.Dscp2IntPrioMapping);
                if (dscp.Item2.Any())
                {
                    scenario.Combine(element.UnloadUserQosDscpMapping(port, dscp.Item2));
                }
                if (dscp.Item1.Any())
                {
                    scenario.Combine(element.LoadUserQosDscpMapping(port, dscp.Item1));
                }

                var vlan = Changes(expected.VlanId2IntPrioMapping, measured.VlanId2IntPrioMapping);
                if (vlan.Item2.Any())
                {
                    scenario.Combine(element.UnloadUserQosVlanMapping(port, vlan.Item2));
                }
                if (vlan.Item1.Any())
                {
                    scenario.Combine(element.LoadUserQosVlanMapping(port, vlan.Item1));
                }

                var internalPriorities = Changes(expected.IntPrio2QueueMapping, measured.IntPrio2QueueMapping);
                var added = internalPriorities.Item1.Where(e => !measured.IntPrio2QueueMapping.ContainsKey(e.Key)).ToList();
                var modified = internalPriorities.Item1.Where(e => measured.IntPrio2QueueMapping.ContainsKey(e.Key)).ToList();
                if (internalPriorities.Item2.Any())
                {
                    scenario.Combine(element.UnloadUserQosInternalPriorityMapping(port, internalPriorities.Item2));
                }
                if (modified.Any())
                {
                    scenario.Combine(element.ModifyUserQosInternalPriorityMapping(port, modified));
                }
                if (added.Any())
                {
                    scenario.Combine(element.LoadUserQosInternalPriorityMapping(port, added));
                }
            }
            return scenario;
        }

        /// <summary>
        /// The new or changed entries of the expected mapping, and the keys only the measured one
        /// holds.
        /// </summary>
        private static Tuple<List<KeyValuePair<TKey, TValue>>, List<TKey>> Changes<TKey, TValue>(Dictionary<TKey, TValue> expected, Dictionary<TKey, TValue> measured)
        {
            var changed = expected.Where(e => !measured.ContainsKey(e.Key) || !Equals(measured[e.Key], e.Value)).ToList();
            var removed = measured.Keys.Where(k => !expected.ContainsKey(k)).ToList();
            return Tuple.Create(changed, removed);
        }

        #endregion
    }
}
