using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Protocol;
using System.Collections.Generic;
using System.Linq;

namespace BELROBEX.NetworkConfigurator.MACACL
{
    /// <summary>
    /// This class is a specialization of <see cref="ProtocolType"/>
    /// </summary>
    public class MACACLType : ProtocolType
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="owner">Owner of this protocol</param>
        public MACACLType(INetworkElementContainer owner) : base(owner, MACACL.ProtocolTypeName)
        {
        }

        /// <summary>
        /// Uses the given type name instead of MACACL.ProtocolTypeName.
        /// </summary>
        public MACACLType(INetworkElementContainer nc, string protocolType) : base(nc, protocolType)
        {}

        /// <summary>
        /// Gets the default protocol at the element
        /// </summary>
        /// <param name="newElement">Element for which the protocol type shall be computed</param>
        /// <returns>Always null</returns>
        public override List<INCProtocol> GetDefaultProtocol(IElementNc newElement)
        {
            // This returns null, not an empty list, so callers must check for null before
            // iterating.
            return null;
        }

        /// <summary>
        /// Gets the data from the element for the protocol represented by the parameter. 
        /// </summary>
        /// <param name="protocol">Protocol for that the data shall be read</param>
        /// <param name="cookie">Cookie</param>
        /// <param name="result">Result of the process</param>
        /// <returns>Always null</returns>
        public override WCFWizardData GetProtocolData(NCProtocol protocol, Common.Cookie cookie, ref Common.MethodResult result)
        {
            // The result is OK even though no data is returned, so callers must read a null return
            // as "no data" rather than as a failure.
            result = Common.MethodResult.OK;
            return null;
        }

        /// <summary>
        /// Gets a <see cref="Scenario"/> for the given address,
        /// which should actually contain all the protocol at most
        /// </summary>
        /// <param name="node">Element to load the data for</param>
        /// <returns>Loaded <see cref="Scenario"/></returns>
        public override Scenario LoadElement(ILoadableElementNC node)
        {
            // The cast throws InvalidCastException when the node does not implement
            // Common.IAddressable. The scenario is built from the address alone and reads nothing
            // from the device.
            return new Scenario(((Common.IAddressable)node).Address,true);
        }

        /// <summary>
        /// Collects which MIbProperties need to be queried for this DD (if a MibProperty is not configured in the DD it will not be queried and need not be configured)
        /// </summary>
        /// <returns>List of DD-MibProperties</returns>
        public override List<string> GetSpecificDDMibPropertyNames()
        {
            // An empty list means no device description MIB properties are queried for this type.
            return new List<string>();
        }
    }
}
