using System.Windows;
using BELROBEX.Common;
using BELROBEX.ElementManager.Nx0;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.Nx0
{
    /// <summary>
    /// Implementation of the vrrpStatsAdvertiseRcvdTableProp property
    /// </summary>
    public class GuiVrrpStatsAdvertiseRcvdTableProp : ReadThrough<int>
    {
        /// <summary>
        /// The constructor.
        /// </summary>
        /// <param name="element">The parent element.</param>
        /// <param name="tableName">The name of the table</param> 
        /// <param name="tableRow">The table row</param>
	    public GuiVrrpStatsAdvertiseRcvdTableProp(string tableName, string tableRow, IModelElement element) :
            base(element.ElementParent, element.GetType(), "", typeof(vrrpStatsAdvertiseRcvdTableProp), EPropertyOwner.eEm)
        {
            // element must not be null, since the base call already reads its ElementParent. The
            // table name and row are set after the base constructor, so it cannot use them.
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
            // The counters use the Spin GUI type with UnsignedInt, where the address rows use
            // ReadOnly with String. Each call appends one behaviour and clears nothing earlier.
            GuiPropertyBehaviour propertyBehaviour = new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.NumericUpDown,
                IPropertyImplementationGUI.EGuiType.NumericUpDown, true, true, true, EmType.eint,
                EIndicatorStatus.eIndicatorOff, PropertyType.ReadThrough, null, true, false, 80);

            this.PropertyBehaviours.Add(propertyBehaviour);
        }
    }
}
