using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using BELROBEX.CodeGeneration.HelperClasses;
using BELROBEX.Common;

namespace BELROBEX.CodeGeneration.Templates
{
    /// <summary>
    /// The element manager properties of one generic device, three classes per property definition
    /// (named after its class name): the common implementation (property type, default, limits,
    /// enum values), the SNMP implementation (OID with the device's system OID filled in, SNMP
    /// type) and the property itself, of the element manager kind its property type names, taking
    /// the row index it is read at. A property whose definition names an alarm raises that alarm.
    /// </summary>
    public class ElementManagerPropertiesTemplate : TemplateBase
    {
        private const string SystemOidPlaceholder = "{{SystemOid}}";

        private readonly string @namespace;
        private readonly List<PropertyDescription> propertyDescriptions;
        private readonly List<AlarmDescription> alarmDescriptions;
        private readonly string systemOid;

        public ElementManagerPropertiesTemplate(string @namespace, List<PropertyDescription> propertyDescriptions, List<AlarmDescription> alarmDescriptions, string systemOid)
        {
            this.@namespace = @namespace;
            this.propertyDescriptions = propertyDescriptions;
            this.alarmDescriptions = alarmDescriptions;
            this.systemOid = systemOid ?? string.Empty;
        }

        public override string TransformText()
        {
            WriteLine("// Generated from the generic device descriptions; changes are lost when the devices are generated again.");
            WriteLine("namespace {0}", @namespace);
            WriteLine("{");
            foreach (PropertyDescription pd in propertyDescriptions)
            {
                WriteCommonImplementation(pd);
                WriteSnmpImplementation(pd);
                WriteProperty(pd);
            }
            WriteLine("}");
            return GenerationEnvironment.ToString();
        }

        /// <summary>
        /// The OID the property is read at, without its row index: the system OID placeholder
        /// replaced and one dot at the end, e.g. "{{SystemOid}}.5.1" with system OID
        /// "1.3.6.1.4.1.100" gives "1.3.6.1.4.1.100.5.1.".
        /// </summary>
        internal static string GetOid(string oid, string systemOid)
        {
            string fullOid = Regex.Replace(oid ?? string.Empty, Regex.Escape(SystemOidPlaceholder), (systemOid ?? string.Empty).Replace("$", "$$"), RegexOptions.IgnoreCase);
            return fullOid.Trim().Trim('.') + ".";
        }

        private void WriteCommonImplementation(PropertyDescription pd)
        {
            string valueType = GetValueTypeName(pd);
            WriteLine("    /// <summary>");
            WriteLine("    /// {0}", Comment(pd.Name));
            WriteLine("    /// </summary>");
            WriteLine("    public class {0} : global::BELROBEX.Common.IPropertyImplementationCommon<{1}>", pd.GetClassName(), valueType);
            WriteLine("    {");
            WriteLine("        public override global::BELROBEX.Common.PropertyType GetPropertyType()");
            WriteLine("        {");
            WriteLine("            return global::BELROBEX.Common.PropertyType.{0};", pd.PropertyType);
            WriteLine("        }");

            if (pd is IntPropertyDescription ipd)
            {
                // A negative default of an unsigned value wraps, as the device's bits read unsigned.
                string defaultValue = ipd.DefaultValue?.ToString(CultureInfo.InvariantCulture);
                WriteDefaultValue(valueType, defaultValue == null || valueType == "int" ? defaultValue : "unchecked((" + valueType + ")" + defaultValue + ")");
                if (ipd.MinimumValue.HasValue)
                {
                    WriteLine();
                    WriteLine("        public override int GetMinimum()");
                    WriteLine("        {");
                    WriteLine("            return {0};", ipd.MinimumValue.Value.ToString(CultureInfo.InvariantCulture));
                    WriteLine("        }");
                }
                if (ipd.MaximumValue.HasValue)
                {
                    WriteLine();
                    WriteLine("        public override int GetMaximum()");
                    WriteLine("        {");
                    WriteLine("            return {0};", ipd.MaximumValue.Value.ToString(CultureInfo.InvariantCulture));
                    WriteLine("        }");
                }
            }
            else if (pd is StringPropertyDescription spd)
            {
                WriteDefaultValue(valueType, spd.DefaultValue == null ? null : Literal(spd.DefaultValue));
            }
            else if (pd is EnumPropertyDescription epd)
            {
                WriteDefaultValue(valueType, epd.DefaultValue?.ToString(CultureInfo.InvariantCulture));
                WriteLine();
                WriteLine("        /// <summary>");
                WriteLine("        /// The values the device uses and their texts in the current culture.");
                WriteLine("        /// </summary>");
                WriteLine("        public override global::System.Collections.Generic.Dictionary<int, string> GetEnums()");
                WriteLine("        {");
                WriteLine("            var enums = new global::System.Collections.Generic.Dictionary<int, string>();");
                // A value listed twice keeps its first text.
                foreach (EnumValue ev in epd.EnumValues.GroupBy(ev => ev.Id).Select(g => g.First()))
                {
                    WriteLine("            enums.Add({0}, {1});", ev.Id.ToString(CultureInfo.InvariantCulture), ResourceProperty(epd.GetEnumValueResourceName(ev)));
                }
                WriteLine("            return enums;");
                WriteLine("        }");
            }

            WriteLine("    }");
            WriteLine();
        }

        private void WriteDefaultValue(string valueType, string defaultValue)
        {
            // Without a default the base implementation reports none (DefaultDefined false).
            if (defaultValue == null)
            {
                return;
            }
            WriteLine();
            WriteLine("        public override {0} GetDefaultValue()", valueType);
            WriteLine("        {");
            WriteLine("            return {0};", defaultValue);
            WriteLine("        }");
        }

        private void WriteSnmpImplementation(PropertyDescription pd)
        {
            WriteLine("    public class {0} : global::BELROBEX.Common.IPropertyImplementationSNMP", pd.GetClassName("SNMP"));
            WriteLine("    {");
            WriteLine("        public override string GetOid()");
            WriteLine("        {");
            WriteLine("            return {0};", Literal(GetOid(pd.Oid, systemOid)));
            WriteLine("        }");
            WriteLine();
            WriteLine("        public override global::BELROBEX.Common.SNMPType GetSNMPType()");
            WriteLine("        {");
            WriteLine("            return global::BELROBEX.Common.SNMPType.{0};", pd.SnmpType);
            WriteLine("        }");
            WriteLine("    }");
            WriteLine();
        }

        private void WriteProperty(PropertyDescription pd)
        {
            string valueType = GetValueTypeName(pd);
            string common = "new " + pd.GetClassName() + "()";
            string snmp = "new " + pd.GetClassName("SNMP") + "()";
            string baseClass;
            string baseArguments;
            bool setRowIndex = true;
            switch (pd.PropertyType)
            {
                case PropertyType.Reading:
                case PropertyType.Setting:
                    baseClass = pd.PropertyType.ToString();
                    baseArguments = "parent, rowIndex, " + common + ", " + snmp;
                    setRowIndex = false;
                    break;
                case PropertyType.ReadThrough:
                case PropertyType.CachedReadThrough:
                    baseClass = "ReadThrough";
                    baseArguments = "parent, " + common + ", " + snmp;
                    break;
                case PropertyType.WriteThrough:
                case PropertyType.TableWriteThrough:
                case PropertyType.CachedWriteThrough:
                    baseClass = "WriteThrough";
                    baseArguments = "parent, " + common + ", " + snmp;
                    break;
                case PropertyType.Indication:
                    baseClass = "Indication";
                    baseArguments = "parent, " + common + ", " + snmp;
                    break;
                case PropertyType.Information:
                    baseClass = "Information";
                    baseArguments = "parent, " + common + ", new global::BELROBEX.ElementManager.StatePropertyValue<" + valueType + ">()";
                    break;
                default:
                    baseClass = "DatabaseProperty";
                    baseArguments = "parent, " + common;
                    break;
            }

            WriteLine("    public class {0} : global::BELROBEX.ElementManager.{1}<{2}>", pd.GetClassName("Property"), baseClass, valueType);
            WriteLine("    {");
            WriteLine("        public {0}(global::BELROBEX.ElementManager.IElement parent, string rowIndex)", pd.GetClassName("Property"));
            WriteLine("            : base({0})", baseArguments);
            WriteLine("        {");
            if (setRowIndex)
            {
                WriteLine("            RowIndex = rowIndex;");
            }
            WriteLine("        }");

            AlarmDescription ad = FindAlarmDescription(alarmDescriptions, pd);
            if (ad != null)
            {
                WriteLine();
                WriteLine("        /// <summary>");
                WriteLine("        /// Raises {0}.", Comment(ad.Name));
                WriteLine("        /// </summary>");
                WriteLine("        public override global::BELROBEX.Alarms.AlarmData GetAlarmData()");
                WriteLine("        {");
                WriteLine("            return AlarmManager.GetAlarmData(AlarmCodes.{0});", ad.GetClassName());
                WriteLine("        }");
            }

            WriteLine("    }");
            WriteLine();
        }
    }
}
