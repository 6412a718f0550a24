/*
 * View model that parses and builds a dialling input pattern from a few choices: the first digits
 * and length of the internal numbering scheme, an optional prefix digit for external calls, and an
 * optional remote feature activation block. The constructor parses an existing pattern into the
 * fields. After that, each setter clamps its value, raises a change notification and calls
 * UpdateValidInputPattern, which recomputes IsValid and rebuilds ValidInputPattern. Mode decides
 * which options take part. When the settings are invalid, ValidInputPattern holds a translated
 * error text instead of a pattern.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.VoiceServiceWizard;

namespace BELROBEX.Gui.VoiceProtocolAppWizard
{

    public class CreateValidInputPatternVM : BaseControl
    {
        /// <summary>
        /// This marker is appended right after the external-call digit, so digit 0 gives a pattern
        /// starting "0r*x|". Initialize reads that digit as the character just before this marker.
        /// </summary>
        private const string ExternalCallsPattern = "r*x|";
        private const string RemoteFeatureActivationNeededPattern = "#r*~|*r*~|";

        /// <summary>
        /// Kept in insertion order. UpdateValidInputPattern sorts the digits only while building
        /// the string, and validity needs at least one entry.
        /// </summary>
        private readonly List<int> selectedFirstDigitsOfInternalNumberingScheme = new List<int>();
        private int lengthInternalNumberingScheme = 4;
        private bool supportExternalCalls = true;
        private int firstDigitForExternalCalls = 0;
        private bool remoteFeatureActivationNeeded = true;
        private bool isValid = false;
        private string validInputPattern = string.Empty;

        /// <summary>
        /// The digits 0 to 9. SetSelectedFirstDigitsOfInternalNumberingScheme drops any value
        /// outside this range.
        /// </summary>
        public IEnumerable<int> ValidFirstDigitsOfInternalNumberingScheme { get; } = Enumerable.Range(0, 10);

        private Mode Mode { get; set; }

        public CreateValidInputPatternVM(Mode mode, string currentValidInputPattern)
        {
            Mode = mode;
            Initialize(currentValidInputPattern);
        }

        /// <summary>
        /// Fills the backing fields directly, so nothing is clamped or notified, and the incoming
        /// pattern is kept verbatim rather than rebuilt.
        /// </summary>
        private void Initialize(string currentValidInputPattern)
        {
            supportExternalCalls = false;
            if (SupportExternalCallsSettingsEnabled)
            {
                var externalCallsPatternIndex = currentValidInputPattern.IndexOf(ExternalCallsPattern, StringComparison.Ordinal);
                // The index must be at least 1 so that a digit can precede the marker. If that
                // character is not a number, TryParse leaves the digit at 0.
                if (externalCallsPatternIndex > 0)
                {
                    supportExternalCalls = true;
                    int.TryParse(currentValidInputPattern.Substring(externalCallsPatternIndex - 1, 1), out firstDigitForExternalCalls);
                }
            }
            remoteFeatureActivationNeeded = RemoteFeatureActivationSettingsEnabled && currentValidInputPattern.Contains(RemoteFeatureActivationNeededPattern);
            var indexStartBracket = currentValidInputPattern.IndexOf('[');
            var indexEndBracket = currentValidInputPattern.IndexOf(']');
            // Requires a non-empty bracket. With no brackets the digit list stays empty, so
            // IsValid ends up false and the length keeps its default of 4.
            if (indexStartBracket >= 0 && indexEndBracket > indexStartBracket + 1)
            {
                var firstDigitsOfInternalNumberingScheme = currentValidInputPattern.Substring(indexStartBracket + 1, indexEndBracket - indexStartBracket - 1);
                // "x" stands for all ten digits, which is the same shorthand
                // UpdateValidInputPattern writes.
                if (firstDigitsOfInternalNumberingScheme.Equals("x"))
                {
                    selectedFirstDigitsOfInternalNumberingScheme.AddRange(Enumerable.Range(0, 10));
                }
                else
                {
                    foreach (var c in firstDigitsOfInternalNumberingScheme)
                    {
                        selectedFirstDigitsOfInternalNumberingScheme.Add((int)char.GetNumericValue(c));
                    }
                }
                // Counts every character after ']', that is the x padding plus the 's' terminator.
                // For example, "[12]xxxs" has 8 characters with ']' at index 3, which gives 4,
                // matching what UpdateValidInputPattern writes for length 4.
                lengthInternalNumberingScheme = currentValidInputPattern.Length - indexEndBracket - 1;
            }
            ValidInputPattern = currentValidInputPattern;
            // Same rule as UpdateValidInputPattern: there must be at least one first digit, and
            // the external-call digit must not also be a selected first digit.
            IsValid = selectedFirstDigitsOfInternalNumberingScheme.Count > 0
                && !(SupportExternalCallsSettingsEnabled && SupportExternalCalls && selectedFirstDigitsOfInternalNumberingScheme.Contains(FirstDigitForExternalCalls));
        }

        public int LengthInternalNumberingScheme
        {
            get
            {
                return lengthInternalNumberingScheme;
            }
            set
            {
                // Clamped to 1..10 before the equality check. So 0 becomes 1 and changes nothing
                // if the length is already 1.
                value = System.Math.Min(System.Math.Max(value, 1), 10);
                if (value == LengthInternalNumberingScheme)
                {
                    return;
                }
                lengthInternalNumberingScheme = value;
                OnPropertyChanged(nameof(LengthInternalNumberingScheme));
                UpdateValidInputPattern();
            }
        }

        public void SetSelectedFirstDigitsOfInternalNumberingScheme(List<int> firstDigitsOfInternalNumberingScheme)
        {
            selectedFirstDigitsOfInternalNumberingScheme.Clear();
            selectedFirstDigitsOfInternalNumberingScheme.AddRange(firstDigitsOfInternalNumberingScheme.Where(d => ValidFirstDigitsOfInternalNumberingScheme.Contains(d)));
            UpdateValidInputPattern();
        }

        public ReadOnlyCollection<int> GetSelectedFirstDigitsOfInternalNumberingScheme()
        {
            return new ReadOnlyCollection<int>(selectedFirstDigitsOfInternalNumberingScheme);
        }

        /// <summary>
        /// External-call settings count in every mode except ServerLess. When they are disabled,
        /// the prefix is neither parsed nor written.
        /// </summary>
        public bool SupportExternalCallsSettingsEnabled
        {
            get
            {
                // invalid to use at server-less wizard
                return Mode != Mode.ServerLess;
            }
        }

        public bool SupportExternalCalls
        {
            get
            {
                return supportExternalCalls;
            }
            set
            {
                if (value == SupportExternalCalls)
                {
                    return;
                }
                supportExternalCalls = value;
                OnPropertyChanged(nameof(SupportExternalCalls));
                UpdateValidInputPattern();
            }
        }

        public int FirstDigitForExternalCalls
        {
            get
            {
                return firstDigitForExternalCalls;
            }
            set
            {
                // Clamped to 0..9 before the equality check, so for example 12 is stored as 9.
                value = System.Math.Min(System.Math.Max(value, 0), 9);
                if (value == FirstDigitForExternalCalls)
                {
                    return;
                }
                firstDigitForExternalCalls = value;
                OnPropertyChanged(nameof(FirstDigitForExternalCalls));
                UpdateValidInputPattern();
            }
        }

        /// <summary>
        /// Remote feature activation counts only in Server mode, both when parsing and when
        /// building.
        /// </summary>
        public bool RemoteFeatureActivationSettingsEnabled
        {
            get
            {
                // only if server mode is used
                return Mode == Mode.Server;
            }
        }

        public bool RemoteFeatureActivationNeeded
        {
            get
            {
                return remoteFeatureActivationNeeded;
            }
            set
            {
                if (value == RemoteFeatureActivationNeeded)
                {
                    return;
                }
                remoteFeatureActivationNeeded = value;
                OnPropertyChanged(nameof(RemoteFeatureActivationNeeded));
                UpdateValidInputPattern();
            }
        }

        public bool IsValid
        {
            get
            {
                return isValid;
            }
            private set
            {
                if (value == IsValid)
                {
                    return;
                }
                isValid = value;
                OnPropertyChanged(nameof(IsValid));
            }
        }

        /// <summary>
        /// Holds either the built pattern or, when IsValid is false, the translated error text.
        /// Check IsValid before treating this as a pattern.
        /// </summary>
        public string ValidInputPattern
        {
            get
            {
                return validInputPattern;
            }
            private set
            {
                if (value == ValidInputPattern)
                {
                    return;
                }
                validInputPattern = value;
                OnPropertyChanged(nameof(ValidInputPattern));
            }
        }

        /// <summary>
        /// Example in Server mode with external calls via digit 0, remote feature activation on,
        /// digits {2,1} and length 4: the result is "0r*x|#r*~|*r*~|[12]xxxs".
        /// </summary>
        public void UpdateValidInputPattern()
        {
            IsValid = selectedFirstDigitsOfInternalNumberingScheme.Count > 0;
            if (SupportExternalCallsSettingsEnabled && SupportExternalCalls)
            {
                // For example, external digit 9 together with 9 among the selected first digits
                // makes the settings invalid.
                IsValid &= !selectedFirstDigitsOfInternalNumberingScheme.Contains(FirstDigitForExternalCalls);
            }

            if (!IsValid)
            {
                ValidInputPattern = GuiTranslation.Translate("VoiceServiceWizardInvalidPatternSettings", ModuleType.Wizard);
                return;
            }

            StringBuilder validInputPatternBuilder = new StringBuilder();
            // may be first
            if (SupportExternalCallsSettingsEnabled && SupportExternalCalls)
            {
                validInputPatternBuilder.Append(FirstDigitForExternalCalls);
                validInputPatternBuilder.Append(ExternalCallsPattern);
            }
            // may be second
            if (RemoteFeatureActivationSettingsEnabled && RemoteFeatureActivationNeeded)
            {
                validInputPatternBuilder.Append(RemoteFeatureActivationNeededPattern);
            }
            // string builder to avoid local access modified closure warning
            var firstDigitsOfInternalNumberingSchemeBuilder = new StringBuilder();
            // The digits are sorted ascending and concatenated, so {7,2} becomes "27". Exactly the
            // ten digits 0 through 9 collapse to "x" on the next line.
            var firstDigitsOfInternalNumberingScheme = selectedFirstDigitsOfInternalNumberingScheme.OrderBy(d => d).Aggregate(string.Empty, (agg, d) => agg + d.ToString());
            firstDigitsOfInternalNumberingSchemeBuilder.Append("[");
            firstDigitsOfInternalNumberingSchemeBuilder.Append(firstDigitsOfInternalNumberingScheme == "0123456789" ? "x" : firstDigitsOfInternalNumberingScheme);
            firstDigitsOfInternalNumberingSchemeBuilder.Append("]");
            validInputPatternBuilder.Append(firstDigitsOfInternalNumberingSchemeBuilder);
            // The bracket supplies the first digit, so only length minus one "x" characters
            // follow; length 1 adds none before the "s".
            for (var i = 0; i < LengthInternalNumberingScheme - 1; i++)
            {
                validInputPatternBuilder.Append("x");
            }
            // termination
            validInputPatternBuilder.Append("s");
            ValidInputPattern = validInputPatternBuilder.ToString();
        }

    }
}
