// Stand-in for DevExpress.Xpf.Core.CancelRoutedEventArgs: routed event data that a handler can cancel.
using System.Windows;

namespace DevExpress.Xpf.Core
{
    public class CancelRoutedEventArgs : RoutedEventArgs
    {
        public CancelRoutedEventArgs()
        {
        }

        public CancelRoutedEventArgs(RoutedEvent routedEvent, object source) : base(routedEvent, source)
        {
        }

        public bool Cancel { get; set; }
    }
}
