// Stand-in for DevExpress.Xpf.Docking DockLayoutManager and its layout items (BaseLayoutItem,
// DocumentPanel, LayoutGroup, DocumentGroup, FloatGroup): the dock layout of the main window, documents docked in
// groups or floating in float groups, one of them active.
// The manager shows its LayoutRoot; a layout group shows its items side by side, a document group as tabs (each tab
// shows the item's CaptionImage, its Caption through CaptionTemplateSelector, and a close button where AllowClose).
// ItemsSource makes one DocumentPanel per view model (DataContext and Content the view model, Style the ItemStyle of
// the group that MVVMHelper.TargetName names) and removes it with its view model. Activating an item (a tab chosen,
// Activate) raises DockItemActivated; the close button raises DockItemClosing, then DockItemClosed. Float groups keep
// their items, size and location; they are not shown as windows and their items stay in their tabs, and there is no
// dragging, so DockItemDocking is not raised.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media;
using DevExpress.Xpf.Docking.Base;

namespace DevExpress.Xpf.Docking
{
    public abstract partial class BaseLayoutItem : ContentControl
    {
        public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register(nameof(Caption), typeof(object), typeof(BaseLayoutItem));
        public static readonly DependencyProperty CaptionImageProperty = DependencyProperty.Register(nameof(CaptionImage), typeof(ImageSource), typeof(BaseLayoutItem));
        public static readonly DependencyProperty CaptionTemplateSelectorProperty = DependencyProperty.Register(nameof(CaptionTemplateSelector), typeof(DataTemplateSelector), typeof(BaseLayoutItem));
        public static readonly DependencyProperty AllowCloseProperty = DependencyProperty.Register(nameof(AllowClose), typeof(bool), typeof(BaseLayoutItem), new PropertyMetadata(true));

        public object Caption { get => GetValue(CaptionProperty); set => SetValue(CaptionProperty, value); }
        public ImageSource CaptionImage { get => (ImageSource)GetValue(CaptionImageProperty); set => SetValue(CaptionImageProperty, value); }
        public DataTemplateSelector CaptionTemplateSelector { get => (DataTemplateSelector)GetValue(CaptionTemplateSelectorProperty); set => SetValue(CaptionTemplateSelectorProperty, value); }
        public bool AllowClose { get => (bool)GetValue(AllowCloseProperty); set => SetValue(AllowCloseProperty, value); }

        /// <summary>Whether the item is the active one of its dock layout manager.</summary>
        public bool IsActive { get; internal set; }

        internal LayoutGroup ParentGroup { get; set; }
        internal DockLayoutManager OwnManager { get; set; }

        /// <summary>The manager of the item: its own (the layout root, a float group) or its group's.</summary>
        internal DockLayoutManager Manager => OwnManager ?? ParentGroup?.Manager;
    }

    public class DocumentPanel : BaseLayoutItem
    {
    }

    [ContentProperty(nameof(Items))]
    public class LayoutGroup : BaseLayoutItem
    {
        public static readonly DependencyProperty ItemStyleProperty = DependencyProperty.Register(nameof(ItemStyle), typeof(Style), typeof(LayoutGroup));

        public LayoutGroup()
        {
            Items.CollectionChanged += (sender, e) => OnItemsChanged(e);
            Content = CreateItemsHost();
        }

        public ObservableCollection<BaseLayoutItem> Items { get; } = new ObservableCollection<BaseLayoutItem>();

        /// <summary>The style of the panels made for the manager's ItemsSource in this group.</summary>
        public Style ItemStyle { get => (Style)GetValue(ItemStyleProperty); set => SetValue(ItemStyleProperty, value); }

        /// <summary>All items of the group, those of nested groups included.</summary>
        public BaseLayoutItem[] GetItems()
            => Items.SelectMany(item => new[] { item }.Concat((item as LayoutGroup)?.GetItems() ?? new BaseLayoutItem[0])).ToArray();

        /// <summary>What shows the items: here side by side in one row.</summary>
        protected virtual UIElement CreateItemsHost()
        {
            var row = new FrameworkElementFactory(typeof(UniformGrid));
            row.SetValue(UniformGrid.RowsProperty, 1);
            return new ItemsControl { ItemsSource = Items, ItemsPanel = new ItemsPanelTemplate(row) };
        }

        protected virtual void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            foreach (BaseLayoutItem item in e.NewItems ?? new BaseLayoutItem[0])
            {
                item.ParentGroup = this;
            }
            foreach (BaseLayoutItem item in e.OldItems ?? new BaseLayoutItem[0])
            {
                if (item.ParentGroup == this)
                {
                    item.ParentGroup = null;
                }
            }
        }
    }

    public class DocumentGroup : LayoutGroup
    {
        private TabControl tabs;

        protected override UIElement CreateItemsHost()
        {
            tabs = new TabControl();
            tabs.SelectionChanged += OnTabSelectionChanged;
            return tabs;
        }

        /// <summary>Brings the item's tab to the front.</summary>
        internal void SelectTab(BaseLayoutItem item)
        {
            tabs.SelectedItem = tabs.Items.OfType<TabItem>().FirstOrDefault(tab => tab.Content == item);
        }

        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            foreach (var tab in tabs.Items.OfType<TabItem>().Where(tab => !Items.Contains(tab.Content)).ToList())
            {
                tabs.Items.Remove(tab);
                tab.Content = null;
            }
            foreach (var item in Items.Where(item => !tabs.Items.OfType<TabItem>().Any(tab => tab.Content == item)).ToList())
            {
                tabs.Items.Add(CreateTab(item));
            }
            // With the front tab closed, the first one comes to the front.
            if (tabs.SelectedIndex < 0 && tabs.Items.Count > 0)
            {
                tabs.SelectedIndex = 0;
            }
        }

        private TabItem CreateTab(BaseLayoutItem item)
        {
            var image = new Image { Width = 16, Height = 16 };
            image.SetBinding(Image.SourceProperty, new Binding(nameof(CaptionImage)) { Source = item });
            var caption = new ContentPresenter();
            caption.SetBinding(ContentPresenter.ContentProperty, new Binding(nameof(Caption)) { Source = item });
            caption.SetBinding(ContentPresenter.ContentTemplateSelectorProperty, new Binding(nameof(CaptionTemplateSelector)) { Source = item });
            DockLayoutManager.SetLayoutItem(caption, item);
            var close = new Button { Content = "x", Margin = new Thickness(4, 0, 0, 0) };
            close.SetBinding(VisibilityProperty, new Binding(nameof(AllowClose)) { Source = item, Converter = new BooleanToVisibilityConverter() });
            close.Click += (sender, e) => Manager?.Close(item);
            var header = new StackPanel { Orientation = Orientation.Horizontal };
            header.Children.Add(image);
            header.Children.Add(caption);
            header.Children.Add(close);
            return new TabItem { Header = header, Content = item };
        }

        private void OnTabSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Selection changes of lists inside the documents bubble up to here too.
            if (e.OriginalSource == tabs && tabs.SelectedItem is TabItem tab && tab.Content is BaseLayoutItem item)
            {
                Manager?.Activate(item);
            }
        }
    }

    public class FloatGroup : LayoutGroup
    {
        public static readonly DependencyProperty FloatSizeProperty = DependencyProperty.Register(nameof(FloatSize), typeof(Size), typeof(FloatGroup));
        public static readonly DependencyProperty FloatLocationProperty = DependencyProperty.Register(nameof(FloatLocation), typeof(Point), typeof(FloatGroup));

        public Size FloatSize { get => (Size)GetValue(FloatSizeProperty); set => SetValue(FloatSizeProperty, value); }
        public Point FloatLocation { get => (Point)GetValue(FloatLocationProperty); set => SetValue(FloatLocationProperty, value); }

        /// <summary>A float group is not shown.</summary>
        protected override UIElement CreateItemsHost() => null;
    }

    [ContentProperty(nameof(LayoutRoot))]
    public class DockLayoutManager : ContentControl
    {
        public static readonly DependencyProperty LayoutRootProperty = DependencyProperty.Register(nameof(LayoutRoot), typeof(LayoutGroup), typeof(DockLayoutManager),
            new PropertyMetadata(null, (d, e) => ((DockLayoutManager)d).OnLayoutRootChanged((LayoutGroup)e.OldValue, (LayoutGroup)e.NewValue)));
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(nameof(ItemsSource), typeof(IEnumerable), typeof(DockLayoutManager),
            new PropertyMetadata(null, (d, e) => ((DockLayoutManager)d).OnItemsSourceChanged((IEnumerable)e.OldValue, (IEnumerable)e.NewValue)));
        /// <summary>The layout item an element shows a part of (e.g. a caption); the element's children inherit it.</summary>
        public static readonly DependencyProperty LayoutItemProperty = DependencyProperty.RegisterAttached("LayoutItem", typeof(BaseLayoutItem), typeof(DockLayoutManager),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

        private readonly Dictionary<object, DocumentPanel> panels = new Dictionary<object, DocumentPanel>();

        public DockLayoutManager()
        {
            FloatGroups.CollectionChanged += (sender, e) =>
            {
                foreach (FloatGroup floatGroup in e.NewItems ?? new FloatGroup[0])
                {
                    floatGroup.OwnManager = this;
                }
            };
        }

        public event EventHandler<DockItemActivatedEventArgs> DockItemActivated;
        public event EventHandler<DockItemDockingEventArgs> DockItemDocking;
        public event EventHandler<ItemCancelEventArgs> DockItemClosing;
        public event EventHandler<DockItemClosedEventArgs> DockItemClosed;

        public LayoutGroup LayoutRoot { get => (LayoutGroup)GetValue(LayoutRootProperty); set => SetValue(LayoutRootProperty, value); }
        public ObservableCollection<FloatGroup> FloatGroups { get; } = new ObservableCollection<FloatGroup>();

        /// <summary>The view models to show, each as a document panel.</summary>
        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }

        public static BaseLayoutItem GetLayoutItem(DependencyObject d) => (BaseLayoutItem)d.GetValue(LayoutItemProperty);
        public static void SetLayoutItem(DependencyObject d, BaseLayoutItem value) => d.SetValue(LayoutItemProperty, value);

        /// <summary>Makes the item the active one and brings its tab to the front.</summary>
        public void Activate(BaseLayoutItem item)
        {
            var oldItem = GetItems().FirstOrDefault(other => other.IsActive);
            foreach (var other in GetItems())
            {
                other.IsActive = other == item;
            }
            foreach (var group in GetGroups().OfType<DocumentGroup>().Where(group => group.Items.Contains(item)))
            {
                group.SelectTab(item);
            }
            if (item != oldItem)
            {
                DockItemActivated?.Invoke(this, new DockItemActivatedEventArgs(item, oldItem));
            }
        }

        /// <summary>Closes the item unless a DockItemClosing handler cancels.</summary>
        internal void Close(BaseLayoutItem item)
        {
            var closing = new ItemCancelEventArgs(item);
            DockItemClosing?.Invoke(this, closing);
            if (closing.Cancel)
            {
                return;
            }
            Remove(item);
            item.Closed = true;
            DockItemClosed?.Invoke(this, new DockItemClosedEventArgs(item));
        }

        /// <summary>All layout items, docked and floating.</summary>
        public BaseLayoutItem[] GetItems()
        {
            var items = new List<BaseLayoutItem>();
            if (LayoutRoot != null)
            {
                items.AddRange(LayoutRoot.GetItems());
            }
            foreach (var floatGroup in FloatGroups)
            {
                items.Add(floatGroup);
                items.AddRange(floatGroup.GetItems());
            }
            return items.ToArray();
        }

        private IEnumerable<LayoutGroup> GetGroups()
            => new[] { LayoutRoot }.Where(root => root != null).Concat(GetItems().OfType<LayoutGroup>());

        private void OnLayoutRootChanged(LayoutGroup oldRoot, LayoutGroup newRoot)
        {
            if (oldRoot != null)
            {
                oldRoot.OwnManager = null;
            }
            if (newRoot != null)
            {
                newRoot.OwnManager = this;
            }
            Content = newRoot;
        }

        private void OnItemsSourceChanged(IEnumerable oldSource, IEnumerable newSource)
        {
            if (oldSource is INotifyCollectionChanged oldCollection)
            {
                oldCollection.CollectionChanged -= OnItemsSourceCollectionChanged;
            }
            if (newSource is INotifyCollectionChanged newCollection)
            {
                newCollection.CollectionChanged += OnItemsSourceCollectionChanged;
            }
            SyncPanels();
        }

        private void OnItemsSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => SyncPanels();

        /// <summary>Removes the panels of view models that left ItemsSource, then adds one for each new view model.</summary>
        private void SyncPanels()
        {
            var items = ItemsSource?.Cast<object>().ToList() ?? new List<object>();
            foreach (var item in panels.Keys.Where(item => !items.Contains(item)).ToList())
            {
                Remove(panels[item]);
                panels.Remove(item);
            }
            foreach (var item in items.Where(item => !panels.ContainsKey(item)))
            {
                var panel = new DocumentPanel { DataContext = item, Content = item };
                var targetName = item is DependencyObject target ? MVVMHelper.GetTargetName(target) : null;
                var group = GetGroups().FirstOrDefault(candidate => candidate.Name == targetName) ?? LayoutRoot;
                if (group?.ItemStyle != null)
                {
                    panel.Style = group.ItemStyle;
                }
                panels.Add(item, panel);
                group?.Items.Add(panel);
            }
        }

        private void Remove(BaseLayoutItem item)
        {
            item.IsActive = false;
            foreach (var group in GetGroups().Where(group => group.Items.Contains(item)).ToList())
            {
                group.Items.Remove(item);
            }
        }
    }
}
