using BELROBEX.CodeGeneration.HelperClasses;

namespace BELROBEX.CodeGeneration.Templates
{
    /// <summary>
    /// The network configurator classes of one generic device: the device, derived from the
    /// network configurator's ETS for an ETS base type (it reports its ring status to RGERP) and
    /// from its GenericDevice otherwise, and one monitored port class per port (their links are
    /// monitored links). Generated only where the network configurator's generic device classes
    /// are among the suite assemblies; elsewhere the file holds no classes.
    /// </summary>
    public class NetworkConfiguratorTemplate : TemplateBase
    {
        private const string ElementConstructorParameters = "global::BELROBEX.NetworkConfigurator.Interface.INetworkConfigurator owner, global::BELROBEX.Common.Model.NetworkElementData networkElementData, global::BELROBEX.Common.Model.INetworkElement parent";

        private readonly string @namespace;
        private readonly GenericDeviceDescription genericDeviceDescription;

        public NetworkConfiguratorTemplate(string @namespace, GenericDeviceDescription genericDeviceDescription)
        {
            this.@namespace = @namespace;
            this.genericDeviceDescription = genericDeviceDescription;
        }

        public override string TransformText()
        {
            GenericDeviceDescription gdd = genericDeviceDescription;
            WriteLine("// Generated from the generic device descriptions; changes are lost when the devices are generated again.");
            if (!IsLayerAvailable(NetworkConfiguratorBaseTypeOf(gdd)))
            {
                WriteLine("// {0}: the network configurator classes are not among the suite assemblies here.", Comment(gdd.Name));
                return GenerationEnvironment.ToString();
            }

            WriteLine("namespace {0}", @namespace);
            WriteLine("{");
            WriteLine("    /// <summary>");
            WriteLine("    /// {0} ({1}, version {2}).", Comment(gdd.Name), gdd.BaseType, gdd.Version);
            WriteLine("    /// </summary>");
            WriteLine("    public class {0} : global::BELROBEX.GenericDevice.NetworkConfigurator.{1}", gdd.GetClassName(),
                gdd.BaseType == GenericDeviceBaseType.ETS ? "ETS" : "GenericDevice");
            WriteLine("    {");
            WriteLine("        public {0}({1})", gdd.GetClassName(), ElementConstructorParameters);
            WriteLine("            : base(owner, networkElementData, parent)");
            WriteLine("        {");
            WriteLine("        }");
            WriteLine("    }");

            foreach (PortDescription port in gdd.Ports)
            {
                WriteLine();
                WriteLine("    /// <summary>");
                WriteLine("    /// Port {0} of {1}.", Comment(port.Name), Comment(gdd.Name));
                WriteLine("    /// </summary>");
                WriteLine("    public class {0} : global::BELROBEX.GenericDevice.NetworkConfigurator.MonitoredPort", port.GetClassName());
                WriteLine("    {");
                WriteLine("        public {0}({1})", port.GetClassName(), ElementConstructorParameters);
                WriteLine("            : base(owner, networkElementData, parent)");
                WriteLine("        {");
                WriteLine("        }");
                WriteLine("    }");
            }

            WriteLine("}");
            return GenerationEnvironment.ToString();
        }
    }
}
