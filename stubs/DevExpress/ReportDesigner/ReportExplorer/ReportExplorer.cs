// Stand-in for the report explorer, toolbox and field list helpers of the DevExpress WPF report designer
// (DevExpress.Xpf.ReportDesigner): the explorer's groups of report components and the order of its controls,
// the toolbox's tools, the field list's data source and parameter nodes with the tracker that refreshes them,
// binding the root's items to its components, the scripting model, the band renderer, the standard item
// registry and the items that keep values in step across a transaction. Small working replacements; the
// toolbox offers no item tools and bands are not rendered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Media;
using DevExpress.Data.Browsing.Design;
using DevExpress.Diagram.Core;
using DevExpress.Utils;
using DevExpress.Xpf.Diagram;
using DevExpress.Xpf.Reports.UserDesigner.FieldList;
using DevExpress.Xpf.Reports.UserDesigner.Native.ReportExtensions;
using DevExpress.Xpf.Reports.UserDesigner.ReportExplorer;
using DevExpress.Xpf.Reports.UserDesigner.XRDiagram;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.Native;
using DevExpress.XtraReports.UI;

namespace DevExpress.Xpf.Reports.UserDesigner.ReportExplorer.Native
{
    /// <summary>A group of the explorer: the items of the report's components of one kind.</summary>
    public class ComponentGroup<T> : IReportExplorerContainerItem where T : class
    {
        readonly XtraReportDiagramItem report;

        public ComponentGroup(XtraReportDiagramItem report, ImageSource icon, string name, IEnumerable<T> components)
        {
            this.report = report;
            Icon = icon;
            ControlName = name;
            Items2 = new ObservableCollection<IReportExplorerItem>(components.Select(x => report.Factory.GetModel((IComponent)x)).OfType<IReportExplorerItem>());
        }

        public ObservableCollection<IReportExplorerItem> Items2 { get; private set; }
        public IEnumerable<IReportExplorerItem> ChildItems { get { return Items2; } }
        public ImageSource Icon { get; private set; }
        public string ControlName { get; private set; }
        public string TypeString { get { return ControlName; } }
        public bool HasDataBindings { get { return false; } }
        public void Delete() { }

        /// <summary>Takes the item when its report object is of the group's kind.</summary>
        public bool TryAddItem(XRComponentDiagramItemBase item)
        {
            if (!(item.XRObject is T) || Items2.Contains(item))
                return item.XRObject is T;
            Items2.Add(item);
            return true;
        }
    }

    /// <summary>Orders controls as the explorer shows them: by band order, then top to bottom, left to right.</summary>
    public class ControlComparer : IComparer<XRControl>
    {
        public int Compare(XRControl x, XRControl y)
        {
            if (ReferenceEquals(x, y)) return 0;
            if (x == null) return -1;
            if (y == null) return 1;
            int byBand = BandOrder(x).CompareTo(BandOrder(y));
            if (byBand != 0) return byBand;
            int byTop = x.LocationFloat.Y.CompareTo(y.LocationFloat.Y);
            return byTop != 0 ? byTop : x.LocationFloat.X.CompareTo(y.LocationFloat.X);
        }

        static int BandOrder(XRControl control)
        {
            var band = control as Band;
            return band != null ? (int)band.BandKind : control.Parent == null ? -1 : BandOrder(control.Parent);
        }
    }

    public static class ReportExplorerHelper
    {
        /// <summary>Where the control's item goes among the explorer's controls, keeping their order.</summary>
        public static int GetInsertControlIndex(XtraReportDiagramItem report, XRControlDiagramItem item)
        {
            var comparer = new ControlComparer();
            return report.ChildItems.OfType<XRControlDiagramItem>().Count(x => comparer.Compare((XRControl)x.XRObject, (XRControl)item.XRObject) <= 0);
        }
    }
}

namespace DevExpress.Xpf.Reports.UserDesigner.Toolbox
{
    /// <summary>A tool of the toolbox with its icon.</summary>
    public class ToolViewModel
    {
        public ToolViewModel(DiagramTool tool, ImageSource icon)
        {
            Tool = tool;
            Icon = icon;
        }

        public DiagramTool Tool { get; private set; }
        public ImageSource Icon { get; private set; }
    }

    /// <summary>The item tools of the toolbox; this stand-in registers none.</summary>
    public class ToolboxRegistry
    {
        public ToolboxRegistry(XRDiagramControl diagram) { Diagram = diagram; }
        public XRDiagramControl Diagram { get; private set; }
        public IEnumerable<ToolViewModel> GetToolBoxItems() { return Enumerable.Empty<ToolViewModel>(); }
    }
}

namespace DevExpress.Xpf.Reports.UserDesigner.XRDiagram
{
    /// <summary>Registers the makers of diagram items on a model factory.</summary>
    public interface IModelRegistry
    {
    }
}

namespace DevExpress.Xpf.Reports.UserDesigner.XRDiagram.Native
{
    public static class FieldListDataSource
    {
        /// <summary>A node for each data source the report uses.</summary>
        public static IEnumerable<FieldListNodeBase> GetDataSources(XtraReport report, XRDiagramControl diagram, bool includeParameters)
        {
            return DataSourcesCollector.GetDataSources(report, includeParameters).Select(x => new FieldListNodeBase(diagram, x, string.Empty, TypeSpecifics.ListSource, null)).ToList();
        }

        /// <summary>The node of the report's parameters.</summary>
        public static FieldListNodeBase GetParameters(XtraReport report, XRDiagramControl diagram)
        {
            return new FieldListNodeBase(diagram, report.Parameters, string.Empty, TypeSpecifics.ListOfParameters, null);
        }
    }

    /// <summary>Runs the update whenever the tracked items change.</summary>
    public class FieldListComponentTracker
    {
        public FieldListComponentTracker(INotifyCollectionChanged items, Action update)
        {
            items.CollectionChanged += (s, e) => update();
        }
    }

    /// <summary>Draws a band of the report; plain, nothing is drawn.</summary>
    public abstract class BandRendererBase
    {
        protected BandRendererBase(Band band, XtraReport report)
        {
            Band = band;
            Report = report;
        }

        public Band Band { get; private set; }
        public XtraReport Report { get; private set; }
    }

    public class BandRenderer : BandRendererBase
    {
        public BandRenderer(Band band, XtraReport report, PrintingSystemBase printingSystem) : base(band, report) { PrintingSystem = printingSystem; }
        public PrintingSystemBase PrintingSystem { get; private set; }
    }

    /// <summary>An item that sets its values again inside a transaction, so they are restored with it.</summary>
    public interface ISupportSyncProperties
    {
        void Sync(ITransaction transaction);
    }

    public static class SupportSyncPropertiesExtensions
    {
        /// <summary>The report's items made so far that keep values in step.</summary>
        public static IEnumerable<ISupportSyncProperties> EnumerateSupportSyncProperties(this XtraReport report, XRControlModelFactory factory)
        {
            return factory.Models.OfType<ISupportSyncProperties>().ToList();
        }
    }
}

namespace DevExpress.Xpf.Reports.UserDesigner.Native
{
    public static class CollectionBindingHelper
    {
        /// <summary>Keeps the target list holding the source's items, in their order.</summary>
        public static void Bind<TTarget, TSource>(IList<TTarget> target, Func<TSource, TTarget> toTarget, ObservableCollection<TSource> source, Func<TTarget, TSource> toSource, bool reverse, bool skipFirst)
        {
            Action sync = () =>
            {
                target.Clear();
                foreach (TSource item in (reverse ? source.Reverse() : source).Skip(skipFirst ? 1 : 0))
                    target.Add(toTarget(item));
            };
            source.CollectionChanged += (s, e) => sync();
            sync();
        }
    }

    /// <summary>The report's scripts as the script editor edits them.</summary>
    public class ScriptingModel
    {
        public ScriptingModel(IReportDesignerHost designerHost, UndoManager undoManager, XtraReportDiagramItem report, Func<IComponent, DiagramItem> itemFactory, Observable<ScriptContent> scripts)
        {
            DesignerHost = designerHost;
            UndoManager = undoManager;
            Report = report;
            ItemFactory = itemFactory;
            Scripts = scripts;
        }

        public IReportDesignerHost DesignerHost { get; private set; }
        public UndoManager UndoManager { get; private set; }
        public XtraReportDiagramItem Report { get; private set; }
        public Func<IComponent, DiagramItem> ItemFactory { get; private set; }
        public Observable<ScriptContent> Scripts { get; private set; }
    }

    /// <summary>The items of the part for the report objects they show.</summary>
    public class StandardModelsRegistry : IModelRegistry<XRControlModelFactory>
    {
        public void Register(XRControlModelFactory factory)
        {
            Register<XRTableDiagramItem>(factory, typeof(XRTable));
            Register<XRPanelDiagramItem>(factory, typeof(XRPanel));
            Register<XRChartDiagramItem>(factory, typeof(XRChart));
            Register<CalculatedFieldDiagramItem>(factory, typeof(CalculatedField));
            Register<SqlDataSourceDiagramItem>(factory, typeof(DevExpress.DataAccess.Sql.SqlDataSource));
            Register<BandDiagramItem>(factory, typeof(Band));
        }

        static void Register<TItem>(XRControlModelFactory factory, Type type) where TItem : XRObjectDiagramItem, new()
        {
            factory.Register(type, x =>
            {
                var item = new TItem();
                item.Initialize(x, factory.ReportItem);
                return item;
            });
        }
    }
}
