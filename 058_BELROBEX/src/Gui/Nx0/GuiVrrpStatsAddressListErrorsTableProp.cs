/*
 * Exposes the element-manager type vrrpStatsAddressListErrorsTableProp as an int read-through
 * property tied to one table row, with a numeric up-down display.
 */
using System.Windows;
using BELROBEX.Common;
using BELROBEX.ElementManager.Nx0;

namespace BELROBEX.Gui.Nx0
{
    public class GuiVrrpStatsAddressListErrorsTableProp : GUIModel.ReadThrough<int>
    {
        public GuiVrrpStatsAddressListErrorsTableProp(string tableName, string tableRow,
                                                  GUIModel.IModelElement element)
            : base(element.ElementParent, element.GetType(), "", typeof(vrrpStatsAddressListErrorsTableProp), GuiRD.EPropertyOwner.eEm)
        {
            // A null element already throws in the base call; an element that does not implement
            // GuiRD.IElement throws InvalidCastException here.
            this.Element = (GuiRD.IElement)element;
            this.TableProperty = true;
            this.TableName = tableName;
            this.TableRow = tableRow;

        }
        public override void LoadPropertyBehaviours()
        {
            // Each call adds one more entry, with NumericUpDown for both view types and eint as
            // the data type.
            PropertyBehaviours.Add(new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.NumericUpDown, IPropertyImplementationGUI.EGuiType.NumericUpDown, true, true, true, EmType.eint, EIndicatorStatus.eIndicatorOff, PropertyType.ReadThrough, null, true, false, 80));
        }
    }
}
