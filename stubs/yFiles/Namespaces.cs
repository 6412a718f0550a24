// Stand-in for yWorks yFiles namespaces that the callers import but take no type from: each holds
// only this internal marker so that the using directives resolve.
namespace yWorks.Base { internal static class NamespaceDoc { } }
namespace yWorks.Canvas.Events { internal static class NamespaceDoc { } }
namespace yWorks.Controls.Input { internal static class NamespaceDoc { } }
namespace yWorks.Drawing { internal static class NamespaceDoc { } }
namespace yWorks.Geometry { internal static class NamespaceDoc { } }
namespace yWorks.Graph.Model { internal static class NamespaceDoc { } }
namespace yWorks.Input { internal static class NamespaceDoc { } }
namespace yWorks.Layout.GDLC { internal static class NamespaceDoc { } }
namespace yWorks.Support.Graphics { internal static class NamespaceDoc { } }
namespace yWorks.Support.Proxy { internal static class NamespaceDoc { } }
namespace yWorks.Support.Structs { internal static class NamespaceDoc { } }
namespace yWorks.Utils.Command { internal static class NamespaceDoc { } }
namespace yWorks.View { internal static class NamespaceDoc { } }
namespace yWorks.yFiles.Canvas.Animated { internal static class NamespaceDoc { } }
namespace yWorks.yFiles.Geometry { internal static class NamespaceDoc { } }
namespace yWorks.yFiles.Graph { internal static class NamespaceDoc { } }
namespace yWorks.yFiles.Layout.Library { internal static class NamespaceDoc { } }
namespace yWorks.yFiles.Layout.Router.Polyline { internal static class NamespaceDoc { } }
namespace yWorks.yFiles.Styles { internal static class NamespaceDoc { } }
namespace yWorks.yFiles.UI.Geometry.Utilities { internal static class NamespaceDoc { } }
namespace yWorks.yFiles.UI.GraphBuilding { internal static class NamespaceDoc { } }
namespace yWorks.yFiles.UI.Labeling.Geometry { internal static class NamespaceDoc { } }
namespace yWorks.yFiles.UI.Model.DefaultInteraction { internal static class NamespaceDoc { } }
namespace yWorks.yFiles.UI.Styles { internal static class NamespaceDoc { } }

namespace yWorks.Canvas
{
    /// <summary>Mouse actions of the canvas.</summary>
    public enum MouseAction
    {
        None,
    }
}
