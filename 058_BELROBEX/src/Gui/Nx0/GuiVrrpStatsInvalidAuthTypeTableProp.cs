/*
 * Maps vrrpStatsInvalidAuthTypeTableProp onto an int read-through GUI property that belongs to one
 * table row and displays as a numeric up-down.
 */
using System.Windows;
using BELROBEX.Common;
using BELROBEX.ElementManager.Nx0;

namespace BELROBEX.Gui.Nx0
{
    public class GuiVrrpStatsInvalidAuthTypeTableProp : GUIModel.ReadThrough<int>
    {
        public GuiVrrpStatsInvalidAuthTypeTableProp(string tableName, string tableRow,
                                                  GUIModel.IModelElement element)
            : base(element.ElementParent, element.GetType(), "", typeof(vrrpStatsInvalidAuthTypeTableProp), GuiRD.EPropertyOwner.eEm)
        {
            // If element does not implement GuiRD.IElement, this cast throws InvalidCastException;
            // if it is null, the base call fails before this line.
            this.Element = (GuiRD.IElement)element;
            this.TableProperty = true;
            this.TableName = tableName;
            this.TableRow = tableRow;

        }
        public override void LoadPropertyBehaviours()
        {
            // Adds a single numeric up-down behaviour with eint data and PropertyType.ReadThrough
            // each time it is called.
            PropertyBehaviours.Add(new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.NumericUpDown, IPropertyImplementationGUI.EGuiType.NumericUpDown, true, true, true, EmType.eint, EIndicatorStatus.eIndicatorOff, PropertyType.ReadThrough, null, true, false, 80));
        }
    }
}
