/*
 * Defines a diagram container that holds one child, adds an IsCollapsed flag (default false) and a
 * Content string (default null), and cannot be rotated. The static constructor registers both
 * dependency properties, pins CanRotate to false and Angle to 0, and overrides the default style
 * key. The rotation members are hidden from browsers, editors and serialization here and again in
 * GetHiddenProperties. The diagram's controller for this item is built through an overridable
 * factory. IDiagramItem's tab stop, tag and data context are forwarded to the element's own
 * members.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;

using DevExpress.Diagram.Core;
using DevExpress.Diagram.Core.Native;
using DevExpress.Xpf.Diagram.Native;

using DevExpress.Mvvm.UI.Native;

namespace DevExpress.Xpf.Diagram.Native {
    public class CollapsableContainer : DiagramDecoratorBase, ICollapsableContainer, IDiagramItem {
        public static readonly DependencyProperty IsCollapsedProperty;
        public static readonly DependencyProperty ContentProperty;

        static CollapsableContainer() {
            IsCollapsedProperty = DependencyProperty.Register("IsCollapsed", typeof(bool), typeof(CollapsableContainer), new PropertyMetadata(false));
            ContentProperty = DependencyProperty.Register("Content", typeof(string), typeof(CollapsableContainer), new PropertyMetadata(null));

            // This runs after both registrations and before the style key override, inside the
            // static constructor, so the pinned values are set before any instance exists.
            FixPropertyValues();
            DevExpress.Mvvm.UI.Native.DependencyPropertyRegistrator<CollapsableContainer>.New().OverrideDefaultStyleKey();
        }

        /// <summary>
        /// The override is sealed, so subclasses supply a custom controller through
        /// CreateCollapsableContainerController, which must return a
        /// CollapsableContainerController.
        /// </summary>
        protected sealed override DiagramItemController CreateItemController() {
            return CreateCollapsableContainerController();
        }
        protected virtual CollapsableContainerController CreateCollapsableContainerController() {
            return new CollapsableContainerController(this);
        }
        
        [DiagramCategory(DiagramCategory.Appearance)]
        public bool IsCollapsed {
            get { return (bool)GetValue(IsCollapsedProperty); }
            set { SetValue(IsCollapsedProperty, value); }
        }

        [DiagramCategory(DiagramCategory.Common)]
        public string Content {
            get { return (string)GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new bool? CanRotate { get { return base.CanRotate; } set { base.CanRotate = value; } }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new double Angle { get { return base.Angle; } set { base.Angle= value;} }

        internal override IEnumerable<string> GetHiddenProperties() {
            // Adds the two hidden rotation names to whatever the base already hides, so they also
            // drop out of property lists built from this method.
            return base.GetHiddenProperties().Concat(new string[] { "CanRotate", "Angle" });
        }
        
        static void FixPropertyValues() {
            DevExpress.Mvvm.UI.Native.DependencyPropertyRegistrator<CollapsableContainer>.New().
                FixPropertyValue(CanRotateProperty, false).FixPropertyValue(AngleProperty, 0.0d);
        }

        bool IDiagramItem.IsTabStop {
            get { return IsTabStop; }
            set { IsTabStop = value; }
        }
        object IDiagramItem.Tag {
            get { return Tag; }
            set { Tag = value; }
        }
        object IDiagramItem.DataContext {
            get { return DataContext; }
            set { DataContext = value; }
        }
    }
}
