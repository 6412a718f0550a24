/*
 * Holds the data for one edge in a bandwidth drawing: the element it stands for, an optional
 * parent element, the edge kind, bandwidth, drawing height, a source location and a bounding box.
 * The constructor fixes the elements, EdgeType and Reverse; bandwidth, height, location, box and
 * IsSource stay writable afterwards.
 */
using yWorks.yFiles.Algorithms.Geometry;
using yWorks.yFiles.Util.Geom;
using BELROBEX.GuiRD;

namespace BELROBEX.EvveLia
{
    public class BanwidthLinkTag
    {
        public IElement ItsElement { get; private set; }
        public IElement ItsParentElement { get; private set; }
        public bool IsSource { get; set; }
        
        public enum EnumEdgeType
        {
            eDisabled,
            eNode,
            eLink,
            eConnection,
            eService,
            eDcn
        }
        public EnumEdgeType EdgeType { get; private set; }
        
        public double EdgeHeight { get; set; }
        public double Bandwidth { get; set; }

        public bool Reverse { get; private set; }

        public YPoint NodeSourceLocation { get; set; }
        public Rectangle BoundingBox { get; set; }

        public BanwidthLinkTag(double bandwidth, EnumEdgeType type, IElement element,
            IElement parentElement = null, bool reverse = false)
        {
            ItsElement = element;
            ItsParentElement = parentElement;
            Bandwidth = bandwidth;
            // Every new tag starts as a source, and callers must clear IsSource themselves when
            // the edge is not one.
            IsSource = true;
            EdgeType = type;
            Reverse = reverse;
        }
    }
}
