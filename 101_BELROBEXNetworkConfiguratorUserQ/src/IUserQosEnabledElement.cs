/*
 * Declares the User QoS operations a network element offers for a port. They load and unload CoS,
 * DSCP and VLAN-to-priority mappings, and set the default CoS, DSCP preference, queue scheduling
 * algorithm and queue weights. They also load, modify or unload the internal priority mapping.
 * Each operation takes the target IUserQosPort and returns a Scenario.
 */
using BELROBEX.NetworkConfigurator.Protocol;

namespace BELROBEX.NetworkConfigurator.UserQos
{
    public interface IUserQosEnabledElement : BELROBEX.NetworkConfigurator.Interface.ILoadableElementNC, BELROBEX.NetworkConfigurator.INetworkElementElementNc, BELROBEX.Common.Model.INetworkElement, BELROBEX.Common.Model.IPropertyContainer, System.IDisposable, BELROBEX.Common.IAddressedElement, IElementNc, BELROBEX.NetworkConfigurator.PropertyContainer.INCPropertyContainer, BELROBEX.ConfigurationDatabaseAccess.ISerializable, BELROBEX.Common.IAddressable, BELROBEX.NetworkConfigurator.ICanBeMeasuredModel
    {
        /// <summary>
        /// Mappings are key/value byte pairs, while the matching Unload call takes only the byte
        /// keys to remove.
        /// </summary>
        Scenario LoadUserQosCosMapping(IUserQosPort port, System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<byte, byte>> mappings);

        Scenario UnloadUserQosCosMapping(IUserQosPort port, System.Collections.Generic.IEnumerable<byte> inputPrios);

        Scenario LoadUserQosDscpMapping(IUserQosPort port, System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<byte, byte>> mappings);

        Scenario UnloadUserQosDscpMapping(IUserQosPort port, System.Collections.Generic.IEnumerable<byte> inputPrios);

        /// <summary>
        /// VLAN mappings use a short key because VLAN ids run past the byte range.
        /// </summary>
        Scenario LoadUserQosVlanMapping(IUserQosPort port, System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<short, byte>> mappings);

        Scenario UnloadUserQosVlanMapping(IUserQosPort port, System.Collections.Generic.IEnumerable<short> vlanIds);

        Scenario LoadUserQosDefaultCosValuePriority(IUserQosPort port, int cosPrio);

        Scenario LoadUserQosPreferedMode(IUserQosPort port, bool preferDscp);

        Scenario LoadUserQosQueueSchedulerAlgorithm(IUserQosPort port, UserQos.QueueSchedulerAlgorithm algo);

        Scenario LoadUserQosQueueWeights(IUserQosPort port, System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<byte, byte>> mappings);

        Scenario LoadUserQosInternalPriorityMapping(IUserQosPort port, System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<byte, byte>> mappings);

        /// <summary>
        /// Only the internal priority mapping has a Modify variant; the other mappings offer only
        /// Load and Unload.
        /// </summary>
        Scenario ModifyUserQosInternalPriorityMapping(IUserQosPort port, System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<byte, byte>> mappings);

        Scenario UnloadUserQosInternalPriorityMapping(IUserQosPort port, System.Collections.Generic.IEnumerable<byte> mappings);
    }
}
