/*
 * Maps type names to the types that each container registers for the LmDm features. Each requested
 * destination fills at most one branch, because the checks compare against distinct values. A
 * destination that matches no branch yields an empty dictionary.
 */
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.LmDm;

namespace BELROBEX.LmDmWizard
{
    public class RegisteredTypes : RegisteredTypesBase
    {
        public override Dictionary<string, System.Type> GetTypes(TypeDestination destination)
        {
            //Return all the classes from this assembly which are can be registered in different containers for usage
            var types = new Dictionary<string, System.Type>();

            // Wizards
            if (destination == TypeDestination.NetworkConfiguratorWizard)
                types.Add(typeof(LmDmWizard).Name, typeof(LmDmWizard));

            // Measurement (ILmDmMeasurement)
            if (destination == TypeDestination.NetworkMonitorMeasurement)
            {
                types.Add(typeof(LmMeasurement).Name, typeof(LmMeasurement));
                types.Add(typeof(DmMeasurement).Name, typeof(DmMeasurement));
            }
            // Result
            if (destination == TypeDestination.NetworkMonitorResult)
            {
                types.Add(typeof(LmResultDetails).Name, typeof(LmResultDetails));
                types.Add(typeof(DmResultDetails).Name, typeof(DmResultDetails));
            }
            // Assurance 
            if (destination == TypeDestination.GuiAssurance)
            {
                types.Add(typeof(LmGuiAssurance).Name, typeof(LmGuiAssurance));
                types.Add(typeof(DmGuiAssurance).Name, typeof(DmGuiAssurance));
            }
            // GUI Measurement (ILmDmMeasurement)
            if (destination == TypeDestination.GuiAssuranceMeasurement)
            {
                // The GUI measurement types are keyed by the plain measurement type names, so a
                // lookup by LmMeasurement's name resolves to LmGuiMeasurement here.
                types.Add(typeof(LmMeasurement).Name, typeof(LmGuiMeasurement));
                types.Add(typeof(DmMeasurement).Name, typeof(DmGuiMeasurement));
            }
            // GUI Result
            if (destination == TypeDestination.GuiAssuranceResult)
            {
                // Result types follow the same pattern: the GUI result classes are keyed by the
                // names of the result details types.
                types.Add(typeof(LmResultDetails).Name, typeof(LmGuiResult));
                types.Add(typeof(DmResultDetails).Name, typeof(DmGuiResult));
            }

            return types;
        }
    }
}
