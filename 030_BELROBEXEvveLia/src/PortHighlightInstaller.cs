/*
 * For port items only, wraps the port in a new DefaultPortCandidate and registers the descriptor
 * against that candidate rather than against the port itself.
 */
using yWorks.Canvas.Input;
using yWorks.Canvas.Model;
using yWorks.yFiles.UI.Input;
using yWorks.yFiles.UI.Model;

namespace BELROBEX.EvveLia
{
  public class PortHighlightInstaller :  IHighlightInstaller
  {
    public void Install(IInstallerContext context, object item)
    {
      var pv = item as IPort;
      if (pv != null)
      {
        context.Add(new DefaultPortCandidate(pv), new MyPortConnectedDescriptor());
      }
    }
  }
}
