using System.Windows;
using BELROBEX.Common;
using BELROBEX.ElementManager.Nx0;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.Nx0
{
    /// <summary>
    /// Implementation of the vrrpOperVirtualMacAddrTableProp property
    /// </summary>
    public class GuiVrrpOperVirtualMacAddrTableProp : ReadThrough<string>
    {
        /// <summary>
        /// The constructor.
        /// </summary>
        /// <param name="element">The parent element.</param>
        /// <param name="tableName">The name of the table</param> 
        /// <param name="tableRow">The table row</param>
	    public GuiVrrpOperVirtualMacAddrTableProp(string tableName, string tableRow, IModelElement element) :
            base(element.ElementParent, element.GetType(), "", typeof(vrrpOperVirtualMacAddrTableProp), EPropertyOwner.eEm)
        {
            // element must not be null, since the base call already reads its ElementParent. The
            // table fields are set only after the base constructor has run, so it cannot see them.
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
            // This matches the behaviour of the IP address rows, although this class derives from
            // ReadThrough rather than WriteThrough. Each call appends one behaviour and clears
            // nothing earlier.
            GuiPropertyBehaviour propertyBehaviour = new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.Label,
                IPropertyImplementationGUI.EGuiType.Label, true, true, true, EmType.estring,
                EIndicatorStatus.eIndicatorOff, PropertyType.ReadThrough, null, true, false, 80);

            this.PropertyBehaviours.Add(propertyBehaviour);
        }
    }
}
