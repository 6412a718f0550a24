/*
 * Draws an image node together with its labels in one container: child 0 is the image visual,
 * followed by one visual per label that is not an IconLabelTag. UpdateVisual reuses that container
 * only when its child count equals the label count plus one, updating each child in place.
 * Otherwise it builds a new one with CreateVisual. Label styles come from a DefaultLabelTag when
 * present, else from one shared SimpleLabelStyle.
 */
using yWorks.Canvas;
using yWorks.Canvas.Drawing;
using yWorks.Canvas.Model;
using yWorks.yFiles.UI.Drawing;
using yWorks.yFiles.UI.Model;
using Visual = System.Windows.Media.Visual;

namespace BELROBEX.EvveLia
{
    public class MyImageNodeStyleRenderer : ImageNodeStyleRenderer
    {
        public override Visual CreateVisual(IRenderContext ctx)
        {
            var container=new CanvasContainer();
            Visual imageVisual=base.CreateVisual(ctx);
            container.Add(imageVisual);
            foreach (var label in Item.Labels)
            {
                if (!(label.Tag is IconLabelTag))
                {
                    AddLabelVisual(container, label, ctx);
                }            
            }
            return container;
        }
        /// <summary>
        /// One default style instance, shared by every label without a DefaultLabelTag.
        /// </summary>
        private static readonly SimpleLabelStyle labelStyle = new SimpleLabelStyle();
        public override Visual UpdateVisual(IRenderContext ctx, Visual oldVisual)
        {
             if (oldVisual is CanvasContainer)
             {
                 var container=oldVisual as CanvasContainer;
                 // The count check passes only when no label was skipped as an icon label, which
                 // keeps child i matched to label i−1; otherwise the container is rebuilt.
                 if(container.Children.Count==Item.Labels.Count+1)
                 {
                     var imageVisual=container.Children[0];
                     var newImageVisual=base.UpdateVisual(ctx,imageVisual);
                     if(newImageVisual!=imageVisual)
                     {
                         // The child is replaced only when the renderer returned a different
                         // visual, so the existing container is kept.
                         container.Children[0]=newImageVisual;
                     }
                 
                     for(int i=1;i<container.Children.Count;i++)
                     {
                         var label=Item.Labels[i-1];
                         var labelstyle=GetLabelStyleForLabel(label);
                         var visual=labelstyle.Renderer.GetVisualCreator(label,labelstyle).UpdateVisual(ctx,container.Children[i]);
                         if(visual!=container.Children[i])
                         {
                             container.Children[i]=visual;
                         }
                     }
                     return oldVisual;
                 }
             }           
            // Reached for a foreign visual or a changed label count.
            return CreateVisual(ctx);
        }

        private void AddLabelVisual(CanvasContainer container, ILabel label, IRenderContext ctx)
        {
            var style = GetLabelStyleForLabel(label);
            var labelVisual = style.Renderer.GetVisualCreator(label, style).CreateVisual(ctx);
            container.Add(labelVisual);
        }

        public static ILabelStyle GetLabelStyleForLabel(ILabel label)
        {
            var tag = label.Tag as DefaultLabelTag;
            if (tag != null)
            {
                return tag.LabelStyle;
            }
            return labelStyle;
        }

    }
}
