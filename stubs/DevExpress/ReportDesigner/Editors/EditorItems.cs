// Stand-in for the view models of the DevExpress WPF report designer's chart editors (DevExpress.Xpf.ReportDesigner,
// DevExpress.Xpf.Reports.UserDesigner.Editors.Native): the chart element choices of the anchor point and shape
// position editors, the annotation kinds and their chooser, the colour of a palette, the series view chooser and
// the summary function description. Plain data holders.
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using DevExpress.XtraCharts;

namespace DevExpress.Xpf.Reports.UserDesigner.Editors.Native
{
    /// <summary>A chart element offered in an editor, with its description and picture.</summary>
    public class ChartElementItem
    {
        public ChartElementItem(ChartElement item, string description, ImageSource icon)
        {
            Item = item;
            Description = description;
            Icon = icon;
        }

        public ChartElement Item { get; private set; }
        public string Description { get; private set; }
        public ImageSource Icon { get; private set; }
    }

    /// <summary>An anchor point choice; a disabled one shows why in its tool tip.</summary>
    public class AnchorPointItem : ChartElementItem
    {
        public AnchorPointItem(AnnotationAnchorPoint item, bool enabled, string toolTip)
            : base(item, DevExpress.XtraCharts.Native.StringResourcesUtils.GetStringId(item), null)
        {
            Enabled = enabled;
            ToolTip = toolTip;
        }

        public bool Enabled { get; private set; }
        public string ToolTip { get; private set; }
    }

    /// <summary>A kind of annotation the user can add.</summary>
    public abstract class AnnotationKind
    {
        public abstract string Name { get; }
        public abstract Annotation CreateAnnotation();
    }

    public class TextAnnotationKind : AnnotationKind
    {
        public override string Name { get { return "Text Annotation"; } }
        public override Annotation CreateAnnotation() { return new TextAnnotation(); }
    }

    public class ImageAnnotationKind : AnnotationKind
    {
        public override string Name { get { return "Image Annotation"; } }
        public override Annotation CreateAnnotation() { return new ImageAnnotation(); }
    }

    public class ChooseAnnotationKindViewModel
    {
        protected ChooseAnnotationKindViewModel(IEnumerable<AnnotationKind> kinds)
        {
            Kinds = kinds.ToArray();
            CurrentKind = Kinds.FirstOrDefault();
        }

        public static ChooseAnnotationKindViewModel Create(IEnumerable<AnnotationKind> kinds) { return new ChooseAnnotationKindViewModel(kinds); }

        public AnnotationKind[] Kinds { get; private set; }
        public virtual AnnotationKind CurrentKind { get; set; }
    }

    /// <summary>A colour of a palette, by its place in the palette.</summary>
    public class ColorViewModel
    {
        public ColorViewModel(int index, System.Drawing.Color color)
        {
            Index = index;
            Color = color;
        }

        public int Index { get; private set; }
        public System.Drawing.Color Color { get; set; }
    }

    public class SeriesViewTypeViewModel
    {
        public SeriesViewTypeViewModel(ViewType viewType) { ViewType = viewType; }
        public ViewType ViewType { get; set; }
    }

    public class SummaryFunctionDescription
    {
        public SummaryFunctionDescription(string name, string displayName)
        {
            Name = name;
            DisplayName = displayName;
        }

        public string Name { get; private set; }
        public string DisplayName { get; private set; }
    }
}
