/*
 * Shows a port's type as a string label owned by the element manager. Unlike the other port
 * properties, the constructor also sets the network definition, translated label, owner and
 * property type after the base call.
 */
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
	///  The NE GUI object for PortType, Socket, Adapter or Cable connector
    /// </summary>
    public class GuiPortType : BELROBEX.GUIModel.DatabaseProperty<String>
    {
	    public GuiPortType(IModelElement parent, Type type, String expanderDefinition)
			: base(parent, type, expanderDefinition, typeof(PortType), EPropertyOwner.eEm)
	    {
            // The label key is the simple type name, so renaming PortType changes the text sent
            // for translation.
            this.NetworkDefinition = typeof(PortType).Name;
		    this.PropertyImplementationGUI.SetGuiLabel(GuiTranslation.Translate(this.NetworkDefinition));
		    this.PropertyOwner = EPropertyOwner.eEm;
		    // LoadPropertyBehaviours passes EmPropertyType into its behaviour, so it uses the
		    // value set here once the constructor has run.
		    this.EmPropertyType = GetPropertyType();
        }

        /// <summary>
        /// Load the Gui PropertyBehaviours from the property definition.
        /// </summary>
        public override void LoadPropertyBehaviours()
        {
            GuiPropertyBehaviour PropertyBehaviour = new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.Label,
                IPropertyImplementationGUI.EGuiType.Label, false, true, true, EmType.estring, EIndicatorStatus.eIndicatorOff, EmPropertyType, null, true, false, 80);

            this.PropertyBehaviours.Add(PropertyBehaviour);
        }
    }
}
