using System;
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.VoiceProtocolApp.Helpers;
using BELROBEX.NetworkConfigurator.VoiceProtocolAppWizard;
using BELROBEX.NetworkConfigurator.VoiceProtocolAppWizard.Properties;
using BELROBEX.NetworkConfigurator.VoiceProtocolAppWizard.WizardSteps;
using BELROBEX.NetworkConfigurator.VoiceService;
using BELROBEX.NetworkConfigurator.VoiceServiceWizard;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.NetworkConfigurator.VoiceProtocolApp
{
    /// <summary>
    /// Represents the Voice Protocol Application Type.
    /// </summary>
    public class VoiceProtocolAppType : ProtocolType
    {
        /// <summary>
        /// Initializes a new instance of the VoiceProtocolAppType class.
        /// </summary>
        /// <param name="nc"></param>
        public VoiceProtocolAppType(INetworkElementContainer nc)
            : base(nc, VoiceProtocolApp.ProtocolTypeName)
        {
        }

        /// <summary>
        ///     Returns a reference to the default protocol for the specified network element
        ///     Do not create a new instance of the "default" protocol in this method, just return a reference
        ///     to the existing protocol that represents the default protocol (for example: use the REF IPv4
        ///     protocol for all Ethernet types.
        /// </summary>
        /// <remarks>
        ///     This method is called automatically whenever a new network element is created in the NC.
        /// </remarks>
        /// <param name="newElement">the new element being created</param>
        /// <returns>The new default protocol for the NC element or null if none exists</returns>
        public override List<INCProtocol> GetDefaultProtocol(IElementNc newElement)
        {
            //We do not want the Voice Protocol App protocol to be created by default
            return new List<INCProtocol>();
        }

        /// <summary>
        /// Returns the WCFWizardData defined for this protocol
        /// Returns the persisted wizard data object for the given protocol or null if no wizard data exists or wizard data is not supported
        /// </summary>
        /// <param name="protocol"></param>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public override WCFWizardData GetProtocolData(NCProtocol protocol, Cookie cookie, ref MethodResult result)
        {
            /*
             * NOTE
             * Reloading wizard data is not support. If this needs to be implemented in the future,
             * it needs to undo all changes made by the wizard so that these changes are not being
             * persisted for a second time. Furthermore, it needs to set the WizardStep to the last
             * completed step + 1
             */
            return null;
        }
        
        /// <summary>
        /// Opens a network element from a persisted file
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        public override Scenario LoadElement(ILoadableElementNC node)
        {
            // The second argument is passed as true for every loaded element; what it controls is
            // decided by Scenario, so changing it affects every reload of this protocol.
            return new Scenario(node.Address, true);
        }

        /// <summary>
        ///     Method that must be implemented by each protocol type indicating the 
        ///     names of their read/only protocol specific DeviceDescriptor MIB properties
        ///     This should be used instead of ReadOnly and Internal flags on the MIB property
        ///     implementation so that changes made during NC Element/Protocol creation do not
        ///     impact the readonly properties
        /// </summary>
        /// <returns></returns>
        public override List<string> GetSpecificDDMibPropertyNames()
        {
            // No protocol-specific read-only MIB properties exist, so an empty list is returned
            // rather than null to keep callers free of null checks.
            return new List<string>();
        }
    }
}
