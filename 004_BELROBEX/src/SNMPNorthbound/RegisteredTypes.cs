/*
 * Exposes CarIPAddon under the key "CarIPAddon", but only when GuiAddon types are requested.
 */
using BELROBEX.Common;
using BELROBEX.GUI.CarIP;
using System;
using System.Collections.Generic;

namespace BELROBEX.GUI.CarIP
{
    public class RegisteredTypes : RegisteredTypesBase
    {
        #region public - methods
        // -------------------------------------------------------------------
        public override Dictionary<string, Type> GetTypes(TypeDestination destination)
        {
            Dictionary<string, Type> types = new Dictionary<string, Type>();
            // Any other destination gets an empty dictionary.
            if (destination == TypeDestination.GuiAddon)
            {
                types.Add("CarIPAddon", typeof(CarIPAddon));
            }

            return types;
        }
        #endregion public - methods
    }
}
