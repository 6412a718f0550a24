using System.Collections.Generic;
using System.Linq;

namespace BELROBEX.CodeGeneration.Templates
{
    /// <summary>
    /// The strongly typed resource class of the generated types (as a .Designer.cs file would hold
    /// it): its ResourceManager reads the embedded "{namespace}.{className}.resources" and the
    /// satellite assemblies, and each resource is a static property of its key, texts as string,
    /// images as byte[].
    /// </summary>
    public class ResourceDesignerFileTemplate : TemplateBase
    {
        private readonly string className;
        private readonly string @namespace;
        private readonly Dictionary<string, object> resources;

        public ResourceDesignerFileTemplate(string className, string @namespace, Dictionary<string, object> resources)
        {
            this.className = className;
            this.@namespace = @namespace;
            this.resources = resources;
        }

        public override string TransformText()
        {
            WriteLine("// Generated from the generic device descriptions; changes are lost when the devices are generated again.");
            WriteLine("namespace {0}", @namespace);
            WriteLine("{");
            WriteLine("    /// <summary>");
            WriteLine("    /// The texts and images of the generic devices, in the culture of the current UI thread.");
            WriteLine("    /// </summary>");
            WriteLine("    public class {0}", className);
            WriteLine("    {");
            WriteLine("        private static global::System.Resources.ResourceManager resourceMan;");
            WriteLine();
            WriteLine("        public static global::System.Resources.ResourceManager ResourceManager");
            WriteLine("        {");
            WriteLine("            get");
            WriteLine("            {");
            WriteLine("                if (resourceMan == null)");
            WriteLine("                {");
            WriteLine("                    resourceMan = new global::System.Resources.ResourceManager({0}, typeof({1}).Assembly);", Literal(@namespace + "." + className), className);
            WriteLine("                }");
            WriteLine("                return resourceMan;");
            WriteLine("            }");
            WriteLine("        }");
            WriteLine();
            WriteLine("        /// <summary>");
            WriteLine("        /// The culture the resources are read in; null for the current UI culture.");
            WriteLine("        /// </summary>");
            WriteLine("        public static global::System.Globalization.CultureInfo Culture { get; set; }");

            foreach (KeyValuePair<string, object> resource in resources.OrderBy(r => r.Key, System.StringComparer.Ordinal))
            {
                WriteLine();
                if (resource.Value is string text)
                {
                    WriteLine("        /// <summary>");
                    WriteLine("        /// {0}", Comment(text));
                    WriteLine("        /// </summary>");
                    WriteLine("        public static string {0}", resource.Key);
                    WriteLine("        {");
                    WriteLine("            get {{ return ResourceManager.GetString({0}, Culture); }}", Literal(resource.Key));
                    WriteLine("        }");
                }
                else
                {
                    string typeName = resource.Value is byte[] ? "byte[]" : "object";
                    WriteLine("        public static {0} {1}", typeName, resource.Key);
                    WriteLine("        {");
                    WriteLine("            get {{ return ({0})ResourceManager.GetObject({1}, Culture); }}", typeName, Literal(resource.Key));
                    WriteLine("        }");
                }
            }

            WriteLine("    }");
            WriteLine("}");
            return GenerationEnvironment.ToString();
        }
    }
}
