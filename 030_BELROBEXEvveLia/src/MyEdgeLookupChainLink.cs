/*
 * Lookup link that holds one brush and, for each IHighlightInstaller request, creates a new
 * MyEdgeHighlightInstaller with that brush; other types go to the base lookup.
 */
using System;
using System.Windows.Media;
using yWorks.Canvas.Input;
using yWorks.Support;

namespace BELROBEX.EvveLia
{
  public class MyEdgeLookupChainLink : AbstractContextLookupChainLink
  {
    private Brush itsBrush = null;

    public MyEdgeLookupChainLink(Brush brush)
    {
      itsBrush = brush;
    }

    public override object Lookup(object item, Type type)
    {
      if (type == typeof(IHighlightInstaller))
      {
        return new MyEdgeHighlightInstaller(itsBrush);
      }
      return base.Lookup(item, type);
    }
  }
}
