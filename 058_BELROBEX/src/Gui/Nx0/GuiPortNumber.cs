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
    ///  The NE GUI object for PortNumber, Socket, Adapter or Cable connector
    /// </summary>
    public class GuiPortNumber : BELROBEX.GUIModel.DatabaseProperty<Int32>
    {
	    /// <summary>
	    /// The parent, type and expanderDefinition go to the base unchanged, and the owner is
	    /// always CM.
	    /// </summary>
	    public GuiPortNumber(IModelElement parent, Type type, String expanderDefinition)
			: base(parent, type, expanderDefinition, typeof(PortNumber), EPropertyOwner.eEm)
	    { }

        /// <summary>
        /// Load the Gui PropertyBehaviours from the property definition.
        /// </summary>
        public override void LoadPropertyBehaviours()
        {
            // This uses EmType.eint for its Int32 value, where the string port properties use
            // estring. Each call appends one behaviour and clears nothing earlier.
            GuiPropertyBehaviour PropertyBehaviour = new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.Label,
                IPropertyImplementationGUI.EGuiType.Label, false, true, true, EmType.eint, EIndicatorStatus.eIndicatorOff, EmPropertyType, null, true, false, 80);

            this.PropertyBehaviours.Add(PropertyBehaviour);
        }
    }
}
