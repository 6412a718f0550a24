/*
 * Holds a visual's main brush and a second brush named SaveBrush.
 */
using System.Windows.Media;

namespace BELROBEX.GuiRD
{
    public interface IColorVisual
    {
        Brush MainBrush { get; set; }
        Brush SaveBrush { get; set; }
    }
}
