// Stand-in for Microsoft.Practices.EnterpriseLibrary.Logging.Configuration: the entries of the
// loggingConfiguration section (formatters, filters, listeners, category and special sources) and what they build.
using System;
using System.Configuration;
using System.Diagnostics;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Logging.Filters;
using Microsoft.Practices.EnterpriseLibrary.Logging.Formatters;
using Microsoft.Practices.EnterpriseLibrary.Logging.TraceListeners;

namespace Microsoft.Practices.EnterpriseLibrary.Logging.Configuration
{
    /// <summary>
    /// &lt;add name="..." type="..." /&gt; in formatters: a TextFormatter (template="...") or any other
    /// formatter type, built through its NameValueCollection constructor with the other attributes.
    /// </summary>
    public class FormatterData : NameTypeConfigurationElement
    {
        public virtual ILogFormatter BuildFormatter() => CreateInstance<ILogFormatter>();

        internal static FormatterData FromXml(XElement element)
        {
            bool text = typeof(TextFormatter).IsAssignableFrom(TypeResolver.Resolve((string)element.Attribute("type")) ?? typeof(object));
            FormatterData data = text ? new TextFormatterData() : (FormatterData)new CustomFormatterData();
            data.ReadXml(element);
            return data;
        }
    }

    public class CustomFormatterData : FormatterData
    {
    }

    public class TextFormatterData : FormatterData
    {
        public TextFormatterData() => Type = typeof(TextFormatter);

        public string Template { get; set; }

        public override ILogFormatter BuildFormatter() => new TextFormatter(Template);

        internal override void ReadXml(XElement element)
        {
            base.ReadXml(element);
            Template = Take("template");
        }

        internal override void WriteXml(XElement element) => element.SetAttributeValue("template", Template);
    }

    /// <summary>
    /// &lt;add name="..." type="..." /&gt; in logFilters; a type other than CategoryFilter is built through its
    /// NameValueCollection constructor.
    /// </summary>
    public class LogFilterData : NameTypeConfigurationElement
    {
        public virtual ILogFilter BuildFilter() => CreateInstance<ILogFilter>();

        internal static LogFilterData FromXml(XElement element)
        {
            bool category = typeof(CategoryFilter).IsAssignableFrom(TypeResolver.Resolve((string)element.Attribute("type")) ?? typeof(object));
            LogFilterData data = category ? new CategoryFilterData() : new LogFilterData();
            data.ReadXml(element);
            return data;
        }
    }

    /// <summary>
    /// &lt;add name="..." type="...Filters.CategoryFilter, ..." categoryFilterMode="AllowAllExceptDenied"&gt;
    /// &lt;categoryFilters&gt;&lt;add name="Debug" /&gt;&lt;/categoryFilters&gt;&lt;/add&gt;
    /// </summary>
    public class CategoryFilterData : LogFilterData
    {
        public CategoryFilterData() => Type = typeof(CategoryFilter);

        public CategoryFilterMode CategoryFilterMode { get; set; }

        public NamedElementCollection<CategoryFilterEntry> CategoryFilters { get; } = new NamedElementCollection<CategoryFilterEntry>();

        public override ILogFilter BuildFilter() => new CategoryFilter(Name, CategoryFilters.Select(entry => entry.Name).ToList(), CategoryFilterMode);

        internal override void ReadXml(XElement element)
        {
            base.ReadXml(element);
            CategoryFilterMode = (CategoryFilterMode)Enum.Parse(typeof(CategoryFilterMode), Take("categoryFilterMode") ?? "AllowAllExceptDenied");
            foreach (XElement add in LoggingSettings.Entries(element, "categoryFilters"))
            {
                CategoryFilters.Add(new CategoryFilterEntry((string)add.Attribute("name")));
            }
        }

        internal override void WriteXml(XElement element)
        {
            element.SetAttributeValue("categoryFilterMode", CategoryFilterMode);
            element.Add(new XElement("categoryFilters", CategoryFilters.Select(entry => new XElement("add", new XAttribute("name", entry.Name)))));
        }
    }

    public class CategoryFilterEntry : NamedConfigurationElement
    {
        public CategoryFilterEntry()
        {
        }

        public CategoryFilterEntry(string name) => Name = name;
    }

    /// <summary>&lt;add name="..." type="..." /&gt; in listeners: a RollingFlatFileTraceListener or any other TraceListener type.</summary>
    public abstract class TraceListenerData : NameTypeConfigurationElement
    {
        public TraceListener BuildTraceListener(LoggingSettings settings)
        {
            TraceListener listener = CreateListener(settings);
            listener.Name = Name;
            return listener;
        }

        protected abstract TraceListener CreateListener(LoggingSettings settings);

        protected static ILogFormatter BuildFormatter(LoggingSettings settings, string formatterName)
        {
            if (string.IsNullOrEmpty(formatterName))
            {
                return null;
            }
            FormatterData data = settings.Formatters.Get(formatterName);
            if (data == null)
            {
                throw new ConfigurationErrorsException("The formatter '" + formatterName + "' is not defined.");
            }
            return data.BuildFormatter();
        }

        internal static TraceListenerData FromXml(XElement element)
        {
            bool rolling = typeof(RollingFlatFileTraceListener).IsAssignableFrom(TypeResolver.Resolve((string)element.Attribute("type")) ?? typeof(object));
            TraceListenerData data = rolling ? new RollingFlatFileTraceListenerData() : (TraceListenerData)new CustomTraceListenerData();
            data.ReadXml(element);
            return data;
        }
    }

    /// <summary>
    /// &lt;add name="..." type="...TraceListeners.RollingFlatFileTraceListener, ..." fileName="Logs\app.log"
    /// formatter="..." rollSizeKB="10240" maxArchivedFiles="10" /&gt;
    /// </summary>
    public class RollingFlatFileTraceListenerData : TraceListenerData
    {
        public RollingFlatFileTraceListenerData() => Type = typeof(RollingFlatFileTraceListener);

        public string FileName { get; set; } = "trace.log";

        public string Formatter { get; set; }

        public int RollSizeKB { get; set; }

        public int MaxArchivedFiles { get; set; }

        protected override TraceListener CreateListener(LoggingSettings settings) =>
            new RollingFlatFileTraceListener(FileName, BuildFormatter(settings, Formatter), RollSizeKB, MaxArchivedFiles);

        internal override void ReadXml(XElement element)
        {
            base.ReadXml(element);
            FileName = Take("fileName") ?? FileName;
            Formatter = Take("formatter");
            RollSizeKB = int.Parse(Take("rollSizeKB") ?? "0");
            MaxArchivedFiles = int.Parse(Take("maxArchivedFiles") ?? "0");
        }

        internal override void WriteXml(XElement element)
        {
            element.SetAttributeValue("fileName", FileName);
            element.SetAttributeValue("formatter", Formatter);
            element.SetAttributeValue("rollSizeKB", RollSizeKB);
            element.SetAttributeValue("maxArchivedFiles", MaxArchivedFiles);
        }
    }

    /// <summary>
    /// &lt;add name="..." type="..." initializeData="..." formatter="..." /&gt;: initializeData, when given, goes to
    /// the listener's string constructor, the formatter to CustomTraceListener.Formatter, other attributes
    /// to the listener's Attributes.
    /// </summary>
    public class CustomTraceListenerData : TraceListenerData
    {
        public string InitData { get; set; }

        public string Formatter { get; set; }

        protected override TraceListener CreateListener(LoggingSettings settings)
        {
            Type type = Type;
            if (type == null || !typeof(TraceListener).IsAssignableFrom(type))
            {
                throw new ConfigurationErrorsException("The type '" + TypeName + "' of '" + Name + "' is not a loadable TraceListener.");
            }
            TraceListener listener = (TraceListener)(InitData == null ? Activator.CreateInstance(type) : Activator.CreateInstance(type, InitData));
            foreach (string key in Attributes)
            {
                listener.Attributes[key] = Attributes[key];
            }
            if (listener is CustomTraceListener custom)
            {
                custom.Formatter = BuildFormatter(settings, Formatter);
            }
            return listener;
        }

        internal override void ReadXml(XElement element)
        {
            base.ReadXml(element);
            InitData = Take("initializeData");
            Formatter = Take("formatter");
        }

        internal override void WriteXml(XElement element)
        {
            element.SetAttributeValue("initializeData", InitData);
            element.SetAttributeValue("formatter", Formatter);
        }
    }

    /// <summary>
    /// A category or special source: &lt;add name="Common" switchValue="All" autoFlush="true"&gt;
    /// &lt;listeners&gt;&lt;add name="Rolling File" /&gt;&lt;/listeners&gt;&lt;/add&gt;. switchValue is a SourceLevels value.
    /// </summary>
    public class TraceSourceData : NamedConfigurationElement
    {
        public TraceSourceData()
            : this(null, SourceLevels.All, true)
        {
        }

        public TraceSourceData(string name, SourceLevels defaultLevel, bool autoFlush)
        {
            Name = name;
            DefaultLevel = defaultLevel;
            AutoFlush = autoFlush;
        }

        public SourceLevels DefaultLevel { get; set; }

        public bool AutoFlush { get; set; }

        public NamedElementCollection<TraceListenerReferenceData> TraceListeners { get; } = new NamedElementCollection<TraceListenerReferenceData>();

        /// <summary>Null for a missing element (a special source that is not configured).</summary>
        internal static TraceSourceData FromXml(XElement element)
        {
            if (element == null)
            {
                return null;
            }
            TraceSourceData data = new TraceSourceData(
                (string)element.Attribute("name"),
                (SourceLevels)Enum.Parse(typeof(SourceLevels), (string)element.Attribute("switchValue") ?? "All"),
                (bool?)element.Attribute("autoFlush") ?? true);
            foreach (XElement add in LoggingSettings.Entries(element, "listeners"))
            {
                data.TraceListeners.Add(new TraceListenerReferenceData((string)add.Attribute("name")));
            }
            return data;
        }

        internal XElement ToXml(string elementName)
        {
            return new XElement(elementName,
                new XAttribute("name", Name ?? ""),
                new XAttribute("switchValue", DefaultLevel),
                new XAttribute("autoFlush", AutoFlush),
                new XElement("listeners", TraceListeners.Select(reference => new XElement("add", new XAttribute("name", reference.Name)))));
        }
    }

    public class TraceListenerReferenceData : NamedConfigurationElement
    {
        public TraceListenerReferenceData()
        {
        }

        public TraceListenerReferenceData(string name) => Name = name;
    }

    /// <summary>
    /// allEvents receives every entry that passes the filters, notProcessed the entries whose categories
    /// match no source, errors the failures and warnings of the logging itself. Null when not configured.
    /// </summary>
    public class SpecialTraceSourcesData
    {
        public TraceSourceData AllEventsTraceSource { get; set; }

        public TraceSourceData NotProcessedTraceSource { get; set; }

        public TraceSourceData ErrorsTraceSource { get; set; }
    }
}
