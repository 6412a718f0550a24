using System.Windows;
using BELROBEX.Common;
using BELROBEX.ElementManager.Nx0;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.Nx0
{
    /// <summary>
    /// Implementation of the vrrpStatsIpTtlErrorsTableprop property.
    /// </summary>
    public class GuiVrrpStatsIpTtlErrorsTableProp : ReadThrough<int>
    {
        /// <summary>
        /// The constructor.
        /// </summary>
        /// <param name="element">The parent element.</param>
        /// <param name="tableName">The name of the table</param> 
        /// <param name="tableRow">The table row</param>
	    public GuiVrrpStatsIpTtlErrorsTableProp(string tableName, string tableRow, IModelElement element) :
            base(element.ElementParent, element.GetType(), "", typeof(vrrpStatsIpTtlErrorsTableProp), EPropertyOwner.eEm)
        {
            // element must not be null, since the base call already reads its ElementParent. The
            // table name and row are set after the base constructor has run, so it cannot see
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
            // The counters share Spin GUI types and UnsignedInt, unlike the ReadOnly address rows.
            // Each call appends one behaviour, so a second call leaves a duplicate entry.
            GuiPropertyBehaviour propertyBehaviour = new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.NumericUpDown,
                IPropertyImplementationGUI.EGuiType.NumericUpDown, true, true, true, EmType.eint,
                EIndicatorStatus.eIndicatorOff, PropertyType.ReadThrough, null, true, false, 80);

            this.PropertyBehaviours.Add(propertyBehaviour);
        }
    }
}
