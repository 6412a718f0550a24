/*
 * Two input modes change what a click selects. MyGraphEditorInputMode turns off group selection
 * and resizes group nodes on each click test and after each drag. MyNetworkGraphEditorInputMode
 * replaces that test entirely: only GroupPortsTag nodes, no edges, and every other item.
 */
using System;
using System.Collections.Generic;
using yWorks.Canvas.Model;
using yWorks.yFiles.UI.Input;
using yWorks.yFiles.UI.Model;

namespace BELROBEX.EvveLia
{
    public class MyGraphEditorInputMode:GraphEditorInputMode
    {
        protected override bool ShouldBeClickSelected(IModelItem item)
        {
            GroupSelectionAllowed = false;
            AdjustGroupNodeSizes();
            var node = item as INode;
            if (node != null)
            {
                // Port-as-node items are always click-selectable, before any group handling.
                if (node.Tag is PortAsNodeTag)
                {
                    return true;
                }
                var tag=node.Tag as ModelItemTag;
                // Nodes whose tag name contains "group" get their size adjusted on their own
                // before the default decision.
                if (tag != null && tag.ItsName.Contains("group"))
                {
                    var list=new List<INode>();
                    list.Add(node);
                    AdjustGroupNodeSize(list);
                    base.ShouldBeClickSelected(item);
                    
                }
               
            }
            return base.ShouldBeClickSelected(item);
        }

        protected override void OnMoveInputModeDragFinished(object sender, EventArgs e)
        {
            // Resizing after the base handler lets group sizes use the moved nodes' final
            // positions.
            base.OnMoveInputModeDragFinished(sender , e);
            AdjustGroupNodeSizes();
        }
    }


     public class MyNetworkGraphEditorInputMode : MyGraphEditorInputMode
     {
         /// <summary>
         /// Does not call the parent's override, so no group resizing happens on click in this
         /// mode.
         /// </summary>
         protected override bool ShouldBeClickSelected(IModelItem item)
         {
             var node = item as INode;
             if (node != null)
             {
                 return node.Tag is GroupPortsTag;//only group node is selected
             }
             else
             {
                 if (item is IEdge)
                 {
                     return false;//no edges are selected
                 }
             }
            return true;
         }
     }

}
