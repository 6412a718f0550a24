/*
 * Keeps a dragged node inside a boundary rectangle. The base ConstrainedPositionHandler passes
 * each proposed location through ConstrainNewLocation, which clamps it into a rectangle computed
 * once when the drag is initialized.
 */
using yWorks.Canvas.Geometry;
using yWorks.Canvas.Geometry.Structs;
using yWorks.Canvas.Input;
using yWorks.Support.Extensions;
using yWorks.yFiles.UI.Model;

namespace BELROBEX.EvveLia
{
    public class OrangePositionHandler : ConstrainedPositionHandler
    {
        private readonly MutableRectangle boundaryRectangle;
        private readonly INode node;
        private RectD boundaryPositionRectangle;

        public OrangePositionHandler (MutableRectangle boundaryRectangle, INode node, IPositionHandler delegateHandler) : base(delegateHandler)
        {
            this.boundaryRectangle = boundaryRectangle;
            this.node = node;
        }
        protected override void OnInitialized(IInputModeContext inputModeContext, PointD originalLocation)
        {
            base.OnInitialized(inputModeContext, originalLocation);
            // The bounds are snapshotted at drag start, so later changes to boundaryRectangle
            // affect only the next drag; shrinking right and bottom by the node size keeps a
            // top-left location from pushing the node out, e.g. boundary (0,0,200,100) with a
            // 40x20 node allows x 0..160 and y 0..80.
            this.boundaryPositionRectangle = boundaryRectangle.ToRectD();
            this.boundaryPositionRectangle.MaxX -= node.Layout.Width;
            this.boundaryPositionRectangle.MaxY -= node.Layout.Height;
        }

        protected override PointD ConstrainNewLocation(IInputModeContext context, PointD originalLocation, PointD newLocation)
        {
            // constrain movement to the specified boundary rectangle
            return newLocation.GetConstrained(boundaryPositionRectangle);
        }
    }
}
