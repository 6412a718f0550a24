/*
 * Binds vrrpStatsPriorityZeroPktsRcvdTableProp to a single table row as an int read-through
 * property, shown through one numeric up-down behaviour.
 */
using System.Windows;
using BELROBEX.Common;
using BELROBEX.ElementManager.Nx0;

namespace BELROBEX.Gui.Nx0
{
    public class GuiVrrpStatsPriorityZeroPktsRcvdTableProp : GUIModel.ReadThrough<int>
    {
        public GuiVrrpStatsPriorityZeroPktsRcvdTableProp(string tableName, string tableRow,
                                                  GUIModel.IModelElement element)
            : base(element.ElementParent, element.GetType(), "", typeof(vrrpStatsPriorityZeroPktsRcvdTableProp), GuiRD.EPropertyOwner.eEm)
        {
            // An element lacking GuiRD.IElement throws InvalidCastException here; a null element
            // throws sooner, where the base call reads ElementParent.
            this.Element = (GuiRD.IElement)element;
            this.TableProperty = true;
            this.TableName = tableName;
            this.TableRow = tableRow;

        }
        public override void LoadPropertyBehaviours()
        {
            // Registers a numeric up-down behaviour with eint data and the indicator off; repeated
            // calls each add another one.
            PropertyBehaviours.Add(new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.NumericUpDown, IPropertyImplementationGUI.EGuiType.NumericUpDown, true, true, true, EmType.eint, EIndicatorStatus.eIndicatorOff, PropertyType.ReadThrough, null, true, false, 80));
        }
    }
}
