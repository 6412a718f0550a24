/*
 * Reports the types this assembly registers for a given destination: for GuiAddon it returns one
 * entry mapping "PacManAddon" to the PacManAddon type, and any other destination gets an empty
 * dictionary.
 */
using System;
using System.Collections.Generic;

namespace BELROBEX.PacMan
{
    public class RegisteredTypes : Common.RegisteredTypesBase
    {
        public override Dictionary<string, Type> GetTypes(Common.TypeDestination destination)
        {
            Dictionary<string, Type> types = new Dictionary<string, Type>();

            switch (destination)
            {
                case Common.TypeDestination.GuiAddon:
                    {
                        types.Add("PacManAddon", typeof(GUI.PacMan.PacManAddon));
                    }
                    break;
            }

            return types;
        }
    }
}
