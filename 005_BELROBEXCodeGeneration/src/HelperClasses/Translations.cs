using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;

namespace BELROBEX.CodeGeneration.HelperClasses
{
    /// <summary>
    /// The translated texts of one text of a description (a display name, an alarm message, an
    /// enum value), one per culture. The untranslated text stays on the description itself; the
    /// compiler puts each translation into the satellite assembly of its culture.
    /// </summary>
    [DataContract]
    [DebuggerDisplay("Number Translations = {Values.Count}")]
    public class Translations
    {
        #region Constants

        private const string TranslationElementName = "Translation";
        private const string CultureAttributeName = "Culture";

        #endregion

        #region Properties

        /// <summary>
        /// Translated text by culture.
        /// </summary>
        public Dictionary<CultureInfo, string> Values { get; private set; } = new Dictionary<CultureInfo, string>();

        /// <summary>
        /// The translations keyed by culture name, as they are sent over WCF: a CultureInfo itself
        /// does not travel well as a data contract.
        /// </summary>
        [DataMember(Name = "Values")]
        private Dictionary<string, string> CultureNameValues
        {
            get { return Values.ToDictionary(kvp => kvp.Key.Name, kvp => kvp.Value); }
            set
            {
                Values = new Dictionary<CultureInfo, string>();
                if (value == null)
                {
                    return;
                }
                foreach (KeyValuePair<string, string> kvp in value)
                {
                    CultureInfo culture = GetCulture(kvp.Key);
                    if (culture != null)
                    {
                        Values[culture] = kvp.Value;
                    }
                }
            }
        }

        #endregion

        #region IXmlSerializable

        /// <summary>
        /// Produces an element of the given name holding one Translation element per culture,
        /// e.g. &lt;Translation Culture="de-DE"&gt;Text&lt;/Translation&gt;.
        /// </summary>
        internal XElement Serialize(string elementName)
        {
            var element = new XElement(elementName);
            Serialize(element);
            return element;
        }

        protected virtual void Serialize(XElement element)
        {
            foreach (KeyValuePair<CultureInfo, string> kvp in Values)
            {
                element.Add(new XElement(TranslationElementName,
                    new XAttribute(CultureAttributeName, kvp.Key.Name),
                    kvp.Value ?? string.Empty));
            }
        }

        internal virtual bool Deserialize(XElement element)
        {
            if (element == null)
            {
                return false;
            }

            Values = new Dictionary<CultureInfo, string>();
            foreach (XElement translationElement in element.Elements(TranslationElementName))
            {
                // A translation without a culture, or for a culture this machine does not know, is
                // dropped; the others are kept.
                CultureInfo culture = GetCulture(translationElement.Attribute(CultureAttributeName)?.Value);
                if (culture != null)
                {
                    Values[culture] = translationElement.Value;
                }
            }
            return true;
        }

        /// <summary>
        /// Gives null when the element is missing or fails to parse. Parents read a missing element
        /// as no translations.
        /// </summary>
        public static Translations FromXElement(XElement element)
        {
            try
            {
                var translations = new Translations();
                return translations.Deserialize(element) ? translations : null;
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
        /// The culture of the given name ("" is the invariant culture), or null when the name is
        /// missing or unknown.
        /// </summary>
        private static CultureInfo GetCulture(string cultureName)
        {
            if (cultureName == null)
            {
                return null;
            }
            try
            {
                return CultureInfo.GetCultureInfo(cultureName);
            }
            catch (CultureNotFoundException)
            {
                return null;
            }
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // The data contract serializer runs no constructor or initializer; Values must not stay
            // null when the message holds no translations.
            Values = new Dictionary<CultureInfo, string>();
        }

        #endregion
    }
}
