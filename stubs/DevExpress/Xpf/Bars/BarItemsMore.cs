// Stand-in for more of DevExpress.Xpf.Bars: super tips (DevExpress.Xpf.Core), ribbon styles and key
// gestures of bar items, the split check item, the events a button raises before its command and a sub
// item raises when it drops down, the items of menus, the popup of a popup container, and the
// ControllerBehavior whose actions (updates, removals, insertions, and bar items added to a container)
// change named bar elements.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Interactivity;
using DevExpress.Xpf.Core;

namespace DevExpress.Xpf.Bars
{
    [Flags]
    public enum RibbonItemStyles
    {
        Default = 0,
        Large = 1,
        SmallWithText = 2,
        SmallWithoutText = 4,
        All = Large | SmallWithText | SmallWithoutText
    }

    public abstract partial class BarItem : IControllerAction
    {
        // Added to a ControllerBehavior, the item inserts itself at the end of the container named by its
        // container name.
        void IControllerAction.Execute(DependencyObject context)
        {
            BarNameScope.InsertElement(ControllerBehavior.ResolveContext(this, context), this.GetContainerName(), this, -1);
        }

        public static readonly DependencyProperty SuperTipProperty = DependencyProperty.Register(nameof(SuperTip), typeof(SuperTip), typeof(BarItem));
        public static readonly DependencyProperty KeyGestureProperty = DependencyProperty.Register(nameof(KeyGesture), typeof(KeyGesture), typeof(BarItem));
        public static readonly DependencyProperty RibbonStyleProperty = DependencyProperty.Register(nameof(RibbonStyle), typeof(RibbonItemStyles), typeof(BarItem));

        public SuperTip SuperTip { get => (SuperTip)GetValue(SuperTipProperty); set => SetValue(SuperTipProperty, value); }
        public KeyGesture KeyGesture { get => (KeyGesture)GetValue(KeyGestureProperty); set => SetValue(KeyGestureProperty, value); }
        public RibbonItemStyles RibbonStyle { get => (RibbonItemStyles)GetValue(RibbonStyleProperty); set => SetValue(RibbonStyleProperty, value); }
    }

    public partial class BarButtonItem
    {
        public event ItemClickEventHandler BeforeCommandExecute;
    }

    public partial class BarSubItem : IBarElementContainer
    {
        public ObservableCollection<BarItem> Items { get; } = new ObservableCollection<BarItem>();

        IEnumerable<DependencyObject> IBarElementContainer.GetElements() => Items;

        bool IBarElementContainer.Insert(int index, DependencyObject element) => BarNameScope.InsertInto(Items, index, element);

        bool IBarElementContainer.Remove(DependencyObject element) => element is BarItem item && Items.Remove(item);

        public event EventHandler Popup;
    }

    public partial class PopupMenu : IBarElementContainer
    {
        public ObservableCollection<BarItem> Items { get; } = new ObservableCollection<BarItem>();

        IEnumerable<DependencyObject> IBarElementContainer.GetElements() => Items;

        bool IBarElementContainer.Insert(int index, DependencyObject element) => BarNameScope.InsertInto(Items, index, element);

        bool IBarElementContainer.Remove(DependencyObject element) => element is BarItem item && Items.Remove(item);
    }

    public partial class PopupControlContainerInfo
    {
        /// <summary>The popup shown when the item drops down (a PopupMenu, for one).</summary>
        public IPopupControl Popup { get; set; }
    }

    public class BarSplitCheckItem : BarCheckItem
    {
        public static readonly DependencyProperty PopupControlProperty = DependencyProperty.Register(nameof(PopupControl), typeof(PopupControlContainerInfo), typeof(BarSplitCheckItem));

        public PopupControlContainerInfo PopupControl { get => (PopupControlContainerInfo)GetValue(PopupControlProperty); set => SetValue(PopupControlProperty, value); }
    }

    // An action run on the element a ControllerBehavior is attached to.
    public interface IControllerAction
    {
        void Execute(DependencyObject context);
    }

    // Sets a property of the named element: by dependency property or by property name.
    public class UpdateAction : IControllerAction
    {
        public string ElementName { get; set; }
        public string PropertyName { get; set; }
        public DependencyProperty Property { get; set; }
        public object Value { get; set; }

        public void Execute(DependencyObject context)
        {
            var element = BarNameScope.FindElement(ControllerBehavior.ResolveContext(this, context), ElementName);
            if (element == null)
                return;
            if (Property != null)
                element.SetValue(Property, Value);
            else
                element.GetType().GetProperty(PropertyName)?.SetValue(element, Value, null);
        }
    }

    // Removes the named bar item from every container that holds it.
    public class RemoveBarItemAndLinkAction : IControllerAction
    {
        public string ItemName { get; set; }

        public void Execute(DependencyObject context)
        {
            var root = ControllerBehavior.ResolveContext(this, context);
            var item = BarNameScope.FindElement(root, ItemName);
            if (item != null)
                BarNameScope.RemoveElement(root, item);
        }
    }

    // Inserts the element into the named container at the index (at the end for a negative index).
    public class InsertAction : IControllerAction
    {
        public DependencyObject Element { get; set; }
        public string ContainerName { get; set; }
        public int Index { get; set; } = -1;

        public void Execute(DependencyObject context)
        {
            BarNameScope.InsertElement(ControllerBehavior.ResolveContext(this, context), ContainerName, Element, Index);
        }
    }

    // Runs its actions on the element it is attached to.
    public class ControllerBehavior : Behavior<DependencyObject>
    {
        static readonly ConditionalWeakTable<IControllerAction, ControllerBehavior> owners = new ConditionalWeakTable<IControllerAction, ControllerBehavior>();

        public ControllerBehavior()
        {
            Actions = new ControllerActionCollection(this);
        }

        public ControllerActionCollection Actions { get; }

        // The element an action works on: the given context, or else the element its behavior is attached to.
        internal static DependencyObject ResolveContext(IControllerAction action, DependencyObject context)
        {
            if (context != null)
                return context;
            return owners.TryGetValue(action, out ControllerBehavior owner) ? owner.AssociatedObject : null;
        }

        public sealed class ControllerActionCollection : Collection<IControllerAction>
        {
            readonly ControllerBehavior owner;

            internal ControllerActionCollection(ControllerBehavior owner)
            {
                this.owner = owner;
            }

            protected override void InsertItem(int index, IControllerAction item)
            {
                owners.Remove(item);
                owners.Add(item, owner);
                base.InsertItem(index, item);
            }
        }
    }

    // The bar item or group that a new element is added to (by name).
    public static class BarContainerNameExtensions
    {
        static readonly DependencyProperty ContainerNameProperty =
            DependencyProperty.RegisterAttached("ContainerName", typeof(string), typeof(BarContainerNameExtensions));

        public static void SetContainerName(this DependencyObject element, string name) => element.SetValue(ContainerNameProperty, name);

        public static string GetContainerName(this DependencyObject element) => (string)element.GetValue(ContainerNameProperty);
    }
}

namespace DevExpress.Xpf.Core
{
    [ContentProperty(nameof(Items))]
    public class SuperTip
    {
        public ObservableCollection<SuperTipItemBase> Items { get; } = new ObservableCollection<SuperTipItemBase>();
    }

    public abstract class SuperTipItemBase
    {
        public object Content { get; set; }
    }

    public class SuperTipItem : SuperTipItemBase
    {
    }

    public class SuperTipHeaderItem : SuperTipItemBase
    {
    }
}
