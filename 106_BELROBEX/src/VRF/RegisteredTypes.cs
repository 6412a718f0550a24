/*
 * Maps each type destination to the VRF types offered for it. The wizard destinations get the VRF
 * wizard classes, and the GUI protocol and GUI protocol type destinations get the virtual router
 * classes.
 */
using BELROBEX.Common;
using BELROBEX.Gui.VRF;
using BELROBEX.VRF;
using BELROBEX.WizardVRF;
using System;
using System.Collections.Generic;

namespace BELROBEX.VRF
{
    public class RegisteredTypes : RegisteredTypesBase
    {
        #region Methods (1)

        // Public Methods (1) 

        public override Dictionary<string, Type> GetTypes(TypeDestination destination)
        {
            // A new dictionary is built on each call, and any other destination returns it empty.
            Dictionary<string, Type> result = new Dictionary<string, Type>();
            if (destination == TypeDestination.NetworkConfiguratorWizard)
            {
                // Keys are the type's simple name, so two registered types with the same name
                // would make Add throw.
                result.Add(typeof(BELROBEX.NetworkConfigurator.VRFWizard.VRFWizard).Name, typeof(BELROBEX.NetworkConfigurator.VRFWizard.VRFWizard));                
            }
            else if (destination == TypeDestination.GuiWizard)
            {
                result.Add(typeof(GuiVRFWizard).Name, typeof(GuiVRFWizard));
                result.Add(typeof(GuiServiceIPModifyWizard).Name, typeof(GuiServiceIPModifyWizard));                
            }
            else if (destination == TypeDestination.GUIProtocol)
            {
                result.Add(typeof(VirtualRouter).Name, typeof(VirtualRouter));
            }
            else 
            if (destination == TypeDestination.GUIProtocolType)
            {
                result.Add(typeof(VirtualRouterType).Name, typeof(VirtualRouterType));
            }
            return result;
        }

        #endregion Methods
    }
}
