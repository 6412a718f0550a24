using System;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Xml.Linq;
using BELROBEX.Common;

namespace BELROBEX.CodeGeneration.HelperClasses
{
    /// <summary>
    /// Definition of an alarm of a generic device, raised by the property definitions naming it
    /// (PropertyDescription.AlarmName): its severity and its message, text and help, each with
    /// translations. Blank texts get defaults when the device is compiled.
    /// </summary>
    [DataContract(IsReference = true)]
    [DebuggerDisplay("Name = {Name}, Message = {Message}, Text = {Text}, Help = {Help}, Severity = {Severity}")]
    public class AlarmDescription : Description
    {
        #region Constants

        internal const string AlarmDefinitionElementName = "AlarmDefinition";
        private const string SeverityAttributeName = "Severity";
        private const string MessageElementName = "Message";
        private const string MessageTranslationsElementName = "MessageTranslations";
        private const string TextElementName = "Text";
        private const string TextTranslationsElementName = "TextTranslations";
        private const string HelpElementName = "Help";
        private const string HelpTranslationsElementName = "HelpTranslations";
        private const string MessageResourceSuffix = "Message";
        private const string TextResourceSuffix = "Text";
        private const string HelpResourceSuffix = "Help";

        #endregion

        #region Properties

        [DataMember]
        public AlarmSeverity Severity { get; set; }

        /// <summary>
        /// The short alarm message.
        /// </summary>
        [DataMember]
        public string Message { get; set; } = string.Empty;

        [DataMember]
        public Translations MessageTranslations { get; set; } = new Translations();

        /// <summary>
        /// The text describing the alarm condition.
        /// </summary>
        [DataMember]
        public string Text { get; set; } = string.Empty;

        [DataMember]
        public Translations TextTranslations { get; set; } = new Translations();

        /// <summary>
        /// What the operator can do about the alarm.
        /// </summary>
        [DataMember]
        public string Help { get; set; } = string.Empty;

        [DataMember]
        public Translations HelpTranslations { get; set; } = new Translations();

        /// <summary>
        /// Number of the alarm within one generation run, given by the compiler; it is neither
        /// serialized nor sent over WCF.
        /// </summary>
        public int CodeId { get; set; }

        #endregion

        #region IXmlSerializable

        internal override XElement Serialize()
        {
            var element = new XElement(AlarmDefinitionElementName);
            Serialize(element);
            return element;
        }

        protected override void Serialize(XElement element)
        {
            base.Serialize(element);
            element.SetAttributeValue(SeverityAttributeName, Severity.ToString());
            // The texts are free text and may run over several lines, so they are elements.
            element.SetElementValue(MessageElementName, Message ?? string.Empty);
            element.Add((MessageTranslations ?? new Translations()).Serialize(MessageTranslationsElementName));
            element.SetElementValue(TextElementName, Text ?? string.Empty);
            element.Add((TextTranslations ?? new Translations()).Serialize(TextTranslationsElementName));
            element.SetElementValue(HelpElementName, Help ?? string.Empty);
            element.Add((HelpTranslations ?? new Translations()).Serialize(HelpTranslationsElementName));
        }

        internal override bool Deserialize(XElement element)
        {
            if (!base.Deserialize(element))
            {
                return false;
            }

            // An unknown or missing severity loads as Indeterminate instead of dropping the alarm.
            Severity = Enum.TryParse(element.Attribute(SeverityAttributeName)?.Value ?? string.Empty, true, out AlarmSeverity severity)
                ? severity
                : AlarmSeverity.Indeterminate;

            Message = element.Element(MessageElementName)?.Value ?? string.Empty;
            MessageTranslations = Translations.FromXElement(element.Element(MessageTranslationsElementName)) ?? new Translations();
            Text = element.Element(TextElementName)?.Value ?? string.Empty;
            TextTranslations = Translations.FromXElement(element.Element(TextTranslationsElementName)) ?? new Translations();
            Help = element.Element(HelpElementName)?.Value ?? string.Empty;
            HelpTranslations = Translations.FromXElement(element.Element(HelpTranslationsElementName)) ?? new Translations();
            return true;
        }

        /// <summary>
        /// Reads an alarm definition from an element of any name; the device reads every child of
        /// its AlarmDefinitions element this way.
        /// </summary>
        public new static AlarmDescription FromXElement(XElement element)
        {
            try
            {
                var alarmDescription = new AlarmDescription();
                return alarmDescription.Deserialize(element) ? alarmDescription : null;
            }
            catch
            {
                // if it can't be parsed; return null
                return null;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Resource keys of the three texts, e.g. "G_3fa09c12_5d0e9a41_Message".
        /// </summary>
        internal string GetMessageResourceName()
        {
            return GetClassName(MessageResourceSuffix);
        }

        internal string GetTextResourceName()
        {
            return GetClassName(TextResourceSuffix);
        }

        internal string GetHelpResourceName()
        {
            return GetClassName(HelpResourceSuffix);
        }

        #endregion
    }
}
