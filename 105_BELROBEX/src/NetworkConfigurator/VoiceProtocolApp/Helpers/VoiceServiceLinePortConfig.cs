/*
 * Builds the per-port line settings of one FXS port from a protocol-dependent element, combining
 * the owning voice application's service mode, its service properties and the port's
 * FxsPortProperties. Several values depend on the mode: RemoteExtension forces the hotline string
 * and input pattern, while only Server carries call waiting and redundancy. The provider ids point
 * at the line accounts that VoiceServiceLineAccountConfig builds for the same port. EqualsTo
 * compares two such snapshots field by field.
 */
using System;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.VoiceService;
using BELROBEX.NetworkConfigurator.VoiceServiceWizard;

namespace BELROBEX.NetworkConfigurator.VoiceProtocolApp.Helpers
{
    /// <summary>
    /// Represenents the Voice Service port configuration of an line.
    /// </summary>
    public class VoiceServiceLinePortConfig
    {
        public Address OwningVoiceApplicationAddress { get; set; }
        public Mode ServiceMode { get; set; }
        public int LinePortId { get; set; }
        public string HotlineDialingString { get; set; }
        /// <summary>
        /// Stays null unless the mode is Server.
        /// </summary>
        public bool? UseCallWaitingService { get; set; }
        public string ValidInputPattern { get; set; }
        public string DisplayName { get; set; }
        public string UserName { get; set; }
        public int LineAccountProvider { get; set; }
        /// <summary>
        /// Null when no redundancy is configured.
        /// </summary>
        public int? LineAccountAlternateProvider { get; set; }

        /// <summary>
        /// Checks if this <see cref="VoiceServiceLinePortConfig"/> equals another one.
        /// </summary>
        /// <param name="other">
        /// The other <see cref="VoiceServiceLinePortConfig"/>.
        /// </param>
        /// <returns>
        /// Returns <c>true</c> if both <see cref="VoiceServiceLinePortConfig"/> are equal; otherwise, <c>false</c>.
        /// </returns>
        public bool EqualsTo(VoiceServiceLinePortConfig other)
        {
            // Nulls on both sides count as equal; other must not be null.
            return 
                Equals(OwningVoiceApplicationAddress, other.OwningVoiceApplicationAddress) &&
                Equals(ServiceMode, other.ServiceMode) &&
                Equals(LinePortId, other.LinePortId) &&
                Equals(HotlineDialingString, other.HotlineDialingString) &&
                Equals(UseCallWaitingService, other.UseCallWaitingService) &&
                Equals(ValidInputPattern, other.ValidInputPattern) &&
                Equals(UserName, other.UserName) &&
                Equals(DisplayName, other.DisplayName) &&
                Equals(LineAccountProvider, other.LineAccountProvider) &&
                Equals(LineAccountAlternateProvider, other.LineAccountAlternateProvider);
        }

        /// <summary>
        /// Creates a new instance of <see cref="VoiceServiceLinePortConfig"/> with the specified <see cref="IProtocolDependentElement"/> as input.
        /// </summary>
        /// <param name="pde">
        /// The <see cref="IProtocolDependentElement"/>.
        /// </param>
        /// <exception cref="Exception">
        /// Thrown, if the construction of this instance failed.
        /// </exception>
        public VoiceServiceLinePortConfig(IProtocolDependentElement pde)
        {
            var app = pde.OwnerProtocol as IVoiceProtocolApp;
            var port = pde.NcElement as INCVoiceServiceFxsPort;

            MethodResult result = MethodResult.OK;

            // Both lookups write into the same result, which is checked only once below.
            var serviceProperties = app?.GetServiceProperties(ref result);
            var portProperties = app?.GetFxsPortProperties(port, ref result);

            // Thrown when the element is not an FXS port of a voice application or either lookup
            // reported failure.
            if (app == null || port == null || !result.Success)
            {
                throw new Exception("This PDE cannot be used for a VoiceServiceLinePortConfig.");
            }

            OwningVoiceApplicationAddress = app.Address;
            ServiceMode = app.Service.SelectedMode;

            LinePortId = port.LinePortId;
            if (ServiceMode == Mode.RemoteExtension)
            {
                HotlineDialingString = "1";
            }
            else
            {
                // Only an explicit true enables the hotline; false or null gives null.
                HotlineDialingString = portProperties.UseHotLineDialing == true ?
                    portProperties.HotLineDialingString : null;
            }

            if (ServiceMode == Mode.Server)
            {
                UseCallWaitingService = portProperties.UseCallWaitingService;
            }
            // RemoteExtension uses the fixed pattern "s"; other modes take the service-wide
            // pattern.
            ValidInputPattern = ServiceMode == Mode.RemoteExtension ? "s" : serviceProperties.ValidInputPattern;

            UserName = portProperties.UserName;
            DisplayName = portProperties.DisplayName;

            // The primary provider is the account with the same id as the port, and the alternate
            // is the redundant account; e.g. port 2 gives providers 2 and 10.
            LineAccountProvider = LinePortId;
            // Always false outside Mode.Server, so the alternate provider is set only there.
            if (portProperties.HasRedudancyConfigured(app.Service))
            {
                LineAccountAlternateProvider = LinePortId + 8;
            }
        }
    }
}
