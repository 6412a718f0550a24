/*
 * Reports a node's current layout size as both minimum and maximum, so a 40 by 20 node is held at
 * exactly 40 by 20; the minimum enclosed area is RectD.Empty.
 */
using yWorks.Canvas.Geometry.Structs;
using yWorks.Canvas.Input;
using yWorks.Support.Extensions;
using yWorks.yFiles.UI.Model;

namespace BELROBEX.EvveLia
{
  public class NoSizeConstraintProvider : ISizeConstraintProvider<INode>
  {
    public SizeD GetMinimumSize(INode item)
    {
      return item.Layout.GetSize();
    }

    public SizeD GetMaximumSize(INode item)
    {
      return item.Layout.GetSize();
    }

    public RectD GetMinimumEnclosedArea(INode item)
    {
      return RectD.Empty;
    }
  }
}
