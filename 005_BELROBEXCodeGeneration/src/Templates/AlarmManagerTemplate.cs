using System.Collections.Generic;
using BELROBEX.CodeGeneration.HelperClasses;

namespace BELROBEX.CodeGeneration.Templates
{
    /// <summary>
    /// The alarms of one generic device: an AlarmCodes enum holding each alarm definition under its
    /// class name with its code id, and an AlarmManager that gives the alarm data of a code (module
    /// GenericDevices, the definition's severity, and its message, text and help read from the
    /// generated resources in the current culture).
    /// </summary>
    public class AlarmManagerTemplate : TemplateBase
    {
        private readonly string @namespace;
        private readonly List<AlarmDescription> alarmDescriptions;

        public AlarmManagerTemplate(string @namespace, List<AlarmDescription> alarmDescriptions)
        {
            this.@namespace = @namespace;
            this.alarmDescriptions = alarmDescriptions;
        }

        public override string TransformText()
        {
            WriteLine("// Generated from the generic device descriptions; changes are lost when the devices are generated again.");
            WriteLine("namespace {0}", @namespace);
            WriteLine("{");
            WriteLine("    /// <summary>");
            WriteLine("    /// The alarm codes of this device; the numbers are unique among the devices generated together.");
            WriteLine("    /// </summary>");
            WriteLine("    public enum AlarmCodes");
            WriteLine("    {");
            foreach (AlarmDescription ad in alarmDescriptions)
            {
                WriteLine("        /// <summary>{0}</summary>", Comment(ad.Name));
                WriteLine("        {0} = {1},", ad.GetClassName(), ad.CodeId);
            }
            WriteLine("    }");
            WriteLine();
            WriteLine("    public static class AlarmManager");
            WriteLine("    {");
            WriteLine("        public static global::BELROBEX.Alarms.AlarmData GetAlarmData(AlarmCodes code)");
            WriteLine("        {");
            WriteLine("            return new global::BELROBEX.Alarms.AlarmData(");
            WriteLine("                new global::BELROBEX.Alarms.AlarmCode((int)global::BELROBEX.CodeGeneration.GenericDeviceGeneration.ModuleId.GenericDevices, (int)code),");
            WriteLine("                GetSeverity(code), GetMessage(code), GetText(code), GetHelp(code));");
            WriteLine("        }");
            WriteLine();
            WriteSwitch("global::BELROBEX.Common.AlarmSeverity", "GetSeverity", "global::BELROBEX.Common.AlarmSeverity.Indeterminate",
                ad => "global::BELROBEX.Common.AlarmSeverity." + ad.Severity);
            WriteSwitch("string", "GetMessage", "null", ad => ResourceProperty(ad.GetMessageResourceName()));
            WriteSwitch("string", "GetText", "null", ad => ResourceProperty(ad.GetTextResourceName()));
            WriteSwitch("string", "GetHelp", "null", ad => ResourceProperty(ad.GetHelpResourceName()));
            WriteLine("    }");
            WriteLine("}");
            return GenerationEnvironment.ToString();
        }

        /// <summary>
        /// A method returning one value per alarm code, the fallback for any other number.
        /// </summary>
        private void WriteSwitch(string returnType, string methodName, string fallback, System.Func<AlarmDescription, string> value)
        {
            WriteLine("        public static {0} {1}(AlarmCodes code)", returnType, methodName);
            WriteLine("        {");
            WriteLine("            switch (code)");
            WriteLine("            {");
            foreach (AlarmDescription ad in alarmDescriptions)
            {
                WriteLine("                case AlarmCodes.{0}: return {1};", ad.GetClassName(), value(ad));
            }
            WriteLine("                default: return {0};", fallback);
            WriteLine("            }");
            WriteLine("        }");
            WriteLine();
        }
    }
}
