using System;
using System.Globalization;
using System.Linq;
using System.Text;
using BELROBEX.CodeGeneration.HelperClasses;
using BELROBEX.Common;
using BELROBEX.Common.Util;

namespace BELROBEX.CodeGeneration.Templates
{
    /// <summary>
    /// Base of the code templates: each template writes one C# source file into its generation
    /// environment and TransformText returns it. The helpers turn description values into C# text.
    /// </summary>
    public abstract class TemplateBase
    {
        #region Constants

        /// <summary>
        /// Base classes of the network configurator and GUI layers. Their classes are generated only
        /// when a suite assembly the generated code is compiled against declares that base (the
        /// network configurator parts, the GUI library), so that the generated assembly compiles
        /// where it is built and a server folder gets no WPF types.
        /// </summary>
        internal const string NetworkConfiguratorBaseType = "BELROBEX.GenericDevice.NetworkConfigurator.GenericDevice";
        internal const string GuiBaseType = "BELROBEX.GUIModel.ConfiguredNode";

        #endregion

        #region Generation Environment

        protected StringBuilder GenerationEnvironment { get; } = new StringBuilder();

        /// <summary>
        /// Writes the source file of this template and returns it.
        /// </summary>
        public abstract string TransformText();

        protected void Write(string text)
        {
            GenerationEnvironment.Append(text);
        }

        protected void WriteLine(string text = "")
        {
            GenerationEnvironment.Append(text).Append("\r\n");
        }

        /// <summary>
        /// Writes a line made from a format string with the invariant culture.
        /// </summary>
        protected void WriteLine(string format, params object[] args)
        {
            WriteLine(string.Format(CultureInfo.InvariantCulture, format, args));
        }

        #endregion

        #region Helpers

        /// <summary>
        /// The property of the generated resource class ("Resources" in the generated types
        /// namespace, as the compiler names it) that reads the given resource.
        /// </summary>
        protected static string ResourceProperty(string resourceName)
        {
            return "global::" + GenericDeviceGeneration.GenericDeviceCompiler.GeneratedTypesDefaultNamespace + ".Resources." + resourceName;
        }

        /// <summary>
        /// The network configurator class that a device's generated class derives from.
        /// </summary>
        internal static string NetworkConfiguratorBaseTypeOf(GenericDeviceDescription gdd)
        {
            return gdd.BaseType == GenericDeviceBaseType.ETS ? "BELROBEX.GenericDevice.NetworkConfigurator.ETS" : NetworkConfiguratorBaseType;
        }

        /// <summary>
        /// True when one of the suite assemblies the generated code is compiled against declares
        /// the given base type.
        /// </summary>
        internal static bool IsLayerAvailable(string baseTypeFullName)
        {
            return AssemblyScanner.GetAllTxcareAssemblies().Any(a => a.GetType(baseTypeFullName, false) != null);
        }

        /// <summary>
        /// A C# string literal for the text, e.g. a "b" \ c gives "a \"b\" \\ c"; null gives null.
        /// </summary>
        protected static string Literal(string text)
        {
            if (text == null)
            {
                return "null";
            }

            var literal = new StringBuilder("\"");
            foreach (char c in text)
            {
                switch (c)
                {
                    case '\\': literal.Append("\\\\"); break;
                    case '"': literal.Append("\\\""); break;
                    case '\r': literal.Append("\\r"); break;
                    case '\n': literal.Append("\\n"); break;
                    case '\t': literal.Append("\\t"); break;
                    case '\0': literal.Append("\\0"); break;
                    default:
                        if (char.IsControl(c) || c == '\u2028' || c == '\u2029')
                        {
                            literal.AppendFormat(CultureInfo.InvariantCulture, "\\u{0:x4}", (int)c);
                        }
                        else
                        {
                            literal.Append(c);
                        }
                        break;
                }
            }
            return literal.Append('"').ToString();
        }

        /// <summary>
        /// Text that can stand in an XML documentation comment line.
        /// </summary>
        protected static string Comment(string text)
        {
            return (text ?? string.Empty).Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\r", " ").Replace("\n", " ");
        }

        /// <summary>
        /// The .NET type the values of a property definition are kept in. Integer definitions read
        /// as unsigned SNMP types (Gauge, Counter32, Uinteger, TimeTicks) keep uint, Counter64 keeps
        /// ulong, the others int.
        /// </summary>
        internal static PropertyNetType GetNetType(PropertyDescription propertyDescription)
        {
            if (propertyDescription is EnumPropertyDescription)
            {
                return PropertyNetType.Enum;
            }
            if (propertyDescription is StringPropertyDescription)
            {
                return PropertyNetType.String;
            }
            switch (propertyDescription.SnmpType)
            {
                case SNMPType.Gauge:
                case SNMPType.Counter32:
                case SNMPType.Uinteger:
                case SNMPType.TimeTicks:
                    return PropertyNetType.Uint;
                case SNMPType.Counter64:
                    return PropertyNetType.Ulong;
                default:
                    return PropertyNetType.Int;
            }
        }

        /// <summary>
        /// The C# name of that type: int, uint, ulong or string (enum values are ints).
        /// </summary>
        internal static string GetValueTypeName(PropertyDescription propertyDescription)
        {
            switch (GetNetType(propertyDescription))
            {
                case PropertyNetType.Uint: return "uint";
                case PropertyNetType.Ulong: return "ulong";
                case PropertyNetType.String: return "string";
                default: return "int";
            }
        }

        /// <summary>
        /// The property definition a device or port property names (the first of that name), or
        /// null when the device defines none.
        /// </summary>
        internal static PropertyDescription FindPropertyDescription(GenericDeviceDescription genericDeviceDescription, DeviceDescriptionProperty property)
        {
            return genericDeviceDescription.PropertyDescriptions.FirstOrDefault(pd => string.Equals(pd.Name, property.Name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The alarm definition a property definition raises (the first of that name), or null.
        /// </summary>
        internal static AlarmDescription FindAlarmDescription(System.Collections.Generic.IEnumerable<AlarmDescription> alarmDescriptions, PropertyDescription propertyDescription)
        {
            if (string.IsNullOrWhiteSpace(propertyDescription.AlarmName))
            {
                return null;
            }
            return alarmDescriptions.FirstOrDefault(ad => string.Equals(ad.Name, propertyDescription.AlarmName, StringComparison.OrdinalIgnoreCase));
        }

        #endregion
    }
}
