/*
 * Installs a MyNodeHighlightFollowMeDescriptor for any non-null item, without checking that the
 * item is a node.
 */
using yWorks.Canvas.Input;
using yWorks.Canvas.Model;

namespace BELROBEX.EvveLia
{
  public class NodeHighlightFollowMeInstaller : IHighlightInstaller
  {
    public void Install(IInstallerContext context, object item)
    {
      if (item == null) return;
      context.Add(item, new MyNodeHighlightFollowMeDescriptor());
    }
  }
}
