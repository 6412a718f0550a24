using System.Collections.Generic;
using BELROBEX.GuiRD;
using yWorks.Canvas.Geometry.Structs;
using yWorks.yFiles.UI.Drawing;
using yWorks.yFiles.UI.Model;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// A node style that draws a node or card with its ports in a detail graph.
    /// </summary>
    public interface IDetailNodePortStyle
    {
        SizeD NodeSize { get; }
        INodeStyle ItsStyle { get; }
        List<string> L3CardSlots { get; set; }
        bool XYParamForPortLocationModel(IElement port, ref double portLocationX, ref double portLocationY);
        bool XYParamForCardLabelLocation(IElement card, ref double cardLocationX, ref double cardLocationY);
        bool ModelParamForCardLabelLocation(IElement card, ref ILabelModelParameter labelModelParameter);
    }
}
