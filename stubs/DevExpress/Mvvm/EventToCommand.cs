// Stand-in for DevExpress.Mvvm.UI.EventToCommand: a behaviour that runs a command when the element it is attached to
// raises the named event (the views bind a grid's SelectionChanged or an editor's Validate to their view model's
// commands this way), with the event's arguments as parameter when PassEventArgsToCommand is set.
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using DevExpress.Mvvm.UI.Interactivity;

namespace DevExpress.Mvvm.UI
{
    public class EventToCommand : Behavior<DependencyObject>
    {
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command", typeof(ICommand), typeof(EventToCommand));
        public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register("CommandParameter", typeof(object), typeof(EventToCommand));

        EventInfo subscribedEvent;
        Delegate handler;

        public string EventName { get; set; }

        public bool PassEventArgsToCommand { get; set; }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        protected override void OnAttached()
        {
            subscribedEvent = EventName == null ? null : AssociatedObject.GetType().GetEvent(EventName);
            if (subscribedEvent == null)
                return;
            MethodInfo invoke = typeof(EventToCommand).GetMethod("OnEvent", BindingFlags.NonPublic | BindingFlags.Instance);
            handler = Delegate.CreateDelegate(subscribedEvent.EventHandlerType, this, invoke);
            subscribedEvent.AddEventHandler(AssociatedObject, handler);
        }

        protected override void OnDetaching()
        {
            if (subscribedEvent != null)
                subscribedEvent.RemoveEventHandler(AssociatedObject, handler);
            subscribedEvent = null;
            handler = null;
        }

        void OnEvent(object sender, EventArgs e)
        {
            object parameter = PassEventArgsToCommand ? e : CommandParameter;
            if (Command != null && Command.CanExecute(parameter))
                Command.Execute(parameter);
        }
    }
}
