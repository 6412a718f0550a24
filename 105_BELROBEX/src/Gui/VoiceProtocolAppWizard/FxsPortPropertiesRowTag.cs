/*
 * Adapts one FXS port's properties object to a grid row whose editable columns are strings or a
 * nullable int, so combo boxes and text cells can bind to it. A lookup function given at
 * construction is called with the row's element on every property access. When that function or
 * its result is null, getters return defaults and setters do nothing. Codec and yes/no fields
 * appear as labels through two-way dictionaries built once in the static constructor, and IP
 * addresses appear as text that is parsed on write. Each setter that changes the stored value
 * raises PropertyChanged with the property's own name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.VoiceProtocolAppWizard.Properties;


namespace BELROBEX.Gui.VoiceProtocolAppWizard
{
    public class FxsPortPropertiesRowTag : ElementRowTag
    {
        /// <summary>
        /// Maps each codec to its label for the AudioCodec getter. The reverse map below compares
        /// labels ignoring case, so typed text such as "g711A" still resolves to G711a.
        /// </summary>
        private static readonly Dictionary<AudioCodecType, string> LabelPerAudioCodecTypeValue = new Dictionary<AudioCodecType, string>();
        private static readonly Dictionary<string, AudioCodecType> AudioCodecTypeValuePerLabel = new Dictionary<string, AudioCodecType>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Yes/No labels for the bool columns; this map and its reverse are both filled in the
        /// static constructor.
        /// </summary>
        private static readonly Dictionary<bool, string> LabelPerBoolValue = new Dictionary<bool, string>();
        private static readonly Dictionary<string, bool> BoolValuePerLabel = new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Supplied by the creator and may be null; in that case the row shows defaults and ignores
        /// edits.
        /// </summary>
        private readonly Func<IElement, FxsPortProperties> fxsPortPropertiesFunc;

        /// <summary>
        /// Properties are offered only when the row's element is a GUIModel.Port.
        /// </summary>
        public override bool PropertiesVisible => this.ItsElement is GUIModel.Port;

        /// <summary>
        /// Evaluated again on each access rather than cached, so reads and writes always go to
        /// whatever object the function returns for the element at that moment.
        /// </summary>
        private FxsPortProperties FxsPortProperties => this.fxsPortPropertiesFunc?.Invoke(this.ItsElement);

        /// <summary>
        /// Combo box items for the codec column: the name of every AudioCodecType except Invalid.
        /// </summary>
        public static List<string> AudioCodecTypeComboBoxValues { get; private set; }

        public static List<string> YesNoComboBoxValues { get; private set; }

        static FxsPortPropertiesRowTag()
        {
            // Labels are the enum names from ToString. Invalid is skipped, so it can never be
            // offered or chosen.
            foreach (AudioCodecType audioCodecType in (AudioCodecType[]) Enum.GetValues(typeof (AudioCodecType)))
            {
                if (audioCodecType == AudioCodecType.Invalid)
                    continue;

                LabelPerAudioCodecTypeValue.Add(audioCodecType, audioCodecType.ToString());
                AudioCodecTypeValuePerLabel.Add(audioCodecType.ToString(), audioCodecType);
                
            }
            AudioCodecTypeComboBoxValues = AudioCodecTypeValuePerLabel.Keys.ToList();

            // ToYesNoLabel supplies both labels. They must differ even when case is ignored,
            // because Dictionary.Add throws on a duplicate key and the static constructor would
            // then fail.
            var trueLabel = true.ToYesNoLabel();
            var falseLabel = false.ToYesNoLabel();
            LabelPerBoolValue.Add(true, trueLabel);
            LabelPerBoolValue.Add(false, falseLabel);
            BoolValuePerLabel.Add(trueLabel, true);
            BoolValuePerLabel.Add(falseLabel, false);

            YesNoComboBoxValues = BoolValuePerLabel.Keys.ToList();
        }

        public FxsPortPropertiesRowTag(IElement element, IElement parent, Func<IElement, FxsPortProperties> fxsPortProperties = null)
            : base(element, parent, false, false, "", "")
        {
            // Stored as given; null is allowed.
            this.fxsPortPropertiesFunc = fxsPortProperties;
        }

        /// <summary>
        /// The row holds no event subscriptions of its own, so there is nothing to release.
        /// </summary>
        protected override void OnDispose()
        {
        }


        public string DisplayName
        {
            get { return this.FxsPortProperties?.DisplayName ?? string.Empty; }
            set
            {
                if(this.FxsPortProperties == null) return;

                if (this.FxsPortProperties.DisplayName == value) return;

                // A null value is stored as an empty string. The name passed to OnPropertyChanged
                // must match the property name, or bindings will not refresh.
                this.FxsPortProperties.DisplayName = value ?? "";
                this.OnPropertyChanged("DisplayName");
            }
        }

        public string UserName
        {
            get { return this.FxsPortProperties?.UserName ?? string.Empty; }
            set
            {
                if (this.FxsPortProperties == null) return;

                if (this.FxsPortProperties.UserName == value) return;

                this.FxsPortProperties.UserName = value ?? "";
                this.OnPropertyChanged("UserName");
            }
        }

        public string AudioCodec
        {
            // With no properties object the column shows the G711a label; otherwise the stored
            // codec is looked up in the label map.
            get { return LabelPerAudioCodecTypeValue[this.FxsPortProperties?.AudioCodec ?? AudioCodecType.G711a]; }
            set
            {
                if (this.FxsPortProperties == null) return;
                // Text that is not a known codec label is ignored, and the stored codec stays
                // unchanged.
                if (!AudioCodecTypeValuePerLabel.ContainsKey(value)) return;

                if (this.FxsPortProperties.AudioCodec == AudioCodecTypeValuePerLabel[value]) return;

                this.FxsPortProperties.AudioCodec = AudioCodecTypeValuePerLabel[value];
                this.OnPropertyChanged("AudioCodec");   
            }
        }

        public string UseHotLineDialing
        {
            // A missing properties object reads as false and is shown with the false label.
            get { return LabelPerBoolValue[this.FxsPortProperties?.UseHotLineDialing ?? false]; }
            set
            {
                if (this.FxsPortProperties == null) return;
                // Only the two yes/no labels are accepted, compared ignoring case; any other text
                // leaves the flag as it was.
                if (!BoolValuePerLabel.ContainsKey(value)) return;

                if (this.FxsPortProperties.UseHotLineDialing == BoolValuePerLabel[value]) return;

                this.FxsPortProperties.UseHotLineDialing = BoolValuePerLabel[value];
                this.OnPropertyChanged("UseHotLineDialing");
            }
        }

        public string HotLineDialingString
        {
            get { return this.FxsPortProperties?.HotLineDialingString ?? string.Empty; }
            set
            {
                if (this.FxsPortProperties == null) return;

                if (this.FxsPortProperties.HotLineDialingString == value) return;

                this.FxsPortProperties.HotLineDialingString = value ?? "";
                this.OnPropertyChanged("HotLineDialingString");
            }
        }

        public string AuthUserName
        {
            get { return this.FxsPortProperties?.AuthUserName ?? string.Empty; }
            set
            {
                if (this.FxsPortProperties == null) return;

                if (this.FxsPortProperties.AuthUserName == value) return;

                this.FxsPortProperties.AuthUserName = value ?? "";
                this.OnPropertyChanged("AuthUserName");
            }
        }

        public string AuthUserPassword
        {
            get { return this.FxsPortProperties?.AuthUserPassword ?? string.Empty; }
            set
            {
                if (this.FxsPortProperties == null) return;

                if (this.FxsPortProperties.AuthUserPassword == value) return;

                this.FxsPortProperties.AuthUserPassword = value ?? "";
                this.OnPropertyChanged("AuthUserPassword");
            }
        }

        public string UseCallWaitingService
        {
            get { return LabelPerBoolValue[this.FxsPortProperties?.UseCallWaitingService ?? false]; }
            set
            {
                if (this.FxsPortProperties == null) return;
                if (!BoolValuePerLabel.ContainsKey(value)) return;

                if (this.FxsPortProperties.UseCallWaitingService == BoolValuePerLabel[value]) return;

                this.FxsPortProperties.UseCallWaitingService = BoolValuePerLabel[value];
                this.OnPropertyChanged("UseCallWaitingService");
            }
        }

        public string SipServerIpAddress
        {
            // Returns null, not an empty string, when there is no properties object or no address.
            get => this.FxsPortProperties?.SipServerIpAddress?.ToString();
            set
            {
                if (this.FxsPortProperties == null) return;

                IPAddress.TryParse(value, out IPAddress ipAddress);
                if (Equals(this.FxsPortProperties.SipServerIpAddress, ipAddress)) return;

                this.FxsPortProperties.SipServerIpAddress = ipAddress;
                this.OnPropertyChanged("SipServerIpAddress");
            }
        }

        public string RedundantSipServerIpAddress
        {
            get => this.FxsPortProperties?.RedundantSipServerIpAddress?.ToString();
            set
            {
                if (this.FxsPortProperties == null) return;

                // Same parse-and-compare as SipServerIpAddress: unparsable text clears the
                // redundant SIP server address.
                IPAddress.TryParse(value, out IPAddress ipAddress);
                if (Equals(this.FxsPortProperties.RedundantSipServerIpAddress, ipAddress)) return;

                this.FxsPortProperties.RedundantSipServerIpAddress = ipAddress;
                this.OnPropertyChanged("RedundantSipServerIpAddress");
            }
        }

        public string RegistrationServerIpAddress
        {
            get => this.FxsPortProperties?.RegistrationServerIpAddress?.ToString();
            set
            {
                if (this.FxsPortProperties == null) return;

                // Same parse-and-compare as SipServerIpAddress; unparsable text clears the
                // registration server address.
                IPAddress.TryParse(value, out IPAddress ipAddress);
                if (Equals(this.FxsPortProperties.RegistrationServerIpAddress, ipAddress)) return;

                this.FxsPortProperties.RegistrationServerIpAddress = ipAddress;
                this.OnPropertyChanged("RegistrationServerIpAddress");
            }
        }

        public string RedundantRegistrationServerIpAddress
        {
            get => this.FxsPortProperties?.RedundantRegistrationServerIpAddress?.ToString();
            set
            {
                if (this.FxsPortProperties == null) return;

                // Same parse-and-compare as SipServerIpAddress; unparsable text clears the
                // redundant registration server address.
                IPAddress.TryParse(value, out IPAddress ipAddress);
                if (Equals(this.FxsPortProperties.RedundantRegistrationServerIpAddress, ipAddress)) return;

                this.FxsPortProperties.RedundantRegistrationServerIpAddress = ipAddress;
                this.OnPropertyChanged("RedundantRegistrationServerIpAddress");
            }
        }

        public int? SipUdpPort
        {
            get { return this.FxsPortProperties?.SipUdpPort; }
            set
            {
                if (this.FxsPortProperties == null) return;

                // Lifted comparison of nullable ints: null equals null, and null differs from any
                // number, so clearing the port counts as a change.
                if (this.FxsPortProperties.SipUdpPort == value) return;

                this.FxsPortProperties.SipUdpPort = value;
                this.OnPropertyChanged("SipUdpPort");
            }
        }


        /// <summary>
        /// Port-address elements are titled with the card and port name from GetCardPortName; all
        /// other elements keep the base naming.
        /// </summary>
        public override void UpdateElementDisplayName()
        {
            if (ItsElement.ElementAddress.AddressType == Common.AddressType.PortAddress)
            {
                this.ElementDisplayName = this.ItsElement.GetCardPortName();
                return;
            }
            base.UpdateElementDisplayName();
        }
    }
}
