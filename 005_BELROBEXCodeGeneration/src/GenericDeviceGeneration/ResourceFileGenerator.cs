/*
 * Writes the two outputs of a resource set from one dictionary: a designer source file produced by
 * a text template, and binary .resources files, each written by a ResourceWriter for one culture.
 * Both take the same resource dictionary, so the designer code and the binary file are built from
 * the same keys. Only a bare file name is passed to FileInfo, so outputs land in the current
 * working directory.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Resources;
using BELROBEX.CodeGeneration.Templates;

namespace BELROBEX.CodeGeneration.GenericDeviceGeneration
{
    internal static class ResourceFileGenerator
    {
        public static FileInfo GenerateResourceDesignerFile(string className, string @namespace, Dictionary<string, object> resources)
        {
            // A relative name resolves against the current directory, and WriteAllText replaces
            // any existing file of that name.
            var resourceDesignerFile = new FileInfo(className + ".Designer.cs");
            File.WriteAllText(resourceDesignerFile.FullName, GenerateResourceDesignerFileSourceCode(className, @namespace, resources));
            return resourceDesignerFile;
        }

        public static string GenerateResourceDesignerFileSourceCode(string className, string @namespace, Dictionary<string, object> resources)
        {
            var template = new ResourceDesignerFileTemplate(className, @namespace, resources);
            return template.TransformText();
        }

        public static FileInfo GenerateDefaultBinaryResourceFile(string baseFileName, string @namespace, Dictionary<string, object> resources)
        {
            // The invariant culture's ToString is empty, so this yields the neutral file name with
            // no culture segment.
            return GenerateBinaryResourceFile(baseFileName, @namespace, CultureInfo.InvariantCulture, resources);
        }

        public static FileInfo GenerateBinaryResourceFile(string baseFileName, string @namespace, CultureInfo cultureInfo, Dictionary<string, object> resources)
        {
            var cultureName = cultureInfo?.ToString();
            // Example: namespace "A.B", base "Res" and culture "de-DE" give
            // "A.B.Res.de-DE.resources"; a null or invariant culture gives "A.B.Res.resources".
            var resourceFile = new FileInfo(string.IsNullOrWhiteSpace(cultureName) ? $"{@namespace}.{baseFileName}.resources" : $"{@namespace}.{baseFileName}.{cultureName}.resources");
            // Disposing the writer generates and flushes the file, so the FileInfo is returned
            // only after the file is complete.
            using (var writer = new ResourceWriter(resourceFile.FullName))
            {
                foreach (var resource in resources)
                {
                    writer.AddResource(resource.Key, resource.Value);
                }
            }

            return resourceFile;
        }
    }

}
