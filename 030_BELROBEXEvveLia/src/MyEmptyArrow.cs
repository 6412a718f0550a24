using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using yWorks.Canvas;
using yWorks.Canvas.Drawing;
using yWorks.Canvas.Geometry.Structs;
using yWorks.Support;
using yWorks.Support.Extensions;
using yWorks.Support.Proxy;
using yWorks.Support.Structs;
using yWorks.yFiles.Algorithms;
using yWorks.yFiles.UI.Drawing;
using yWorks.yFiles.UI.Labeling.Geometry;
using yWorks.yFiles.UI.Model;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// An arrow that draws nothing: Length is zero, CreateVisual returns an empty Path and
    /// UpdateVisual keeps the old visual. Both getters return this same instance, so anchor,
    /// direction and thickness hold the values of the most recent call.
    /// </summary>
    public class MyEmptyArrow : IArrow, IVisualCreator, IBoundsProvider
    {

         #region Fields
        /// <summary>
        /// Gets the length of the arrow.
        /// </summary>
        public double Length
        {
            // Nothing is drawn, so the arrow claims no length along the edge.
            get { return 0; }
        }

        /// <summary>
        /// Gets or sets the crop length of the arrow.
        /// </summary>
        /// <remarks>
        /// This is the distance how much the end of the edge is shortened to accommodate for the arrow.
        /// </remarks>
        public double CropLength
        {
            get { return cropLength; }
            set {
                cropLength = value;
            }
        }

        /// <summary>
        /// The constructor always overwrites this initializer, with 5 when no argument is given.
        /// </summary>
        private double cropLength = 3;

        private PointD anchor;
        private PointD direction;
        private double thickness;


        #region Life cycle

        #region Creation

        /// <summary>
        /// Creates a new instance of <see cref="MyEmptyArrow"/>.
        /// </summary>
        /// <param name="cropLength">The initial value for the <see cref="CropLength"/> property.</param>
        public MyEmptyArrow(double cropLength = 5)
        {
            CropLength = cropLength;
        }

        #endregion

        #endregion
        #endregion

        #region IArrow
        /// <inheritdoc />
        public IBoundsProvider GetBoundsProvider(IEdge edge, bool atSource, PointD anchor, PointD direction)
        {
            PolylineEdgeStyle edgeStyle = edge.Style as PolylineEdgeStyle;
            if (edgeStyle != null)
            {
                // Polyline edges reserve twice their pen thickness, e.g. a pen of 1.5 gives 3.
                // Other edge styles use a fixed 1.
                this.thickness = edgeStyle.Pen.Thickness * 2;
            }
            else
            {
                this.thickness = 1;
            }
            
            this.anchor = anchor;
            this.direction = direction;
            return this;
        }

        /// <inheritdoc />
        public IVisualCreator GetPaintable(IEdge edge, bool atSource, PointD anchor, PointD direction)
        {
            this.anchor = anchor;
            this.direction = direction;
            return this;
        }
        #endregion
        #region IVisualCreator

        Visual IVisualCreator.CreateVisual(IRenderContext ctx)
        {
            // An empty Path gives the canvas a visual with no geometry.
            return new Path();
        }

        /// <inheritdoc />
        public Visual UpdateVisual(IRenderContext ctx, Visual oldVisual)
        {
            // There is nothing to update, so the existing visual is reused.
            return oldVisual;
        }
        #endregion

        #region IBoundsProvider

        RectD IBoundsProvider.GetBounds(ICanvasContext ctx)
        {
            // The box starts 8 units plus thickness above and left of the anchor and is cropLength
            // square; anchor (100,50), thickness 3 and crop 5 give (89,39,5,5). Direction is not
            // used.
            return new RectD(anchor.X - 8 - thickness, anchor.Y - 8 -thickness, cropLength, cropLength);
        }

        #endregion
    }
}
