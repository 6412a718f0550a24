// Stand-in for System.Windows.Interactivity: Interaction.Behaviors, the attached collection that holds an
// element's behaviours and attaches each one added to it, and the XAML namespace of the schemas URI.
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/expression/2010/interactivity", "System.Windows.Interactivity")]
[assembly: XmlnsPrefix("http://schemas.microsoft.com/expression/2010/interactivity", "i")]

namespace System.Windows.Interactivity
{
    public static class Interaction
    {
        private static readonly DependencyProperty BehaviorsProperty =
            DependencyProperty.RegisterAttached("ShadowBehaviors", typeof(BehaviorCollection), typeof(Interaction),
            new FrameworkPropertyMetadata(null, OnBehaviorsChanged));

        public static BehaviorCollection GetBehaviors(DependencyObject obj)
        {
            var behaviors = (BehaviorCollection)obj.GetValue(BehaviorsProperty);
            if (behaviors == null)
            {
                behaviors = new BehaviorCollection();
                obj.SetValue(BehaviorsProperty, behaviors);
            }
            return behaviors;
        }

        private static void OnBehaviorsChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var oldBehaviors = (BehaviorCollection)e.OldValue;
            var newBehaviors = (BehaviorCollection)e.NewValue;
            if (oldBehaviors != null)
            {
                oldBehaviors.Detach();
            }
            if (newBehaviors != null)
            {
                newBehaviors.Attach(obj);
            }
        }
    }

    /// <summary>The behaviours of one element: each one added is attached to it, each one removed detached.</summary>
    public sealed class BehaviorCollection : FreezableCollection<Behavior>
    {
        private DependencyObject associatedObject;
        private List<Behavior> attached = new List<Behavior>();

        public BehaviorCollection()
        {
            ((INotifyCollectionChanged)this).CollectionChanged += OnCollectionChanged;
        }

        internal void Attach(DependencyObject dependencyObject)
        {
            associatedObject = dependencyObject;
            Sync();
        }

        internal void Detach()
        {
            foreach (Behavior behavior in attached)
            {
                behavior.Detach();
            }
            attached.Clear();
            associatedObject = null;
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (associatedObject != null)
            {
                Sync();
            }
        }

        private void Sync()
        {
            foreach (Behavior behavior in attached.Except(this).ToList())
            {
                behavior.Detach();
                attached.Remove(behavior);
            }
            foreach (Behavior behavior in this.Except(attached).ToList())
            {
                behavior.Attach(associatedObject);
                attached.Add(behavior);
            }
        }

        protected override Freezable CreateInstanceCore()
        {
            return new BehaviorCollection();
        }
    }
}
