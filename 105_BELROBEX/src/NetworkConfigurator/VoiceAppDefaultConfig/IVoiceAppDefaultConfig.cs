using BELROBEX.Common;
using BELROBEX.Common.Property;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.VoiceProtocolApp;
using BELROBEX.NetworkConfigurator.VoiceService;

using System.Collections.Generic;

namespace BELROBEX.NetworkConfigurator.VoiceAppDefaultConfig
{
    /// <summary>
    /// Interface for the Voice Application Default Configuration.
    /// </summary>
    public interface IVoiceAppDefaultConfig : INCProtocol
    {
        /// <summary>
        /// Gets the Fxs Card referenced by the Voice Default Account Config.
        /// </summary>
        List<IVoiceServiceFxsCard> CardList { get; }

        /// <summary>
        /// Add property.
        /// </summary>
        /// <param name="card">The Card to add the property to.</param>
        /// <param name="property">The property.</param>
        /// <param name="result">The operation result.</param>
        void AddProperty(IVoiceServiceFxsCard card, VoiceAppDefaultConfigWizard.ExpertPropertyValue property, ref MethodResult result);

        /// <summary>
        /// Gets the property.
        /// </summary>
        /// <param name="card">The Card  to retrieve properties from.</param>
        /// <param name="result">The operation result.</param>
        List<VoiceAppDefaultConfigWizard.ExpertPropertyValue> GetProperties(IVoiceServiceFxsCard card, ref MethodResult result);

        /// <summary>
        /// Gets all properties.
        /// </summary>
        /// <param name="result">The operation result.</param>
        List<ExpertPropertyDescription> GetAllAvailableProperties(ref MethodResult result);

        /// <summary>
        /// To notify dependent elements of changes.
        /// </summary>
        void NotifyDependentElementChildModified(IVoiceProtocolApp app, INCVoiceServiceFxsPort port);

    }
}
