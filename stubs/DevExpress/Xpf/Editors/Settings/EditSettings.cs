// Stand-in for DevExpress.Xpf.Editors.Settings: the settings a grid column or bar item gives the editor it creates.
using System.Windows;

namespace DevExpress.Xpf.Editors.Settings
{
    public class BaseEditSettings : FrameworkContentElement
    {
    }

    public class TrackBarEditSettings : BaseEditSettings
    {
    }
}
