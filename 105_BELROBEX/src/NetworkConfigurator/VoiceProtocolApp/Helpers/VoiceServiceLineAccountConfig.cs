/*
 * Builds the line-account settings of one FXS port from a protocol-dependent element, reading the
 * owning voice application, its service mode and the port's FxsPortProperties. The constructor is
 * the only place values are derived. A redundant account reuses the same port but gets an id
 * shifted by 8 and, where set, the redundant server addresses. In ServerLess mode the SIP,
 * registration and authentication fields stay null. EqualsTo then compares two such snapshots
 * field by field.
 */
using System;
using BELROBEX.Common;
using BELROBEX.InventoryManager;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.VoiceProtocolAppWizard.Properties;
using BELROBEX.NetworkConfigurator.VoiceService;
using BELROBEX.NetworkConfigurator.VoiceServiceWizard;

namespace BELROBEX.NetworkConfigurator.VoiceProtocolApp.Helpers
{
    /// <summary>
    /// Represents the Voice Service line account configuration.
    /// </summary>
    public class VoiceServiceLineAccountConfig
    {
        public Address OwningVoiceApplicationAddress { get; set; }
        public Mode ServiceMode { get; set; }

        /// <summary>
        /// Account id of this line: the port's LinePortId for the primary account, LinePortId + 8
        /// for the redundant one.
        /// </summary>
        public int LineAccountId { get; set; }
        public AudioCodecType AudioCodec { get; set; }
        public int GroupLineEnabled { get; set; }
        
        public string DisplayName { get; set; }
        public string UserName { get; set; }
        public string CardExternalIpAddress { get; set; }
        public string SipServerAddressWithPort { get; set; }
        public string RegistrationServerAddressWithPort { get; set; }
        public string AuthUserName { get; set; }
        public string AuthPassword { get; set; }
        /// <summary>
        /// Set only by the constructor and not compared by EqualsTo.
        /// </summary>
        public bool HasRedudancyConfigured { get; private set; }

        /// <summary>
        /// Checks if this <see cref="VoiceServiceLineAccountConfig"/> equals another one.
        /// </summary>
        /// <param name="other">
        /// The other <see cref="VoiceServiceLineAccountConfig"/>.
        /// </param>
        /// <returns>
        /// Returns <c>true</c> if both <see cref="VoiceServiceLineAccountConfig"/> are equal; otherwise, <c>false</c>.
        /// </returns>
        public bool EqualsTo(VoiceServiceLineAccountConfig other)
        {
            // object.Equals treats two nulls as equal and compares boxed value types by value;
            // other itself must not be null, since its properties are read directly.
            return 
                Equals(OwningVoiceApplicationAddress, other.OwningVoiceApplicationAddress) &&
                Equals(ServiceMode, other.ServiceMode) &&
                Equals(LineAccountId, other.LineAccountId) &&
                Equals(AudioCodec, other.AudioCodec) &&
                Equals(GroupLineEnabled, other.GroupLineEnabled) &&
                Equals(DisplayName, other.DisplayName) &&
                Equals(UserName, other.UserName) &&
                Equals(CardExternalIpAddress, other.CardExternalIpAddress) &&
                Equals(SipServerAddressWithPort, other.SipServerAddressWithPort) &&
                Equals(RegistrationServerAddressWithPort, other.RegistrationServerAddressWithPort) &&
                Equals(AuthUserName, other.AuthUserName) &&
                Equals(AuthPassword, other.AuthPassword);
        }
        /// <summary>
        /// Creates a new instance of <see cref="VoiceServiceLineAccountConfig"/> with the specified <see cref="IProtocolDependentElement"/> as input.
        /// </summary>
        /// <param name="pde">
        /// The <see cref="IProtocolDependentElement"/>.
        /// </param>
        /// <param name="isRedudant">
        /// Marks the line as redudant configuration.
        /// </param>
        /// <exception cref="Exception">
        /// Thrown, if the construction of this instance failed.
        /// </exception>
        public VoiceServiceLineAccountConfig(IProtocolDependentElement pde, bool isRedudant)
        {
            var app = pde.OwnerProtocol as IVoiceProtocolApp;
            var port = pde.NcElement as INCVoiceServiceFxsPort;

            MethodResult result = MethodResult.OK;

            // The null-conditional call skips the lookup when the element's owner is not a voice
            // application; the check below then throws.
            var portProperties = app?.GetFxsPortProperties(port, ref result);

            if (app == null || port == null || !result.Success)
            {
                throw new Exception("This PDE cannot be used for a VoiceServiceLinePortConfig.");
            }

            OwningVoiceApplicationAddress = app.Address;
            ServiceMode = app.Service.SelectedMode;

            // Example: LinePortId 3 gives account 3, or 11 when isRedudant is true;
            // VoiceServiceLinePortConfig uses the same +8 offset for its alternate provider.
            LineAccountId = port.LinePortId + (isRedudant ? 8 : 0);
            AudioCodec = portProperties.AudioCodec.Value;
            // Holds the plain port id, unaffected by the redundancy offset.
            GroupLineEnabled = port.LinePortId;
            DisplayName = portProperties.DisplayName;
            UserName = portProperties.UserName;

            // False outside Mode.Server, whatever addresses are stored.
            HasRedudancyConfigured = portProperties.HasRedudancyConfigured(app.Service);
            CardExternalIpAddress = app.Service.GetIpAddressForCard(port.Card as IVoiceServiceFxsCard, ref result).ToString();

            if (ServiceMode != Mode.ServerLess)
            {
                // Both address strings end with the same SipUdpPort, e.g. the server address
                // followed by ":5060" with the default port.
                SipServerAddressWithPort = GetSipServerAddress(isRedudant, portProperties) + ":" + portProperties.SipUdpPort;
                RegistrationServerAddressWithPort = GetRegistrationServerAddress(isRedudant, portProperties) + ":" + portProperties.SipUdpPort;
                AuthUserName = portProperties.AuthUserName;
                AuthPassword = portProperties.AuthUserPassword;
            }
        }

        /// <summary>
        /// Returns the redundant SIP server only when it is asked for and DefaultToNull yields a
        /// value for it; otherwise the primary SIP server, even for a redundant account.
        /// </summary>
        private string GetSipServerAddress(bool useRedudant, FxsPortProperties service)
        {
            if (useRedudant && service.RedundantSipServerIpAddress.DefaultToNull() != null)
            {
                return
                    service.RedundantSipServerIpAddress.DefaultToNull().ToString();
            }
            return service.SipServerIpAddress.ToString();
        }

        /// <summary>
        /// Falls back in order: redundant registration server (redundant accounts only), primary
        /// registration server, then the SIP server chosen by GetSipServerAddress. For a redundant
        /// account with only a primary registration server set, that primary registration server
        /// wins over a redundant SIP server.
        /// </summary>
        private string GetRegistrationServerAddress(bool useRedudant, FxsPortProperties service)
        {
            if (useRedudant && service.RedundantRegistrationServerIpAddress.DefaultToNull() != null)
            {
                return
                    service.RedundantRegistrationServerIpAddress.DefaultToNull().ToString();
            }
            if (service.RegistrationServerIpAddress.DefaultToNull() != null)
            {
                return
                    service.RegistrationServerIpAddress.DefaultToNull().ToString();
            }
            return GetSipServerAddress(useRedudant, service);
        }
    }
}
