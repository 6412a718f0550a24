/*
 * Holds the editable settings of one FXS port as data-contract serializable properties, most of
 * them nullable so that null can mean the value was not given. A new instance is either filled
 * with defaults or left all null. Update copies only the non-null values of another instance onto
 * this one, so an all-null instance with a few fields set acts as a partial change. EqualTo
 * compares every stored setting, and HasRedudancyConfigured decides from the mode and the
 * redundant addresses whether redundancy applies.
 */
using System;
using System.Net;
using System.Runtime.Serialization;
using BELROBEX.InventoryManager;
using BELROBEX.NetworkConfigurator.VoiceService;
using BELROBEX.NetworkConfigurator.VoiceServiceWizard;

namespace BELROBEX.NetworkConfigurator.VoiceProtocolAppWizard.Properties
{
    /// <summary>
    /// Represents the FXS ports properties.
    /// </summary>
    [Serializable]
    [DataContract]

    public class FxsPortProperties
    {
        /// <summary>
        /// Creates a new instance of the class <see cref="FxsPortProperties"/>.
        /// </summary>
        /// <param name="setUsefullDefaults"><c>true</c> if instead of programming nulls the new instance gets usefull default values, otherwise <c>false</c></param>
        public FxsPortProperties(bool setUsefullDefaults = true)
        {
            // With false every property stays null, so passing the instance to Update changes
            // nothing until some properties are set.
            if (setUsefullDefaults)
            {
                DisplayName = "";
                UserName = "";
                AudioCodec = AudioCodecType.G711a;
                UseHotLineDialing = false;
                HotLineDialingString = "";
                AuthUserName = "";
                AuthUserPassword = "";
                UseCallWaitingService = false;
                // All four server addresses start as IPAddress.Any; whether that counts as
                // configured is decided by DefaultToNull where they are read.
                SipServerIpAddress= IPAddress.Any;
                RedundantSipServerIpAddress= IPAddress.Any;
                RegistrationServerIpAddress= IPAddress.Any;
                RedundantRegistrationServerIpAddress= IPAddress.Any;
                // Default UDP port, appended to the server addresses in the form address:port.
                SipUdpPort=5060;
            }
        }

        /// <summary>
        /// Each [DataMember] property is written and read by the data-contract serializer; a
        /// property without it would not be persisted.
        /// </summary>
        [DataMember]
        public string DisplayName { get; set; }
        [DataMember]
        public string UserName { get; set; }
        [DataMember]
        public AudioCodecType? AudioCodec { get; set; }
        [DataMember]
        public bool? UseHotLineDialing { get; set; }
        [DataMember]
        public string HotLineDialingString { get; set; }
        [DataMember]
        public string AuthUserName { get; set; }
        [DataMember]
        public string AuthUserPassword { get; set; }
        [DataMember]
        public IPAddress SipServerIpAddress { get; set; }
        /// <summary>
        /// Null means no port given; Update then keeps the current one.
        /// </summary>
        [DataMember]
        public int? SipUdpPort { get; set; }
        [DataMember]
        public bool? UseCallWaitingService { get; set; }

        /// <summary>
        /// Either of the two redundant addresses being set is enough for HasRedudancyConfigured in
        /// Mode.Server.
        /// </summary>
        [DataMember]
        public IPAddress RedundantSipServerIpAddress { get; set; }
        [DataMember]
        public IPAddress RegistrationServerIpAddress { get; set; }
        [DataMember]
        public IPAddress RedundantRegistrationServerIpAddress { get; set; }

        /// <summary>
        /// Checks if redundancy is configured
        /// </summary>
        /// <param name="service"></param>
        /// <returns></returns>
        public bool HasRedudancyConfigured(IVoiceService service)
        {
            // Redundancy exists only in Mode.Server; any other mode returns false even when
            // redundant addresses are stored.
            if (service.SelectedMode != Mode.Server)
            {
                return false;
            }
            // One redundant address suffices, e.g. a redundant registration server with no
            // redundant SIP server still returns true.
            return RedundantSipServerIpAddress.DefaultToNull() != null ||
                   RedundantRegistrationServerIpAddress.DefaultToNull() != null;
        }

        /// <summary>
        /// Checks if this <see cref="FxsPortProperties"/> equals another one.
        /// </summary>
        /// <param name="other">
        /// The other <see cref="FxsPortProperties"/>.
        /// </param>
        /// <returns>
        /// Returns <c>true</c> if both <see cref="FxsPortProperties"/> are equal; otherwise, <c>false</c>.
        /// </returns>
        public bool EqualTo(FxsPortProperties other)
        {
            // All thirteen properties take part; object.Equals makes two nulls equal and compares
            // IPAddress and nullable values by value. other must not be null.
            return
                    Equals(DisplayName, other.DisplayName) &&
                    Equals(UserName, other.UserName) &&
                    Equals(AudioCodec, other.AudioCodec) &&
                    Equals(HotLineDialingString, other.HotLineDialingString) &&
                    Equals(AuthUserName, other.AuthUserName) &&
                    Equals(AuthUserPassword, other.AuthUserPassword) &&
                    Equals(UseHotLineDialing, other.UseHotLineDialing) &&
                    Equals(SipServerIpAddress, other.SipServerIpAddress) &&
                    Equals(RedundantSipServerIpAddress, other.RedundantSipServerIpAddress) &&
                    Equals(RegistrationServerIpAddress, other.RegistrationServerIpAddress) &&
                    Equals(RedundantRegistrationServerIpAddress, other.RedundantRegistrationServerIpAddress) &&
                    Equals(SipUdpPort, other.SipUdpPort) &&
                    Equals(UseCallWaitingService, other.UseCallWaitingService);
        }

        /// <summary>
        /// Updates an <see cref="FxsPortProperties"/> with another.
        /// </summary>
        /// <param name="other">
        /// The other <see cref="FxsPortProperties"/>.
        /// </param>
        public void Update(FxsPortProperties other)
        {
            // Each property is copied only when other has a value, so Update can set but never
            // clear a setting. Example: an other with only SipUdpPort = 5070 changes the port and
            // keeps everything else.
            if (other.DisplayName != null)
            {
                DisplayName = other.DisplayName;
            }
            if (other.UserName != null)
            {
                UserName = other.UserName;
            }
            if (other.AudioCodec != null)
            {
                AudioCodec = other.AudioCodec;
            }
            if (other.UseHotLineDialing != null)
            {
                UseHotLineDialing = other.UseHotLineDialing;
            }
            if (other.HotLineDialingString != null)
            {
                HotLineDialingString = other.HotLineDialingString;
            }
            if (other.AuthUserName != null)
            {
                AuthUserName= other.AuthUserName;
            }
            if (other.AuthUserPassword != null)
            {
                AuthUserPassword = other.AuthUserPassword;
            }
            if (other.UseCallWaitingService != null)
            {
                UseCallWaitingService = other.UseCallWaitingService;
            }

            // IPAddress values are assigned by reference, so both instances share the same address
            // objects afterwards.
            if (other.SipServerIpAddress != null)
            {
                SipServerIpAddress = other.SipServerIpAddress;
            }
            if (other.RedundantSipServerIpAddress != null)
            {
                RedundantSipServerIpAddress = other.RedundantSipServerIpAddress;
            }
            if (other.RegistrationServerIpAddress != null)
            {
                RegistrationServerIpAddress = other.RegistrationServerIpAddress;
            }
            if (other.RedundantRegistrationServerIpAddress != null)
            {
                RedundantRegistrationServerIpAddress = other.RedundantRegistrationServerIpAddress;
            }

            if (other.SipUdpPort != null)
            {
                SipUdpPort = other.SipUdpPort;
            }
        }
    }
}
