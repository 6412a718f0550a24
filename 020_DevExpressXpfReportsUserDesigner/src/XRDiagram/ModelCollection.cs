/*
 * Wraps a list of report objects in an observable collection of diagram items that a model factory
 * builds. Both Create overloads return an XRObjectModelCollectionImpl, which is a
 * CollectionWithStorage over the source items. The untyped overload first adapts its IList through
 * ListAdapter.FromObjectList, so it can reuse the same implementation with the source and
 * source-base types set equal. XRControlModelFactory exposes a report item that only the factory
 * itself can set.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using DevExpress.Mvvm.Native;
using DevExpress.Xpf.Reports.UserDesigner.Native;
namespace DevExpress.Xpf.Reports.UserDesigner.XRDiagram {
    public static partial class XRObjectModelCollection<T> where T : XRObjectDiagramItem {
        public static ObservableCollection<T> Create<TFactorySource, TFactorySourceBase, TFactoryTargetBase>(IList<TFactorySource> xrCollection, ModelFactory<TFactorySourceBase, TFactoryTargetBase> factory) where TFactorySource : TFactorySourceBase where TFactorySourceBase : class where TFactoryTargetBase : XRDiagramItem {
            return new XRObjectModelCollectionImpl<TFactorySource, TFactorySourceBase, TFactoryTargetBase>(xrCollection, factory);
        }
        public static ObservableCollection<T> Create<TFactorySourceBase, TFactoryTargetBase>(IList xrCollection, ModelFactory<TFactorySourceBase, TFactoryTargetBase> factory) where TFactorySourceBase : class where TFactoryTargetBase : XRDiagramItem {
            // The untyped list is viewed as a list of TFactorySourceBase, which is why that type
            // fills both source type arguments here.
            return new XRObjectModelCollectionImpl<TFactorySourceBase, TFactorySourceBase, TFactoryTargetBase>(ListAdapter<TFactorySourceBase>.FromObjectList(xrCollection), factory);
        }
        partial class XRObjectModelCollectionImpl<TFactorySource, TFactorySourceBase, TFactoryTargetBase> : CollectionWithStorage<T, TFactorySource>
            where TFactorySource : TFactorySourceBase
            where TFactorySourceBase : class
            where TFactoryTargetBase : XRDiagramItem {
        }
    }
    public sealed partial class XRControlModelFactory : ModelFactory<IComponent, XRDiagramItem> {
        public XtraReportDiagramItem ReportItem { get; private set; }
    }
}
