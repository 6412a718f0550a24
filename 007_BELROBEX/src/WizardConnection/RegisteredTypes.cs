using BELROBEX.Common;
using System;
using System.Collections.Generic;

namespace BELROBEX.WizardConnection
{
    /// <summary>
    /// The class consolidates the links to interface definition classes.
    /// It has to be referenced by the first call.
    /// </summary>
    public class RegisteredTypes : RegisteredTypesBase
    {
        /// <summary>
        /// Returns a dictionary with the matching classes linked to their calling name
        /// </summary>
        /// <param name="destination">who is the caller</param>
        /// <returns>assigned classes</returns>
        public override Dictionary<string, Type> GetTypes(TypeDestination destination)
        {
            // Other destinations get an empty dictionary.
            Dictionary<string, Type> toReturn = new Dictionary<string, Type>();
            switch (destination)
            {
                case TypeDestination.NetworkConfiguratorWizard:
                    toReturn.Add(typeof(ConnectionWizard).Name, typeof(ConnectionWizard));
                    break;
                case TypeDestination.GuiWizard:
                    toReturn.Add(typeof(GuiConnectionWizard).Name, typeof(GuiConnectionWizard));
                    break;
            }
            return toReturn;
        }
    }
}
