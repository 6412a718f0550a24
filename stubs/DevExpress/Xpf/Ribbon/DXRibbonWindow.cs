// Stand-in for DevExpress.Xpf.Ribbon.DXRibbonWindow: the window that holds a ribbon; a plain DXWindow here.
using DevExpress.Xpf.Core;

namespace DevExpress.Xpf.Ribbon
{
    public class DXRibbonWindow : DXWindow
    {
    }
}
