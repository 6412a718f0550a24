using System;
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.Gui;
using BELROBEX.Gui.OSPF;

namespace BELROBEX.OSPF
{
    /// <summary>
    /// This class is used to inform the core of the types implemented in the project.
    /// </summary>
    public class RegisteredTypes : RegisteredTypesBase
    {
        #region Public Methods
        /// <summary>
        /// This function returns the list of types implemented within the project.
        /// </summary>
        /// <param name="destination"> destination the types are registered for</param>
        /// <returns>Dictionary of type names and types.</returns>
        public override Dictionary<string, Type> GetTypes(TypeDestination destination)
        {
            // Each destination adds exactly one type; any other destination gets an empty
            // dictionary.
            Dictionary<string, Type> ret = new Dictionary<string, Type>();

            // Only the server side gets the wizard data type; the GUI destinations below get their
            // own types.
            if (destination == TypeDestination.NetworkConfiguratorWizard)
            {
                ret.Add(typeof(NetworkConfigurator.Wizard.OSPFWizard).Name, typeof(NetworkConfigurator.Wizard.OSPFWizard));
            }
            else if (destination == TypeDestination.GuiWizard)
            {
                ret.Add(typeof(WizardOSPF.GuiOSPFWizard).Name, typeof(WizardOSPF.GuiOSPFWizard));
            }
            else if (destination == TypeDestination.GUIProtocol)
            {
                ret.Add(typeof(Gui.OSPF.OSPF).Name, typeof(Gui.OSPF.OSPF));
            }
            else if (destination == TypeDestination.GUIProtocolType)
            {
                // Keyed by type name, so two registered types with the same name would collide in
                // the core.
                ret.Add(typeof(OSPFType).Name, typeof(OSPFType));
            }
            return ret;
        }
        #endregion
    }
}
