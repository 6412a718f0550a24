using System;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.VoiceService;
using BELROBEX.NetworkConfigurator.VoiceProtocolAppWizard.Properties;

namespace BELROBEX.NetworkConfigurator.VoiceProtocolApp.Helpers
{
    /// <summary>
    /// Represents the Voice Service WMSC configuration
    /// </summary>
    public class VoiceServiceConfig
    {
        public Address OwningVoiceApplicationAddress { get; set; }
        public DtmfTransmitModes DtmfTransmitMode { get; set; }

        /// <summary>
        /// Checks if this <see cref="VoiceServiceConfig"/> equals another one.
        /// </summary>
        /// <param name="other">
        /// The other <see cref="VoiceServiceConfig"/>.
        /// </param>
        /// <returns>
        /// Returns <c>true</c> if both <see cref="VoiceServiceConfig"/> are equal; otherwise, <c>false</c>.
        /// </returns>
        public bool EqualsTo(VoiceServiceConfig other)
        {
            return Equals(OwningVoiceApplicationAddress, other.OwningVoiceApplicationAddress) &&
                   Equals(DtmfTransmitMode, other.DtmfTransmitMode);
        }

        /// <summary>
        /// Creates a new instance of <see cref="VoiceServiceConfig"/> with the specified <see cref="IVoiceServiceFxsCard"/> and <see cref="IVoiceProtocolApp"/> as input.
        /// </summary>
        /// <param name="card">
        /// The card as input.
        /// </param>
        /// <param name="app">
        /// The <see cref="IVoiceProtocolApp"/>.
        /// </param>
        /// <exception cref="Exception">
        /// Thrown, if the construction of this instance failed.
        /// </exception>
        public VoiceServiceConfig(IVoiceServiceFxsCard card, IVoiceProtocolApp app)
        {
            OwningVoiceApplicationAddress = app.Address;

            MethodResult result = MethodResult.OK;

            // First throws when no port of the app sits on this card; that is raised before the
            // custom exception below.
            var firstP = app.PortList.First(p => p.GetParent<IVoiceServiceFxsCard>() == card); 

            // This port's properties are fetched only to confirm the app can supply port data; no
            // value from them is kept.
            var firstPP = app.GetFxsPortProperties(firstP, ref result);

            if (firstPP == null || !result.Success)
            {
                throw new Exception("This voice application cannot be used for a VoiceServiceConfig.");
            }

            var serviceProperties = app.GetServiceProperties(ref result);
            // The result of GetServiceProperties is not checked; a null DtmfTransmitMode makes
            // Value throw.
            DtmfTransmitMode = serviceProperties.DtmfTransmitMode.Value;
        }
    }
}
