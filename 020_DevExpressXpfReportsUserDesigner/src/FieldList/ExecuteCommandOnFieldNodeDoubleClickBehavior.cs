/*
 * A behavior that, on a double left click on its associated element, runs the bound Command with
 * the DataMember of the bound FieldListNode. The mouse handler is attached only if FieldListNode
 * is already set at the moment the behavior attaches.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using DevExpress.Mvvm.UI.Interactivity;
using DevExpress.Mvvm.UI.Native;
using System.Windows;
using System.Windows.Input;

namespace DevExpress.Xpf.Reports.UserDesigner.FieldList {
    public class ExecuteCommandOnFieldNodeDoubleClickBehavior : Behavior<FrameworkElement> {
        public static readonly DependencyProperty FieldListNodeProperty;
        public static readonly DependencyProperty CommandProperty;
        static ExecuteCommandOnFieldNodeDoubleClickBehavior() {
            DependencyPropertyRegistrator<ExecuteCommandOnFieldNodeDoubleClickBehavior>.New()
                .Register(x => x.FieldListNode, out FieldListNodeProperty, null)
                .Register(x => x.Command, out CommandProperty, null);
        }
        public ICommand<string> Command {
            get { return (ICommand<string>)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }
        public FieldListNodeBase FieldListNode {
            get { return (FieldListNodeBase)GetValue(FieldListNodeProperty); }
            set { SetValue(FieldListNodeProperty, value); }
        }
        protected override void OnAttached() {
            base.OnAttached();
            // The check runs only at attach time, so a node set afterwards never hooks up the
            // handler.
            if(FieldListNode == null) return;
            AssociatedObject.MouseLeftButtonDown += NodeLeftButtonDown;
        }
        protected override void OnDetaching() {
            base.OnDetaching();
            AssociatedObject.MouseLeftButtonDown -= NodeLeftButtonDown;
        }
        void NodeLeftButtonDown(object sender, MouseButtonEventArgs e) {
            // Only a click count of exactly 2 runs the command; single and triple clicks are
            // ignored.
            if(e.ClickCount != 2)
                return;
            // Do skips the call when Command is null.
            Command.Do(x => x.Execute(FieldListNode.DataMember));
        }
    }
}
