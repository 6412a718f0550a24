// Stand-in for DevExpress.Xpf.Gauges LinearGaugeControl, LinearScale and LinearScaleMarker: a linear gauge with
// scales, each with markers pointing at a value.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Gauges
{
    public class LinearScaleMarker : FrameworkContentElement
    {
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
