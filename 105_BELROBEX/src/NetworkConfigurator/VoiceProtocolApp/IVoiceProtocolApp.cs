using BELROBEX.NetworkConfigurator.PropertyContainer;
using BELROBEX.NetworkConfigurator.Protocol;

using BELROBEX.NetworkConfigurator.VoiceProtocolAppWizard.Properties;
using BELROBEX.NetworkConfigurator.VoiceService;
using BELROBEX.Common;

namespace BELROBEX.NetworkConfigurator.VoiceProtocolApp
{
    /// <summary>
    /// Interface for the Voice Protocol APP.
    /// </summary>
    public interface IVoiceProtocolApp : INCProtocol
    {
        /// <summary>
        /// The Voice Service the APP is linked to. Fixed relationship. Will always return the same Voice Service.
        /// </summary>
        IVoiceService Service { get; }

        /// <summary>
        /// Gets the Fxs Ports referenced by the Voice Protocol APP.
        /// </summary>
        System.Collections.Generic.List<INCVoiceServiceFxsPort> PortList { get; }

        /// <summary>
        /// Gets the Port Properties referred by the Voice Protocol APP.
        /// </summary>
        /// <param name="port">The Port to get the properties for.</param>
        /// <param name="result">The operation result.</param>
        FxsPortProperties GetFxsPortProperties(INCVoiceServiceFxsPort port, ref MethodResult result);

        /// <summary>
        /// Sets the Fxs Port Properties of the Voice Protocol APP
        /// </summary>
        /// <param name="port">Port to set the properties for</param>
        /// <param name="properties">The properties to set.</param>
        /// <param name="result">The operation result.</param>
        void SetFxsPortProperties(INCVoiceServiceFxsPort port, FxsPortProperties properties,
            ref MethodResult result);

        /// <summary>
        /// Gets the Voice Service Properties of the Voice Protocol APP
        /// </summary>
        /// <param name="result">The operation result.</param>
        VoiceServiceProperties GetServiceProperties(ref MethodResult result);

        /// <summary>
        /// Sets the Voice Service Properties of the Voice Protocol APP
        /// </summary>
        /// <param name="properties">The properties to set.</param>
        /// <param name="result">The operation result.</param>
        void SetServiceProperties(VoiceServiceProperties properties, ref MethodResult result);

        /// <summary>
        /// Notifies a Voice Application of a change to its Voice Service.
        /// </summary>
        void NotifyServiceChanged();
    }
}
