/*
 * Represents one string cell of a table row as a write-through property: the constructor binds it
 * to a model element, a table name and a row, and LoadPropertyBehaviours adds the single label
 * behaviour that shows the value.
 */
using System.Windows;
using BELROBEX.Common;
using BELROBEX.ElementManager.Nx0;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.Nx0
{
    /// <summary>
    /// A row in table ipAddrTable
    /// </summary>
    public class GuiIfIpAddrTableProp : WriteThrough<string>
    {
        /// <summary>
        /// A row in table ipAddrTable
        /// </summary>
	    public GuiIfIpAddrTableProp(string tableName, string tableRow, IModelElement element) : base(element.ElementParent, element.GetType(), "", typeof(IfIpAddrTableProp), EPropertyOwner.eEm)
        {
            // The base constructor gets the element's parent and type, while the element itself is
            // kept here for the table cell.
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
            GuiPropertyBehaviour propertyBehaviour = new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.Label,
                IPropertyImplementationGUI.EGuiType.Label, true, true, true, EmType.estring,
                EIndicatorStatus.eIndicatorOff, PropertyType.WriteThrough, null, true, false, 80);

            // Each call adds one more behaviour and clears none already added.
            this.PropertyBehaviours.Add(propertyBehaviour);
        }
    }
}
