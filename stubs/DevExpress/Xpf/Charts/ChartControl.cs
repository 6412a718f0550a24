// Stand-in for DevExpress.Xpf.Charts ChartControl and the 2D XY diagram parts (XYDiagram2D, Pane, AxisY2D,
// SecondaryAxisY2D, LineSeries2D): a chart whose diagram holds panes, axes and series.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Charts
{
    public class Pane : FrameworkContentElement
    {
    }

    public class AxisY2D : FrameworkContentElement
    {
    }

    public class SecondaryAxisY2D : AxisY2D
    {
    }

    public abstract class Series : FrameworkContentElement
    {
    }

    public class LineSeries2D : Series
    {
    }

    public abstract class Diagram : FrameworkContentElement
    {
        public ObservableCollection<Series> Series { get; } = new ObservableCollection<Series>();
    }

    public class XYDiagram2D : Diagram
    {
        public static readonly DependencyProperty DefaultPaneProperty = DependencyProperty.Register(nameof(DefaultPane), typeof(Pane), typeof(XYDiagram2D));
        public static readonly DependencyProperty AxisYProperty = DependencyProperty.Register(nameof(AxisY), typeof(AxisY2D), typeof(XYDiagram2D));

        public Pane DefaultPane { get => (Pane)GetValue(DefaultPaneProperty); set => SetValue(DefaultPaneProperty, value); }
        public AxisY2D AxisY { get => (AxisY2D)GetValue(AxisYProperty); set => SetValue(AxisYProperty, value); }
        public ObservableCollection<Pane> Panes { get; } = new ObservableCollection<Pane>();
        public ObservableCollection<SecondaryAxisY2D> SecondaryAxesY { get; } = new ObservableCollection<SecondaryAxisY2D>();
    }

    public class ChartControl : Control
    {
        public static readonly DependencyProperty DiagramProperty = DependencyProperty.Register(nameof(Diagram), typeof(Diagram), typeof(ChartControl));

        public Diagram Diagram { get => (Diagram)GetValue(DiagramProperty); set => SetValue(DiagramProperty, value); }
    }
}
