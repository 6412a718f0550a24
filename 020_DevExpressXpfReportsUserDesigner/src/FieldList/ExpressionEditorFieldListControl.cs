/*
 * A WPF control that exposes a collection of field list nodes, a double-click command with a
 * string argument and a child-node selector as dependency properties, so a style or template can
 * bind to them. The static constructor registers all three with null defaults, and the instance
 * properties are thin wrappers over GetValue and SetValue on those fields.
 */
namespace DevExpress.Xpf.Reports.UserDesigner.FieldList {
    public class ExpressionEditorFieldListControl : System.Windows.Controls.Control {
        public static readonly System.Windows.DependencyProperty NodesProperty;
        public static readonly System.Windows.DependencyProperty NodesDoubleClickCommandProperty;
        public static readonly System.Windows.DependencyProperty ChildNodesSelectorProperty;
        /// <summary>
        /// Each Register call fills its field through the out parameter and returns the registrator
        /// the next call chains on, so all three fields are set before any instance exists.
        /// </summary>
        static ExpressionEditorFieldListControl() {
            var dependencyPropertyRegistrator = DevExpress.Mvvm.UI.Native.DependencyPropertyRegistrator<ExpressionEditorFieldListControl>.New();
            DevExpress.Mvvm.UI.Native.DependencyPropertyRegistrator<ExpressionEditorFieldListControl> dependencyPropertyRegistator2 = dependencyPropertyRegistrator.Register(d => ((ExpressionEditorFieldListControl)d).Nodes, out NodesProperty, default(System.Collections.Generic.IEnumerable<FieldListNodeBase>), default(System.Nullable<System.Windows.FrameworkPropertyMetadataOptions>));
            DevExpress.Mvvm.UI.Native.DependencyPropertyRegistrator<ExpressionEditorFieldListControl> dependencyPropertyRegistator3 = dependencyPropertyRegistator2.Register(d => ((ExpressionEditorFieldListControl)d).NodesDoubleClickCommand, out NodesDoubleClickCommandProperty, default(DevExpress.Mvvm.ICommand<System.String>), default(System.Nullable<System.Windows.FrameworkPropertyMetadataOptions>));
            // The chain ends by calling OverrideDefaultStyleKey on the registrator for this
            // control type.
            dependencyPropertyRegistator3.Register(d => ((ExpressionEditorFieldListControl)d).ChildNodesSelector, out ChildNodesSelectorProperty, default(DevExpress.Xpf.Grid.IChildNodesSelector), default(System.Nullable<System.Windows.FrameworkPropertyMetadataOptions>)).OverrideDefaultStyleKey();
        }
        /// <summary>
        /// Null unless set; the getter casts the stored value without checks.
        /// </summary>
        public System.Collections.Generic.IEnumerable<FieldListNodeBase> Nodes {
            get { return ((System.Collections.Generic.IEnumerable<FieldListNodeBase>)(this.GetValue(NodesProperty))); }
            set { this.SetValue(NodesProperty, value); }
        }
        /// <summary>
        /// Typed to take a string argument; null until assigned.
        /// </summary>
        public DevExpress.Mvvm.ICommand<string> NodesDoubleClickCommand {
            get { return ((DevExpress.Mvvm.ICommand<string>)(this.GetValue(NodesDoubleClickCommandProperty))); }
            set { this.SetValue(NodesDoubleClickCommandProperty, value); }
        }
        /// <summary>
        /// Kept as a dependency property so it can be bound; null by default.
        /// </summary>
        public DevExpress.Xpf.Grid.IChildNodesSelector ChildNodesSelector {
            get { return ((DevExpress.Xpf.Grid.IChildNodesSelector)(this.GetValue(ChildNodesSelectorProperty))); }
            set { this.SetValue(ChildNodesSelectorProperty, value); }
        }
    }
}
