// Stand-in for the model factories and model collections of the DevExpress WPF report designer
// (DevExpress.Xpf.ReportDesigner, DevExpress.Xpf.Reports.UserDesigner.XRDiagram): the factory that gives one
// diagram item for each report object (made by the creator registered for the object's type), and the
// observable collection of diagram items kept in step with a list of report objects. Small working replacements.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using DevExpress.Xpf.Reports.UserDesigner.Native;

namespace DevExpress.Xpf.Reports.UserDesigner.XRDiagram
{
    /// <summary>
    /// Gives the diagram item of a report object: the one made before, or a new one from the creator registered
    /// for the object's type (or the nearest base type). Objects marked as new are those the user just added.
    /// </summary>
    public abstract class ModelFactory<TSource, TTarget> where TSource : class where TTarget : XRDiagramItem
    {
        readonly Dictionary<TSource, TTarget> models = new Dictionary<TSource, TTarget>();
        readonly Dictionary<Type, Func<TSource, TTarget>> creators = new Dictionary<Type, Func<TSource, TTarget>>();
        readonly HashSet<object> newObjects = new HashSet<object>();

        public void Register(Type sourceType, Func<TSource, TTarget> creator) { creators[sourceType] = creator; }

        public TTarget GetModel(TSource source)
        {
            TTarget model;
            if (!models.TryGetValue(source, out model))
            {
                model = CreateModel(source);
                models.Add(source, model);
            }
            return model;
        }

        protected virtual TTarget CreateModel(TSource source)
        {
            for (Type type = source.GetType(); type != null; type = type.BaseType)
            {
                Func<TSource, TTarget> creator;
                if (creators.TryGetValue(type, out creator))
                    return creator(source);
            }
            throw new NotSupportedException("No diagram item is registered for " + source.GetType().FullName + ".");
        }

        /// <summary>The items made so far.</summary>
        public IEnumerable<TTarget> Models { get { return models.Values; } }

        public void MarkAsNew(object source) { newObjects.Add(source); }
        public bool IsNew(object source) { return newObjects.Contains(source); }
    }

    public sealed partial class XRControlModelFactory
    {
        /// <summary>The factory of the report's items: the registries of the report's model owner register their makers.</summary>
        public XRControlModelFactory(XtraReportDiagramItem reportItem)
        {
            ReportItem = reportItem;
            if (reportItem.ModelOwner != null && reportItem.ModelOwner.ModelRegistries != null)
                foreach (var registry in reportItem.ModelOwner.ModelRegistries.OfType<IModelRegistry<XRControlModelFactory>>())
                    registry.Register(this);
        }
    }

    public class XRChartElementModelFactory : ModelFactory<DevExpress.XtraCharts.ChartElement, XRChartElementDiagramItem>
    {
        public XRChartElementModelFactory(XRChartDiagramItem chart) { Chart = chart; }
        public XRChartDiagramItem Chart { get; private set; }
    }

    public static partial class XRObjectModelCollection<T>
    {
        partial class XRObjectModelCollectionImpl<TFactorySource, TFactorySourceBase, TFactoryTargetBase>
        {
            public XRObjectModelCollectionImpl(IList<TFactorySource> storage, ModelFactory<TFactorySourceBase, TFactoryTargetBase> factory)
                : base(storage, x => (T)(object)factory.GetModel(x), x => (TFactorySource)((IXRDiagramItem)x).XRObject)
            {
            }
        }
    }
}

namespace DevExpress.Xpf.Reports.UserDesigner.Native
{
    /// <summary>
    /// An observable collection of models, one for each object of a storage list, in the storage's order:
    /// models added or removed here are added to or removed from the storage; Reset rebuilds the models from it.
    /// </summary>
    public class CollectionWithStorage<TModel, TSource> : ObservableCollection<TModel>, ICollectionWithStorage
    {
        readonly IList<TSource> storage;
        readonly Func<TSource, TModel> getModel;
        readonly Func<TModel, TSource> getSource;
        bool updating;

        public CollectionWithStorage(IList<TSource> storage, Func<TSource, TModel> getModel, Func<TModel, TSource> getSource)
        {
            this.storage = storage;
            this.getModel = getModel;
            this.getSource = getSource;
            AllowNotifications = true;
            Reset();
        }

        public bool AllowNotifications { get; set; }

        public void Reset()
        {
            updating = true;
            try
            {
                Items.Clear();
                foreach (TSource source in storage)
                    Items.Add(getModel(source));
            }
            finally
            {
                updating = false;
            }
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        protected override void InsertItem(int index, TModel item)
        {
            if (!updating)
                storage.Insert(index, getSource(item));
            base.InsertItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            if (!updating)
                storage.RemoveAt(index);
            base.RemoveItem(index);
        }

        protected override void SetItem(int index, TModel item)
        {
            if (!updating)
                storage[index] = getSource(item);
            base.SetItem(index, item);
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (AllowNotifications)
                base.OnCollectionChanged(e);
        }
    }
}
