/*
 * Adds a MyNodeSelectedDescriptor as the selection visual for INode items only; anything else,
 * including null, is ignored.
 */
using yWorks.Canvas.Model;
using yWorks.yFiles.UI.Model;

namespace BELROBEX.EvveLia
{
  public class NodeSelectionInstaller : ISelectionInstaller
  {
    public void Install(IInstallerContext context, object item)
    {
      if (item != null && item as INode != null)
      {
        context.Add(item, new MyNodeSelectedDescriptor());
      }
    }
  }
}
