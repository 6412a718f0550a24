/*
 * Defines the steps of the User QoS wizard and the data it carries between them. Port settings are
 * keyed by Address rather than by port object. Every setter reports its outcome through a ref
 * MethodResult instead of a return value.
 */
using BELROBEX.Common;
using System.Collections.Generic;

namespace BELROBEX.NetworkConfigurator.UserQos
{
    public enum UserQosWizardStep
    {
        CreateUserQos,
        RetreiveUserQos
    }

    public interface IUserQosWizardDataHandler : IWizardDataHandler
    {
        string Name { get; set; }

        UserQosWizardStep UserQosWizardStep { get; set; }

        /// <summary>
        /// UserQosWizardStepHandler fills this dictionary by re-keying the protocol's port
        /// dictionary on each port's Address.
        /// </summary>
        Dictionary<Address, UserQosPortProperty> UserQosPorts { get; set; }

        Address CreatedProtocol { get; set; }

        bool ModifyMode { get; set; }

        /// <summary>
        /// Each setter targets one port by its Address, and each mapping setter sets a single
        /// key/value entry per call.
        /// </summary>
        void SetDefaultCos(Address address, int value, ref MethodResult result);

        void SetPreferredPriorityMapping(Address address, UserQos.PreferedPriorityMapping value, ref MethodResult result);

        void SetQueueSchedulerAlgorithm(Address address, UserQos.QueueSchedulerAlgorithm value, ref MethodResult result);

        void SetCos2IntPrioMapping(Address address, byte cosValue, byte priorityValue, ref MethodResult result);

        void SetQueueWeight(Address address, byte queue, byte weight, ref MethodResult result);

        void SetDscp2IntPrioMapping(Address address, byte dscpValue, byte priorityValue, ref MethodResult result);

        void SetVlanId2IntPrioMapping(Address address, short vlanId, byte priorityValue, ref MethodResult result);

        void SetIntPrio2QueueMapping(Address address, byte priority, byte queue, ref MethodResult result);

        void ClearPortSettings(Address port, ref MethodResult result);
    }
}
