/*
 * Holds a main brush and an optional second brush; the constructor sets both, and either can be
 * replaced later through its public setter.
 */
using System.Windows.Media;

namespace BELROBEX.GuiRD
{
    public class ColorVisual : IColorVisual
    {
        public Brush MainBrush
        {
            get;
            set;
        }

        public Brush SaveBrush
        {
            get;
            set;
        }

        public ColorVisual(Brush brush, Brush saveBrush=null)
        {
            MainBrush = brush;
            SaveBrush = saveBrush;
        }
    }
}
