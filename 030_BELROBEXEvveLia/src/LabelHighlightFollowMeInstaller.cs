/*
 * Installs a MyLabelBwHighlightFollowMeDescriptor for any non-null item, without checking the
 * item's type as the edge installer does.
 */
using yWorks.Canvas.Input;
using yWorks.Canvas.Model;

namespace BELROBEX.EvveLia
{
  public class LabelHighlightFollowMeInstaller : IHighlightInstaller
  {
    public void Install(IInstallerContext context, object item)
    {
      if (item == null) return;
      context.Add(item, new MyLabelBwHighlightFollowMeDescriptor());
    }
  }
}
