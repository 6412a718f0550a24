using System;
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.Gui.WizardProperty;

namespace BELROBEX.NetworkConfigurator.PropertyWizard

{
    public class RegisteredTypes : RegisteredTypesBase
    {
        #region IRegisteredType Members

        /// <summary>
        /// Geef alle geregistreerde types
        /// </summary>
        /// <returns>De argumenten van de functie kunnen niet in één lijn worden getypt,
        /// omdat het DoT++ script anders de assembly file dreigt te overschrijven!
        /// DoT vindt geen IRegisteredTypes.cs met een correcte definitie, als dit bestand
        /// niet met een schoon statement is ingevuld.</returns>
        public override Dictionary<string, Type> GetTypes(TypeDestination destination)
        {
            // Only the GUI destination registers GuiPropertyWizard, keyed by its type name. Every
            // other destination gets an empty dictionary.
            var dictionary = new Dictionary<string, Type>();

            switch (destination)
            {
                case TypeDestination.GuiWizard:
                     dictionary.Add(typeof(GuiPropertyWizard).Name, typeof(GuiPropertyWizard)); 
                    break;
                
            }

            return dictionary;
        }

        #endregion
    }
}
