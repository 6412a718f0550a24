/*
 * Installs a MyNodeHighlightDescriptor only when the item is an INode; null and other items are
 * left without a highlight.
 */
using yWorks.Canvas.Input;
using yWorks.Canvas.Model;
using yWorks.yFiles.UI.Model;

namespace BELROBEX.EvveLia
{
  public class NodeHighlightInstaller : IHighlightInstaller
  {
    public void Install(IInstallerContext context, object item)
    {
      if (item != null && item as INode != null)
      {
        context.Add(item, new MyNodeHighlightDescriptor());
      }
    }

  }
}
