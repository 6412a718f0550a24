// Stand-in for DevExpress.Utils.HandleEventArgs (DevExpress.Data): event data whose handler can mark it
// handled.
using System;

namespace DevExpress.Utils
{
    public class HandleEventArgs : EventArgs
    {
        public bool Handled { get; set; }
    }
}
