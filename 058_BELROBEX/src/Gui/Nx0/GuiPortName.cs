using System;
using System.Windows;
using BELROBEX.Common;
using BELROBEX.ElementManager;
using BELROBEX.ElementManager.Nx0;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.Nx0
{
    /// <summary>
    ///  The NE GUI object for PortName, Socket, Adapter or Cable connector
    /// </summary>
    public class GuiPortName : BELROBEX.GUIModel.DatabaseProperty<String>
    {
        /// <summary>
        /// The parent, type and expanderDefinition go to the base unchanged, with the owner fixed
        /// to CM.
        /// </summary>
        public GuiPortName(IModelElement parent, Type type, String expanderDefinition)
			: base(parent, type, expanderDefinition, typeof(PortName), EPropertyOwner.eEm)
		{ }

        /// <summary>
        /// Load the Gui PropertyBehaviours from the property definition.
        /// </summary>
        public override void LoadPropertyBehaviours()
        {
            // The third argument is false for the port properties and true for the table rows.
            // Each call appends one behaviour and clears nothing earlier.
            GuiPropertyBehaviour PropertyBehaviour = new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.Label,
                IPropertyImplementationGUI.EGuiType.Label, false, true, true, EmType.estring, EIndicatorStatus.eIndicatorOff, EmPropertyType, null, true, false, 80);

            this.PropertyBehaviours.Add(PropertyBehaviour);
        }
    }
}
