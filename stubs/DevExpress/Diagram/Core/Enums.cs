// Stand-in for the DevExpress.Diagram.Core enumerations that 023/024 use but do not hold
// (sides, orientations, layout and alignment kinds, ...): only the members the callers name.
namespace DevExpress.Diagram.Core {
    [System.Flags]
    public enum Sides { None = 0, Left = 1, Top = 2, Right = 4, Bottom = 8, All = Left | Top | Right | Bottom }
    public enum Side { Left, Top, Right, Bottom }
    public enum MoveEffect { Move, Copy }
    public enum OrientationKind { Horizontal, Vertical }
    public enum SplitToConnectedComponentsMode { AllComponents, AllConnectedComponents }
    public enum TipOverDirection { LeftToRight, RightToLeft }
    public enum TipOverOffsetMode { ParentNode, SameDepthNodes }
    public enum MouseButtonKind { Left, Middle, Right }
    public enum LogicalDirectionKind { Forward, Backward }
    public enum LayoutDirection { LeftToRight, RightToLeft, TopToBottom, BottomToTop }
    public enum VerticalAlignmentKind { Top, Center, Bottom, Stretch }
    public enum TextAlignmentKind { Left, Right, Center, Justify }
    public enum StretchMode { None, Stretch, Uniform, UniformToFill }
    public enum SweepDirectionKind { Counterclockwise, Clockwise }
    public enum CircularLayoutOrder { Clockwise, Counterclockwise }
    public enum ImageFlipMode { None, Horizontal, Vertical }
    public enum LineJumpPlacement { None, HorizontalLines }
    public enum PropertiesPanelVisibility { Closed, AutoHide, Static }
    public enum ToolboxVisibility { Closed, Compact, Full }
    public enum ResizingMode { Live, Preview }
    public enum ItemUsage { Diagram, Toolbox }
    public enum ItemsChangedAction { Added, Removed }
    public enum MessageBoxImageKind { None, Error, Question, Warning, Information }
}
namespace DevExpress.Diagram.Core.Layout {
    public enum UseConnectionsMode { OutgoingAndIncoming, OutgoingOnly }
}
namespace DevExpress.Diagram.Core {
    public enum DiagramThemeColorId { Black, White, Dark, Light, Accent1, Accent2, Accent3, Accent4, Accent5, Accent6, ShapeTeal }
}
namespace DevExpress.Diagram.Core.Native {
    public enum ResizeMode { Left, Top, Right, Bottom, TopLeft, TopRight, BottomLeft, BottomRight }
}
