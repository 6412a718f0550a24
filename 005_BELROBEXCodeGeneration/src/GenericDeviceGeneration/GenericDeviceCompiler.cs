/*
 * Turns a list of generic device descriptions into a compiled .NET assembly, plus one
 * resource-only satellite assembly per extra culture, all written under the working directory.
 * GenerateGenericDevices drives the run: it clears earlier output and validates the descriptions.
 * It then stamps each description, port, property and alarm with a hash-based class-name prefix,
 * gives each alarm a sequential code id, and gathers localized resources keyed by culture. The
 * main assembly is compiled from template-generated C# plus the invariant resources, and each
 * other culture gets its own resource assembly. Binary resource files written during the run are
 * tracked in a shared static list and deleted at the end, whether or not compilation succeeded.
 */
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.IO;
using System.Reflection;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using Microsoft.CSharp;
using BELROBEX.Common;
using BELROBEX.Common.Util;
using BELROBEX.CodeGeneration.Templates;
using BELROBEX.CodeGeneration.HelperClasses;
using BELROBEX.Common.Resources;

namespace BELROBEX.CodeGeneration.GenericDeviceGeneration
{
    public static class GenericDeviceCompiler
    {
        #region Constants

        /// <summary>
        /// Evaluated once, when the class is first used, so every output and reference path below
        /// follows the process's working directory at that moment rather than the executable's
        /// location.
        /// </summary>
        public static readonly string BinFolder = Directory.GetCurrentDirectory();
        /// <summary>
        /// The main assembly goes here directly; satellite assemblies go into one subfolder per
        /// culture beneath it.
        /// </summary>
        public static readonly string GeneratedTypesFolder = Path.Combine(BinFolder, "GeneratedTypes", "Assemblies");
        public static readonly string GeneratedSourceCodeFolder = Path.Combine(BinFolder, "GeneratedTypes", "SourceCode");
        public static readonly string ModulesFolder = Path.Combine(BinFolder, "Modules");

        /// <summary>
        /// CheckGenericDeviceDescriptionsValid applies this limit to device names and also to port,
        /// property and alarm names; a name of exactly 50 characters passes, 51 fails.
        /// </summary>
        public const int DeviceNameMaximumLength = 50;
        /// <summary>
        /// A device with 257 ports is rejected; 256 is accepted.
        /// </summary>
        public const int MaximumNumberPortsPerGenericDevice = 256;

        /// <summary>
        /// Root namespace for the generated resources; CheckGenericDeviceDescriptionsValid also
        /// uses it as a prefix test to tell earlier generated types apart from other registered
        /// types with the same name.
        /// </summary>
        public const string GeneratedTypesDefaultNamespace = "BELROBEX.GeneratedDevices";
        public const string GeneratedTypesAssemblyFileName = "GeneratedTypes.dll";
        /// <summary>
        /// Every culture-specific resource assembly shares this file name and differs only by
        /// folder, for example GeneratedTypes/Assemblies/fr-FR/GeneratedTypes.resources.dll.
        /// </summary>
        public const string GeneratedTypesSatelliteAssemblyFileName = "GeneratedTypes.resources.dll";

        #endregion

        #region Private Fields

        /// <summary>
        /// Binary resource files created during a run; GenerateResourceFile fills it and
        /// DeleteTempFiles empties it in the finally block of GenerateGenericDevices. Being static,
        /// it is shared by every call.
        /// </summary>
        private static readonly List<FileInfo> TempFiles = new List<FileInfo>();

        #endregion

        #region Public Methods 

        /// <summary>
        /// Runs the whole pipeline and reports failure through result rather than by throwing. It
        /// returns null only when validation fails; any later exception, compile errors included,
        /// is logged and added to result, and the results gathered so far are still returned, so
        /// callers must check result before trusting the list. Step order matters: prefixes and
        /// alarm ids are written onto the descriptions before resources and templates read them.
        /// </summary>
        public static List<CompilerResults> GenerateGenericDevices(List<GenericDeviceDescription> genericDeviceDescriptions, Dictionary<string, byte[]> genericDeviceImages, out MethodResult result)
        {
            result = MethodResult.OK;

            List<CompilerResults> compilerResults = new List<CompilerResults>();
            // Drops paths left from an earlier call before any resource file can be recorded for
            // this one.
            TempFiles.Clear();

            try
            {
                Logging.Write(KnownTracer.GenericDevices, TracingLevel.Information, "Generate Generic Devices");

                Logging.Write(KnownTracer.GenericDevices, TracingLevel.Information, "Delete Previous Files");
                // Runs before validation, so a rejected request still removes the previous
                // assemblies and sources.
                DeletePreviousFiles();

                Logging.Write(KnownTracer.GenericDevices, TracingLevel.Information, "Check Generic Device Descriptions Valid");
                // Stops at the first problem found; on failure nothing is generated, and the
                // finally block still runs.
                CheckGenericDeviceDescriptionsValid(genericDeviceDescriptions, ref result);
                if (!result.Success)
                    return null;

                Logging.Write(KnownTracer.GenericDevices, TracingLevel.Information, "Generate Class Name Prefixes");
                GenerateClassNamePrefixes(genericDeviceDescriptions);

                Logging.Write(KnownTracer.GenericDevices, TracingLevel.Information, "Generate Alarm Code Ids");
                GenerateAlarmCodeIds(genericDeviceDescriptions);

                Logging.Write(KnownTracer.GenericDevices, TracingLevel.Information, "Get Resources");
                Dictionary<CultureInfo, Dictionary<string, object>> resources = GetResources(genericDeviceDescriptions, genericDeviceImages);

                Logging.Write(KnownTracer.GenericDevices, TracingLevel.Information, "Create Main Assembly");
                // GetResources always creates the invariant culture entry, so this lookup cannot
                // miss; these resources are embedded in the main assembly.
                CompilerResults mainCompilerResults = CreateAssembly(genericDeviceDescriptions, resources[CultureInfo.InvariantCulture]);
                compilerResults.Add(mainCompilerResults);

                Logging.Write(KnownTracer.GenericDevices, TracingLevel.Information, "Create Satellite Assemblies");
                foreach (KeyValuePair<CultureInfo, Dictionary<string, object>> kvp in resources)
                {
                    // Skip the invariant culture, as it is bundled in the main assembly
                    if (Equals(kvp.Key, CultureInfo.InvariantCulture))
                        continue;

                    // Each remaining culture came from a translation found in the descriptions, so
                    // only cultures with at least one translated text get a satellite assembly.
                    CompilerResults satteliteAssemblyResults = CreateSatelliteAssembly(kvp.Key, kvp.Value);
                    compilerResults.Add(satteliteAssemblyResults);
                }

                // Compilation reports source errors instead of throwing, so they are turned into
                // an exception here; warnings are dropped and each error text becomes one inner
                // exception, which the catch below logs and records.
                if (compilerResults.Any(cr => cr.Errors.HasErrors))
                {
                    List<Exception> exceptions = new List<Exception>();
                    foreach (CompilerResults cr in compilerResults)
                    {
                        foreach (CompilerError error in cr.Errors.Cast<CompilerError>().Where(e => !e.IsWarning))
                        {
                            exceptions.Add(new Exception(error.ErrorText));
                        }
                    }

                    throw new AggregateException(exceptions);
                }
            }
            catch (Exception ex)
            {
                // For an AggregateException, ex.ToString() includes the inner exceptions, so the
                // log and the error code carry every compiler error text.
                Logging.Write(KnownTracer.GenericDevices, TracingLevel.Error, string.Format("Error generating the generic devices.{0}{1}", Environment.NewLine, ex));
                result.AddErrorCode(new BDMethodResult(BDErrorCode.generatingGenericDevicesFailed, ex.ToString()));
            }
            finally
            {
                // Removes the binary resource files whether compilation succeeded, failed or
                // validation returned early.
                DeleteTempFiles();
            }

            return compilerResults;
        }

        /// <summary>
        /// Empties both output trees, culture subfolders included, by deleting the files one by
        /// one; the folders themselves remain. A file held open elsewhere makes File.Delete throw,
        /// which GenerateGenericDevices catches and reports.
        /// </summary>
        private static void DeletePreviousFiles()
        {
            // Delete generated assemblies
            if (Directory.Exists(GeneratedTypesFolder))
            {
                foreach (string filePath in Directory.EnumerateFiles(GeneratedTypesFolder, "*.*", SearchOption.AllDirectories))
                {
                    File.Delete(filePath);
                }
            }

            // Delete generated source code
            if (Directory.Exists(GeneratedSourceCodeFolder))
            {
                foreach (string filePath in Directory.EnumerateFiles(GeneratedSourceCodeFolder, "*.*", SearchOption.AllDirectories))
                {
                    File.Delete(filePath);
                }
            }
        }

        /// <summary>
        /// Reports the first rule broken and stops, so later descriptions are not examined. The
        /// checks run in this order: duplicate device names across the list, clash with an already
        /// registered type, device name length, port count, duplicate port names, then port,
        /// property and alarm name lengths.
        /// </summary>
        internal static void CheckGenericDeviceDescriptionsValid(List<GenericDeviceDescription> genericDeviceDescriptions, ref MethodResult result)
        {
            // NOTE: The passed by reference result is set from here for all pertinent error codes

            if (genericDeviceDescriptions.Select(gdd => gdd.Name).Distinct(StringComparer.OrdinalIgnoreCase).Count() < genericDeviceDescriptions.Count)
            {
                result.AddErrorCode(new BDMethodResult(BDErrorCode.duplicateGenericDeviceNames));
                return;
            }

            // Registered types are looked up so a generated device cannot take the name of an
            // existing device type.
            RegisteredTypeCollection registeredTypeCollection = new RegisteredTypeCollection(TypeDestination.NetworkConfiguratorNode);

            foreach (GenericDeviceDescription gdd in genericDeviceDescriptions)
            {
                // Check that registered device types with the same name either do not exist or are in the default namespace
                if (registeredTypeCollection.ContainsType(gdd.Name))
                {
                    // A same-named type whose full name starts with the generated namespace is an
                    // earlier generated device and is allowed. If FullName is null, the comparison
                    // yields null rather than false, so no error is raised.
                    if (registeredTypeCollection.GetType(gdd.Name).FullName?.StartsWith(GeneratedTypesDefaultNamespace) == false)
                    {
                        result.AddErrorCode(new BDMethodResult(BDErrorCode.duplicateGenericDeviceNames, gdd.Name));
                        return;
                    }
                }

                // Check device name length
                if (gdd.Name.Length > DeviceNameMaximumLength)
                {
                    result.AddErrorCode(new BDMethodResult(BDErrorCode.descriptionNameTooLong, gdd.Name, DeviceNameMaximumLength));
                    return;
                }

                // The port count is checked before any port name, so an oversized device reports
                // the count first.
                if (gdd.Ports.Count > MaximumNumberPortsPerGenericDevice)
                {
                    result.AddErrorCode(new BDMethodResult(BDErrorCode.tooManyPortsOnGenericDevice, gdd.Name, gdd.Ports.Count, MaximumNumberPortsPerGenericDevice));
                    return;
                }

                // Port names must be unique within one device, again ignoring case; the same port
                // name on two different devices is allowed.
                if (gdd.Ports.Select(p => p.Name).Distinct(StringComparer.OrdinalIgnoreCase).Count() < gdd.Ports.Count)
                {
                    result.AddErrorCode(new BDMethodResult(BDErrorCode.duplicatePortNames, gdd.Name));
                    return;
                }

                // Check port name length
                foreach (PortDescription pd in gdd.Ports)
                {
                    // Port names reuse the device name limit of 50 characters.
                    if (pd.Name.Length > DeviceNameMaximumLength)
                    {
                        result.AddErrorCode(new BDMethodResult(BDErrorCode.descriptionNameTooLong, pd.Name, DeviceNameMaximumLength));
                        return;
                    }
                }

                // Check property descriptions length
                foreach (PropertyDescription pd in gdd.PropertyDescriptions)
                {
                    if (pd.Name.Length > DeviceNameMaximumLength)
                    {
                        result.AddErrorCode(new BDMethodResult(BDErrorCode.descriptionNameTooLong, pd.Name, DeviceNameMaximumLength));
                        return;
                    }
                }

                // Alarm names follow the same limit; one long alarm name rejects the whole
                // request.
                foreach (AlarmDescription ad in gdd.AlarmDescriptions)
                {
                    if (ad.Name.Length > DeviceNameMaximumLength)
                    {
                        result.AddErrorCode(new BDMethodResult(BDErrorCode.descriptionNameTooLong, ad.Name, DeviceNameMaximumLength));
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Generates a hash value and string equivalent for each generic definition.<br/>
        /// Namespace - BELROBEX.GeneratedDevices.ElementManager<br/>
        /// Managers - IAlarmManager, IElementManagerProperties, IElementManager, ISnmpManager<br/>
        /// GUIs - IGenericDeviceCreationGUI, IDetailViewGUI, IDetailNodeStyle<br/>
        /// We need the prefix included because it is possible to have a port with the same name 
        /// as the generic definition and device creation control needs to be generated.
        /// </summary>
        /// <param name="genericDeviceDescriptions"></param>
        internal static void GenerateClassNamePrefixes(List<GenericDeviceDescription> genericDeviceDescriptions)
        {
            // UnicodeEncoding feeds the UTF-16 little-endian bytes of each name to the hash, so
            // prefixes depend on the exact characters, including case. One MD5 instance is reused
            // for every hash and disposed after the loop.
            UnicodeEncoding encoding = new UnicodeEncoding();
            using (MD5CryptoServiceProvider md5CSP = new MD5CryptoServiceProvider())
            {
                foreach (GenericDeviceDescription gdd in genericDeviceDescriptions)
                {
                    // Generate a hash value for the generic device description name string
                    string deviceNameHash = GenerateHash(gdd.Name, encoding, md5CSP);
                    // Every member prefix below starts with this device hash, so members of
                    // different devices get different prefixes even when their own names match.
                    gdd.UniqueClassNamePrefix = "G_" + deviceNameHash;

                    for (int i = 0; i < gdd.Ports.Count; i++)
                    {
                        PortDescription port = gdd.Ports[i];

                        // Concatenate the port name and port number to account for 
                        // cases where the same port name appears more than once and 
                        // generate a hash value for the result
                        string portNameHash = GenerateHash(string.Format("{0} P{1}", port.Name, i + 1), encoding, md5CSP);
                        port.UniqueClassNamePrefix = "G_" + deviceNameHash + "_" + portNameHash;
                    }

                    for (int i = 0; i < gdd.PropertyDescriptions.Count; i++)
                    {
                        PropertyDescription propDesc = gdd.PropertyDescriptions[i];

                        // Concatenate the property description name with its number to account for 
                        // cases where the same property description name appears more than once and 
                        // generate a hash value for the result
                        string striName = string.Format("{0} PD{1}", propDesc.Name, i + 1);
                        string propertyDescriptionNameHash = GenerateHash(striName, encoding, md5CSP);
                        propDesc.UniqueClassNamePrefix = "G_" + deviceNameHash + "_" + propertyDescriptionNameHash;
                    }

                    for (int i = 0; i < gdd.AlarmDescriptions.Count; i++)
                    {
                        AlarmDescription alarmDesc = gdd.AlarmDescriptions[i];

                        // Concatenate the alarm description name with its number to account for 
                        // cases where the same alarm description name appears more than once and 
                        // generate a hash value for the result
                        string alarmDescriptionNameHash = GenerateHash(string.Format("{0} AD{1}", alarmDesc.Name, i + 1), encoding, md5CSP);
                        alarmDesc.UniqueClassNamePrefix = "G_" + deviceNameHash + "_" + alarmDescriptionNameHash;
                    }
                }
            }
        }

        /// <summary>
        /// Generates an id for each alarm.<br/>
        /// This methodology is used for optimized compilation (e.g. alarm trace logging).
        /// </summary>
        /// <param name="genericDeviceDescriptions"></param>
        internal static void GenerateAlarmCodeIds(List<GenericDeviceDescription> genericDeviceDescriptions)
        {
            // Ids run across all devices rather than restarting per device: with two alarms on the
            // first device and three on the second, the ids are 0, 1, 2, 3 and 4. They follow list
            // order, so reordering devices or alarms renumbers them.
            int codeId = 0;
            foreach (GenericDeviceDescription gsd in genericDeviceDescriptions)
            {
                foreach (AlarmDescription ad in gsd.AlarmDescriptions)
                {
                    ad.CodeId = codeId++;
                }
            }
        }

        /// <summary>
        /// Returns the first 8 hex digits, i.e. the first 4 hash bytes, in lower case.
        /// BitConverter.ToString writes upper-case byte pairs joined by dashes, so bytes 0x1F,
        /// 0xA0, 0x05, 0xC3 become "1F-A0-05-C3-..." and end as "1fa005c3". Substring needs at
        /// least 4 hash bytes; MD5 gives 16.
        /// </summary>
        private static string GenerateHash(string input, Encoding encoding, HashAlgorithm hashAlgorithm)
        {
            byte[] data = encoding.GetBytes(input);
            return BitConverter.ToString(hashAlgorithm.ComputeHash(data)).Replace("-", String.Empty).Substring(0, 8).ToLower();
        }

        /// <summary>
        /// Produces the C# sources for the main assembly as template output strings: three shared
        /// files followed by seven per device, so two devices give 17 sources. Each per-device
        /// template receives fully qualified names built from the same class name under the
        /// ElementManager, NetworkConfigurator or GUI namespace. In GenerateGenericDevices it runs
        /// after the prefix and alarm id steps, so the descriptions already carry those values.
        /// </summary>
        internal static List<string> GenerateSourceCode(List<GenericDeviceDescription> genericDeviceDescriptions)
        {
            List<string> sources = new List<string>();

            // Generate the assembly information file
            {
                // The invariant culture marks this as the neutral main assembly;
                // CreateSatelliteAssembly uses the same template with a specific culture.
                AssemblyInfoTemplate assemblyInfoTemplate = new AssemblyInfoTemplate(CultureInfo.InvariantCulture);
                sources.Add(assemblyInfoTemplate.TransformText());
            }

            // Generate a resgistered type and associated resources file
            {
                Registered_TypesTemplate registeredTypesTemplate = new Registered_TypesTemplate(
                    GeneratedTypesDefaultNamespace, "BELROBEX.GeneratedDevices.ElementManager", "BELROBEX.GeneratedDevices.NetworkConfigurator", "BELROBEX.GeneratedDevices.GUI", genericDeviceDescriptions);

                sources.Add(registeredTypesTemplate.TransformText());
            }

            // Generate a registered info file so the GUI can retrieve the relevant images for the palette
            GuiRegisteredInfoTemplate guiRegisteredInfoTemplate = new GuiRegisteredInfoTemplate("BELROBEX.GeneratedDevices.ElementManager", "BELROBEX.GeneratedDevices.GUI", genericDeviceDescriptions);
            sources.Add(guiRegisteredInfoTemplate.TransformText());

            foreach (GenericDeviceDescription gdd in genericDeviceDescriptions)
            {
                // Generate the alarm manager class.
                AlarmManagerTemplate alarmManagerTemplate = new AlarmManagerTemplate("BELROBEX.GeneratedDevices.ElementManager." + gdd.GetClassName(), gdd.AlarmDescriptions);
                sources.Add(alarmManagerTemplate.TransformText());

                ElementManagerPropertiesTemplate elementManagerPropertiesTemplate = new ElementManagerPropertiesTemplate(
                    "BELROBEX.GeneratedDevices.ElementManager."+gdd.GetClassName(), gdd.PropertyDescriptions, gdd.AlarmDescriptions, gdd.SystemOid);
                sources.Add(elementManagerPropertiesTemplate.TransformText());

                ElementManagerTemplate elementManagerTemplate = new ElementManagerTemplate(
                    "BELROBEX.GeneratedDevices.ElementManager."+gdd.GetClassName(), "BELROBEX.GeneratedDevices.NetworkConfigurator."+gdd.GetClassName(), gdd);
                sources.Add(elementManagerTemplate.TransformText());

                NetworkConfiguratorTemplate networkConfiguratorTemplate = new NetworkConfiguratorTemplate(
                    "BELROBEX.GeneratedDevices.NetworkConfigurator."+gdd.GetClassName(), gdd);
                sources.Add(networkConfiguratorTemplate.TransformText());

                GUIPropertiesTemplate guiPropertiesTemplate = new GUIPropertiesTemplate("BELROBEX.GeneratedDevices.GUI."+gdd.GetClassName(), gdd.PropertyDescriptions);
                sources.Add(guiPropertiesTemplate.TransformText());

                GUITemplate guiTemplate = new GUITemplate("BELROBEX.GeneratedDevices.ElementManager."+gdd.GetClassName(), "BELROBEX.GeneratedDevices.GUI."+gdd.GetClassName(), gdd);
                sources.Add(guiTemplate.TransformText());

                DetailNodeStyleTemplate detailNodeStyleTemplate = new DetailNodeStyleTemplate("BELROBEX.GeneratedDevices.GUI."+gdd.GetClassName(), gdd);
                sources.Add(detailNodeStyleTemplate.TransformText());
            }

            return sources;
        }

        /// <summary>
        /// Uses the same base name, "Resources", and namespace as GenerateResourceFile, so the
        /// designer source and the embedded binary resource describe the same resource set.
        /// </summary>
        internal static string GenerateResourceDesignerFileSourceCode(Dictionary<string, object> resources)
        {
            return ResourceFileGenerator.GenerateResourceDesignerFileSourceCode("Resources", GeneratedTypesDefaultNamespace, resources);
        }

        /// <summary>
        /// Writes the resources for one culture to disk and records the file so DeleteTempFiles
        /// removes it after the run.
        /// </summary>
        private static FileInfo GenerateResourceFile(CultureInfo culture, Dictionary<string, object> resources)
        {
            FileInfo binaryFile = ResourceFileGenerator.GenerateBinaryResourceFile("Resources", GeneratedTypesDefaultNamespace, culture, resources);
            TempFiles.Add(binaryFile);

            return binaryFile;
        }

        /// <summary>
        /// Builds one key/value map per culture. Each text goes into the invariant map, with a
        /// fallback when it is blank, and each translation goes into its culture's map, created on
        /// first use. Blank alarm translations fall back to the same English defaults; property and
        /// enum translations are stored as given. A device image is added only when an image
        /// dictionary is supplied and holds the file name the description names; otherwise the
        /// image is left out.
        /// </summary>
        internal static Dictionary<CultureInfo, Dictionary<string, object>> GetResources(IEnumerable<GenericDeviceDescription> genericDeviceDescriptions, IDictionary<string, byte[]> genericDeviceImages)
        {
            // The invariant map is created up front so it exists even for an empty description
            // list, which the lookup in GenerateGenericDevices relies on.
            Dictionary<CultureInfo, Dictionary<string, object>> resourceDictionaries = new Dictionary<CultureInfo, Dictionary<string, object>>
            {
                { CultureInfo.InvariantCulture, new Dictionary<string, object>() }
            };

            // Decouple resources
            foreach (GenericDeviceDescription gdd in genericDeviceDescriptions)
            {
                if (genericDeviceImages != null && !string.IsNullOrWhiteSpace(gdd.NodeCreationImageFileName) && genericDeviceImages.TryGetValue(gdd.NodeCreationImageFileName, out byte[] image))
                {
                    AddToResourceDictionary(CultureInfo.InvariantCulture, gdd.GetNodeCreationImageResourceName(), image, ref resourceDictionaries);
                }

                foreach (PropertyDescription pd in gdd.PropertyDescriptions)
                {
                    // A blank display name falls back to the property's own name, so the invariant
                    // map always has a value for this key.
                    AddToResourceDictionary(CultureInfo.InvariantCulture, pd.GetDisplayNameResourceName(), string.IsNullOrWhiteSpace(pd.DisplayName) ? pd.Name : pd.DisplayName, ref resourceDictionaries);
                    if (pd.DisplayNameTranslations != null)
                    {
                        // Each entry of Values is itself a culture/text pair; its culture chooses
                        // which map receives the text.
                        foreach (KeyValuePair<CultureInfo, string> kvp in pd.DisplayNameTranslations.Values)
                        {
                            AddToResourceDictionary(kvp.Key, pd.GetDisplayNameResourceName(), kvp.Value, ref resourceDictionaries);
                        }
                    }

                    if (pd is EnumPropertyDescription epd)
                    {
                        foreach (EnumValue ev in epd.EnumValues)
                        {
                            // A blank enum text falls back to the enum value's name, as display
                            // names do above.
                            AddToResourceDictionary(CultureInfo.InvariantCulture, epd.GetEnumValueResourceName(ev), string.IsNullOrWhiteSpace(ev.Value) ? ev.Name : ev.Value, ref resourceDictionaries);
                            if (ev.ValueTranslations != null)
                            {
                                foreach (KeyValuePair<CultureInfo, string> kvp in ev.ValueTranslations.Values)
                                {
                                    AddToResourceDictionary(kvp.Key, epd.GetEnumValueResourceName(ev), kvp.Value, ref resourceDictionaries);
                                }
                            }
                        }
                    }
                }

                foreach (AlarmDescription ad in gdd.AlarmDescriptions)
                {
                    // Message, text and help each get a fixed English default, so a generated
                    // alarm never shows an empty string in the invariant culture.
                    AddToResourceDictionary(CultureInfo.InvariantCulture, ad.GetMessageResourceName(), string.IsNullOrWhiteSpace(ad.Message) ? "Invalid alarm." : ad.Message, ref resourceDictionaries);
                    if (ad.MessageTranslations != null)
                    {
                        foreach (KeyValuePair<CultureInfo, string> kvp in ad.MessageTranslations.Values)
                        {
                            AddToResourceDictionary(kvp.Key, ad.GetMessageResourceName(), string.IsNullOrWhiteSpace(kvp.Value) ? "Invalid alarm." : kvp.Value, ref resourceDictionaries);
                        }
                    }

                    AddToResourceDictionary(CultureInfo.InvariantCulture, ad.GetTextResourceName(), string.IsNullOrWhiteSpace(ad.Text) ? "Status is wrong or unexpected." : ad.Text, ref resourceDictionaries);
                    if (ad.TextTranslations != null)
                    {
                        foreach (KeyValuePair<CultureInfo, string> kvp in ad.TextTranslations.Values)
                        {
                            AddToResourceDictionary(kvp.Key, ad.GetTextResourceName(), string.IsNullOrWhiteSpace(kvp.Value) ? "Status is wrong or unexpected." : kvp.Value, ref resourceDictionaries);
                        }
                    }

                    AddToResourceDictionary(CultureInfo.InvariantCulture, ad.GetHelpResourceName(), string.IsNullOrWhiteSpace(ad.Help) ? "Check the status or alter the expectation." : ad.Help, ref resourceDictionaries);
                    if (ad.HelpTranslations != null)
                    {
                        foreach (KeyValuePair<CultureInfo, string> kvp in ad.HelpTranslations.Values)
                        {
                            AddToResourceDictionary(kvp.Key, ad.GetHelpResourceName(), string.IsNullOrWhiteSpace(kvp.Value) ? "Check the status or alter the expectation." : kvp.Value, ref resourceDictionaries);
                        }
                    }
                }
            }

            return resourceDictionaries;
        }

        private static void DeleteTempFiles()
        {
            foreach (FileInfo tempFile in TempFiles)
            {
                // FileInfo.Delete does not throw when the file is already gone, so a file removed
                // elsewhere does not stop the cleanup.
                tempFile.Delete();
            }

            TempFiles.Clear();
        }

        private static void AddToResourceDictionary(CultureInfo cultureInfo, string key, object value, ref Dictionary<CultureInfo, Dictionary<string, object>> resourceDictionaries)
        {
            if (!resourceDictionaries.ContainsKey(cultureInfo))
            {
                resourceDictionaries.Add(cultureInfo, new Dictionary<string, object>());
            }

            // Indexer assignment means a repeated key for one culture replaces the earlier value
            // instead of throwing.
            resourceDictionaries[cultureInfo][key] = value;
        }

        #region CreateAssembly

        /// <summary>
        /// Bare names are left for the compiler to resolve, while the full paths pin the WPF and
        /// yFiles assemblies to copies in BinFolder.
        /// </summary>
        private static List<string> GetReferencedAssemblies()
        {
            List<string> referencedAssemblies = new List<string>
            {
                "Microsoft.CSharp.dll",
                "PresentationCore.dll",
                "System.dll",
                "System.Core.dll",
                "System.Data.dll",
                "System.Data.DataSetExtensions.dll",
                "System.Drawing.dll",
                "System.Net.Http.dll",
                "System.Xaml.dll",
                "System.Xml.dll",
                "System.Xml.Linq.dll",
                "WindowsBase.dll",
                Path.Combine(BinFolder, "PresentationCore.dll"),
                Path.Combine(BinFolder, "PresentationFramework.dll"),
                Path.Combine(BinFolder, "yWorks.yFiles.dll")
            };

            // Assemblies containing registered types will be used as referenced dlls to build the generated types assembly.
            // This is to allow referencing the already registered devices.
            foreach (Assembly a in AssemblyScanner.GetAllTxcareAssemblies().Where(a => !a.CodeBase.Contains(GeneratedTypesAssemblyFileName)))
            {
                // Location is used for each reference; the earlier generated assembly is excluded
                // by file name, so a new build never references the one it replaces.
                referencedAssemblies.Add(a.Location);
            }

            return referencedAssemblies;
        }

        /// <summary>
        /// Builds the main assembly from the template sources plus the resource designer source,
        /// embeds the invariant binary resource and references the framework and registered
        /// assemblies. The output is written to GeneratedTypes/Assemblies/GeneratedTypes.dll, and
        /// the folder is created on first use.
        /// </summary>
        private static CompilerResults CreateAssembly(List<GenericDeviceDescription> genericDeviceDescriptions, Dictionary<string, object> defaultResources)
        {
            // GENERATE SOURCE CODE
            Logging.Write(KnownTracer.GenericDevices, TracingLevel.Information, "Generate Source Code");
            List<string> sources = GenerateSourceCode(genericDeviceDescriptions);
            sources.Add(GenerateResourceDesignerFileSourceCode(defaultResources));

            // MANAGE RESOURCES
            Logging.Write(KnownTracer.GenericDevices, TracingLevel.Information, "Generate Resource Files");
            List<FileInfo> resourceFiles = new List<FileInfo> { GenerateResourceFile(CultureInfo.InvariantCulture, defaultResources) };

            // REFERENCE ASSEMBLIES
            Logging.Write(KnownTracer.GenericDevices, TracingLevel.Information, "Get Referenced Assemblies");
            List<string> referencedAssemblies = GetReferencedAssemblies();

            string folder = GeneratedTypesFolder;
            if (!Directory.Exists(folder))
            {
                Logging.Write(KnownTracer.GenericDevices, TracingLevel.Information, "Create Directory");
                Directory.CreateDirectory(folder);
            }

            string outputFileName = Path.Combine(folder, GeneratedTypesAssemblyFileName);

            Logging.Write(KnownTracer.GenericDevices, TracingLevel.Information, "Compile Source Files");
            return CompileSourceFiles(sources, resourceFiles, referencedAssemblies, outputFileName);
        }

        /// <summary>
        /// A satellite assembly carries only the culture's resources and an assembly info stamped
        /// with that culture, so it needs no reference beyond System.dll.
        /// </summary>
        private static CompilerResults CreateSatelliteAssembly(CultureInfo culture, Dictionary<string, object> resources)
        {
            // Source files
            List<string> sources = new List<string>();
            AssemblyInfoTemplate assemblyInfoTemplate = new AssemblyInfoTemplate(culture);
            sources.Add(assemblyInfoTemplate.TransformText());

            // Resources
            List<FileInfo> resourceFiles = new List<FileInfo> { GenerateResourceFile(culture, resources) };

            // Referenced Assemblies
            List<string> referencedAssemblies = new List<string> { "System.dll" };

            // culture.ToString() gives the culture name, e.g. de-DE, producing
            // GeneratedTypes/Assemblies/de-DE/GeneratedTypes.resources.dll, the folder layout .NET
            // searches for satellite resources.
            string folder = Path.Combine(GeneratedTypesFolder, culture.ToString());
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }

            string outputFileName = Path.Combine(folder, GeneratedTypesSatelliteAssemblyFileName);

            return CompileSourceFiles(sources, resourceFiles, referencedAssemblies, outputFileName);
        }

        /// <summary>
        /// Compiles the sources to a library file at outputFileName, without debug symbols.
        /// Resource files are embedded only when the provider reports resource support; otherwise
        /// they are left out without notice. Source errors come back in the CompilerResults rather
        /// than as exceptions, and GenerateGenericDevices inspects them.
        /// </summary>
        private static CompilerResults CompileSourceFiles(List<string> sources, List<FileInfo> resourceFiles,
            List<string> referencedAssemblies, string outputFileName)
        {
            CompilerParameters cp = new CompilerParameters(referencedAssemblies.ToArray(), outputFileName)
            {
                GenerateExecutable = false,
                GenerateInMemory = false,
                IncludeDebugInformation = false
            };

            CodeDomProvider provider = CodeDomProvider.CreateProvider("CSharp");
            if (provider.Supports(GeneratorSupport.Resources))
            {
                foreach (FileInfo resourceFile in resourceFiles)
                {
                    cp.EmbeddedResources.Add(resourceFile.FullName);
                }
            }

            return provider.CompileAssemblyFromSource(cp, sources.ToArray());
        }

        #endregion

        #endregion
    }
}
