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
    ///  The NE GUI object for PortDescription, Socket, Adapter or Cable connector
    /// </summary>
    public class GuiPortDescription : BELROBEX.GUIModel.DatabaseProperty<String>
    {
	    /// <summary>
	    /// The property definition is typeof(Description), not a type named after the port
	    /// description.
	    /// </summary>
	    public GuiPortDescription(IModelElement parent, Type type, String expanderDefinition)
			: base(parent, type, expanderDefinition, typeof(NetworkConfigurator.LinkAggregation.LinkAggregation.Description), EPropertyOwner.eNc)
	    { }

        /// <summary>
        /// Load the Gui PropertyBehaviours from the property definition.
        /// </summary>
        public override void LoadPropertyBehaviours()
        {
            // A read-only string shown through estring, like the port name. Each call appends one
            // behaviour and clears nothing earlier.
            GuiPropertyBehaviour PropertyBehaviour = new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.Label,
                IPropertyImplementationGUI.EGuiType.Label, false, true, true, EmType.estring, EIndicatorStatus.eIndicatorOff, EmPropertyType, null, true, false, 80);

            this.PropertyBehaviours.Add(PropertyBehaviour);
        }
    }
}
