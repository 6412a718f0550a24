// Stand-in for DevExpress.Xpf.Grid CellEditor: the element of a grid cell that hosts the cell's editor.
using System.Windows.Controls;

namespace DevExpress.Xpf.Grid
{
    public class CellEditor : ContentControl
    {
    }
}
