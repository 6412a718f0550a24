/*
 * Draws an extra visual for a yFiles port into a drawing context at a given port size.
 */
using System.Windows.Media;

namespace BELROBEX.GuiRD
{
    public interface IExtraVisual
    {
        void SetExtraVisual(DrawingContext context, yWorks.yFiles.UI.Model.IPort portView, double portSize);
    }
}
