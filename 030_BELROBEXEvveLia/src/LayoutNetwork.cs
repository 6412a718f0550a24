/*
 * Adds a port-group relayout to the default partial layout. NetworkPortLayoutChange fixes every
 * node whose tag is a NetworkNodeTag with a NodeAddress, then plays a MyPortGroupedLayouter with
 * the given length through the base queue. The command passed to the constructor runs when the
 * queue drains, provided DoActionAfterLayout is set.
 */
using System.Windows.Input;
using yWorks.Canvas.Model;
using yWorks.yFiles.Layout;
using yWorks.yFiles.UI.Model;
using BELROBEX.Common;

namespace BELROBEX.EvveLia
{
  public class LayoutNetwork : LayoutDefault, ILayoutNetwork
  {
    private MyPortGroupedLayouter portGroupedLayouter;

    public LayoutNetwork(IMyGraphBase graphBase, ICommand actionAfter) : base(graphBase)
    {
      this.ActionAfterLayoutCommand = actionAfter;
    }

    public void NetworkPortLayoutChange(int length, int animationTime = 100)
    {
      this.ItsGraphBase.ItsGraphVM.MapperRegistry.RemoveMapper(FixNodeLayoutStage.FixedNodeDpKey);
      var fixedNodesMapper = new DictionaryMapper<INode, bool>();
      this.ItsGraphBase.ItsGraphVM.MapperRegistry.AddMapper(FixNodeLayoutStage.FixedNodeDpKey, fixedNodesMapper);

      foreach (var node in this.ItsGraphBase.ItsGraphVM.Nodes)
      {
        var nodeTag = node.Tag as NetworkNodeTag;
        if (nodeTag != null && nodeTag.ItsElement.ElementAddress.AddressType == AddressType.NodeAddress)
          fixedNodesMapper[node] = true;
      }
      // Created once and then only updated, so repeated calls queue the same instance and the base
      // queue's deduplication replaces a pending request.
      if (this.portGroupedLayouter == null)
        this.portGroupedLayouter = new MyPortGroupedLayouter(length);
      this.portGroupedLayouter.SetPortGroupDistance(length);
      this.DoCustomLayoutNetwork(this.portGroupedLayouter, animationTime);

    }
  }
}
