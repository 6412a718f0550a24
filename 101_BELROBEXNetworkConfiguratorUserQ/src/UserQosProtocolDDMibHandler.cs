/*
 * Acts as the DDMib factory helper for the UserQos protocol type and names the link-aggregation
 * helper as a prerequisite. Its static LoadProperty overloads build one Scenario for a node. The
 * optional caller-supplied setter's scenario comes first, followed by the scenario that stores the
 * value as a protocol-dependent property.
 */
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.DDMib;
using BELROBEX.NetworkConfigurator.DomainEvents;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.UserQos;


namespace BELROBEX.NetworkConfigurator.UserQos
{
    [N50DDMIBHelper]
    public class UserQosProtocolDDMibHandler : DDMibFactoryProtocolHelper<UserQos>
    {
        /// <summary>
        /// A setter returns the Scenario produced by applying a value, and addRow is passed through
        /// unchanged.
        /// </summary>
        public delegate Scenario SetProperty<T>(T value, bool addRow);
        /// <summary>
        /// The variant that also receives an element reference, which LoadProperty forwards
        /// untouched.
        /// </summary>
        public delegate Scenario SetProperty<T, U>(T value, U elementReference, bool addRow);


        #region Constructor
        public UserQosProtocolDDMibHandler(NetworkConfigurator nc) : base(nc, typeof(UserQos).Name)
        {
        }
        #endregion

        protected override IEnumerable<string> PrerequisiteHelpers
        {
            get { return new[] { "LinkAggregationDDMibHelper" }; }
        }

        /// <summary>
        /// Uses the node's own address as the protocol-dependent element address; errors land in a
        /// local result that the caller never sees.
        /// </summary>
        public static Scenario LoadProperty<T, U>(string propertyName, INode node, NCProtocol protocol, SetProperty<T, U> propertySetter, U elementReference, T value, bool addRow = false, bool shared = false)
        {
            var result = MethodResult.OK;
            var address = node.Address;
            return LoadProperty(propertyName, node, address, protocol, propertySetter, elementReference, value, ref result, addRow, shared);
        }

        public static Scenario LoadProperty<T, U>(string propertyName, INode node, Address pdeAddress, NCProtocol protocol, SetProperty<T, U> propertySetter, U elementReference, T value, ref MethodResult result, bool addRow = false, bool shared = false)
        {
            // The scenario is keyed to the node's address whatever pdeAddress is.
            var scenario = new Scenario(node.Address, true);

            // A null setter is allowed, and then only the protocol-dependent property is set.
            if (propertySetter != null)
            {
                scenario.Combine(propertySetter(value, elementReference, addRow));
            }

            scenario.Combine(SetProtocolDependentProperty(propertyName, node, pdeAddress, protocol, value, ref result, shared));
            return scenario;
        }

        /// <summary>
        /// Fetches the protocol-dependent element for the node first, then combines the setter's
        /// scenario, a load of that element, and the property write, in that order; the lookup
        /// result stays local.
        /// </summary>
        public static Scenario LoadProperty<T>(string propertyName, BELROBEX.NetworkConfigurator.Node node, NCProtocol protocol, SetProperty<T> propertySetter, T value, bool addRow = false)
        {
            var result = MethodResult.OK;
            var address = node.Address;
            var pde = protocol.GetProtocolDependentElement(address, ref result, false);
            var scenario = new Scenario(address, true);
            if (propertySetter != null)
            {
                scenario.Combine(propertySetter(value, addRow));
            }
            scenario.Combine(LoadProtocolDependentElement(node, pde, protocol));
            scenario.Combine(SetProtocolDependentProperty(node, pde, propertyName, value));

            return scenario;
        }
    }
}
