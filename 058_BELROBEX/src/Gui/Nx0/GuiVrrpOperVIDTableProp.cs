using System.Windows;
using BELROBEX.Common;
using BELROBEX.ElementManager.Nx0;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.Nx0
{
    /// <summary>
    /// Implementation of the VRRP VID process priority table property
    /// </summary>
    public class GuiVrrpOperVIDTableProp : WriteThrough<int>
    {
        /// <summary>
        /// The constructor.
        /// </summary>
        /// <param name="element">The parent element.</param>
        /// <param name="tableName">The name of the table</param> 
        /// <param name="tableRow">The table row</param>
	    public GuiVrrpOperVIDTableProp(string tableName, string tableRow, IModelElement element) :
            base(element.ElementParent, element.GetType(), "", typeof(vrrpOperPriorityTableProp), EPropertyOwner.eEm)
        {
            // The backing definition is vrrpOperPriorityTableProp, the priority table named in the
            // summary. element must not be null, because the base call reads its ElementParent
            // first.
            Element = element;
            TableProperty = true;
            TableName = tableName;
            TableRow = tableRow;
        }

        /// <summary>
        /// Implementation of superclass abstract method
        /// </summary>
        public override void LoadPropertyBehaviours()
        {
            // This is read-only like the address rows, but uses EmType.eint for the int
            // value. Each call appends one behaviour and clears nothing earlier.
            GuiPropertyBehaviour propertyBehaviour = new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.Label,
                IPropertyImplementationGUI.EGuiType.Label, true, true, true, EmType.eint,
                EIndicatorStatus.eIndicatorOff, PropertyType.WriteThrough, null, true, false, 80);

            this.PropertyBehaviours.Add(propertyBehaviour);
        }
    }
}
