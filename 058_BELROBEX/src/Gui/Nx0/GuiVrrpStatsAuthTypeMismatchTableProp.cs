/*
 * Presents vrrpStatsAuthTypeMismatchTableProp as an int read-through property for a single table
 * row, shown through one numeric up-down behaviour.
 */
using System.Windows;
using BELROBEX.Common;
using BELROBEX.ElementManager.Nx0;

namespace BELROBEX.Gui.Nx0
{
    public class GuiVrrpStatsAuthTypeMismatchTableProp : GUIModel.ReadThrough<int>
    {
        public GuiVrrpStatsAuthTypeMismatchTableProp(string tableName, string tableRow,
                                                  GUIModel.IModelElement element)
            : base(element.ElementParent, element.GetType(), "", typeof(vrrpStatsAuthTypeMismatchTableProp), GuiRD.EPropertyOwner.eEm)
        {
            // This cast throws InvalidCastException unless element implements GuiRD.IElement; a
            // null element fails earlier, when the base call reads ElementParent.
            this.Element = (GuiRD.IElement)element;
            this.TableProperty = true;
            this.TableName = tableName;
            this.TableRow = tableRow;

        }
        public override void LoadPropertyBehaviours()
        {
            // Registers one behaviour per call: NumericUpDown in both GUI type slots, eint data
            // and the indicator switched off.
            PropertyBehaviours.Add(new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.NumericUpDown, IPropertyImplementationGUI.EGuiType.NumericUpDown, true, true, true, EmType.eint, EIndicatorStatus.eIndicatorOff, PropertyType.ReadThrough, null, true, false, 80));
        }
    }
}
