#region REFERENCES

using System;
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.WizardService;

#endregion

namespace BELROBEX.NetworkConfigurator.ServiceWizard
{
    public class RegisteredTypes : RegisteredTypesBase
    {
        #region Implementation
        /// <summary>
        /// return all registered types for a given destination
        /// </summary>
        /// <returns>all the registered types for a given destination</returns>
        public override Dictionary<string, Type> GetTypes(TypeDestination destination)
        {
            // A new dictionary is built per call, so callers may modify it.
            var types = new Dictionary<string, Type>();

            // Any destination other than UiWizards falls through and returns an empty dictionary,
            // never null.
            switch (destination)
            {
                case TypeDestination.GuiWizard:
                    {
                        // The key is the simple type name, so adding a second type with the same
                        // name would make Add throw.
                        types.Add(typeof(GuiServiceWizard).Name, typeof(GuiServiceWizard));
                    }
                    break;
            }

            return types;
        }
        #endregion
    }
}
