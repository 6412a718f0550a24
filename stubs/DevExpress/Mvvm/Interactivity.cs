// Stand-in for DevExpress.Mvvm.UI.Interactivity (Behavior, Behavior<T>, Interaction.Behaviors) and
// DevExpress.Mvvm.UI.Interactivity.Internal (InteractionHelper): behaviours attach to and detach from a
// WPF element through the element's behaviour collection.
using System;
using System.Collections.ObjectModel;
using System.Windows;

namespace DevExpress.Mvvm.UI.Interactivity
{
    public abstract class Behavior : DependencyObject
    {
        readonly Type associatedType;

        protected Behavior(Type associatedType)
        {
            this.associatedType = associatedType;
        }

        public DependencyObject AssociatedObject { get; private set; }

        public bool IsAttached { get { return AssociatedObject != null; } }

        public void Attach(DependencyObject obj)
        {
            if (obj == AssociatedObject)
                return;
            if (IsAttached)
                throw new InvalidOperationException("The behavior is attached to another object");
            if (obj != null && !associatedType.IsInstanceOfType(obj))
                throw new InvalidOperationException("The behavior cannot be attached to " + obj.GetType().Name);
            AssociatedObject = obj;
            OnAttached();
        }

        public void Detach()
        {
            if (!IsAttached)
                return;
            OnDetaching();
            AssociatedObject = null;
        }

        protected virtual void OnAttached() { }

        protected virtual void OnDetaching() { }
    }

    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        protected Behavior() : base(typeof(T)) { }

        public new T AssociatedObject { get { return (T)base.AssociatedObject; } }
    }

    // The behaviours of one element: adding attaches a behaviour to it, removing detaches it.
    public sealed class BehaviorCollection : ObservableCollection<Behavior>
    {
        readonly DependencyObject owner;

        internal BehaviorCollection(DependencyObject owner)
        {
            this.owner = owner;
        }

        protected override void InsertItem(int index, Behavior item)
        {
            base.InsertItem(index, item);
            item.Attach(owner);
        }

        protected override void SetItem(int index, Behavior item)
        {
            this[index].Detach();
            base.SetItem(index, item);
            item.Attach(owner);
        }

        protected override void RemoveItem(int index)
        {
            this[index].Detach();
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            foreach (Behavior behavior in this)
                behavior.Detach();
            base.ClearItems();
        }
    }

    public static class Interaction
    {
        static readonly DependencyPropertyKey BehaviorsPropertyKey = DependencyProperty.RegisterAttachedReadOnly(
            "BehaviorsInternal", typeof(BehaviorCollection), typeof(Interaction), new PropertyMetadata(null));

        public static readonly DependencyProperty BehaviorsProperty = BehaviorsPropertyKey.DependencyProperty;

        public static BehaviorCollection GetBehaviors(DependencyObject d)
        {
            BehaviorCollection behaviors = (BehaviorCollection)d.GetValue(BehaviorsProperty);
            if (behaviors == null)
            {
                behaviors = new BehaviorCollection(d);
                d.SetValue(BehaviorsPropertyKey, behaviors);
            }
            return behaviors;
        }
    }
}

namespace DevExpress.Mvvm.UI.Interactivity.Internal
{
    public enum InteractionBehaviorInDesignMode { Default, AsWellAsNotInDesignMode }

    // Whether behaviours run in the designer: kept as attached values; outside a designer they always run.
    public static class InteractionHelper
    {
        public static readonly DependencyProperty BehaviorInDesignModeProperty = DependencyProperty.RegisterAttached(
            "BehaviorInDesignMode", typeof(InteractionBehaviorInDesignMode), typeof(InteractionHelper), new PropertyMetadata(InteractionBehaviorInDesignMode.Default));

        public static readonly DependencyProperty EnableBehaviorsInDesignTimeProperty = DependencyProperty.RegisterAttached(
            "EnableBehaviorsInDesignTime", typeof(bool), typeof(InteractionHelper), new PropertyMetadata(false));

        public static void SetBehaviorInDesignMode(DependencyObject d, InteractionBehaviorInDesignMode value)
        {
            d.SetValue(BehaviorInDesignModeProperty, value);
        }

        public static void SetEnableBehaviorsInDesignTime(DependencyObject d, bool value)
        {
            d.SetValue(EnableBehaviorsInDesignTimeProperty, value);
        }
    }
}
