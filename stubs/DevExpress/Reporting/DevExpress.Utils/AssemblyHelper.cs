// Stand-in for DevExpress.Utils.AssemblyHelper (DevExpress.Data): finds the resources compiled into an
// assembly, by manifest name or in its "<name>.g.resources" set.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;

namespace DevExpress.Utils
{
    public static class AssemblyHelper
    {
        // The assembly's .g.resources entries (empty when it has none).
        public static IEnumerable GetResources(Assembly assembly)
        {
            Stream stream = assembly.GetManifestResourceStream(assembly.GetName().Name + ".g.resources");
            if (stream == null)
                return new DictionaryEntry[0];
            using (var reader = new ResourceReader(stream))
                return reader.Cast<DictionaryEntry>().ToArray();
        }

        // The named resource: a .g.resources entry (name case-insensitive, '/' separated) or a
        // manifest resource; with throwIfNotFound a missing one throws.
        public static Stream GetResourceStream(Assembly assembly, string path, bool throwIfNotFound)
        {
            foreach (DictionaryEntry entry in GetResources(assembly))
                if (string.Equals(entry.Key.ToString(), path, StringComparison.OrdinalIgnoreCase) && entry.Value is Stream)
                    return (Stream)entry.Value;
            Stream stream = assembly.GetManifestResourceStream(path);
            if (stream == null && throwIfNotFound)
                throw new ArgumentException("Resource not found: " + path, "path");
            return stream;
        }

        public static Uri GetResourceUri(Assembly assembly, string path)
        {
            return new Uri(string.Format("pack://application:,,,/{0};component/{1}", assembly.GetName().Name, path.TrimStart('/')), UriKind.Absolute);
        }
    }
}
