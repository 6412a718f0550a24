// Stand-in for DevExpress.Xpf.LayoutControl TileLayoutControl, FlowLayoutControl and TileSize: panels that arrange
// their children (tiles) in flowing rows.
using System.Windows.Controls;

namespace DevExpress.Xpf.LayoutControl
{
    public enum TileSize
    {
        Small
    }

    public class FlowLayoutControl : WrapPanel
    {
    }

    public class TileLayoutControl : FlowLayoutControl
    {
    }
}
