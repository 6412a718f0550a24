using System.Collections.Generic;
using BELROBEX.CodeGeneration.HelperClasses;
using BELROBEX.Common;

namespace BELROBEX.CodeGeneration.Templates
{
    /// <summary>
    /// The GUI properties of one generic device, one class per property definition (named after
    /// its class name), of the GUI model kind its property type names. Each shows the definition's
    /// display name and one behaviour: the GUI type, read-only flags and indicator the definition
    /// overrides, else the defaults of its kind (read-only kinds show a label; enums a combo box,
    /// numbers a numeric text box, texts a text box; a property raising an alarm shows its
    /// indicator). Generated only where the GUI model is among the suite assemblies.
    /// </summary>
    public class GUIPropertiesTemplate : TemplateBase
    {
        private readonly string @namespace;
        private readonly List<PropertyDescription> propertyDescriptions;

        public GUIPropertiesTemplate(string @namespace, List<PropertyDescription> propertyDescriptions)
        {
            this.@namespace = @namespace;
            this.propertyDescriptions = propertyDescriptions;
        }

        public override string TransformText()
        {
            WriteLine("// Generated from the generic device descriptions; changes are lost when the devices are generated again.");
            if (!IsLayerAvailable(GuiBaseType))
            {
                WriteLine("// The GUI model is not among the suite assemblies here.");
                return GenerationEnvironment.ToString();
            }

            WriteLine("namespace {0}", @namespace);
            WriteLine("{");
            foreach (PropertyDescription pd in propertyDescriptions)
            {
                WriteProperty(pd);
            }
            WriteLine("}");
            return GenerationEnvironment.ToString();
        }

        /// <summary>
        /// Whether the value of a property of this type is only read from the device.
        /// </summary>
        internal static bool IsReadOnlyType(PropertyType propertyType)
        {
            return propertyType == PropertyType.Reading || propertyType == PropertyType.ReadThrough || propertyType == PropertyType.CachedReadThrough
                || propertyType == PropertyType.Indication || propertyType == PropertyType.Information;
        }

        private void WriteProperty(PropertyDescription pd)
        {
            string kind;
            switch (pd.PropertyType)
            {
                case PropertyType.Reading:
                case PropertyType.Setting:
                case PropertyType.Indication:
                case PropertyType.WriteThrough:
                case PropertyType.ReadThrough:
                case PropertyType.DatabaseProperty:
                    kind = pd.PropertyType.ToString();
                    break;
                case PropertyType.TableWriteThrough:
                case PropertyType.CachedWriteThrough:
                    kind = "WriteThrough";
                    break;
                default:
                    kind = "ReadThrough";
                    break;
            }

            PropertyNetType netType = GetNetType(pd);
            bool readOnly = pd.GuiReadOnlyOverride ?? IsReadOnlyType(pd.PropertyType);
            IPropertyImplementationGUI.EGuiType guiType = pd.GuiTypeOverride ?? (readOnly
                ? IPropertyImplementationGUI.EGuiType.Label
                : netType == PropertyNetType.Enum ? IPropertyImplementationGUI.EGuiType.ComboBox
                : netType == PropertyNetType.String ? IPropertyImplementationGUI.EGuiType.TextBox
                : IPropertyImplementationGUI.EGuiType.NumericTextbox);
            IPropertyImplementationGUI.EGuiType extraGuiType = pd.ExtraGuiTypeOverride ?? IPropertyImplementationGUI.EGuiType.Label;
            bool extraReadOnly = pd.ExtraGuiReadOnlyOverride ?? true;
            EIndicatorStatus indicatorStatus = pd.IndicatorStatusOverride
                ?? (string.IsNullOrWhiteSpace(pd.AlarmName) ? EIndicatorStatus.eIndicatorOff : EIndicatorStatus.eIndicatorOn);
            EmType emType = netType == PropertyNetType.Enum ? EmType.eenum
                : netType == PropertyNetType.String ? EmType.estring
                : netType == PropertyNetType.Uint ? EmType.euint
                : netType == PropertyNetType.Ulong ? EmType.eulong
                : EmType.eint;

            WriteLine("    /// <summary>");
            WriteLine("    /// {0}", Comment(pd.Name));
            WriteLine("    /// </summary>");
            WriteLine("    public class {0} : global::BELROBEX.GUIModel.{1}<{2}>", pd.GetClassName(), kind, GetValueTypeName(pd));
            WriteLine("    {");
            WriteLine("        public {0}(global::BELROBEX.GUIModel.IModelElement parent, global::System.Type type, string expanderDefinition, global::System.Type serverPropType)", pd.GetClassName());
            WriteLine("            : base(parent, type, expanderDefinition, serverPropType, global::BELROBEX.GuiRD.EPropertyOwner.eEm)");
            WriteLine("        {");
            WriteLine("            PropertyImplementationGUI.SetGuiLabel({0});", ResourceProperty(pd.GetDisplayNameResourceName()));
            WriteLine("        }");
            WriteLine();
            WriteLine("        public override void LoadPropertyBehaviours()");
            WriteLine("        {");
            WriteLine("            PropertyBehaviours.Add(new global::BELROBEX.Common.GuiPropertyBehaviour(");
            WriteLine("                global::BELROBEX.Common.IPropertyImplementationGUI.EGuiType.{0}, global::BELROBEX.Common.IPropertyImplementationGUI.EGuiType.{1},", guiType, extraGuiType);
            WriteLine("                {0}, {1}, {2}, global::BELROBEX.Common.EmType.{3}, global::BELROBEX.Common.EIndicatorStatus.{4}, global::BELROBEX.Common.PropertyType.{5}));",
                pd.IsExpert ? "true" : "false", readOnly ? "true" : "false", extraReadOnly ? "true" : "false", emType, indicatorStatus, pd.PropertyType);
            WriteLine("        }");
            WriteLine("    }");
            WriteLine();
        }
    }
}
