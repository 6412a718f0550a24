using System.Collections.Generic;
using BELROBEX.CodeGeneration.HelperClasses;

namespace BELROBEX.CodeGeneration.Templates
{
    /// <summary>
    /// What the GUI model asks of each generic device type (IGuiRegisteredInfo): one DllInfo per
    /// device, under the device's name, giving its node creation image for the palette (from the
    /// generated resources; null when there is none) and its detail node style.
    /// Generated only where the GUI model is among the suite assemblies.
    /// </summary>
    public class GuiRegisteredInfoTemplate : TemplateBase
    {
        private readonly string elementManagerNamespace;
        private readonly string guiNamespace;
        private readonly List<GenericDeviceDescription> genericDeviceDescriptions;

        public GuiRegisteredInfoTemplate(string elementManagerNamespace, string guiNamespace, List<GenericDeviceDescription> genericDeviceDescriptions)
        {
            this.elementManagerNamespace = elementManagerNamespace;
            this.guiNamespace = guiNamespace;
            this.genericDeviceDescriptions = genericDeviceDescriptions;
        }

        public override string TransformText()
        {
            WriteLine("// Generated from the generic device descriptions; changes are lost when the devices are generated again.");
            if (!IsLayerAvailable(GuiBaseType))
            {
                WriteLine("// The GUI model is not among the suite assemblies here.");
                return GenerationEnvironment.ToString();
            }

            WriteLine("namespace {0}", guiNamespace);
            WriteLine("{");
            WriteLine("    /// <summary>");
            WriteLine("    /// The GUI information of the generic devices, by device name (the element manager types in {0}).", elementManagerNamespace);
            WriteLine("    /// </summary>");
            WriteLine("    public class GuiRegisteredInfo : global::BELROBEX.GUIModel.IGuiRegisteredInfo");
            WriteLine("    {");
            WriteLine("        public global::System.Collections.Generic.Dictionary<string, global::System.Reflection.ConstructorInfo> GetTypes()");
            WriteLine("        {");
            WriteLine("            var types = new global::System.Collections.Generic.Dictionary<string, global::System.Reflection.ConstructorInfo>();");
            foreach (GenericDeviceDescription gdd in genericDeviceDescriptions)
            {
                WriteLine("            types.Add({0}, typeof(global::{1}.{2}.{3}).GetConstructor(global::System.Type.EmptyTypes));",
                    Literal(gdd.Name), guiNamespace, gdd.GetClassName(), gdd.GetClassName("DllInfo"));
            }
            WriteLine("            return types;");
            WriteLine("        }");
            WriteLine("    }");

            foreach (GenericDeviceDescription gdd in genericDeviceDescriptions)
            {
                bool hasImage = !string.IsNullOrWhiteSpace(gdd.NodeCreationImageFileName);
                WriteLine();
                WriteLine("    namespace {0}", gdd.GetClassName());
                WriteLine("    {");
                WriteLine("        public class {0} : global::BELROBEX.GUIModel.DllInfo", gdd.GetClassName("DllInfo"));
                WriteLine("        {");
                WriteLine("            public override global::BELROBEX.GUIModel.DllData GetConfigInfo(global::BELROBEX.GUIModel.DllInfo.EnumInfoFor infoFor)");
                WriteLine("            {");
                WriteLine("                return null;");
                WriteLine("            }");
                WriteLine();
                WriteLine("            public override void DoConfigAction(global::BELROBEX.GUIModel.DllInfo.EnumInfoFor infoFor, global::BELROBEX.GuiRD.IElement element)");
                WriteLine("            {");
                WriteLine("            }");
                WriteLine();
                WriteLine("            /// <summary>");
                WriteLine("            /// The palette image of {0}.", Comment(gdd.Name));
                WriteLine("            /// </summary>");
                WriteLine("            public byte[] NodeCreationImage");
                WriteLine("            {");
                // The image is in the resources only when its file was found, so it is looked up by name.
                WriteLine("                get {{ return {0}; }}", hasImage
                    ? "(byte[])" + ResourceProperty("ResourceManager") + ".GetObject(" + Literal(gdd.GetNodeCreationImageResourceName()) + ", " + ResourceProperty("Culture") + ")"
                    : "null");
                WriteLine("            }");
                WriteLine();
                WriteLine("            public global::BELROBEX.EvveLia.GenericDeviceNodeStyle DetailNodeStyle");
                WriteLine("            {");
                WriteLine("                get {{ return new {0}(); }}", gdd.GetClassName("DetailNodeStyle"));
                WriteLine("            }");
                WriteLine("        }");
                WriteLine("    }");
            }

            WriteLine("}");
            return GenerationEnvironment.ToString();
        }
    }
}
