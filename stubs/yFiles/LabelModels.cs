// Stand-in for yWorks yFiles for WPF label and port location models (yWorks.yFiles.UI.LabelModels,
// yWorks.yFiles.UI.PortLocationModels): parameters that place labels and ports plainly relative to
// their owner (label rotation is not reproduced).
using System;
using System.Collections.Generic;
using System.Linq;
using yWorks.Canvas.Geometry;
using yWorks.Canvas.Geometry.Structs;
using yWorks.yFiles.UI.Model;

namespace yWorks.yFiles.UI.LabelModels
{
    /// <summary>Base of the label models: a parameter carries a function of the owner's geometry and the label size.</summary>
    public abstract class PlainLabelModel : ILabelModel
    {
        public abstract ILabelModelParameter CreateDefaultParameter();

        public IOrientedRectangle GetGeometry(ILabel label, ILabelModelParameter parameter)
        {
            var p = parameter as Parameter;
            var size = label.PreferredSize;
            var center = p != null ? p.Place(label.Owner, size) : OwnerCenter(label.Owner);
            return new OrientedRectangle(center.X - size.Width / 2, center.Y + size.Height / 2, size.Width, size.Height, 0, -1);
        }

        public object Lookup(Type type) { return type.IsInstanceOfType(this) ? this : null; }

        protected Parameter Create(Func<ILabeledItem, SizeD, PointD> place)
        {
            return new Parameter(this, place);
        }

        internal static RectD OwnerBounds(ILabeledItem owner)
        {
            var node = owner as INode;
            if (node != null) return new RectD(node.Layout);
            var edge = owner as IEdge;
            if (edge != null)
            {
                var s = edge.SourcePort.Location;
                var t = edge.TargetPort.Location;
                return new RectD(new PointD(s.X, s.Y), new PointD(t.X, t.Y));
            }
            return new RectD(0, 0, 0, 0);
        }

        internal static PointD OwnerCenter(ILabeledItem owner)
        {
            return OwnerBounds(owner).Center;
        }

        /// <summary>The points of an edge's path: source port, bends, target port.</summary>
        internal static List<PointD> EdgePath(IEdge edge)
        {
            var points = new List<PointD> { new PointD(edge.SourcePort.Location.X, edge.SourcePort.Location.Y) };
            points.AddRange(edge.Bends.Select(b => new PointD(b.Location.X, b.Location.Y)));
            points.Add(new PointD(edge.TargetPort.Location.X, edge.TargetPort.Location.Y));
            return points;
        }

        /// <summary>A point on a segment of the edge, counted from the source (or from the target).</summary>
        internal static PointD OnSegment(ILabeledItem owner, int segmentIndex, double ratio, bool fromTarget)
        {
            var edge = owner as IEdge;
            if (edge == null) return OwnerCenter(owner);
            var points = EdgePath(edge);
            if (fromTarget) points.Reverse();
            int i = Math.Max(0, Math.Min(segmentIndex, points.Count - 2));
            return points[i] + (points[i + 1] - points[i]) * ratio;
        }

        /// <summary>A parameter of a plain label model.</summary>
        public class Parameter : ILabelModelParameter
        {
            private readonly Func<ILabeledItem, SizeD, PointD> place;

            internal Parameter(ILabelModel model, Func<ILabeledItem, SizeD, PointD> place)
            {
                Model = model;
                this.place = place;
            }

            public ILabelModel Model { get; private set; }
            public bool Supports(ILabel label) { return true; }
            public object Clone() { return this; }
            internal PointD Place(ILabeledItem owner, SizeD size) { return place(owner, size); }
        }
    }

    /// <summary>Places node labels outside the node, at one of eight positions.</summary>
    public class ExteriorLabelModel : PlainLabelModel
    {
        /// <summary>The positions around the node.</summary>
        public enum Position
        {
            North,
            East,
            South,
            West,
            NorthEast,
            SouthEast,
            NorthWest,
            SouthWest,
        }

        private static readonly ExteriorLabelModel Default = new ExteriorLabelModel();

        public static readonly ILabelModelParameter North = Default.CreateParameter(Position.North);
        public static readonly ILabelModelParameter East = Default.CreateParameter(Position.East);
        public static readonly ILabelModelParameter South = Default.CreateParameter(Position.South);
        public static readonly ILabelModelParameter West = Default.CreateParameter(Position.West);
        public static readonly ILabelModelParameter NorthEast = Default.CreateParameter(Position.NorthEast);
        public static readonly ILabelModelParameter SouthEast = Default.CreateParameter(Position.SouthEast);
        public static readonly ILabelModelParameter NorthWest = Default.CreateParameter(Position.NorthWest);
        public static readonly ILabelModelParameter SouthWest = Default.CreateParameter(Position.SouthWest);

        public InsetsD Insets { get; set; }

        public ILabelModelParameter CreateParameter(Position position)
        {
            return Create((owner, size) =>
            {
                var r = OwnerBounds(owner);
                double dx = 0, dy = 0;
                if (position == Position.North || position == Position.NorthEast || position == Position.NorthWest) dy = -(r.Height + size.Height) / 2 - Insets.Top;
                if (position == Position.South || position == Position.SouthEast || position == Position.SouthWest) dy = (r.Height + size.Height) / 2 + Insets.Bottom;
                if (position == Position.East || position == Position.NorthEast || position == Position.SouthEast) dx = (r.Width + size.Width) / 2 + Insets.Right;
                if (position == Position.West || position == Position.NorthWest || position == Position.SouthWest) dx = -(r.Width + size.Width) / 2 - Insets.Left;
                return r.Center + new PointD(dx, dy);
            });
        }

        public override ILabelModelParameter CreateDefaultParameter() { return CreateParameter(Position.North); }
    }

    /// <summary>Places node labels inside the node, at one of nine positions.</summary>
    public class InteriorLabelModel : PlainLabelModel
    {
        /// <summary>The positions inside the node.</summary>
        public enum Position
        {
            Center,
            North,
            East,
            South,
            West,
            NorthEast,
            SouthEast,
            NorthWest,
            SouthWest,
        }

        private static readonly InteriorLabelModel Default = new InteriorLabelModel();

        public static readonly ILabelModelParameter Center = Default.CreateParameter(Position.Center);
        public static readonly ILabelModelParameter North = Default.CreateParameter(Position.North);
        public static readonly ILabelModelParameter East = Default.CreateParameter(Position.East);
        public static readonly ILabelModelParameter South = Default.CreateParameter(Position.South);
        public static readonly ILabelModelParameter West = Default.CreateParameter(Position.West);
        public static readonly ILabelModelParameter NorthEast = Default.CreateParameter(Position.NorthEast);
        public static readonly ILabelModelParameter SouthEast = Default.CreateParameter(Position.SouthEast);
        public static readonly ILabelModelParameter NorthWest = Default.CreateParameter(Position.NorthWest);
        public static readonly ILabelModelParameter SouthWest = Default.CreateParameter(Position.SouthWest);

        public InsetsD Insets { get; set; }

        public ILabelModelParameter CreateParameter(Position position)
        {
            return Create((owner, size) =>
            {
                var r = OwnerBounds(owner);
                double dx = 0, dy = 0;
                if (position == Position.North || position == Position.NorthEast || position == Position.NorthWest) dy = -(r.Height - size.Height) / 2 + Insets.Top;
                if (position == Position.South || position == Position.SouthEast || position == Position.SouthWest) dy = (r.Height - size.Height) / 2 - Insets.Bottom;
                if (position == Position.East || position == Position.NorthEast || position == Position.SouthEast) dx = (r.Width - size.Width) / 2 - Insets.Right;
                if (position == Position.West || position == Position.NorthWest || position == Position.SouthWest) dx = -(r.Width - size.Width) / 2 + Insets.Left;
                return r.Center + new PointD(dx, dy);
            });
        }

        public override ILabelModelParameter CreateDefaultParameter() { return Center; }
    }

    /// <summary>Places node labels inside the node along one side, stretched to its width.</summary>
    public class InteriorStretchLabelModel : PlainLabelModel
    {
        public static readonly ILabelModelParameter North = InteriorLabelModel.North;
        public static readonly ILabelModelParameter South = InteriorLabelModel.South;
        public static readonly ILabelModelParameter Center = InteriorLabelModel.Center;

        public override ILabelModelParameter CreateDefaultParameter() { return Center; }
    }

    /// <summary>Places edge labels at nine positions (source, center, target; above, on, below).</summary>
    public class NinePositionsEdgeLabelModel : PlainLabelModel
    {
        /// <summary>The positions along the edge.</summary>
        [Flags]
        public enum Position
        {
            Center = 0,
            Above = 1,
            Below = 2,
            Left = 4,
            Right = 8,
            Source = Left,
            Target = Right,
        }

        private static readonly NinePositionsEdgeLabelModel Default = new NinePositionsEdgeLabelModel();

        public static readonly ILabelModelParameter CenterCentered = Default.CreateParameter(Position.Center);
        public static readonly ILabelModelParameter SourceCentered = Default.CreateParameter(Position.Source);
        public static readonly ILabelModelParameter TargetCentered = Default.CreateParameter(Position.Target);

        public NinePositionsEdgeLabelModel()
        {
            Distance = 10;
        }

        public double Distance { get; set; }

        public ILabelModelParameter CreateParameter(Position position)
        {
            return Create((owner, size) =>
            {
                double ratio = (position & Position.Left) != 0 ? 0.1 : (position & Position.Right) != 0 ? 0.9 : 0.5;
                var edge = owner as IEdge;
                var p = edge != null ? Along(edge, ratio) : OwnerCenter(owner);
                double dy = (position & Position.Above) != 0 ? -(Distance + size.Height / 2) : (position & Position.Below) != 0 ? Distance + size.Height / 2 : 0;
                return p + new PointD(0, dy);
            });
        }

        private static PointD Along(IEdge edge, double ratio)
        {
            var points = EdgePath(edge);
            double total = 0;
            for (int i = 1; i < points.Count; i++) total += points[i - 1].DistanceTo(points[i]);
            double wanted = total * ratio;
            for (int i = 1; i < points.Count; i++)
            {
                double length = points[i - 1].DistanceTo(points[i]);
                if (wanted <= length && length > 0) return points[i - 1] + (points[i] - points[i - 1]) * (wanted / length);
                wanted -= length;
            }
            return points[points.Count - 1];
        }

        public override ILabelModelParameter CreateDefaultParameter() { return CenterCentered; }
    }

    /// <summary>Places edge labels on a segment at a ratio, counted from the source or the target.</summary>
    public class RotatedSliderEdgeLabelModel : PlainLabelModel
    {
        public RotatedSliderEdgeLabelModel() { }

        public RotatedSliderEdgeLabelModel(double distance, double angle, bool directionUp, bool naturalDirection)
        {
            Distance = distance;
            Angle = angle;
            DistanceRelativeToEdge = directionUp;
            AutoRotationEnabled = naturalDirection;
        }

        public double Distance { get; set; }
        public double Angle { get; set; }
        public bool DistanceRelativeToEdge { get; set; }
        public bool AutoRotationEnabled { get; set; }

        public ILabelModelParameter CreateParameterFromSource(int segmentIndex, double segmentRatio)
        {
            return Create((owner, size) => OnSegment(owner, segmentIndex, segmentRatio, false) + new PointD(0, -Distance));
        }

        public ILabelModelParameter CreateParameterFromTarget(int segmentIndex, double segmentRatio)
        {
            return Create((owner, size) => OnSegment(owner, segmentIndex, segmentRatio, true) + new PointD(0, -Distance));
        }

        public override ILabelModelParameter CreateDefaultParameter() { return CreateParameterFromSource(0, 0.5); }
    }

    /// <summary>Places edge labels beside a segment (left or right) at a ratio, counted from the source or the target.</summary>
    public class RotatedSideSliderEdgeLabelModel : PlainLabelModel
    {
        public RotatedSideSliderEdgeLabelModel() { }

        public RotatedSideSliderEdgeLabelModel(double distance, double angle, bool distanceRelativeToEdge, bool autoRotationEnabled)
        {
            Distance = distance;
            Angle = angle;
            DistanceRelativeToEdge = distanceRelativeToEdge;
            AutoRotationEnabled = autoRotationEnabled;
        }

        public double Distance { get; set; }
        public double Angle { get; set; }
        public bool DistanceRelativeToEdge { get; set; }
        public bool AutoRotationEnabled { get; set; }

        public ILabelModelParameter CreateParameterFromSource(int segmentIndex, double segmentRatio)
        {
            return CreateParameterFromSource(segmentIndex, segmentRatio, false);
        }

        public ILabelModelParameter CreateParameterFromTarget(int segmentIndex, double segmentRatio)
        {
            return CreateParameterFromTarget(segmentIndex, segmentRatio, false);
        }

        public ILabelModelParameter CreateParameterFromSource(int segmentIndex, double segmentRatio, bool rightOfEdge)
        {
            return Create((owner, size) => OnSegment(owner, segmentIndex, segmentRatio, false) + new PointD(0, rightOfEdge ? Distance : -Distance));
        }

        public ILabelModelParameter CreateParameterFromTarget(int segmentIndex, double segmentRatio, bool rightOfEdge)
        {
            return Create((owner, size) => OnSegment(owner, segmentIndex, segmentRatio, true) + new PointD(0, rightOfEdge ? Distance : -Distance));
        }

        public override ILabelModelParameter CreateDefaultParameter() { return CreateParameterFromSource(0, 0.5, false); }
    }

    /// <summary>Places node labels freely relative to the node's layout.</summary>
    public class FreeNodeLabelModel : PlainLabelModel
    {
        public static readonly FreeNodeLabelModel Instance = new FreeNodeLabelModel();

        /// <summary>The label's center at an offset from the node's top left corner (rotation not reproduced).</summary>
        public ILabelModelParameter CreateNodeLayoutAnchored(PointD offset, double angle)
        {
            return Create((owner, size) => OwnerBounds(owner).TopLeft + offset);
        }

        public override ILabelModelParameter CreateDefaultParameter() { return InteriorLabelModel.Center; }
    }

    /// <summary>Weights of a label candidate.</summary>
    public class LabelCandidateDescriptor
    {
        public double Profit { get; set; }
    }

    /// <summary>A label model made of the parameters added to it; the first (or the given default) is the default.</summary>
    public class GenericLabelModel : ILabelModel
    {
        private readonly List<ILabelModelParameter> parameters = new List<ILabelModelParameter>();
        private readonly Dictionary<ILabelModelParameter, LabelCandidateDescriptor> descriptors = new Dictionary<ILabelModelParameter, LabelCandidateDescriptor>();

        public GenericLabelModel(ILabelModelParameter defaultParameter)
        {
            parameters.Add(defaultParameter);
        }

        public GenericLabelModel(ILabelModelParameter defaultParameter, LabelCandidateDescriptor descriptor) : this(defaultParameter)
        {
            descriptors[defaultParameter] = descriptor;
        }

        public ILabelModelParameter AddParameter(ILabelModelParameter parameter)
        {
            parameters.Add(parameter);
            return parameter;
        }

        public ILabelModelParameter AddParameter(ILabelModelParameter parameter, LabelCandidateDescriptor descriptor)
        {
            descriptors[parameter] = descriptor;
            return AddParameter(parameter);
        }

        public IEnumerable<ILabelModelParameter> Parameters { get { return parameters; } }

        public ILabelModelParameter CreateDefaultParameter() { return parameters[0]; }

        public IOrientedRectangle GetGeometry(ILabel label, ILabelModelParameter parameter)
        {
            return parameter.Model.GetGeometry(label, parameter);
        }

        public object Lookup(Type type) { return type.IsInstanceOfType(this) ? this : null; }
    }
}

namespace yWorks.yFiles.UI.PortLocationModels
{
    /// <summary>Places ports at a point scaled to the node's bounds (0,0 is the top left, 0.5,0.5 the center).</summary>
    public class NodeScaledPortLocationModel : IPortLocationModel
    {
        public static readonly NodeScaledPortLocationModel Instance = new NodeScaledPortLocationModel();

        public static readonly IPortLocationModelParameter NodeCenterAnchored = Instance.CreateScaledParameter(new PointD(0.5, 0.5));
        public static readonly IPortLocationModelParameter NodeTopLeftAnchored = Instance.CreateScaledParameter(new PointD(0, 0));
        public static readonly IPortLocationModelParameter NodeTopRightAnchored = Instance.CreateScaledParameter(new PointD(1, 0));
        public static readonly IPortLocationModelParameter NodeBottomRightAnchored = Instance.CreateScaledParameter(new PointD(1, 1));

        public IPortLocationModelParameter CreateScaledParameter(PointD relativeLocation)
        {
            return new ScaledParameter(this, relativeLocation);
        }

        public PointD GetLocation(IPort port, IPortLocationModelParameter parameter)
        {
            var node = port.Owner as INode;
            var scaled = parameter as ScaledParameter;
            if (node == null || scaled == null) return PointD.Origin;
            var r = node.Layout;
            return new PointD(r.X + r.Width * scaled.Ratio.X, r.Y + r.Height * scaled.Ratio.Y);
        }

        public IPortLocationModelParameter CreateParameter(IPortOwner owner, PointD location)
        {
            var node = owner as INode;
            if (node == null || node.Layout.Width == 0 || node.Layout.Height == 0) return NodeCenterAnchored;
            var r = node.Layout;
            return CreateScaledParameter(new PointD((location.X - r.X) / r.Width, (location.Y - r.Y) / r.Height));
        }

        public object Lookup(Type type) { return type.IsInstanceOfType(this) ? this : null; }

        private class ScaledParameter : IPortLocationModelParameter
        {
            public ScaledParameter(IPortLocationModel model, PointD ratio)
            {
                Model = model;
                Ratio = ratio;
            }

            public IPortLocationModel Model { get; private set; }
            public PointD Ratio { get; private set; }
            public bool Supports(IPortOwner owner) { return owner is INode; }
            public object Clone() { return this; }
        }
    }
}
