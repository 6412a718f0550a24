using System.Windows;
using BELROBEX.Common;
using BELROBEX.ElementManager.Nx0;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.Nx0
{
    /// <summary>
    /// Implementation of vrrpStatsAdvertiseIntervalErrorsTableProp
    /// </summary>
    public class GuiVrrpStatsAdvertiseIntervalErrorsTableProp : ReadThrough<int>
    {
        /// <summary>
        /// The constructor.
        /// </summary>
        /// <param name="element">The parent element.</param>
        /// <param name="tableName">The name of the table</param> 
        /// <param name="tableRow">The table row</param>
	    public GuiVrrpStatsAdvertiseIntervalErrorsTableProp(string tableName, string tableRow, IModelElement element) :
            base(element.ElementParent, element.GetType(), "", typeof(vrrpStatsAdvertiseIntervalErrorsTableProp), EPropertyOwner.eEm)
        {
            // A null element throws in the base call, which reads its ElementParent. The table
            // fields are filled only after the base constructor returns, so it cannot rely on
            // them.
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
            // As with the other counters, both GUI types are Spin and the property type is
            // UnsignedInt. Each call appends one behaviour and clears nothing earlier.
            GuiPropertyBehaviour propertyBehaviour = new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.NumericUpDown,
                IPropertyImplementationGUI.EGuiType.NumericUpDown, true, true, true, EmType.eint,
                EIndicatorStatus.eIndicatorOff, PropertyType.ReadThrough, null, true, false, 80);

            this.PropertyBehaviours.Add(propertyBehaviour);
        }
    }
}
