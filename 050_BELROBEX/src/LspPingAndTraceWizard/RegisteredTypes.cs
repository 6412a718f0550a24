/*
 * Returns, for the requested destination, a map from a type-name key to the type to use.
 * Destinations not covered here get an empty map. For the GUI measurement and GUI result
 * destinations, the keys are the names of the core types and the values are the GUI types, so a
 * lookup by a core type's name yields its GUI counterpart.
 */
using BELROBEX.LspPingAndTrace;
using System.Collections.Generic;
using BELROBEX.Common;
using Type = System.Type;

namespace BELROBEX.LspPingAndTraceWizard
{
    public class RegisteredTypes : RegisteredTypesBase
    {
        public override Dictionary<string, Type> GetTypes(TypeDestination destination)
        {
            // Logs both the destination's name and its numeric value.
            Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "BELROBEX.LspPingAndTraceWizard.RegisteredTypes.GetTypes({0}: {1})", new object[] { destination.ToString(), (int)destination });
            Dictionary<string, Type> dictionary = new Dictionary<string, Type>();

            if (destination == TypeDestination.NetworkConfiguratorWizard)
            {
                // The key matches LspPingAndTraceWizard.WizardType.
                dictionary.Add(typeof(LspPingAndTraceWizard).Name, typeof(LspPingAndTraceWizard));
            }
            else if (destination == TypeDestination.NetworkMonitorMeasurement)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Debug, " --> NetworkMonitorMeasurement", new object[] { destination.ToString() });
                dictionary.Add(typeof(LspPingMeasurement).Name, typeof(LspPingMeasurement));
                dictionary.Add(typeof(LspTraceMeasurement).Name, typeof(LspTraceMeasurement));
            }
            else if (destination == TypeDestination.NetworkMonitorResult)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Debug, " --> NetworkMonitorResult", new object[] { destination.ToString() });
                dictionary.Add(typeof(LspPingResultDetails).Name, typeof(LspPingResultDetails));
                dictionary.Add(typeof(LspTraceResultDetails).Name, typeof(LspTraceResultDetails));
            }
            else if (destination == TypeDestination.GuiAssurance)
            {
                dictionary.Add(typeof(LspPingGuiAssurance).Name, typeof(LspPingGuiAssurance));
                dictionary.Add(typeof(LspTraceGuiAssurance).Name, typeof(LspTraceGuiAssurance));
            }
            else if (destination == TypeDestination.GuiAssuranceMeasurement)
            {
                // The key is the core measurement's name, but the value is the GUI measurement
                // type.
                dictionary.Add(typeof (LspPingMeasurement).Name, typeof (LspPingGuiMeasurement));
                dictionary.Add(typeof(LspTraceMeasurement).Name, typeof(LspTraceGuiMeasurement));
            }
            else if (destination == TypeDestination.GuiAssuranceResult)
            {
                // The same name-to-GUI mapping as above, applied to the result types.
                dictionary.Add(typeof(LspPingResultDetails).Name, typeof(LspPingGuiResult));
                dictionary.Add(typeof(LspTraceResultDetails).Name, typeof(LspTraceGuiResult));
            }
   
            // Each branch adds distinct names, so Dictionary.Add never meets a duplicate key here.
            return dictionary;
        }
    }
}
