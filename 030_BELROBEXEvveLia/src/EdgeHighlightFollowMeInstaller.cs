/*
 * Adds a follow-me highlight descriptor for edges; items that are not IEdge, including null, get
 * nothing installed.
 */
using yWorks.Canvas.Input;
using yWorks.Canvas.Model;

namespace BELROBEX.EvveLia
{
  public class EdgeHighlightFollowMeInstaller : IHighlightInstaller
  {
    public void Install(IInstallerContext context, object item)
    {
      if (item != null && item as yWorks.yFiles.UI.Model.IEdge != null)
      {
        context.Add(item, new MyEdgeFollowMeDescriptor());
      }
    }
  }
}
