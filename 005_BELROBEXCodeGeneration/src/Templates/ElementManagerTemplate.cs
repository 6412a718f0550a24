using System.Globalization;
using BELROBEX.CodeGeneration.HelperClasses;

namespace BELROBEX.CodeGeneration.Templates
{
    /// <summary>
    /// The element manager classes of one generic device: the device, derived from the generic
    /// device base class its base type names (GenericDevice, Dorbevo with its monitoring family,
    /// ETS), with its system OID, monitoring table OID, trap port, cycle interval, properties, trap
    /// registrations, port numbering and ports (made with the node); and one monitored port class per port with that port's
    /// properties. Ports are numbered from 1 in the order of the description.
    /// </summary>
    public class ElementManagerTemplate : TemplateBase
    {
        private const string ElementConstructorParameters = "global::BELROBEX.ElementManager.ElementManager elementManager, global::BELROBEX.Common.Model.NetworkElementData data, global::BELROBEX.Common.Model.INetworkElement parent";

        private readonly string elementManagerNamespace;
        private readonly string networkConfiguratorNamespace;
        private readonly GenericDeviceDescription genericDeviceDescription;

        public ElementManagerTemplate(string elementManagerNamespace, string networkConfiguratorNamespace, GenericDeviceDescription genericDeviceDescription)
        {
            this.elementManagerNamespace = elementManagerNamespace;
            this.networkConfiguratorNamespace = networkConfiguratorNamespace;
            this.genericDeviceDescription = genericDeviceDescription;
        }

        public override string TransformText()
        {
            GenericDeviceDescription gdd = genericDeviceDescription;
            string baseArguments = "elementManager, data, parent";
            if (gdd.BaseType == GenericDeviceBaseType.Dorbevo)
            {
                baseArguments += ", global::BELROBEX.CodeGeneration.HelperClasses.DorbevoMonitoringFamily." + gdd.DorbevoMonitoringFamily;
            }

            WriteLine("// Generated from the generic device descriptions; changes are lost when the devices are generated again.");
            WriteLine("namespace {0}", elementManagerNamespace);
            WriteLine("{");
            WriteLine("    /// <summary>");
            WriteLine("    /// {0} ({1}, version {2}); in the network configurator: {3}.{4}.", Comment(gdd.Name), gdd.BaseType, gdd.Version, networkConfiguratorNamespace, gdd.GetClassName());
            WriteLine("    /// </summary>");
            WriteLine("    public class {0} : global::BELROBEX.GenericDevice.ElementManager.{1}", gdd.GetClassName(), gdd.BaseType);
            WriteLine("    {");
            WriteLine("        public {0}({1})", gdd.GetClassName(), ElementConstructorParameters);
            WriteLine("            : base({0})", baseArguments);
            WriteLine("        {");
            WriteLine("            SystemOid = {0};", Literal(gdd.SystemOid ?? string.Empty));
            WriteLine("            MonitoringTableOid = {0};", Literal(gdd.MonitoringTableOid ?? string.Empty));
            if (gdd.TrapReceivePortOverride.HasValue)
            {
                WriteLine("            TrapReceivePortOverride = {0};", gdd.TrapReceivePortOverride.Value.ToString(CultureInfo.InvariantCulture));
            }
            WriteProperties(gdd, gdd);
            WriteLine("        }");
            WriteLine();
            WriteLine("        public override int CycleIntervalDefaultValue");
            WriteLine("        {");
            WriteLine("            get {{ return {0}; }}", gdd.ActualCycleInterval.ToString(CultureInfo.InvariantCulture));
            WriteLine("        }");
            WriteLine();
            WriteLine("        protected override void EnableTraps(ref global::BELROBEX.Common.MethodResult result)");
            WriteLine("        {");
            WriteLine("            base.EnableTraps(ref result);");
            foreach (TrapRegistrationDescription trd in gdd.TrapRegistrations)
            {
                // A row index that is not a number registers the scalar object (instance 0).
                string rowIndex = int.TryParse(trd.RowIndex, NumberStyles.Integer, CultureInfo.InvariantCulture, out int index)
                    ? index.ToString(CultureInfo.InvariantCulture)
                    : "null";
                WriteLine("            // {0}", Comment(string.IsNullOrWhiteSpace(trd.Comment) ? trd.Name : trd.Comment));
                WriteLine("            PerformTrapRegistration({0}, {1}, {2}, global::BELROBEX.Common.SNMPType.{3}, ref result);",
                    Literal(trd.Oid ?? string.Empty), rowIndex, Literal(trd.Value ?? string.Empty), trd.SnmpType);
            }
            WriteLine("        }");
            WriteLine();
            WriteLine("        public override void GetPortTypeAndName(int portNumber, bool isLagPort, out string portType, out string portName, ref global::BELROBEX.Common.MethodResult result)");
            WriteLine("        {");
            // The compiler takes warnings for errors, so a device without ports gets no (empty) switch.
            if (gdd.Ports.Count > 0)
            {
                WriteLine("            switch (portNumber)");
                WriteLine("            {");
                for (int i = 0; i < gdd.Ports.Count; i++)
                {
                    WriteLine("                case {0}:", (i + 1).ToString(CultureInfo.InvariantCulture));
                    WriteLine("                    portType = {0};", Literal(gdd.Ports[i].GetClassName()));
                    WriteLine("                    portName = {0};", Literal(gdd.Ports[i].Name));
                    WriteLine("                    return;");
                }
                WriteLine("            }");
            }
            WriteLine("            base.GetPortTypeAndName(portNumber, isLagPort, out portType, out portName, ref result);");
            WriteLine("        }");
            if (gdd.Ports.Count > 0)
            {
                // A node made by the element manager (CreateNode) gets its ports, stored under it.
                WriteLine();
                WriteLine("        public override void CreateChildren(ref global::BELROBEX.Common.MethodResult result)");
                WriteLine("        {");
                WriteLine("            base.CreateChildren(ref result);");
                WriteLine("            for (int portNumber = 1; portNumber <= {0} && result.Success; portNumber++)", gdd.Ports.Count.ToString(CultureInfo.InvariantCulture));
                WriteLine("            {");
                WriteLine("                string portType, portName;");
                WriteLine("                GetPortTypeAndName(portNumber, false, out portType, out portName, ref result);");
                WriteLine("                var port = result.Success ? AddPort(portType, portNumber, portName, ref result) : null;");
                WriteLine("                if (port != null)");
                WriteLine("                {");
                WriteLine("                    AddToChildren(port, ref result);");
                WriteLine("                }");
                WriteLine("            }");
                WriteLine("        }");
            }
            WriteLine("    }");

            foreach (PortDescription port in gdd.Ports)
            {
                WriteLine();
                WriteLine("    /// <summary>");
                WriteLine("    /// Port {0} of {1}.", Comment(port.Name), Comment(gdd.Name));
                WriteLine("    /// </summary>");
                WriteLine("    public class {0} : global::BELROBEX.GenericDevice.ElementManager.MonitoredPort", port.GetClassName());
                WriteLine("    {");
                WriteLine("        public {0}({1})", port.GetClassName(), ElementConstructorParameters);
                WriteLine("            : base(elementManager, data, parent)");
                WriteLine("        {");
                WriteProperties(gdd, port);
                WriteLine("        }");
                WriteLine("    }");
            }

            WriteLine("}");
            return GenerationEnvironment.ToString();
        }

        /// <summary>
        /// Adds the properties of the device or port, each at its row index (the port's ifTable
        /// index filled in; an empty row index is the scalar instance 0). A property naming no
        /// definition of the device is left out.
        /// </summary>
        private void WriteProperties(GenericDeviceDescription gdd, IPropertyOwner owner)
        {
            foreach (DeviceDescriptionProperty property in owner.Properties)
            {
                PropertyDescription pd = FindPropertyDescription(gdd, property);
                if (pd == null)
                {
                    WriteLine("            // {0}: no property definition of that name", Comment(property.Name));
                    continue;
                }
                string rowIndex = owner.GetAdjustedRowIndex(property);
                WriteLine("            AddProperty(new {0}(this, {1}));", pd.GetClassName("Property"), Literal(string.IsNullOrWhiteSpace(rowIndex) ? "0" : rowIndex.Trim()));
            }
        }
    }
}
