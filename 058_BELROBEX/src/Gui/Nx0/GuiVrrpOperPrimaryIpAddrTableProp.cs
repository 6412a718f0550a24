using System.Windows;
using BELROBEX.Common;
using BELROBEX.ElementManager.Nx0;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.Nx0
{
    /// <summary>
    /// Implementation of the vrrpOperPrimaryIpAddrTableProp property
    /// </summary>
    public class GuiVrrpOperPrimaryIpAddrTableProp : WriteThrough<string>
    {
        /// <summary>
        /// The constructor.
        /// </summary>
        /// <param name="element">The parent element.</param>
        /// <param name="tableName">The name of the table</param> 
        /// <param name="tableRow">The table row</param>
	    public GuiVrrpOperPrimaryIpAddrTableProp(string tableName, string tableRow, IModelElement element) :
            base(element.ElementParent, element.GetType(), "", typeof(vrrpOperPrimaryIpAddrTableProp), EPropertyOwner.eEm)
        {
            // element must not be null, since its ElementParent is read in the base call.
            // TableName and TableRow are assigned after the base constructor, so they are unset
            // while it runs.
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
            // Both GUI types are ReadOnly even though the class derives from WriteThrough. Each
            // call appends one behaviour, so calling it twice leaves two entries.
            GuiPropertyBehaviour propertyBehaviour = new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.Label,
                IPropertyImplementationGUI.EGuiType.Label, true, true, true, EmType.estring,
                EIndicatorStatus.eIndicatorOff, PropertyType.WriteThrough, null, true, false, 80);

            this.PropertyBehaviours.Add(propertyBehaviour);
        }
    }
}
