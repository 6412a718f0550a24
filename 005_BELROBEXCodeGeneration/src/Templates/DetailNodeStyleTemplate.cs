using System;
using System.Globalization;
using System.Linq;
using BELROBEX.CodeGeneration.HelperClasses;

namespace BELROBEX.CodeGeneration.Templates
{
    /// <summary>
    /// The node style of one generic device in the detail view: a generic device node large enough
    /// to hold its ports at their relative locations (each port node 42 by 16, the node at least
    /// 90 by 20), with those locations by port type. Generated only where the GUI model is among
    /// the suite assemblies.
    /// </summary>
    public class DetailNodeStyleTemplate : TemplateBase
    {
        private const double PortNodeWidth = 42.0;
        private const double PortNodeHeight = 16.0;

        private readonly string @namespace;
        private readonly GenericDeviceDescription genericDeviceDescription;

        public DetailNodeStyleTemplate(string @namespace, GenericDeviceDescription genericDeviceDescription)
        {
            this.@namespace = @namespace;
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

            double width = Math.Max(90, gdd.Ports.Select(p => p.RelativeLocation.X + PortNodeWidth).DefaultIfEmpty(0).Max());
            double height = Math.Max(20, gdd.Ports.Select(p => p.RelativeLocation.Y + PortNodeHeight).DefaultIfEmpty(0).Max());

            WriteLine("namespace {0}", @namespace);
            WriteLine("{");
            WriteLine("    /// <summary>");
            WriteLine("    /// {0} in the detail view.", Comment(gdd.Name));
            WriteLine("    /// </summary>");
            WriteLine("    public class {0} : global::BELROBEX.EvveLia.GenericDeviceNodeStyle", gdd.GetClassName("DetailNodeStyle"));
            WriteLine("    {");
            WriteLine("        private static readonly global::yWorks.Canvas.Geometry.Structs.SizeD nodeSize = new global::yWorks.Canvas.Geometry.Structs.SizeD {{ Width = {0}, Height = {1} }};",
                width.ToString("R", CultureInfo.InvariantCulture), height.ToString("R", CultureInfo.InvariantCulture));
            WriteLine();
            WriteLine("        /// <summary>");
            WriteLine("        /// The top left corner of each port on the node, by port type.");
            WriteLine("        /// </summary>");
            WriteLine("        public static readonly global::System.Collections.Generic.Dictionary<string, global::yWorks.Canvas.Geometry.Structs.PointD> PortLocations =");
            WriteLine("            new global::System.Collections.Generic.Dictionary<string, global::yWorks.Canvas.Geometry.Structs.PointD>");
            WriteLine("            {");
            foreach (PortDescription port in gdd.Ports)
            {
                WriteLine("                {{ {0}, new global::yWorks.Canvas.Geometry.Structs.PointD({1}, {2}) }},", Literal(port.GetClassName()),
                    port.RelativeLocation.X.ToString("R", CultureInfo.InvariantCulture), port.RelativeLocation.Y.ToString("R", CultureInfo.InvariantCulture));
            }
            WriteLine("            };");
            WriteLine();
            WriteLine("        public override global::yWorks.Canvas.Geometry.Structs.SizeD NodeSize");
            WriteLine("        {");
            WriteLine("            get { return nodeSize; }");
            WriteLine("        }");
            WriteLine("    }");
            WriteLine("}");
            return GenerationEnvironment.ToString();
        }
    }
}
