// Stand-in for DevExpress.Xpf.Gauges LinearGaugeControl, LinearScale and LinearScaleMarker: a linear gauge with
// scales, each with markers pointing at a value.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Gauges
{
    public class LinearScaleMarker : FrameworkContentElement
    {
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(nameof(Value), typeof(double), typeof(LinearScaleMarker), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>Where the marker stands on its scale.</summary>
        public double Value { get => (double)GetValue(ValueProperty); set => SetValue(ValueProperty, value); }
    }

    public class LinearScale : FrameworkContentElement
    {
        public ObservableCollection<LinearScaleMarker> Markers { get; } = new ObservableCollection<LinearScaleMarker>();
    }

    public class LinearGaugeControl : Control
    {
        public ObservableCollection<LinearScale> Scales { get; } = new ObservableCollection<LinearScale>();
    }
}
