/*
 * Finds the program's own assemblies on disk and answers queries over them. GetPathsToTry picks up
 * to three directories (current, bin, Modules) relative to the current directory.
 * DoGetAllTxcareAssemblies loads each DLL there whose file version names one of two fixed
 * companies and whose public key token matches this assembly's, or whose simple name is
 * GeneratedTypes. The combined, cached list feeds the derived-type, attribute and resource
 * queries, which scan the exported types or embedded resources of that list.
 */
using BELROBEX.Common.Extensions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;

namespace BELROBEX.Common.Util
{
    public static class AssemblyScanner
    {
        /// <summary>
        /// Public key token of the assembly holding this code, read once on first use and compared
        /// byte by byte.
        /// </summary>
        private static readonly Lazy<byte[]> MyToken = new Lazy<byte[]>(
            () => Assembly.GetExecutingAssembly().GetName().GetPublicKeyToken()
        );

        public static bool IsTxCareAssembly(this Assembly assembly)
        {
            return assembly.GetName().GetPublicKeyToken().SequenceEqual(MyToken.Value);
        }

        public static IEnumerable<Assembly> FilterTxCareAssemblies(this IEnumerable<Assembly> assemblies)
        {
            return assemblies.Where(a => a.IsTxCareAssembly());
        }

        private static IEnumerable<String> GetPathsToTry()
        {
            // Modules directory as part of the bin directory for BELROBEXAdmin
            // Built with the platform's separator: a backslash names no folder under Mono.
            var belrobexModulesDirectory = Path.Combine(".", "Modules");
            if (!Directory.Exists(belrobexModulesDirectory))
            {
                belrobexModulesDirectory = Path.Combine("..", "bin", "Modules");
            }
            if (!Directory.Exists(belrobexModulesDirectory))
            {
                belrobexModulesDirectory = Directory.GetCurrentDirectory();
            }
            Logging.Write(KnownTracer.Common, TracingLevel.Information, "Module Directory : " + Path.GetFullPath(belrobexModulesDirectory));

            // for unit test.
            string belrobexBinDirectory = ".\\bin";
            if (!Directory.Exists(belrobexBinDirectory))
            {
                belrobexBinDirectory = "..\\bin";
            }
            if (!Directory.Exists(belrobexBinDirectory))
            {
                belrobexBinDirectory = Directory.GetCurrentDirectory();
            }
            Logging.Write(KnownTracer.Common, TracingLevel.Information, "Bin Directory : " + Path.GetFullPath(belrobexBinDirectory));

            string currentDirectory = Directory.GetCurrentDirectory();
            Logging.Write(KnownTracer.Common, TracingLevel.Information, "Current Directory : " + Path.GetFullPath(currentDirectory));

            var comparer = new PredicatedEqualityComparer<string>((x, y) => string.Equals(x, y, StringComparison.OrdinalIgnoreCase));

            // Paths resolve against the current directory, not the executable's folder. Example:
            // when neither bin folder exists, the bin path falls back to the current directory and
            // the case-insensitive Distinct drops it, leaving the current and Modules directories
            // in that order.
            var directories = new string[]
            {
                Path.GetFullPath(currentDirectory),
                Path.GetFullPath(belrobexBinDirectory),
                Path.GetFullPath(belrobexModulesDirectory),
            }.Distinct(comparer); // Has more relevance, when not all 3 directories are available at the same time
            return directories;
        }

        /// <summary>
        /// Filled on the first successful GetAllTxcareAssemblies call, after which the same list
        /// instance is returned. A DuplicateNameException during the scan leaves it null, so the
        /// next call scans again.
        /// </summary>
        static List<Assembly> cachedAllTxcareAssemblies;

        public static List<Assembly> GetAllTxcareAssemblies()
        {
            if (cachedAllTxcareAssemblies == null)
            {
                var knownAssemblies = new List<Assembly>();
                foreach (var path in GetPathsToTry())
                {
                    // One list is shared across all directories, so a matching assembly with the
                    // same full name in two different directories throws DuplicateNameException.
                    DoGetAllTxcareAssemblies(path, ref knownAssemblies);
                }
                cachedAllTxcareAssemblies = knownAssemblies;
            }
            return cachedAllTxcareAssemblies;
        }

        /// <summary>
        /// Scans only the first existing brand directory and returns the first qualifying DLL in
        /// Directory.GetFiles order; when none qualifies, First throws InvalidOperationException.
        /// </summary>
        public static Assembly GetBrandAssembly()
        {
            var knownAssemblies = new List<Assembly>();

            String path = ".\\Brand";

            if (!Directory.Exists(path))
            {
                // For test case
                path = "..\\bin\\Brand\\";
            }

            if (!Directory.Exists(path))
            {
                path = Directory.GetCurrentDirectory();
            }

            Logging.Write(KnownTracer.Common, TracingLevel.Information, "Brand Directory : " + Path.GetFullPath(path));

            DoGetAllTxcareAssemblies(path, ref knownAssemblies);
            return knownAssemblies.First();
        }

        private static void DoGetAllTxcareAssemblies(string directory, ref List<Assembly> knownAssemblies)
        {
            if (!Directory.Exists(directory)) return;
            Logging.Write(KnownTracer.Common, TracingLevel.Debug, "Loading assemblies from {0}", Path.GetFullPath(directory));
            var pubKeyToken = MyToken.Value;
            var dlls = Directory.GetFiles(directory, "*.dll");
            foreach (var dll in dlls)
            {
                // FileVersionInfo reads the version resource without loading the assembly, so
                // files from other vendors are rejected before any load.
                var versionInfo = FileVersionInfo.GetVersionInfo(dll);
                // All Txcare and partner Assemblies include "DRAVATRO Systems NV" or Dorbevo as their CompanyName
                var isTxCareAssembly = versionInfo.CompanyName != null && (versionInfo.CompanyName.Equals("DRAVATRO Systems NV", StringComparison.OrdinalIgnoreCase)
                        || versionInfo.CompanyName.Equals("Dorbevo Automation and Control GmbH", StringComparison.OrdinalIgnoreCase));

                if (isTxCareAssembly)
                {
                    // GetAssemblyName reads the identity from metadata without loading the
                    // assembly into the AppDomain.
                    var assemblyName = AssemblyName.GetAssemblyName(dll);
                    if (assemblyName.GetPublicKeyToken().SequenceEqual(pubKeyToken) || assemblyName.Name.Equals("GeneratedTypes"))
                    {
                        // Duplicates are detected by full name, which includes version, culture
                        // and public key token.
                        var assembly = knownAssemblies.FirstOrDefault(a => a.FullName.Equals(assemblyName.FullName));
                        if (assembly == null)
                        {
                            knownAssemblies.Add(Assembly.LoadFrom(dll));
                            Logging.Write(KnownTracer.Common, TracingLevel.Debug, "Loaded assembly {0}", Path.GetFullPath(dll));
                        }
                        else
                        {
                            var msg = $"Tried to load duplicate assembly '{assembly.GetName().Name}' from '{Path.GetFullPath(dll)}'. Previously loaded from '{assembly.Location}'.";
                            Logging.Write(KnownTracer.Common, TracingLevel.Error, msg);
                            throw new DuplicateNameException(msg);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Filled on first use. Because the test is emptiness, a scan that finds no resources is
        /// repeated on every call.
        /// </summary>
        static readonly HashSet<string> resourceNames = new HashSet<string>();

        // Includes even module resources
        public static HashSet<string> GetAllTxcareResources()
        {
            if (!resourceNames.Any())
            {
                foreach (var assembly in GetAllTxcareAssemblies())
                {
                    // Only the stream named after the assembly plus .g.resources is read;
                    // assemblies without it add nothing. Keys are lower-cased with the invariant
                    // culture, and repeats collapse in the set.
                    using (var stream = assembly.GetManifestResourceStream(assembly.GetName().Name + ".g.resources"))
                    {
                        if (stream != null)
                        {
                            var enumerator = new ResourceSet(stream).Cast<DictionaryEntry>();
                            resourceNames.AddRange(enumerator.Select(x => x.Key.ToString().ToLowerInvariant()));
                        }
                    }
                }
            }
            return resourceNames;
        }

        static readonly Dictionary<string, Type[]> derivedTypesCache = new Dictionary<string, Type[]>();

        /// <summary>
        /// Returns a Type array with the subtypes of the given type.
        /// You can reduce the number of possibilities by only passing classes or interfaces.  
        /// </summary>
        /// <param name="parent">Supertype for which we want to get subtypes. Interface or class.</param>
        /// <param name="useCaching">Whether to use caching.</param>
        /// <returns>A Type[] with all subtypes</returns>
        /// <example>Getting the subtypes of all report templates
        /// <code>Type parentType = typeof(IReportTemplate);
        /// Type[] derivedTypes = AssemblyScanner.GetAllDerivedTypesFrom(parentType);
        /// </code>
        /// </example>
        public static Type[] GetAllDerivedTypesFrom(Type parent, bool useCaching = true)
        {
            if (!useCaching)
            {
                return DoGetAllDerivedTypesFrom(parent);
            }

            // Cached by the parent type's FullName. With useCaching false the result is neither
            // read from nor stored in the cache.
            var key = parent.FullName;
            if (!derivedTypesCache.ContainsKey(key))
            {
                var result = DoGetAllDerivedTypesFrom(parent);
                derivedTypesCache.Add(key, result);
            }
            return derivedTypesCache[key];
        }

        private static Type[] DoGetAllDerivedTypesFrom(Type parent)
        {
            var knownTypes = new List<Type>();

            foreach (var assembly in GetAllTxcareAssemblies())
            {
                foreach (Type furryAnimal in assembly.GetExportedTypes())
                {
                    // IsAssignableFrom is also true for the parent itself, so an exported parent
                    // type appears in the result unless the interface filter below removes it.
                    if (parent.IsAssignableFrom(furryAnimal))
                    {
                        knownTypes.AddIfNotInList(furryAnimal);
                        Logging.Write(KnownTracer.Common, TracingLevel.Debug, "Loaded type {0} derived from {1}", furryAnimal, parent);
                    }
                }
            }
            // For an interface parent, interfaces and abstract classes are removed so only
            // instantiable classes remain. For a class parent, abstract subclasses and the parent
            // itself stay.
            if (parent.IsInterface)
            {
                knownTypes.RemoveAll(t => !t.IsClass || t.IsAbstract);
            }
            return knownTypes.ToArray();
        }

        public static List<Type> GetAllTypesWithAttribute(string directory, Type attribute)
        {
            var knownTypes = new List<Type>();

            foreach (var assembly in GetAllTxcareAssemblies())
            {
                foreach (Type furryAnimal in assembly.GetExportedTypes())
                {
                    // With inherit false, only attributes declared directly on the type count, not
                    // ones declared on its base classes.
                    if (Attribute.IsDefined(furryAnimal, attribute, false))
                    {
                        knownTypes.AddIfNotInList(furryAnimal);
                        Logging.Write(KnownTracer.Common, TracingLevel.Debug, "Loaded type {0} with attribute from {1}", furryAnimal, attribute);
                    }
                }
            }
            return knownTypes;
        }
    }
}
