/*
 * Registers VRRP with the DD MIB helper mechanism and offers static helpers that build a Scenario
 * for setting a protocol-dependent property on a node. Each SetDependentProperty overload looks up
 * the protocol-dependent element for the node's address and starts a Scenario for that address. It
 * optionally merges the scenario returned by a caller-supplied setter for another DD MIB, then
 * merges the loading of the element, and finally merges the property set. The overloads differ
 * only in whether the setter takes an extra element reference or is absent.
 */
using System.Collections.Generic;
using BELROBEX.NetworkConfigurator.DDMib;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.VRRP;
using BELROBEX.NetworkConfigurator.Protocol;

namespace BELROBEX.NetworkConfigurator.VRRP {
    /// <summary>
    /// This class will be instantiated in runtime automatically, adding a valid reference.
    /// </summary>
    [N50DDMIBHelper]
    public class VRRPDDMibHandler : DDMibFactoryProtocolHelper<BELROBEX.NetworkConfigurator.VRRP.VRRP> {

        /// <summary>
        /// Passes the VRRP class name to the base as the name of the protocol this helper handles.
        /// </summary>
        public VRRPDDMibHandler(NetworkConfigurator nc) : base(nc, typeof(BELROBEX.NetworkConfigurator.VRRP.VRRP).Name) { }

        public override string HelperType {
            get {
                return typeof(VRRPDDMibHandler).Name;
            }
        }

        /// <summary>
        /// Lists the VRF DD MIB handler by its type name as a prerequisite of this helper.
        /// </summary>
        protected override IEnumerable<string> PrerequisiteHelpers {
            get {
                return new string[]{ "VrfDDMibHandler" };
            }
        }

        /// <summary>
        /// Setter callbacks return their own Scenario, which the caller merges, and addRow is
        /// handed through unchanged from SetDependentProperty.
        /// </summary>
        public delegate Scenario SetProperty<T>(T value, bool addRow);
        public delegate Scenario SetProperty<T,U>(T value, U elementReference, bool addRow);

        public static Scenario SetDependentProperty<T,U>(string propertyName, Node node, BELROBEX.NetworkConfigurator.Protocol.NCProtocol protocol,
                                  SetProperty<T,U> propertySetter, U elementReference, T value, bool addRow = false)
        {
            MethodResult result = MethodResult.OK;
            Address nodeAddress = node.Address;
            IProtocolDependentElement protocolDependentElement = protocol.GetProtocolDependentElement(nodeAddress, ref result, false);
            Scenario scenario = new Scenario(nodeAddress, true);
            // The other DD MIB's scenario is merged before the element is loaded and the property
            // is set, so it comes first in the combined scenario.
            if (propertySetter != null) //Set another DD Mib
            {
                scenario.Combine(propertySetter(value, elementReference, addRow));
            }
            scenario.Combine(LoadProtocolDependentElement(node, protocolDependentElement, protocol));
            scenario.Combine(SetProtocolDependentProperty(node, protocolDependentElement, propertyName, value));
            return scenario;
        }

        public static Scenario SetDependentProperty<T>(string propertyName, Node node, BELROBEX.NetworkConfigurator.Protocol.NCProtocol protocol,
                                  SetProperty<T> propertySetter, T value, bool addRow = false)
        {
            MethodResult result = MethodResult.OK;
            Address nodeAddress = node.Address;
            IProtocolDependentElement protocolDependentElement = protocol.GetProtocolDependentElement(nodeAddress, ref result, false);
            Scenario scenario = new Scenario(nodeAddress, true);
            if (propertySetter != null) //Set another DD Mib
            {
                scenario.Combine(propertySetter(value, addRow));
            }
            scenario.Combine(LoadProtocolDependentElement(node, protocolDependentElement, protocol));
            scenario.Combine(SetProtocolDependentProperty(node, protocolDependentElement, propertyName, value));
            return scenario;
        }

        /// <summary>
        /// This variant has no setter, so only the load and the property set are merged.
        /// </summary>
        public static Scenario SetDependentProperty<T>(string propertyName, Node node, BELROBEX.NetworkConfigurator.Protocol.NCProtocol protocol, T value) {
            MethodResult result = MethodResult.OK;
            Address nodeAddress = node.Address;
            IProtocolDependentElement protocolDependentElement = protocol.GetProtocolDependentElement(nodeAddress, ref result, false);
            Scenario sc = new Scenario(nodeAddress, true);            
            sc.Combine(LoadProtocolDependentElement(node, protocolDependentElement, protocol));
            sc.Combine(SetProtocolDependentProperty(node, protocolDependentElement, propertyName, value));
            return sc;
        }
    }
}
