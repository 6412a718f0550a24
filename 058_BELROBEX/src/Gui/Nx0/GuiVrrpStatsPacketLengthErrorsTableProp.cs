/*
 * Exposes vrrpStatsPacketLengthErrorsTableProp as an int read-through table property for one row,
 * with its display set up by a single numeric up-down behaviour.
 */
using System.Windows;
using BELROBEX.Common;
using BELROBEX.ElementManager.Nx0;

namespace BELROBEX.Gui.Nx0
{
    public class GuiVrrpStatsPacketLengthErrorsTableProp : GUIModel.ReadThrough<int>
    {
        public GuiVrrpStatsPacketLengthErrorsTableProp(string tableName, string tableRow,
                                                  GUIModel.IModelElement element)
            : base(element.ElementParent, element.GetType(), "", typeof(vrrpStatsPacketLengthErrorsTableProp), GuiRD.EPropertyOwner.eEm)
        {
            // Requires element to implement GuiRD.IElement, or InvalidCastException is thrown;
            // null is rejected earlier, in the base call.
            this.Element = (GuiRD.IElement)element;
            this.TableProperty = true;
            this.TableName = tableName;
            this.TableRow = tableRow;

        }
        public override void LoadPropertyBehaviours()
        {
            // Adds one behaviour per call, with NumericUpDown as both GUI types and eint as the
            // data type.
            PropertyBehaviours.Add(new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.NumericUpDown, IPropertyImplementationGUI.EGuiType.NumericUpDown, true, true, true, EmType.eint, EIndicatorStatus.eIndicatorOff, PropertyType.ReadThrough, null, true, false, 80));
        }
    }
}
