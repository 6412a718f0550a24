using System.Windows;
using BELROBEX.Common;
using BELROBEX.ElementManager.Nx0;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.Nx0
{
    /// <summary>
    /// Implementation of vrrpStatsAuthFailuresTableProp
    /// </summary>
    public class GuiVrrpStatsAuthFailuresTableProp : ReadThrough<int>
    {
        /// <summary>
        /// The constructor.
        /// </summary>
        /// <param name="element">The parent element.</param>
        /// <param name="tableName">The name of the table</param> 
        /// <param name="tableRow">The table row</param>
	    public GuiVrrpStatsAuthFailuresTableProp(string tableName, string tableRow, IModelElement element) :
            base(element.ElementParent, element.GetType(), "", typeof(vrrpStatsAuthFailuresTableProp), EPropertyOwner.eEm)
        {
            // element must not be null, because its ElementParent is read in the base call.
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
            // The Spin GUI types and UnsignedInt match the other counter rows, not the ReadOnly
            // string rows. Each call appends one behaviour and clears nothing earlier.
            GuiPropertyBehaviour propertyBehaviour = new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.NumericUpDown,
                IPropertyImplementationGUI.EGuiType.NumericUpDown, true, true, true, EmType.eint,
                EIndicatorStatus.eIndicatorOff, PropertyType.ReadThrough, null, true, false, 80);

            this.PropertyBehaviours.Add(propertyBehaviour);
        }
    }
}
