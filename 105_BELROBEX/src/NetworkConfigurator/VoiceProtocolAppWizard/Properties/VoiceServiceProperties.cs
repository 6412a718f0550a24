/*
 * Carries serializable per-service voice settings. It has a constructor that can fill in starting
 * values, a comparison of the fields that matter, and an extension method that turns a DTMF
 * transmit mode into a translated wizard label.
 */
using System;
using System.Runtime.Serialization;
using BELROBEX.Common;
using BELROBEX.InventoryManager;
using BELROBEX.GuiRD;

namespace BELROBEX.NetworkConfigurator.VoiceProtocolAppWizard.Properties
{
    [Serializable]
    [DataContract]
    public class VoiceServiceProperties
    {
        public VoiceServiceProperties(bool setUsefullDefaults = true)
        {
            // Passing false leaves all three properties null.
            if (setUsefullDefaults)
            {
                DtmfTransmitMode = DtmfTransmitModes.Sip;
                DefaultValidInputPattern = "e#r*~";
                ValidInputPattern = "e#r*~";
            }
        }

        [DataMember]
        public DtmfTransmitModes? DtmfTransmitMode { get; set; }
        
        [DataMember]
        public string DefaultValidInputPattern { get; set; }

        [DataMember]
        public string ValidInputPattern { get; set; }

        public bool EqualTo(VoiceServiceProperties other)
        {
            // DefaultValidInputPattern is left out of the comparison, so two instances that differ
            // only there count as equal. The argument is dereferenced, so it must not be null.
            return
                Equals(DtmfTransmitMode, other.DtmfTransmitMode) &&
                Equals(ValidInputPattern, other.ValidInputPattern);

        }
    }

    public static class DtmfTransmitModeExtensions
    {
        public static string ToLocalizedLabel(this DtmfTransmitModes dtmfTransmitMode)
        {
            // Builds the resource key by appending the enum member's name; for example, mode Sip
            // looks up VoiceProtocolAppWizardLabelDtmfTransmitModeSip.
            return GuiTranslation.Translate(string.Format("VoiceProtocolAppWizardLabelDtmfTransmitMode{0}", dtmfTransmitMode), ModuleType.Wizard);

        }
    }
}
