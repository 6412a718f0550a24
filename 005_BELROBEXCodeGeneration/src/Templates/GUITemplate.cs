using BELROBEX.CodeGeneration.HelperClasses;

namespace BELROBEX.CodeGeneration.Templates
{
    /// <summary>
    /// The GUI model classes of one generic device: the configured node and one port class per port,
    /// each holding the GUI properties of its element manager properties (grouped under the device's
    /// name). Generated only where the GUI model is among the suite assemblies.
    /// </summary>
    public class GUITemplate : TemplateBase
    {
        private const string ElementConstructorParameters = "global::BELROBEX.Common.Model.NetworkElementData networkElementData, global::BELROBEX.Common.Model.INetworkElement parent";

        private readonly string elementManagerNamespace;
        private readonly string guiNamespace;
        private readonly GenericDeviceDescription genericDeviceDescription;

        public GUITemplate(string elementManagerNamespace, string guiNamespace, GenericDeviceDescription genericDeviceDescription)
        {
            this.elementManagerNamespace = elementManagerNamespace;
            this.guiNamespace = guiNamespace;
            this.genericDeviceDescription = genericDeviceDescription;
        }

        public override string TransformText()
        {
            GenericDeviceDescription gdd = genericDeviceDescription;
            WriteLine("// Generated from the generic device descriptions; changes are lost when the devices are generated again.");
            if (!IsLayerAvailable(GuiBaseType))
            {
                WriteLine("// {0}: the GUI model is not among the suite assemblies here.", Comment(gdd.Name));
                return GenerationEnvironment.ToString();
            }

            WriteLine("namespace {0}", guiNamespace);
            WriteLine("{");
            WriteElement(gdd, gdd, gdd.GetClassName(), "ConfiguredNode", gdd.Name);
            foreach (PortDescription port in gdd.Ports)
            {
                WriteLine();
                WriteElement(gdd, port, port.GetClassName(), "Port", port.Name + " of " + gdd.Name);
            }
            WriteLine("}");
            return GenerationEnvironment.ToString();
        }

        private void WriteElement(GenericDeviceDescription gdd, IPropertyOwner owner, string className, string baseClass, string description)
        {
            WriteLine("    /// <summary>");
            WriteLine("    /// {0}", Comment(description));
            WriteLine("    /// </summary>");
            WriteLine("    public class {0} : global::BELROBEX.GUIModel.{1}", className, baseClass);
            WriteLine("    {");
            WriteLine("        public {0}({1})", className, ElementConstructorParameters);
            WriteLine("            : base(networkElementData, parent)");
            WriteLine("        {");
            foreach (DeviceDescriptionProperty property in owner.Properties)
            {
                PropertyDescription pd = FindPropertyDescription(gdd, property);
                if (pd != null)
                {
                    WriteLine("            AddProperty(new global::{0}.{1}(this, GetType(), {2}, typeof(global::{3}.{1})));",
                        guiNamespace, pd.GetClassName(), Literal(gdd.Name), elementManagerNamespace);
                }
            }
            WriteLine("        }");
            WriteLine("    }");
        }
    }
}
