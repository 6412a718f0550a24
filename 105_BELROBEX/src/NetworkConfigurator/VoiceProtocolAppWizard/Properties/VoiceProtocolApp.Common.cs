/*
 * Serializable data-contract enums that list the audio codec choices and the DTMF transmit modes
 * for voice protocol app properties.
 */
namespace BELROBEX.NetworkConfigurator.VoiceProtocolAppWizard.Properties
{
    using System.Runtime.Serialization;

    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public enum AudioCodecType
    {
        /// <summary>
        /// Zero is the default value of any unassigned field of this type, so an unset codec or
        /// DTMF mode reads as Invalid.
        /// </summary>
        [System.Runtime.Serialization.EnumMember()]
        Invalid = 0,
        [System.Runtime.Serialization.EnumMember()]
        G711a = 1,
        [System.Runtime.Serialization.EnumMember()]
        G711u = 2,
        [System.Runtime.Serialization.EnumMember()]
        G729 = 3,
    }

    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public enum DtmfTransmitModes
    {
        [System.Runtime.Serialization.EnumMember()]
        Invalid = 0,
        [System.Runtime.Serialization.EnumMember()]
        Off = 1,
        [System.Runtime.Serialization.EnumMember()]
        AudioPassthrough = 2,
        [System.Runtime.Serialization.EnumMember()]
        Rtp = 3,
        [System.Runtime.Serialization.EnumMember()]
        Sip = 4,
    }
}
