namespace BELROBEX.NetworkConfigurator.DHCPRelay
{
    #region Using_Statements
    using BELROBEX.Common;
    using DDMib;
    using Protocol;
    using System.Collections.Generic;
    #endregion

    /// <summary>
    /// To be used as a help class when defining properties for DHCPRelay protocol.
    /// A pattern is defined, which has to be followed when a protocol is created.
    /// </summary>
    [N50DDMIBHelper]
    public class DHCPRelayDDMibHandler : DDMibFactoryProtocolHelper<DHCPRelay>
    {
        /// <summary>
        /// The name passed to the base is the DHCPRelay type name, so it follows that type if it is
        /// renamed.
        /// </summary>
        public DHCPRelayDDMibHandler(NetworkConfigurator nc)
            : base(nc, typeof(DHCPRelay).Name)
        {
        }

        public override string HelperType
        {
            get
            {
                // This literal matches the class name, so keep the two in step on a rename.
                return "DHCPRelayDDMibHandler";
            }
        }
        /// <summary>
        /// Gets the prerequisite helpers need to set properties in this helper in order to function
        /// </summary>
        protected override IEnumerable<string> PrerequisiteHelpers
        {
            get
            {
                // The VRF handler is listed because its properties must be set before this helper
                // can set its own.
                return new string[] { typeof(VRF.VrfDDMibHandler).Name };
            }
        }

        /// <summary>
        /// Setter for a property tied to one element. addRow is passed through unchanged.
        /// </summary>
        public delegate Scenario SetProperty<T, U>(T value, U elementReference, bool addRow);
        /// <summary>
        /// Setter for a property that needs no element reference.
        /// </summary>
        public delegate Scenario SetProperty<T>(T value, bool addRow);

        /// <summary>
        /// Loads the protocol-dependent aspects of a node.
        /// Sets the dependent StatusProperty
        /// </summary> 
        public static Scenario SetDependentProperty<T, U>(string propertyName, Node node, NCProtocol protocol, SetProperty<T, U> propertySetter, U elementReference, T value, bool addRow = false)
        {
            MethodResult result = MethodResult.OK;
            Address nodeAddress = node.Address;
            // The element is looked up once, before the setter runs, and that same instance is
            // used for both the load and the property set. The lookup result code is not checked
            // here.
            IProtocolDependentElement ignoredPDE = protocol.GetProtocolDependentElement(nodeAddress, ref result);
            Scenario scenario = new Scenario(nodeAddress);
            // A null setter skips only this step. The element is still loaded and the property
            // still set.
            if (propertySetter != null)
            {
                scenario.Combine(propertySetter(value, elementReference, addRow));
            }
            // Loading must come before the property set so the property is written to a loaded
            // element.
            scenario.Combine(LoadProtocolDependentElement(node, ignoredPDE, protocol));
            scenario.Combine(SetProtocolDependentProperty(node, ignoredPDE, propertyName, value));
            return scenario;
        }

        /// <summary>
        /// Loads the protocol-dependent aspects of a node. Sets the dependent StatusProperty
        /// </summary>  
        public static Scenario SetDependentProperty<T>(string propertyName, Node node, NCProtocol protocol, SetProperty<T> propertySetter, T value, bool addRow = false)
        {
            MethodResult result = MethodResult.OK;
            Address nodeAddress = node.Address;
            IProtocolDependentElement ignoredPDE = protocol.GetProtocolDependentElement(nodeAddress, ref result);
            Scenario scenario = new Scenario(nodeAddress);
            if (propertySetter != null)
            {
                scenario.Combine(propertySetter(value, addRow));
            }
            scenario.Combine(LoadProtocolDependentElement(node, ignoredPDE, protocol));
            scenario.Combine(SetProtocolDependentProperty(node, ignoredPDE, propertyName, value));
            return scenario;
        }

        /// <summary>
        /// Loads the protocol-dependent aspects of a node. Sets the dependent StatusProperty
        /// </summary>  
        public static Scenario SetDependentProperty<T>(string propertyName, Node node, NCProtocol protocol, T value)
        {
            MethodResult result = MethodResult.OK;
            Address nodeAddress = node.Address;
            IProtocolDependentElement ignoredPDE = protocol.GetProtocolDependentElement(nodeAddress, ref result);
            Scenario scenario = new Scenario(nodeAddress);
            // Same as the overloads above, but with no setter step.
            scenario.Combine(LoadProtocolDependentElement(node, ignoredPDE, protocol));
            scenario.Combine(SetProtocolDependentProperty(node, ignoredPDE, propertyName, value));
            return scenario;
        }
    }
}
