using System;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.DDMib;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Protocol;

namespace BELROBEX.NetworkConfigurator.PIM
{
    [N50DDMIBHelper]
    public class PIMDDMibHandler : DDMibFactoryProtocolHelper<PIM>
    {
        /// <summary>
        /// The Scenario a setter returns is combined into the command before the dependent element
        /// is loaded.
        /// </summary>
        public delegate Scenario SetProperty<in T>(T value, bool addRow);
        public delegate Scenario SetProperty<in T, in U>(T value, U elementReference, bool addRow);

        public PIMDDMibHandler(NetworkConfigurator nc) : base(nc, typeof(PIM).Name)
        {
        }

        /// <summary>
        /// Gets the type of the helper. Returns the name of this helper type
        /// </summary>
        /// <value>The type of the helper.</value>
        public override string HelperType
        {
            get { return typeof(PIMDDMibHandler).Name; }
        }

        /// <summary>
        /// The prerequisite is given by type name as a plain string, so renaming the VRF handler
        /// type does not update it here.
        /// </summary>
        protected override System.Collections.Generic.IEnumerable<string> PrerequisiteHelpers
        {
            get { return new string[] { "VrfDDMibHandler" }; }
        }

        /// <summary>
        /// Sets the protocol dependent element.
        /// Uses a two value propertySetter
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <typeparam name="U"></typeparam>
        /// <param name="propertyName">The name of the property that is set on the element.</param>
        /// <param name="node">P50 element that the command should be applied to.</param>
        /// <param name="protocol">Instance of the protocol PIM</param>
        /// <param name="propertySetter">
        ///     Delegate that specifies the properties to configure on the ports.
        ///     The first parameter is the value of type T
        ///     The second parameter is the reference value to set the indexers e.g. VRFID (from VRFHelper)
        ///     The third parameter is the flag if a row should be added.
        /// </param>
        /// <param name="elementReference">The second value that is passed to the propertySetter delegate.</param>
        /// <param name="value">The value of type T that should be set.</param>
        /// <param name="addRow">Setting to 'true' adds another row to the table and upload the new values afterwards</param>
        /// <returns> a scenario that implements the command</returns>
        public static Scenario SetDependentProperty<T, U>(string propertyName, Node node, NCProtocol protocol,
            SetProperty<T, U> propertySetter, U elementReference, T value, bool addRow = false)
        {
            var result = MethodResult.OK;
            var protocolAddress = node.Address;
            var dependentElement = protocol.GetProtocolDependentElement(protocolAddress, ref result);

            Scenario scenario = new Scenario(protocolAddress, true);

            // With no setter, the scenario holds only the load step and the property step.
            if (propertySetter != null)
            {
                // Combined in order: setter steps, then loading the dependent element, then
                // setting the named property on it. The two-value form passes elementReference
                // through, for example a VRF ID used for the table indexes.
                scenario.Combine(propertySetter.Invoke(value, elementReference, addRow));
            }
            
            // The dependent element is looked up on the node's address; the outcome written to
            // result is not read by any of the three overloads.
            scenario.Combine(LoadProtocolDependentElement(node, dependentElement, protocol));
            scenario.Combine(SetProtocolDependentProperty(node, dependentElement, propertyName, value));
            return scenario;
        }

        /// <summary>
        /// Sets the protocol dependent element. Uses a one value propertySetter
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="propertyName">The name of the property that is set on the element.</param>
        /// <param name="node">P50 element that the command should be applied to.</param>
        /// <param name="protocol">Instance of the protocol PIM</param>
        /// <param name="propertySetter">
        ///     Delegate that specifies the properties to configure on the ports.
        ///     The first parameter is the value of type T
        ///     The second parameter is the flag if a row should be added.
        /// </param>
        /// <param name="value">The value of type T that should be set.</param>
        /// <param name="addRow">Setting to 'true' adds another row to the table and upload the new values afterwards</param>
        /// <returns> a scenario that implements the command</returns>
        public static Scenario SetDependentProperty<T>(string propertyName, Node node, NCProtocol protocol,
            SetProperty<T> propertySetter, T value, bool addRow = false)
        {
            // Same sequence as the two-value overload, but the setter gets only the value and the
            // addRow flag.
            var result = MethodResult.OK;
            var protocolAddress = node.Address;
            var dependentElement = protocol.GetProtocolDependentElement(protocolAddress, ref result);

            Scenario scenario = new Scenario(protocolAddress, true);

            if (propertySetter != null)
            {
                scenario.Combine(propertySetter.Invoke(value, addRow));
            }

            scenario.Combine(LoadProtocolDependentElement(node, dependentElement, protocol));
            scenario.Combine(SetProtocolDependentProperty(node, dependentElement, propertyName, value));
            return scenario;
        }

        /// <summary>
        /// Sets the protocol dependent element. Uses no propertySetter
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="propertyName">The name of the property that is set on the element.</param>
        /// <param name="node">P50 element that the command should be applied to.</param>
        /// <param name="protocol">Instance of the protocol PIM</param>
        /// <param name="value">The value of type T that should be set.</param>
        /// <returns> a scenario that implements the command</returns>
        public static Scenario SetDependentProperty<T>(string propertyName, Node node, NCProtocol protocol,
            T value)
        {
            // No setter and no addRow: only the load step and the property step are built.
            var result = MethodResult.OK;
            var protocolAddress = node.Address;
            var dependentElement = protocol.GetProtocolDependentElement(protocolAddress, ref result);

            Scenario scenario = new Scenario(protocolAddress, true);

            scenario.Combine(LoadProtocolDependentElement(node, dependentElement, protocol));
            scenario.Combine(SetProtocolDependentProperty(node, dependentElement, propertyName, value));
            return scenario;
        }
    }
}
