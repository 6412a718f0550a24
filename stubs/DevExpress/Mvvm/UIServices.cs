// Stand-in for DevExpress.Mvvm.UI.CurrentWindowService: a behaviour that gives the window holding the
// element it is attached to.
using System.Windows;
using DevExpress.Mvvm.UI.Interactivity;

namespace DevExpress.Mvvm.UI
{
    public class CurrentWindowService : Behavior<FrameworkElement>
    {
        public Window ActualWindow
        {
            get { return AssociatedObject == null ? null : AssociatedObject as Window ?? Window.GetWindow(AssociatedObject); }
        }
    }
}
