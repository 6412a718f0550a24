// Stands in for the supporting namespaces of DevExpress XtraReports that the report designer's own classes use:
// script languages, parameters, localization, serialization, configuration, the report wizard model and native
// helpers. Plain: members keep their values and helpers do the least that lets the callers run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using DevExpress.Data;
using DevExpress.Data.Browsing;
using DevExpress.XtraReports.Localization;
using DevExpress.XtraReports.UI;

namespace DevExpress.XtraReports
{
    public enum ScriptLanguage
    {
        CSharp,
        VisualBasic,
        JScript,
    }

    /// <summary>The display name of a property, taken from a resource when resources are used, else the given default.</summary>
    public class DXDisplayNameAttribute : DisplayNameAttribute
    {
        public static bool UseResourceManager { get; set; }
        readonly string defaultName;

        public DXDisplayNameAttribute(Type resourceFinder, string resourceFileName, string resourceName, string defaultDisplayName)
            : base(defaultDisplayName)
        {
            defaultName = defaultDisplayName;
        }

        public string GetLocalizedDisplayName() { return defaultName; }
    }

    /// <summary>Marks where the XtraReports resources are found; here only passed along.</summary>
    public sealed class ResFinder
    {
    }

    /// <summary>The category a report property is shown under, by the localized string's id.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Event)]
    public class SRCategoryAttribute : CategoryAttribute
    {
        public SRCategoryAttribute(ReportStringId id) : base(id.ToString()) { }

        protected override string GetLocalizedString(string value)
        {
            ReportStringId id;
            return Enum.TryParse(value, out id) ? ReportLocalizer.GetString(id) : value;
        }
    }
}

namespace DevExpress.XtraReports.Parameters
{
    public class Parameter : Component
    {
        public string Name { get; set; }
        public Type Type { get; set; } = typeof(string);
        public bool MultiValue { get; set; }
        public object Value { get; set; }
        public LookUpSettings LookUpSettings { get; set; }
    }

    public class ParameterCollection : List<Parameter> { }
    public abstract class LookUpSettings : IDataContainerBase
    {
        public object DataSource { get; set; }
    }

    public class DynamicListLookUpSettings : LookUpSettings
    {
        public string DataMember { get; set; }
    }
}

namespace DevExpress.XtraReports.Native
{
    public interface IDataContainer : IDataContainerBase
    {
        string DataMember { get; set; }
        object GetEffectiveDataSource();
    }

    public static class BandsOrderingHelper
    {
        /// <summary>Where the band stands when the report's bands are shown top to bottom: by kind, then as added.</summary>
        public static int GetOrderedBandIndex(XtraReportBase report, Band band)
        {
            return report.Bands.Select((x, i) => new { Band = x, Index = i }).OrderBy(x => x.Band.BandKind).ThenBy(x => x.Index)
                .Select(x => x.Band).ToList().IndexOf(band);
        }
    }

    public interface IDisplayNamePropertyContainer
    {
        string GetRealPropertyValue(string displayValue);
    }

    public static class ReportHelper
    {
        /// <summary>The data source the report shows: its own, or its parent report's.</summary>
        public static object GetEffectiveDataSource(XtraReportBase report)
        {
            for (XtraReportBase current = report; current != null; current = current.Report)
                if (current.DataSource != null)
                    return current.DataSource;
            return null;
        }
    }

    public static class TableHelper
    {
        /// <summary>The table a table, row or cell belongs to.</summary>
        public static XRTable GetTable(IComponent control)
        {
            for (XRControl current = control as XRControl; current != null; current = current.Parent)
            {
                XRTable table = current as XRTable;
                if (table != null)
                    return table;
            }
            return null;
        }

        /// <summary>Lays the rows out one under the other, each as wide as the table.</summary>
        public static void ArrangeRows(XRTable table)
        {
            float top = 0;
            double totalWeight = table.Rows.Sum(x => x.Weight);
            foreach (XRTableRow row in table.Rows)
            {
                row.WidthF = table.WidthF;
                row.HeightF = totalWeight > 0 ? (float)(table.HeightF * row.Weight / totalWeight) : 0;
                top += row.HeightF;
            }
        }
    }

    /// <summary>Compares a subreport's parameter bindings with the parameters of the report it shows.</summary>
    public class ParameterBindingHelper
    {
        readonly IList<DevExpress.XtraReports.Parameters.Parameter> parameters;
        readonly IList<ParameterBinding> bindings;

        public ParameterBindingHelper(IList<DevExpress.XtraReports.Parameters.Parameter> parameters, IList<ParameterBinding> bindings)
        {
            this.parameters = parameters;
            this.bindings = bindings;
        }

        /// <summary>The bindings to parameters the report does not have.</summary>
        public ParameterBinding[] GetOddBindings()
        {
            return bindings.Where(x => !parameters.Any(p => p.Name == x.ParameterName)).ToArray();
        }

        /// <summary>New bindings for the report's parameters that no binding names.</summary>
        public ParameterBinding[] GetMissedBindings()
        {
            return parameters.Where(p => !bindings.Any(x => x.ParameterName == p.Name)).Select(p => new ParameterBinding { ParameterName = p.Name }).ToArray();
        }
    }

    public static class DataSourcesCollector
    {
        /// <summary>The report's data sources: its own, its detail reports' and its calculated fields'.</summary>
        public static IEnumerable<object> GetDataSources(XtraReportBase report, bool includeInherited)
        {
            var result = new List<object>();
            if (report.DataSource != null)
                result.Add(report.DataSource);
            var xtraReport = report as XtraReport;
            if (xtraReport != null)
            {
                result.AddRange(xtraReport.CalculatedFields.Select(x => x.DataSource).Where(x => x != null));
                result.AddRange(xtraReport.AllControls<DetailReportBand>().Select(x => x.DataSource).Where(x => x != null));
            }
            return result.Distinct().ToList();
        }
    }

    /// <summary>Serializes and restores values the report serializer does not know, by a registered name.</summary>
    public interface IDataSerializer
    {
        bool CanSerialize(object data, object extensionProvider);
        string Serialize(object data, object extensionProvider);
        bool CanDeserialize(string value, string typeName, object extensionProvider);
        object Deserialize(string value, string typeName, object extensionProvider);
    }

    public static class SerializationService
    {
        static readonly Dictionary<string, IDataSerializer> serializers = new Dictionary<string, IDataSerializer>();

        public static void RegisterSerializer(string name, IDataSerializer serializer) { serializers[name] = serializer; }
    }

    public interface IExtensionsProvider
    {
        IDictionary Extensions { get; }
    }

    /// <summary>The root a set of copied controls is serialized under.</summary>
    public class RootXmlObject : IExtensionsProvider
    {
        readonly Hashtable extensions = new Hashtable();

        public List<IComponent> Controls { get; } = new List<IComponent>();
        IDictionary IExtensionsProvider.Extensions { get { return extensions; } }
    }
}

namespace DevExpress.XtraReports.Native.Data
{
    public static class XRDataContext
    {
        /// <summary>The name of a data source's member property, under its data member's path.</summary>
        public static ObjectName CreateObjectName(object dataSource, string dataMember, string propertyName)
        {
            string fullName = string.IsNullOrEmpty(dataMember) ? propertyName : dataMember + "." + propertyName;
            return new ObjectName(fullName, propertyName);
        }
    }
}

namespace DevExpress.XtraReports
{
    public static class ParameterValueProcessor
    {
        /// <summary>The value converted to the parameter's type; a multi-value parameter gets an array of it.</summary>
        public static object ConverterValue(object value, Type type, bool multiValue)
        {
            if (multiValue)
            {
                var items = (value as IEnumerable)?.Cast<object>() ?? Enumerable.Empty<object>();
                var converted = items.Select(x => ConverterValue(x, type, false)).ToArray();
                Array result = Array.CreateInstance(type, converted.Length);
                Array.Copy(converted, result, converted.Length);
                return result;
            }
            if (value == null || type.IsInstanceOfType(value))
                return value;
            TypeConverter converter = TypeDescriptor.GetConverter(type);
            return converter.CanConvertFrom(value.GetType()) ? converter.ConvertFrom(value) : Convert.ChangeType(value, type);
        }
    }
}

namespace DevExpress.XtraReports.Native.Parameters
{
    using DevExpress.XtraReports.Parameters;

    /// <summary>The report's parameters as a data source, for the field list.</summary>
    public class ParametersDataSource
    {
        public ParametersDataSource(IEnumerable<Parameter> parameters) { Parameters = parameters; }
        public IEnumerable<Parameter> Parameters { get; private set; }
    }

    public static class ParameterHelper
    {
        public static Parameter GetByName(IEnumerable<Parameter> parameters, string name)
        {
            return parameters.FirstOrDefault(x => x.Name == name);
        }
    }
}

namespace DevExpress.XtraReports.Localization
{
    public enum ReportStringId
    {
        CatAppearance,
        CatDesign,
        Designer_RelationDefault,
        UD_XRDD_PanelEmpty,
    }

    public static class ReportLocalizer
    {
        static readonly Dictionary<ReportStringId, string> texts = new Dictionary<ReportStringId, string>
        {
            { ReportStringId.CatAppearance, "Appearance" },
            { ReportStringId.CatDesign, "Design" },
            { ReportStringId.Designer_RelationDefault, "Default" },
            { ReportStringId.UD_XRDD_PanelEmpty, "Drop controls here" },
        };

        /// <summary>The text of the id; an id without a text (a category by number) gives its name.</summary>
        public static string GetString(ReportStringId id)
        {
            string text;
            return texts.TryGetValue(id, out text) ? text : id.ToString();
        }

        public static string GetString(this ReportStringId id, bool _ = false) { return GetString(id); }
    }
}

namespace DevExpress.XtraReports.Serialization
{
    /// <summary>Writes and reads controls as XML; the layout format itself is not written here.</summary>
    public class XRControlXmlSerializer
    {
        public void SerializeRootObject(object root, Stream stream)
        {
            throw new NotSupportedException("Report layouts are not serialized by the stand-in.");
        }

        public void DeserializeObject(object root, Stream stream, string rootName)
        {
            throw new NotSupportedException("Report layouts are not serialized by the stand-in.");
        }
    }
}

namespace DevExpress.XtraReports.Wizards
{
    public class XtraReportModel : DevExpress.DataAccess.Wizard.Model.IEFDataSourceModel
    {
        public DevExpress.DataAccess.Sql.SqlQuery Query { get; set; }
        public DevExpress.DataAccess.Sql.DBSchema DataSchema { get; set; }
        public DevExpress.DataAccess.Wizard.Model.IEFDataConnection DataConnection { get; set; }
        public HashSet<ColumnNameSummaryOptions> SummaryOptions { get; set; } = new HashSet<ColumnNameSummaryOptions>();
    }

    public class ColumnInfo
    {
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public Type Type { get; set; }
    }

    public class ColumnInfoCache
    {
        public List<ColumnInfo> Columns { get; } = new List<ColumnInfo>();
    }

    [Flags]
    public enum SummaryFunctionFlags
    {
        None = 0,
        Sum = 1,
        Average = 2,
        Min = 4,
        Max = 8,
        Count = 16,
    }

    public class SummaryOptions
    {
        public SummaryOptions(SummaryFunctionFlags flags) { Flags = flags; }
        public SummaryFunctionFlags Flags { get; set; }
    }

    public class ColumnInfoSummaryOptions
    {
        public ColumnInfoSummaryOptions(ColumnInfo columnInfo, SummaryFunctionFlags flags)
        {
            ColumnInfo = columnInfo;
            Options = new SummaryOptions(flags);
        }

        public ColumnInfo ColumnInfo { get; private set; }
        public SummaryOptions Options { get; private set; }
    }

    public class ColumnNameSummaryOptions
    {
        public ColumnNameSummaryOptions(string columnName, SummaryFunctionFlags flags)
        {
            ColumnName = columnName;
            Flags = flags;
        }

        public string ColumnName { get; private set; }
        public SummaryFunctionFlags Flags { get; private set; }
        public override bool Equals(object obj) { var other = obj as ColumnNameSummaryOptions; return other != null && other.ColumnName == ColumnName; }
        public override int GetHashCode() { return (ColumnName ?? string.Empty).GetHashCode(); }
    }

    /// <summary>Where the wizard keeps the reports it makes.</summary>
    public interface IReportStorage { }

    public enum ReportLayout
    {
        Columnar,
        Tabular,
        Justified,
        Stepped,
        Block,
        Outline1,
        Outline2,
        AlignLeft1,
        AlignLeft2,
    }
}

namespace DevExpress.XtraReports.Wizards.Labels
{
    public interface ILabelProductRepository { }

    public class LabelProductRepositoryFactory
    {
        public ILabelProductRepository Create() { return new LabelProductRepository(); }

        class LabelProductRepository : ILabelProductRepository { }
    }
}

namespace DevExpress.XtraReports.Configuration
{
    public class Settings
    {
        public static Settings Default { get; } = new Settings();
        public bool ShowUserFriendlyNamesInUserDesigner { get; set; } = true;
    }
}
