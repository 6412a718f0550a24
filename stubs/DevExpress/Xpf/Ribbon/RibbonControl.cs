// Stand-in for DevExpress.Xpf.Ribbon: the ribbon (page categories, pages, page groups) and galleries.
// Plain WPF elements that hold their items; no ribbon is drawn. A page group added to a ControllerBehavior
// inserts itself into the page named by its container name.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using DevExpress.Xpf.Bars;

namespace DevExpress.Xpf.Ribbon
{
    [ContentProperty(nameof(Categories))]
    public class RibbonControl : Control, IBarElementContainer
    {
        public static readonly DependencyProperty AllowCustomizationProperty = DependencyProperty.Register(nameof(AllowCustomization), typeof(bool), typeof(RibbonControl), new PropertyMetadata(true));

        public ObservableCollection<RibbonPageCategoryBase> Categories { get; } = new ObservableCollection<RibbonPageCategoryBase>();

        public bool AllowCustomization { get => (bool)GetValue(AllowCustomizationProperty); set => SetValue(AllowCustomizationProperty, value); }

        IEnumerable<DependencyObject> IBarElementContainer.GetElements() => Categories;

        bool IBarElementContainer.Insert(int index, DependencyObject element) => BarNameScope.InsertInto(Categories, index, element);

        bool IBarElementContainer.Remove(DependencyObject element) => element is RibbonPageCategoryBase category && Categories.Remove(category);
    }

    [ContentProperty(nameof(Pages))]
    public class RibbonPageCategoryBase : FrameworkContentElement, IBarElementContainer
    {
        public ObservableCollection<RibbonPage> Pages { get; } = new ObservableCollection<RibbonPage>();

        IEnumerable<DependencyObject> IBarElementContainer.GetElements() => Pages;

        bool IBarElementContainer.Insert(int index, DependencyObject element) => BarNameScope.InsertInto(Pages, index, element);

        bool IBarElementContainer.Remove(DependencyObject element) => element is RibbonPage page && Pages.Remove(page);
    }

    public class RibbonDefaultPageCategory : RibbonPageCategoryBase
    {
    }

    public class RibbonPageCategory : RibbonPageCategoryBase
    {
    }

    [ContentProperty(nameof(Groups))]
    public class RibbonPage : FrameworkContentElement, IBarElementContainer
    {
        public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register(nameof(IsSelected), typeof(bool), typeof(RibbonPage));
        public static readonly DependencyProperty IsVisibleProperty = DependencyProperty.Register(nameof(IsVisible), typeof(bool), typeof(RibbonPage), new PropertyMetadata(true));

        public RibbonPage()
        {
            Groups.CollectionChanged += OnGroupsChanged;
        }

        public ObservableCollection<RibbonPageGroup> Groups { get; } = new ObservableCollection<RibbonPageGroup>();
        public object Caption { get; set; }
        public bool IsSelected { get => (bool)GetValue(IsSelectedProperty); set => SetValue(IsSelectedProperty, value); }
        public bool IsVisible { get => (bool)GetValue(IsVisibleProperty); set => SetValue(IsVisibleProperty, value); }
        public bool ActualIsVisible => IsVisible;

        // A group knows the page it lies on.
        void OnGroupsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            foreach (RibbonPageGroup group in e.OldItems ?? new RibbonPageGroup[0])
            {
                if (group.Page == this)
                    group.Page = null;
            }
            foreach (RibbonPageGroup group in e.NewItems ?? new RibbonPageGroup[0])
                group.Page = this;
        }

        IEnumerable<DependencyObject> IBarElementContainer.GetElements() => Groups;

        bool IBarElementContainer.Insert(int index, DependencyObject element) => BarNameScope.InsertInto(Groups, index, element);

        bool IBarElementContainer.Remove(DependencyObject element) => element is RibbonPageGroup group && Groups.Remove(group);
    }

    [ContentProperty(nameof(Items))]
    public class RibbonPageGroup : FrameworkContentElement, IBarElementContainer, IControllerAction
    {
        public ObservableCollection<BarItem> Items { get; } = new ObservableCollection<BarItem>();
        public string Caption { get; set; }
        public RibbonPage Page { get; internal set; }

        IEnumerable<DependencyObject> IBarElementContainer.GetElements() => Items;

        bool IBarElementContainer.Insert(int index, DependencyObject element) => BarNameScope.InsertInto(Items, index, element);

        bool IBarElementContainer.Remove(DependencyObject element) => element is BarItem item && Items.Remove(item);

        void IControllerAction.Execute(DependencyObject context)
        {
            BarNameScope.InsertElement(ControllerBehavior.ResolveContext(this, context), this.GetContainerName(), this, -1);
        }
    }

    public class GalleryItem : FrameworkContentElement
    {
        public object Caption { get; set; }
    }

    public class GalleryItemEventArgs : EventArgs
    {
        public GalleryItemEventArgs(GalleryItem item)
        {
            Item = item;
        }

        public GalleryItem Item { get; }
    }

    [ContentProperty(nameof(Items))]
    public class Gallery : FrameworkContentElement
    {
        public ObservableCollection<GalleryItem> Items { get; } = new ObservableCollection<GalleryItem>();

        public event EventHandler<GalleryItemEventArgs> ItemClick;
    }
}
