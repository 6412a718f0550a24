/*
 * Lookup link that answers each IHighlightInstaller request with a fresh
 * MyEdgeAsLspHighlightInstaller and passes every other type on to the base lookup.
 */
using System;
using yWorks.Canvas.Input;
using yWorks.Support;

namespace BELROBEX.EvveLia
{
  public class MyEdgeAsLspLookupChainLink : AbstractContextLookupChainLink
  {
    public override object Lookup(object item, Type type)
    {
      if (type == typeof(IHighlightInstaller))
      {
        return new MyEdgeAsLspHighlightInstaller();
      }
      return base.Lookup(item, type);
    }
  }
}
