/*
 * Supplies group node size limits for interactive resizing: the minimum comes from the node's
 * labels and the maximum and enclosed area impose no limit.
 */
using yWorks.Canvas.Geometry;
using yWorks.Canvas.Geometry.Structs;
using yWorks.Canvas.Input;
using yWorks.Support.Extensions;
using yWorks.yFiles.UI.LabelModels;
using yWorks.yFiles.UI.Model;

namespace BELROBEX.EvveLia.YFiles
{
    public class GroupSizeConstraintProvider : ISizeConstraintProvider<INode>
    {
        public SizeD GetMinimumSize(INode item)
        {
            if(item.Labels.Count > 0)
            {
                // Labels are checked in order and the first one that qualifies decides; a label's
                // own size constraint provider takes precedence over its interior placement.
                foreach(ILabel label in item.Labels)
                {
                    ISizeConstraintProvider<INode> scp = label.Get<ISizeConstraintProvider<INode>>();
                    if(scp != null)
                    {
                        return scp.GetMinimumSize(item);
                    }

                    if(label.LabelModelParameter.Model is InteriorLabelModel)
                    {
                        // An interior label's preferred size becomes the minimum, so the node
                        // cannot shrink below its label.
                        return label.PreferredSize;
                    }
                }
            }
            // Fallback when no label qualifies or there are no labels, keeping the minimum above
            // zero.
            return new ImmutableSize(1, 1);
        }

        public SizeD GetMaximumSize(INode item)
        {
            return SizeD.Infinite;
        }

        public RectD GetMinimumEnclosedArea(INode item)
        {
            return RectD.Empty;
        }
    }
}
