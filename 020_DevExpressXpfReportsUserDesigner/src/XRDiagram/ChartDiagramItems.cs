/*
 * Defines diagram items for chart elements that the report designer shows as containers. Each
 * container's CreateElements adapts the chart object's collections and single properties into one
 * list of child chart elements, combining them pairwise with ListAdapter. Single values such as a
 * default pane or an axis are wrapped as read-only one-item lists whose setter throws
 * NotSupportedException. Derived diagrams extend the base lists, and panes also track their
 * annotation collection for IAnnotatedComponent.
 */
using System;
using System.Collections.Generic;
using DevExpress.Mvvm.Native;
using DevExpress.Xpf.Reports.UserDesigner.Native;
using DevExpress.XtraCharts;
using ConstantLine = DevExpress.XtraCharts.ConstantLine;
namespace DevExpress.Xpf.Reports.UserDesigner.XRDiagram {
    public class ChartSeriesTitleDiagramItem : XRChartElementDiagramItem {
        public new SeriesTitle XRObject { get { return (SeriesTitle)base.XRObject; } }
    }
    /// <summary>
    /// Lists the series view's titles as its children.
    /// </summary>
    public class ChartSimpleDiagramSeriesViewBaseDiagramItem : XRChartElementDiagramContainer {
        public new SimpleDiagramSeriesViewBase XRObject { get { return (SimpleDiagramSeriesViewBase)base.XRObject; } }
        internal override IList<ChartElement> CreateElements() {
            var list = ListAdapter<ChartElement>.FromObjectList(XRObject.Titles);
            return list;
        }
    }
    /// <summary>
    /// Children are the default pane followed by the additional panes.
    /// </summary>
    public class ChartXYDiagram2DDiagramItem : XRChartElementDiagramContainer {
        internal override IList<DevExpress.XtraCharts.ChartElement> CreateElements() {
            var paneList = ListAdapter<XYDiagramPane>.FromObjectList(XRObject.Panes);
            // The wrapped default pane can be read but not replaced through this list; replacing
            // it throws NotSupportedException.
            var defaultPaneList = ListAdapter<XYDiagramDefaultPane>.FromObject(() => XRObject.DefaultPane, _ => { throw new NotSupportedException(); });
            var list = ListAdapter<ChartElement>.FromTwoLists<XYDiagramDefaultPane, XYDiagramPane>(defaultPaneList, paneList);
            return list;
        }
        public new XYDiagram2D XRObject { get { return (XYDiagram2D)base.XRObject; } }
    }
    /// <summary>
    /// Extends the pane list with the primary X/Y axes and then the secondary axes, each prepended
    /// to what came before.
    /// </summary>
    public class ChartSwiftPlotDiagramDiagramItem : ChartXYDiagram2DDiagramItem {
        internal override IList<ChartElement> CreateElements() {
            var items = base.CreateElements();
            var axies = ListAdapter<SwiftPlotDiagramAxis>.FromTwoLists<SwiftPlotDiagramAxisX, SwiftPlotDiagramAxisY>(
                ListAdapter<SwiftPlotDiagramAxisX>.FromObject(() => XRObject.AxisX, _ => { throw new NotSupportedException(); }),
                ListAdapter<SwiftPlotDiagramAxisY>.FromObject(() => XRObject.AxisY, _ => { throw new NotSupportedException(); }));
            // The primary axes are placed ahead of the panes returned by the base class.
            items = ListAdapter<ChartElement>.FromTwoLists<SwiftPlotDiagramAxis, ChartElement>(axies, items);
            var secondaryAxies = ListAdapter<SwiftPlotDiagramAxis>.FromTwoLists<SwiftPlotDiagramSecondaryAxisX, SwiftPlotDiagramSecondaryAxisY>(
                ListAdapter<SwiftPlotDiagramSecondaryAxisX>.FromObjectList(XRObject.SecondaryAxesX),
                ListAdapter<SwiftPlotDiagramSecondaryAxisY>.FromObjectList(XRObject.SecondaryAxesY));
            // The secondary axes are prepended in the same way, so they come ahead of the primary
            // axes and the panes.
            items = ListAdapter<ChartElement>.FromTwoLists<SwiftPlotDiagramAxis, ChartElement>(secondaryAxies, items);
            return items;
        }
        public new SwiftPlotDiagram XRObject { get { return (SwiftPlotDiagram)base.XRObject; } }
    }
    /// <summary>
    /// A 3D XY diagram has no panes here, only its X and Y axes as read-only single-item lists.
    /// </summary>
    public class ChartXYDiagram3DDiagramItem : XRChartElementDiagramContainer {
        internal override IList<DevExpress.XtraCharts.ChartElement> CreateElements() {
            var list = ListAdapter<ChartElement>.FromTwoLists<AxisX3D, AxisY3D>(
                ListAdapter<AxisX3D>.FromObject(() => XRObject.AxisX, _ => { throw new NotSupportedException(); }),
                ListAdapter<AxisY3D>.FromObject(() => XRObject.AxisY, _ => { throw new NotSupportedException(); }));
            return list;
        }
        public new XYDiagram3D XRObject { get { return (XYDiagram3D)base.XRObject; } }
    }
    public class ChartXYDiagramPaneDiagramItem : XRChartElementDiagramContainer, IAnnotatedComponent {
        internal override IList<ChartElement> CreateElements() {
            // The assignment inside the argument list stores a new annotation wrapper on every
            // CreateElements call. AnnotationCollection stays null until the first call.
            var list = ListAdapter<ChartElement>.FromTwoLists<XtraCharts.Annotation, XtraCharts.ChartElement>(
                AnnotationCollection = new XRAnnotationCollection<AnnotationCollection>(XRObject.Annotations),
                base.CreateElements());
            return list;
        }
        internal XRAnnotationCollection<AnnotationCollection> AnnotationCollection { get; private set; }
        AnnotationCollection IAnnotatedComponent.Annotations { get { return XRObject.Annotations; } }
        /// <summary>
        /// Hands out the wrapper created in CreateElements, so it is null before that method has
        /// run.
        /// </summary>
        ILockableCollection IAnnotatedComponent.LockableCollection { get { return AnnotationCollection; } }
        public new XYDiagramPaneBase XRObject { get { return (XYDiagramPaneBase)base.XRObject; } }
    }
}
