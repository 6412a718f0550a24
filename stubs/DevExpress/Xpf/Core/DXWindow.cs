// Stand-in for DevExpress.Xpf.Core DXWindow: a themed window, here a plain WPF window.
using System.Windows;

namespace DevExpress.Xpf.Core
{
    public class DXWindow : Window
    {
    }
}
