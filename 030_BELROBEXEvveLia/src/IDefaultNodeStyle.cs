using yWorks.Canvas.Geometry.Structs;
using yWorks.yFiles.UI.Drawing;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// A node style of the graphs, as the node tags use it.
    /// </summary>
    public interface IDefaultNodeStyle
    {
        SizeD NodeSize { get; }
        INodeStyle ItsStyle { get; }
    }
}
