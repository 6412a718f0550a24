/*
 * Supplies DDMib loading helpers for the IGMP snooping protocol. The static LoadProperty overloads
 * run an optional device setter delegate and then record the same value as a protocol-dependent
 * property, combining every partial scenario into one rooted at the node's address.
 * LoadDefaultProperty runs only the setter, and IGMPSnoopingType.LoadElement uses it to send its
 * default settings.
 */
namespace BELROBEX.NetworkConfigurator.IGMPSnooping
{
    using System.Collections.Generic;

    using Common;

    using DDMib;

    using BELROBEX.NetworkConfigurator.DDMib;
    using BELROBEX.NetworkConfigurator.Interface;
    using BELROBEX.NetworkConfigurator.Protocol;

    [N50DDMIBHelper]
    public class IgmpSnoopingProtocolDDMibHandler : DDMibFactoryProtocolHelper<IGMPSnooping>
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="IgmpSnoopingProtocolDDMibHandler"/> class.
        ///  Constructor.
        /// </summary>
        /// <param name="nc">
        /// The instance of the networkconfigurator
        /// </param>
        public IgmpSnoopingProtocolDDMibHandler(NetworkConfigurator nc)
            : base(nc, typeof(IGMPSnooping).Name)
        {
        }

        #endregion

        /// <summary>
        /// Names the helpers this one declares as prerequisites; a new array is built on every
        /// read.
        /// </summary>
        protected override IEnumerable<string> PrerequisiteHelpers
        {
            get
            {
                return new string[] { "VirtualLanDDMibHelper", "ExternalLanDDMibHelper" };
            }
        }

        #region PMib part

        #region Load

        /// <summary>
        /// Setter form for settings that need an element reference besides the value; addRow is
        /// passed through unchanged.
        /// </summary>
        public delegate Scenario SetProperty<T, U>(T value, U elementReference, bool addRow);

        public delegate Scenario SetProperty<T>(T value, bool addRow);

        /// <summary>
        /// Convenience overload that uses the node's own address as the protocol-dependent element
        /// address and discards the MethodResult.
        /// </summary>
        public static Scenario LoadProperty<T, U>(
           string propertyName,
           INode node,
           NCProtocol protocol,
           SetProperty<T, U> propertySetter,
           U elementReference,
           T value,
           bool addRow = false,
           bool shared = false)
        {
            MethodResult result = MethodResult.OK;
            Address deviceAddress = node.Address;
            return LoadProperty(propertyName, node, deviceAddress, protocol, propertySetter, elementReference, value, ref result, addRow, shared);
        }

        public static Scenario LoadProperty<T, U>(
            string propertyName,
            INode node,
            Address pdeAddress,
            NCProtocol protocol,
            SetProperty<T, U> propertySetter,
            U elementReference,
            T value,
            ref MethodResult result,
            bool addRow = false,
            bool shared = false)
        {
            var scenario = new Scenario(node.Address, true);
            // A null setter skips the device write, but the protocol-dependent property is still
            // set.
            if (propertySetter != null)
            {
                scenario.Combine(propertySetter.Invoke(value, elementReference, addRow));
            }

            scenario.Combine(SetProtocolDependentProperty(propertyName, node, pdeAddress, protocol, value, ref result, shared));
            return scenario;
        }

        /// <summary>
        /// Runs only the setter, with addRow false, and wraps its scenario in one rooted at the
        /// node's address; a null propertySetter throws NullReferenceException because it is
        /// invoked without a check.
        /// </summary>
        public static Scenario LoadDefaultProperty<T>(
            IIGMPSnoopingEnabledElement node,
            IGMPSnoopingType protocolType,
            T value,
            string propertyName,
            SetProperty<T> propertySetter)
        {
            var scenario = new Scenario(node.Address, true);
            scenario.Combine(propertySetter.Invoke(value, false));
            return scenario;
        }

        public static Scenario LoadProperty<T>(
            string propertyName,
            Node node,
            NCProtocol protocol,
            SetProperty<T> propertySetter,
            T value,
            bool addRow = false)
        {
            MethodResult result = MethodResult.OK;
            Address deviceAddress = node.Address;
            // The lookup's result code goes into a local variable that is not returned to the
            // caller.
            IProtocolDependentElement protocolDependentElement = protocol.GetProtocolDependentElement(deviceAddress, ref result, false);

            var scenario = new Scenario(deviceAddress, true);

            if (propertySetter != null)
            {
                scenario.Combine(propertySetter.Invoke(value, addRow));
            }

            // The element is loaded before its property is set, and both follow the device
            // setter's scenario in that order.
            scenario.Combine(LoadProtocolDependentElement(node, protocolDependentElement, protocol));
            scenario.Combine(SetProtocolDependentProperty(node, protocolDependentElement, propertyName, value));
            return scenario;
        }

        #endregion

        #endregion
    }
}
