/*
 * Holds three static lookup tables of default expert settings, each mapping a property name to a
 * string value, grouped into card-level, port-level and account-level settings. The class keeps no
 * instance state, and its empty constructor adds nothing, so callers read the public static
 * dictionaries directly.
 */
using System.Collections.Generic;

namespace BELROBEX.NetworkConfigurator.VoiceAppDefaultConfig
{
    internal class DefaultExpertProperties
    {
        public DefaultExpertProperties()
        {
        }

        /// <summary>
        /// Card-level defaults. The tone and ring entries are lists of numbers separated by spaces,
        /// stored as one string each, so any splitting or parsing happens in the code that reads
        /// them. The readonly modifier only fixes which dictionary the field refers to; entries can
        /// still be added or changed at run time.
        /// </summary>
        public static readonly Dictionary<string, string> CardProperties = new Dictionary<string, string>() {
            { "IpbxInitialDialToneProperty", "1 0 0 425 0" },
            { "IpbxAlternateDialToneProperty", "1 0 0 425 0" },
            { "IpbxSecondaryDialToneProperty", "1 0 0 425 0" },
            { "IpbxStutteredDialToneProperty", "2 7 0 425 -19 425 -19 100 100 100 100 100 100 0" },
            { "IpbxMessageWaitDialToneProperty", "2 2 0 425 -19 425 -19 200 200" },
            { "IpbxCallForwardDialToneProperty", "2 3 0 425 -19 425 -19 250 400 0" },
            { "IpbxPreRingbackToneProperty", "4 -8 0 425 -16 425 -19 425 -19 425 -19 425 160 425 160 425 160 425 160" },
            { "IpbxRingbackToneProperty", "1 2 0 425 0 1000 4000" },
            { "IpbxCallWaitingToneDefaultProperty", "1 2 0 425 -16 425 9000" },
            { "IpbxCallHoldingToneProperty", "1 4 0 425 -16 200 200 200 -1" },
            { "IpbxCallDisconnectToneProperty", "2 2 0 425 -19 425 -19 250 250" },
            { "IpbxCallConferenceToneProperty", "3 -8 0 425 -16 850 -16 425 -16 850 -16 600 5 400 5 600 5" },
            { "IpbxBusyToneProperty", "2 2 0 425 -19 425 -19 500 500" },
            { "IpbxSit1ToneProperty","3 -6 0 950 -16 1400 -16 1800 -16 330 5 330 5 330 1000" },
            { "IpbxCallRingDefaultProperty", "20 2 0 1000 4000" },
            { "IpbxDistinctiveRing1Property", "20 2 0 1000 4000" },
            { "IpbxCallWaitingTone1Property", "1 4 0 425 -16 200 200 200 9000" },
            { "SipInfoHookFlashProperty", "1" },
            { "SipInfoHookflashDurationProperty", "120" },
            { "SipInfoHookflashStringProperty", "!" }
        };

        /// <summary>
        /// Port-level defaults, with two entries.
        /// </summary>
        public static readonly Dictionary<string, string> PortProperties = new Dictionary<string, string>() {
            { "IpbxVoipPrimaryProviderUnavailableProperty", "2" },
            { "IpbxVoipNoProviderAvailableProperty", "2" }
        };

        /// <summary>
        /// Account-level defaults, with three entries, all stored as numeric text rather than as
        /// integers.
        /// </summary>
        public static readonly Dictionary<string, string> AccountProperties = new Dictionary<string, string>() {
            { "ProviderTypeProperty", "1" },
            { "IncomingModeProperty", "2" },
            { "ReregisterIntervalProperty", "120" }
        };

    }
}
