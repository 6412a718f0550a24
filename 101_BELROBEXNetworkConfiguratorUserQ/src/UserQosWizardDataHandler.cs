/*
 * A typed view over UserQosWizardData. The name, step and modify flag live in the wizard's generic
 * property storage. Per-port setters first check value ranges with the extension methods below,
 * then write into the port's UserQosPortProperty, creating that entry on first use. A bad value
 * adds an error code to result and leaves the data untouched. A one-entry cache holds the settings
 * object of the last port addressed, and it is dropped whenever a port is removed or the whole map
 * is replaced.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using BELROBEX.Common.Util;

namespace BELROBEX.NetworkConfigurator.UserQos
{
    public class UserQosWizardDataHandler : WizardDataHandler, IUserQosWizardDataHandler
    {
        protected UserQosWizardData TheWizardData
        {
            // Throws InvalidCastException if WizardData holds another wizard data type.
            get { return (UserQosWizardData)WizardData; }
            set { WizardData = value; }
        }

        public string Name
        {
            get
            {
                // Reads the empty string when no name was stored.
                return TheWizardData.GetProperty<string>("Protocol Name", "");
            }

            set
            {
                TheWizardData.SetProperty("Protocol Name", value);
            }
        }

        public UserQosWizardStep UserQosWizardStep
        {
            get
            {
                // The step is stored as an int on the base data and cast to the enum here.
                return (UserQosWizardStep)TheWizardData.WizardStep;
            }
            set
            {
                TheWizardData.WizardStep = (int)value;
            }
        }

        public bool ModifyMode
        {
            get
            {
                // Defaults to false when the flag was never stored.
                return WizardData.GetProperty("ModifyMode", false);
            }
            set
            {
                WizardData.SetProperty("ModifyMode", value);
            }
        }

        public void ClearPortSettings(Address port, ref MethodResult result)
        {
            // Removing an absent port is a no-op; the cache is cleared anyway so that later
            // setters cannot write into a detached settings object.
            UserQosPorts.Remove(port);
            lastusedPortSetting = null;
        }

        public void SetDefaultCos(Address address, int value, ref MethodResult result)
        {
            // For example, a value of 8 is rejected and nothing is created for the port.
            if (!value.IsValidCosValue())
            {
                result.AddNcErrorCode(NCErrorCode.UserQosInvalidCosValue);
                return;
            }

            GetPortPropertyForAddress(address).DefaultCoS = value;
        }

        /// <summary>
        /// Always either null or the very object stored in UserQosPorts under its Address.
        /// </summary>
        private UserQosPortProperty lastusedPortSetting;
        
        /// <summary>
        /// Returns the cached entry when the address matches; otherwise it looks the port up, or
        /// creates an entry with Address set and inserts it. For example, SetDefaultCos(a, 3)
        /// followed by SetCos2IntPrioMapping(a, 1, 2) hits the map once and then reuses the cached
        /// entry.
        /// </summary>
        private UserQosPortProperty GetPortPropertyForAddress(Address address)
        {
            if (lastusedPortSetting == null || !lastusedPortSetting.Address.Equals(address))
            {
                UserQosPortProperty property;
                if (UserQosPorts.TryGetValue(address, out property))
                {
                    lastusedPortSetting = property;
                }
                else
                {
                    var usedPortSettings = new UserQosPortProperty();
                    usedPortSettings.Address = address;
                    UserQosPorts[address] = usedPortSettings;
                    lastusedPortSetting = usedPortSettings;
                }
            }
            return lastusedPortSetting;
        }

        public void SetPreferredPriorityMapping(Address address, UserQos.PreferedPriorityMapping value, ref MethodResult result)
        {
            GetPortPropertyForAddress(address).PreferedPriorityMapping = value;
        }

        public void SetQueueSchedulerAlgorithm(Address address, UserQos.QueueSchedulerAlgorithm value, ref MethodResult result)
        {
            GetPortPropertyForAddress(address).QueueSchedulerAlgorithm = value;

            // Switching to strict priority discards all queue weights by giving the port a new
            // empty weight map.
            if (value == UserQos.QueueSchedulerAlgorithm.StrictPriority)
            {
                lastusedPortSetting.QueueWeight = new Dictionary<byte, byte>();
            }
        }

        public void SetCos2IntPrioMapping(Address address, byte cosValue, byte priorityValue, ref MethodResult result)
        {
            if (!priorityValue.IsValidPriorityValue())
            {
                result.AddNcErrorCode(NCErrorCode.UserQosInvalidPriorityValue);
                return;
            }

            if (!cosValue.IsValidCosValue())
            {
                result.AddNcErrorCode(NCErrorCode.UserQosInvalidCosValue);
                return;
            }

            // A repeated CoS value overwrites its earlier priority.
            GetPortPropertyForAddress(address).Cos2IntPrioMapping[cosValue] = priorityValue;
        }

        public void SetQueueWeight(Address address, byte queue, byte weight, ref MethodResult result)
        {
            if (!queue.IsValidQueueNumber())
            {
                result.AddNcErrorCode(NCErrorCode.UserQosInvalidQueueNumber);
                return;
            }

            if (!weight.IsValidWeightValue())
            {
                result.AddNcErrorCode(NCErrorCode.UserQosInvalidQueueWeightValue);
                return;
            }

            UserQosPortProperty userQosPort;
            // Unlike the other setters, this one never creates a port entry. The scheduler
            // algorithm must be set first, and to something other than strict priority.
            if (!UserQosPorts.TryGetValue(address, out userQosPort) || userQosPort.QueueSchedulerAlgorithm == UserQos.QueueSchedulerAlgorithm.StrictPriority)
            {
                result.AddNcErrorCode(NCErrorCode.UserQosQueueWeightCanOnlyBeSetWhenQueueTypeIsWeightedRoundRobinOrWeightedDeficitRoundRobin);
                return;
            }

            // For example, queue 3 with weight 50 is stored, while queue 0, queue 9, weight 0 and
            // weight 128 are all rejected above.
            GetPortPropertyForAddress(address).QueueWeight[queue] = weight;
        }

        public void SetDscp2IntPrioMapping(Address address, byte dscpValue, byte priorityValue, ref MethodResult result)
        {
            if (!priorityValue.IsValidPriorityValue())
            {
                result.AddNcErrorCode(NCErrorCode.UserQosInvalidPriorityValue);
                return;
            }

            if (!dscpValue.IsValidDscpValue())
            {
                result.AddNcErrorCode(NCErrorCode.UserQosInvalidDscpValue);
                return;
            }

            GetPortPropertyForAddress(address).Dscp2IntPrioMapping[dscpValue] = priorityValue;
        }

        public void SetVlanId2IntPrioMapping(Address address, short vlanId, byte priorityValue, ref MethodResult result)
        {
            if (!priorityValue.IsValidPriorityValue())
            {
                result.AddNcErrorCode(NCErrorCode.UserQosInvalidPriorityValue);
                return;
            }

            // VLAN IDs 1 and 4095 are out of range and rejected.
            if (!vlanId.IsValidVlanId())
            {
                result.AddNcErrorCode(NCErrorCode.UserQosInvalidVlanIdValue);
                return;
            }

            // This VLAN map is what the create step checks for conflicts.
            GetPortPropertyForAddress(address).VlanId2IntPrioMapping[vlanId] = priorityValue;
        }

        public void SetIntPrio2QueueMapping(Address address, byte intPrio, byte queue, ref MethodResult result)
        {
            if (!intPrio.IsValidPriorityValue())
            {
                result.AddNcErrorCode(NCErrorCode.UserQosInvalidPriorityValue);
                return;
            }

            if (!queue.IsValidQueueNumber())
            {
                result.AddNcErrorCode(NCErrorCode.UserQosInvalidQueueNumber);
                return;
            }

            // Keyed by internal priority 0 to 7, with each value a queue from 1 to 8.
            GetPortPropertyForAddress(address).IntPrio2QueueMapping[intPrio] = queue;
        }



        public UserQosWizardDataHandler(string wizardType) : base(wizardType)
        { }

        public UserQosWizardDataHandler(UserQosWizardData data) : base(data)
        { }

        public UserQosWizardDataHandler()
        { }

        public override WCFWizardData CreateWizardDataForType(string type)
        {
            // Always creates user QoS wizard data, whatever type name is passed.
            return new UserQosWizardData();
        }

        public Dictionary<Address, UserQosPortProperty> UserQosPorts
        {
            get
            {
                return TheWizardData.UserQosPorts;
            }
            set
            {
                TheWizardData.UserQosPorts = value;
                // The cached entry may belong to the old map, so it is dropped.
                lastusedPortSetting = null;
            }
        }

        public Address CreatedProtocol
        {
            get
            {
                // Returns the fixed protocol address, not the value last assigned.
                return ResultingAddress;
            }
            set
            {
                // Keeps exactly one element under this label by clearing the list before adding.
                TheWizardData.ClearInvolvedElementList("Created UserQos Protocol");
                TheWizardData.AddInvolvedElement("Created UserQos Protocol", value);
            }
        }

        private UserQosPortProperty GetPort(Address portAddress, ref MethodResult result)
        {
            if (UserQosPorts == null)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.IPACLAtLeastOnePortMustBeSelected));
                return null;
            }

            UserQosPortProperty property;
            if (!UserQosPorts.TryGetValue(portAddress, out property))
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.portNotFound));
                return null;
            }

            result = MethodResult.OK;
            return property;
        }

        public override Address ResultingAddress
        {
            get
            {
                // Only one user QoS protocol exists, at a fixed address.
                return UserQos.ProtocolAddress;
            }
        }
    }

    /// <summary>
    /// Range checks behind the setters: priority and CoS 0 to 7, DSCP 0 to 63, VLAN ID 2 to 4094,
    /// queue number 1 to 8, queue weight 1 to 127, with both bounds inclusive.
    /// </summary>
    internal static class UserQosValueValidationExtensions
    {
        public static bool IsValidPriorityValue(this byte value)
        {
            return value >= 0 && value <= 7;
        }

        public static bool IsValidCosValue(this int value)
        {
            // The int overload serves SetDefaultCos; the byte overload serves the mapping keys.
            return value >= 0 && value <= 7;
        }

        public static bool IsValidCosValue(this byte value)
        {
            return value >= 0 && value <= 7;
        }

        public static bool IsValidDscpValue(this byte value)
        {
            return value >= 0 && value <= 63;
        }

        public static bool IsValidVlanId(this short value)
        {
            return value >= 2 && value <= 4094;
        }

        public static bool IsValidQueueNumber(this byte value)
        {
            return value >= 1 && value <= 8;
        }

        public static bool IsValidWeightValue(this byte value)
        {
            return value >= 1 && value <= 127;
        }
    }
}
