/*
 * Presents vrrpStatsPriorityZeroPktsSentTableProp as an int read-through property for one table
 * row, with a single numeric up-down display behaviour.
 */
using System.Windows;
using BELROBEX.Common;
using BELROBEX.ElementManager.Nx0;

namespace BELROBEX.Gui.Nx0
{
    public class GuiVrrpStatsPriorityZeroPktsSentTableProp : GUIModel.ReadThrough<int>
    {
        public GuiVrrpStatsPriorityZeroPktsSentTableProp(string tableName, string tableRow,
                                                  GUIModel.IModelElement element)
            : base(element.ElementParent, element.GetType(), "", typeof(vrrpStatsPriorityZeroPktsSentTableProp), GuiRD.EPropertyOwner.eEm)
        {
            // This cast throws InvalidCastException for an element that is not a GuiRD.IElement;
            // null never reaches it, since the base call dereferences element.
            this.Element = (GuiRD.IElement)element;
            this.TableProperty = true;
            this.TableName = tableName;
            this.TableRow = tableRow;

        }
        public override void LoadPropertyBehaviours()
        {
            // Appends one behaviour per call: NumericUpDown in both view slots, eint data and
            // PropertyType.ReadThrough.
            PropertyBehaviours.Add(new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.NumericUpDown, IPropertyImplementationGUI.EGuiType.NumericUpDown, true, true, true, EmType.eint, EIndicatorStatus.eIndicatorOff, PropertyType.ReadThrough, null, true, false, 80));
        }
    }
}
