/*
 * Shows a group as a read-only large-network graph. Init assigns a MyGroupGraphBaseVM before
 * calling base.Init. It then hides node selection, turns off node resizing and fills the graph
 * with alarm states shown. UpdateElement marks one element's tag for a new render and invalidates
 * the displays. Elements that have no graph item, or whose tag is not a ModelItemTag, are left
 * alone.
 */
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using yWorks.Canvas.Geometry.Structs;
using yWorks.Canvas.Input;
using yWorks.Canvas.Model;
using yWorks.yFiles.UI.Model;

namespace BELROBEX.EvveLia
{
    public class ShowGroupGraphVM : CommonGroupGraphVM, IShowGroupGraphVM
    {
        public override void Init(GroupNode group)
        {
            MyGraphBase = new MyGroupGraphBaseVM(group, DllInfo.EnumInfoFor.eLargeNetwork)
            {
                SameGraphControlOnReload = true,
                LayoutAndSaveNewElementsOnReload = true,
                ViewIsChecked = true
            };
            base.Init(group);
            // These decorator changes come after base.Init, once the graph behind ItsGraphVM is in
            // use.
            MyGraphBase.ItsGraphVM.GetDecorator().NodeDecorator.SelectionDecorator.HideImplementation();
            MyGraphBase.ItsGraphVM.GetDecorator().NodeDecorator.ReshapeHandleProviderDecorator.SetImplementation(new NoReshapeHandleProvider());

            FillGroupInGraph(showAlarmStates: true);
        }

        public void UpdateElement(IElement element)
        {
            IModelItem modelItem = null;
            if (MyGraphBase.GetElementFromGraph(element, ref modelItem))
            {
                var tag = modelItem.Tag as ModelItemTag;
                if (tag != null)
                {
                    tag.ReRenderElement = true;
                    MyGraphBase.InvalidateDisplays();
                }
            }
        }
    }
}
