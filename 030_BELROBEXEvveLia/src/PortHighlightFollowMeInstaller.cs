/*
 * Installs a MyPortHighlightFollowMeDescriptor for any non-null item; unlike
 * PortHighlightInstaller, the item need not be an IPort.
 */
using yWorks.Canvas.Input;
using yWorks.Canvas.Model;

namespace BELROBEX.EvveLia
{
  public class PortHighlightFollowMeInstaller :  IHighlightInstaller
  {
    public void Install(IInstallerContext context, object item)
    {
      if (item == null) return;

      context.Add(item, new MyPortHighlightFollowMeDescriptor());
    }
  }
}
