/*
 * Once loaded, it uses its measured desired size as its minimum width and height.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
namespace DevExpress.Xpf.Diagram {
    public partial class PageSetupControl : UserControl {
        public PageSetupControl() {
            InitializeComponent();
            Loaded += PageSetupControl_Loaded;
        }
        void PageSetupControl_Loaded(object sender, RoutedEventArgs e) {
            // Runs on every Loaded event, so each load resets the minimum to the size measured at
            // that point.
            MinWidth = DesiredSize.Width;
            MinHeight = DesiredSize.Height;
        }
    }
}
