using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.CodeGeneration.HelperClasses;

namespace BELROBEX.CodeGeneration.Templates
{
    /// <summary>
    /// The registered types of the generated assembly: each device under its name and each port
    /// under its class name, for the element manager and, where those layers are generated, for the
    /// network configurator and the GUI; every port takes monitored links; the generated resources
    /// are registered under "GeneratedTypes".
    /// </summary>
    public class Registered_TypesTemplate : TemplateBase
    {
        private readonly string @namespace;
        private readonly string elementManagerNamespace;
        private readonly string networkConfiguratorNamespace;
        private readonly string guiNamespace;
        private readonly List<GenericDeviceDescription> genericDeviceDescriptions;

        public Registered_TypesTemplate(string @namespace, string elementManagerNamespace, string networkConfiguratorNamespace, string guiNamespace, List<GenericDeviceDescription> genericDeviceDescriptions)
        {
            this.@namespace = @namespace;
            this.elementManagerNamespace = elementManagerNamespace;
            this.networkConfiguratorNamespace = networkConfiguratorNamespace;
            this.guiNamespace = guiNamespace;
            this.genericDeviceDescriptions = genericDeviceDescriptions;
        }

        public override string TransformText()
        {
            WriteLine("// Generated from the generic device descriptions; changes are lost when the devices are generated again.");
            WriteLine("namespace {0}", @namespace);
            WriteLine("{");
            WriteLine("    using System;");
            WriteLine("    using System.Collections.Generic;");
            WriteLine("    using BELROBEX.Common;");
            WriteLine();
            WriteLine("    public class RegisteredTypes : IRegisteredTypes");
            WriteLine("    {");
            WriteLine("        public Dictionary<string, Type> GetTypes(TypeDestination destination)");
            WriteLine("        {");
            WriteLine("            var types = new Dictionary<string, Type>();");
            WriteLine("            switch (destination)");
            WriteLine("            {");
            WriteDestination("ElementManager", elementManagerNamespace);
            if (IsLayerAvailable(NetworkConfiguratorBaseType))
            {
                WriteDestination("NetworkConfigurator", networkConfiguratorNamespace, gdd => IsLayerAvailable(NetworkConfiguratorBaseTypeOf(gdd)));
            }
            if (IsLayerAvailable(GuiBaseType))
            {
                WriteDestination("GUI", guiNamespace);
            }
            WriteLine("            }");
            WriteLine("            return types;");
            WriteLine("        }");
            WriteLine();
            WriteLine("        public Dictionary<string, List<string>> GetLinkTypesPerPort()");
            WriteLine("        {");
            WriteLine("            var linkTypes = new Dictionary<string, List<string>>();");
            foreach (GenericDeviceDescription gdd in genericDeviceDescriptions)
            {
                foreach (PortDescription port in gdd.Ports)
                {
                    WriteLine("            linkTypes.Add({0}, new List<string> {{ \"MonitoredLink\" }});", Literal(port.GetClassName()));
                }
            }
            WriteLine("            return linkTypes;");
            WriteLine("        }");
            WriteLine();
            WriteLine("        public Dictionary<string, global::System.Resources.ResourceManager> GetResourceManagers()");
            WriteLine("        {");
            WriteLine("            return new Dictionary<string, global::System.Resources.ResourceManager> {{ {{ \"GeneratedTypes\", {0} }} }};", ResourceProperty("ResourceManager"));
            WriteLine("        }");
            WriteLine("    }");
            WriteLine("}");
            return GenerationEnvironment.ToString();
        }

        /// <summary>
        /// The node and port registrations of one layer (TypeDestination {layer}Node and
        /// {layer}Port); each device's classes stand in the namespace of its class name.
        /// </summary>
        private void WriteDestination(string layer, string layerNamespace, Func<GenericDeviceDescription, bool> generated = null)
        {
            var devices = genericDeviceDescriptions.Where(generated ?? (gdd => true)).ToList();
            WriteLine("                case TypeDestination.{0}Node:", layer);
            foreach (GenericDeviceDescription gdd in devices)
            {
                WriteLine("                    types.Add({0}, typeof(global::{1}.{2}.{2}));", Literal(gdd.Name), layerNamespace, gdd.GetClassName());
            }
            WriteLine("                    break;");
            WriteLine("                case TypeDestination.{0}Port:", layer);
            foreach (GenericDeviceDescription gdd in devices)
            {
                foreach (PortDescription port in gdd.Ports)
                {
                    WriteLine("                    types.Add({0}, typeof(global::{1}.{2}.{3}));", Literal(port.GetClassName()), layerNamespace, gdd.GetClassName(), port.GetClassName());
                }
            }
            WriteLine("                    break;");
        }
    }
}
