/*
 * Wraps vrrpStatsInvalidTypePktsRcvdTableProp as an int read-through property. The constructor
 * binds it to one table row, and LoadPropertyBehaviours gives it a numeric up-down display.
 */
using System.Windows;
using BELROBEX.Common;
using BELROBEX.ElementManager.Nx0;

namespace BELROBEX.Gui.Nx0
{
    public class GuiVrrpStatsInvalidTypePktsRcvdTableProp : GUIModel.ReadThrough<int>
    {
        public GuiVrrpStatsInvalidTypePktsRcvdTableProp(string tableName, string tableRow,
                                                  GUIModel.IModelElement element)
            : base(element.ElementParent, element.GetType(), "", typeof(vrrpStatsInvalidTypePktsRcvdTableProp), GuiRD.EPropertyOwner.eEm)
        {
            // The base call dereferences element first, so a null element throws there; a
            // non-GuiRD.IElement element throws InvalidCastException here.
            this.Element = (GuiRD.IElement)element;
            this.TableProperty = true;
            this.TableName = tableName;
            this.TableRow = tableRow;

        }
        public override void LoadPropertyBehaviours()
        {
            // Each call appends one behaviour: NumericUpDown for both view types, eint data and
            // the indicator off.
            PropertyBehaviours.Add(new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.NumericUpDown, IPropertyImplementationGUI.EGuiType.NumericUpDown, true, true, true, EmType.eint, EIndicatorStatus.eIndicatorOff, PropertyType.ReadThrough, null, true, false, 80));
        }
    }
}
