using System.Globalization;
using System.Reflection;

namespace BELROBEX.CodeGeneration.Templates
{
    /// <summary>
    /// The assembly attributes of the generated types assembly (invariant culture) and of each of
    /// its satellite assemblies (one culture each). They carry the suite's company, product and
    /// version, so that AssemblyScanner loads GeneratedTypes as a suite assembly and the resource
    /// manager accepts the satellites as belonging to it.
    /// </summary>
    public class AssemblyInfoTemplate : TemplateBase
    {
        private readonly CultureInfo culture;

        public AssemblyInfoTemplate(CultureInfo culture)
        {
            this.culture = culture;
        }

        public override string TransformText()
        {
            Assembly suiteAssembly = typeof(AssemblyInfoTemplate).Assembly;
            string company = suiteAssembly.GetCustomAttribute<AssemblyCompanyAttribute>()?.Company ?? string.Empty;
            string product = suiteAssembly.GetCustomAttribute<AssemblyProductAttribute>()?.Product ?? string.Empty;
            string version = suiteAssembly.GetName().Version.ToString();
            // The invariant culture has an empty name: the main assembly, which holds the types.
            string cultureName = culture == null ? string.Empty : culture.Name;

            WriteLine("// Generated from the generic device descriptions; changes are lost when the devices are generated again.");
            WriteLine("using System.Reflection;");
            WriteLine();
            WriteLine("[assembly: AssemblyTitle({0})]", Literal(cultureName.Length == 0 ? "GeneratedTypes" : "GeneratedTypes.resources"));
            WriteLine("[assembly: AssemblyDescription(\"Generic devices generated from their descriptions\")]");
            WriteLine("[assembly: AssemblyCompany({0})]", Literal(company));
            WriteLine("[assembly: AssemblyProduct({0})]", Literal(product));
            WriteLine("[assembly: AssemblyVersion({0})]", Literal(version));
            WriteLine("[assembly: AssemblyFileVersion({0})]", Literal(version));
            WriteLine("[assembly: AssemblyCulture({0})]", Literal(cultureName));
            return GenerationEnvironment.ToString();
        }
    }
}
