// Stand-in for Microsoft.Practices.EnterpriseLibrary.Logging.Configuration.LoggingSettings: the
// loggingConfiguration section, read from and written back to plain XML.
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;

namespace Microsoft.Practices.EnterpriseLibrary.Logging.Configuration
{
    /// <summary>
    /// Declared in configSections as &lt;section name="loggingConfiguration"
    /// type="Microsoft.Practices.EnterpriseLibrary.Logging.Configuration.LoggingSettings, Microsoft.Practices.EnterpriseLibrary.Logging" /&gt;.
    /// The section holds the attributes name, tracingEnabled, defaultCategory, logWarningsWhenNoCategoriesMatch and
    /// the elements listeners, formatters, logFilters, categorySources (each a list of add entries) and
    /// specialSources (allEvents, notProcessed, errors); the entries are described in LoggingData.cs.
    /// </summary>
    public class LoggingSettings : ConfigurationSection
    {
        public const string SectionName = "loggingConfiguration";

        public LoggingSettings()
            : this("Logging", true, "General")
        {
        }

        public LoggingSettings(string name, bool tracingEnabled, string defaultCategory)
        {
            Name = name;
            TracingEnabled = tracingEnabled;
            DefaultCategory = defaultCategory;
        }

        public string Name { get; set; }

        /// <summary>When false nothing is written.</summary>
        public bool TracingEnabled { get; set; }

        /// <summary>The category of an entry written without categories.</summary>
        public string DefaultCategory { get; set; }

        /// <summary>An entry whose categories match no category source gives a warning to the errors source.</summary>
        public bool LogWarningWhenNoCategoriesMatch { get; set; } = true;

        public NamedElementCollection<FormatterData> Formatters { get; } = new NamedElementCollection<FormatterData>();

        public NamedElementCollection<LogFilterData> LogFilters { get; } = new NamedElementCollection<LogFilterData>();

        public NamedElementCollection<TraceListenerData> TraceListeners { get; } = new NamedElementCollection<TraceListenerData>();

        public NamedElementCollection<TraceSourceData> TraceSources { get; } = new NamedElementCollection<TraceSourceData>();

        public SpecialTraceSourcesData SpecialTraceSources { get; set; } = new SpecialTraceSourcesData();

        public static LoggingSettings GetLoggingSettings(IConfigurationSource configurationSource) =>
            (LoggingSettings)configurationSource.GetSection(SectionName);

        protected override void DeserializeSection(XmlReader reader) => ReadXml(XElement.Load(reader));

        internal void ReadXml(XElement element)
        {
            Name = (string)element.Attribute("name") ?? Name;
            TracingEnabled = (bool?)element.Attribute("tracingEnabled") ?? true;
            DefaultCategory = (string)element.Attribute("defaultCategory") ?? DefaultCategory;
            LogWarningWhenNoCategoriesMatch = (bool?)element.Attribute("logWarningsWhenNoCategoriesMatch") ?? true;
            foreach (XElement add in Entries(element, "formatters"))
            {
                Formatters.Add(FormatterData.FromXml(add));
            }
            foreach (XElement add in Entries(element, "logFilters"))
            {
                LogFilters.Add(LogFilterData.FromXml(add));
            }
            foreach (XElement add in Entries(element, "listeners"))
            {
                TraceListeners.Add(TraceListenerData.FromXml(add));
            }
            foreach (XElement add in Entries(element, "categorySources"))
            {
                TraceSources.Add(TraceSourceData.FromXml(add));
            }
            XElement special = element.Element("specialSources");
            SpecialTraceSources = new SpecialTraceSourcesData
            {
                AllEventsTraceSource = TraceSourceData.FromXml(special?.Element("allEvents")),
                NotProcessedTraceSource = TraceSourceData.FromXml(special?.Element("notProcessed")),
                ErrorsTraceSource = TraceSourceData.FromXml(special?.Element("errors"))
            };
        }

        internal XElement ToXml(string elementName)
        {
            return new XElement(elementName,
                new XAttribute("name", Name ?? ""),
                new XAttribute("tracingEnabled", TracingEnabled),
                new XAttribute("defaultCategory", DefaultCategory ?? ""),
                new XAttribute("logWarningsWhenNoCategoriesMatch", LogWarningWhenNoCategoriesMatch),
                new XElement("listeners", TraceListeners.Select(listener => listener.ToXml())),
                new XElement("formatters", Formatters.Select(formatter => formatter.ToXml())),
                new XElement("logFilters", LogFilters.Select(filter => filter.ToXml())),
                new XElement("categorySources", TraceSources.Select(source => source.ToXml("add"))),
                new XElement("specialSources",
                    SpecialTraceSources?.AllEventsTraceSource?.ToXml("allEvents"),
                    SpecialTraceSources?.NotProcessedTraceSource?.ToXml("notProcessed"),
                    SpecialTraceSources?.ErrorsTraceSource?.ToXml("errors")));
        }

        internal static IEnumerable<XElement> Entries(XElement element, string listName) =>
            element?.Element(listName)?.Elements("add") ?? Enumerable.Empty<XElement>();
    }
}
