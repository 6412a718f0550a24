/*
 * Moves protocols to and from the wizard data held by a protocol wizard data handler.
 */
namespace BELROBEX.NetworkConfigurator.Protocol
{
    public interface IProtocolWizardDataSerializable
    {
        /// <summary>
        /// The protocol is built from the handler's data, and any problems are reported through
        /// result.
        /// </summary>
        INCProtocol DeserializeFromWizardData(IProtocolWizardDataHandler wizardDataHandler, ref BELROBEX.Common.MethodResult result);
        void SerializeToWizardData(IProtocolWizardDataHandler wizardDataHandler, INCProtocol protocol, ref BELROBEX.Common.MethodResult result);
    }
}
