/*
 * Renders a core ShapeGeometry onto a WPF DrawingContext. Draw passes the shape, together with the
 * caller's brush and pen, to StreamGeometryParser, which yields GeometrySegment objects that each
 * pair a geometry with the brush and pen used to paint it. Segments are drawn in the order
 * returned, so later ones cover earlier ones.
 */
namespace DevExpress.Xpf.Diagram.Native {
    using System.Collections.Generic;
    using System.Windows.Media;
    using DevExpress.Diagram.Core;

    class GeometrySegment {
        readonly Brush brush;
        readonly Geometry geometry;
        readonly Pen pen;

        public Brush Brush {
            get { return brush; }
        }

        public Geometry Geometry {
            get { return geometry; }
        }

        public Pen Pen {
            get { return pen; }
        }

        public GeometrySegment(Geometry geometry, Brush brush, Pen pen) {
            this.pen = pen;
            this.brush = brush;
            this.geometry = geometry;
        }
    }

    public static class DiagramShapeFactory {
        public static void Draw(ShapeGeometry shape, DrawingContext context, Brush brush, Pen pen) {
            IEnumerable<GeometrySegment> data = StreamGeometryParser.Parse(shape, brush, pen);
            foreach (GeometrySegment item in data) {
                context.DrawGeometry(item.Brush, item.Pen, item.Geometry);
            }
        }
    }
}
