using BELROBEX.Common;

namespace BELROBEX.NetworkConfigurator.Protocol
{
    /// <summary>
    /// Wizard data handler that also records the protocol created by the wizard.
    /// </summary>
    public interface IProtocolWizardDataHandler :
        IPortDependentWizardDataHandler
    {
        /// <summary>
        /// Gets or sets the address of the created protocol.
        /// Set after the user has finished the wizard.
        /// </summary>
        Address CreatedProtocolAddress { get; set; }

        /// <summary>
        /// Type of the protocol the wizard creates.
        /// </summary>
        string ProtocolType { get; }
    }

}
