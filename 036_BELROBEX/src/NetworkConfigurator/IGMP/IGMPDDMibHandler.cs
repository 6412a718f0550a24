/*
 * Provides the DDMib helper for IGMP protocols, registered under the IGMP type's name, plus static
 * builders that produce a Scenario for setting one property on a protocol-dependent element. Each
 * builder asks the protocol for the element that belongs to the node's address and starts a
 * Scenario for that address. It then combines in, in order, the output of an optional
 * caller-supplied setter delegate, the loading of that element and the setting of the named
 * property on it.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.DDMib;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Protocol;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace BELROBEX.NetworkConfigurator.IGMP
{
    [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly"), N50DDMIBHelper]
    public class IGMPDDMibHandler : DDMibFactoryProtocolHelper<global::BELROBEX.NetworkConfigurator.IGMP.IGMP>
    {
        #region Delegates

        /// <summary>
        /// Setter for properties that need an element reference besides the value;
        /// SetDependentProperty passes addRow to it unchanged.
        /// </summary>
        public delegate Scenario SetProperty<T, U>(T value, U elementReference, bool addRow = false);

        public delegate Scenario SetProperty<T>(T value, bool addRow = false);

        #endregion Delegates

        #region Public Constructors

        public IGMPDDMibHandler(NetworkConfigurator nc)
            : base(nc, typeof(global::BELROBEX.NetworkConfigurator.IGMP.IGMP).Name)
        {
        }

        #endregion Public Constructors

        #region Protected Properties

        public override string HelperType
        {
            get { return typeof(IGMPDDMibHandler).Name; }
        }

        /// <summary>
        /// Lists by name the helpers that this helper depends on.
        /// </summary>
        protected override IEnumerable<string> PrerequisiteHelpers
        {
            get { return new[] { "VrfDDMibHandler", "VirtualLanDDMibHelper" }; }
        }

        #endregion Protected Properties

        #region Public Methods and Operators

        public static Scenario SetDependentProperty<T, U>(string propertyName, Node node, NCProtocol protocol, SetProperty<T, U> propertySetter, U elementReference, T value, bool addRow = false)
        {
            MethodResult result = MethodResult.OK;
            var nodeAddress = node.Address;
            IProtocolDependentElement pde = protocol.GetProtocolDependentElement(nodeAddress, ref result);
            Scenario scenario = new Scenario(nodeAddress, true);
            // A null setter is allowed; the scenario then only loads the element and sets the
            // property.
            if (propertySetter != null)
            {
                scenario.Combine(propertySetter(value, elementReference, addRow));
            }
            scenario.Combine(LoadProtocolDependentElement(node, pde, protocol));
                scenario.Combine(SetProtocolDependentProperty(node, pde, propertyName, value));
            return scenario;
        }

        /// <summary>
        /// Same as the overload above, except that the setter takes only the value and addRow.
        /// </summary>
        public static Scenario SetDependentProperty<T>(string propertyName, Node node, NCProtocol protocol, SetProperty<T> propertySetter, T value, bool addRow = false)
        {
            MethodResult result = MethodResult.OK;
            var nodeAddress = node.Address;
            IProtocolDependentElement pde = protocol.GetProtocolDependentElement(nodeAddress, ref result);
            Scenario scenario = new Scenario(nodeAddress, true);
            if (propertySetter != null)
            {
                scenario.Combine(propertySetter(value, addRow));
            }
            scenario.Combine(LoadProtocolDependentElement(node, pde, protocol));
                scenario.Combine(SetProtocolDependentProperty(node, pde, propertyName, value));
            return scenario;
        }

        /// <summary>
        /// Variant without a setter delegate: only loads the dependent element and sets the named
        /// property.
        /// </summary>
        public static Scenario SetDependentProperty<T>(string propertyName, Node node, NCProtocol protocol, T value)
        {
            MethodResult result = MethodResult.OK;
            var nodeAddress = node.Address;
            IProtocolDependentElement pde = protocol.GetProtocolDependentElement(nodeAddress, ref result);
            Scenario scenario = new Scenario(nodeAddress, true);

            scenario.Combine(LoadProtocolDependentElement(node, pde, protocol));

            scenario.Combine(SetProtocolDependentProperty(node, pde, propertyName, value));
            return scenario;
        }

        #endregion Public Methods and Operators
    }
}
