/*
 * Wraps one XML configuration file in an in-memory XmlDocument and reads or edits its appSettings
 * and service-model endpoint entries. Most members take the shared named mutex with a 10000 ms
 * wait; when the wait fails they do nothing and return null, an empty result or the unchanged
 * instance. The update methods change only the in-memory document and return this for chaining, so
 * Save is needed to write the file. UpdateAppConfigFileDatabaseSettings and
 * UpdateCfgFileConnectionString instead write files directly, through System.Configuration and
 * line-by-line text editing.
 */
using BELROBEX.Common.Extensions;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;

namespace BELROBEX.Common.Util
{
    /// <summary>
    /// AppConfig wrapper for non-ConfigurationManager support.
    /// </summary>
    public class AppConfig
    {
        /// <summary>
        /// Named system mutex, so it is shared with other processes that open a mutex of the same
        /// name, not just with instances in this process.
        /// </summary>
        private static Mutex mutex = new Mutex(false, "AppConfig");
        private readonly XmlDocument configFile;
        private readonly string filePath;

        /// <summary>
        /// Exposes the live document; edits made through it skip the mutex that the other members
        /// take.
        /// </summary>
        public XmlDocument Document
        {
            get { return configFile; }
        }

        /// <summary>
        /// The mutex ensures, that operations are atomic.
        /// </summary>
        public static Mutex Mutex
        {
            get { return mutex; }
        }

        /// <summary>
        /// A missing file is logged and thrown as FileNotFoundException. An IOException while
        /// reading is only logged, leaving an empty document bound to the path. Malformed XML
        /// raises XmlException for Load to handle.
        /// </summary>
        private AppConfig(string filePath)
        {
            if (!File.Exists(filePath))
            {
                Logging.Write(KnownTracer.Common, TracingLevel.Warning, "AppConfig {0} not found", filePath);
                throw new FileNotFoundException(filePath);
            }

            this.filePath = filePath;

            configFile = new XmlDocument();
            try
            {
                configFile.Load(filePath);
            }
            catch (IOException exc)
            {
                Logging.Write(KnownTracer.Common, TracingLevel.Debug, "Saving AppConfig {0} Exception: {1}", filePath, exc);
            }
        }

        /// <summary>
        /// Checks if the file from ConfigurationManager.AppSettings.SetupInformation is loaded.
        /// </summary>
        public bool IsLocalAppConfig
        {
            // Plain string equality, so a relative path or different letter case for the same file
            // compares as false.
            get { return filePath == AppDomain.CurrentDomain.SetupInformation.ConfigurationFile; }
        }

        #region Appconfig

        /// <summary>
        /// Loads the AppConfig
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns>
        /// The Configuration atomically is read from the affiliated XML. Could not be read: Returns NULL! 
        /// </returns>
        public static AppConfig Load(string filePath)
        {
            // Returns null when the mutex is not acquired within 10 seconds or the XML is
            // malformed; a missing file still throws FileNotFoundException to the caller. A null
            // path selects the current AppDomain's configuration file.
            using (MutexHelper helper = new MutexHelper(Mutex, 10000))
            {
                if (helper.MutexAcquired)
                {
                    filePath = (filePath ?? AppDomain.CurrentDomain.SetupInformation.ConfigurationFile);
                    try
                    {
                        return new AppConfig(filePath);
                    }
                    catch (XmlException)
                    {
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
        }

        public static AppConfig Load()
        {
            return Load(null);
        }

        /// <summary>
        /// Copies each add element under configuration/appSettings into a new dictionary. A second
        /// add with the same key makes Dictionary.Add throw ArgumentException, and an element
        /// lacking a key or value attribute throws NullReferenceException. After a mutex timeout
        /// the result is empty.
        /// </summary>
        public Dictionary<string, string> GetAppSettings()
        {
            Dictionary<string, string> appSettings = new Dictionary<string, string>();
            using (MutexHelper helper = new MutexHelper(Mutex, 10000))
            {
                if (helper.MutexAcquired)
                {
                    var nodes = configFile.SelectNodes("configuration/appSettings/add");
                    foreach (XmlNode node in nodes)
                    {
                        appSettings.Add(node.Attributes["key"].InnerText, node.Attributes["value"].InnerText);
                    }
                }
            }
            
            return appSettings;
        }

        /// <summary>
        /// Yields null when the key is absent or the mutex times out. GetAppSettings takes the same
        /// mutex again on this thread, which a Mutex allows for the thread that already owns it.
        /// </summary>
        public string GetAppSetting(string key)
        {
            string result = null;

            using (MutexHelper helper = new MutexHelper(Mutex, 10000))
            {
                if (helper.MutexAcquired)
                {
                    Dictionary<string, string> appSettings = GetAppSettings();
                    if (appSettings.ContainsKey(key))
                    {
                        result = appSettings[key];
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// For every logFilters element, the first add/categoryFilters child has its content
        /// replaced by a single XML comment, dropping all category entries in it. A logFilters
        /// element without that child makes SelectSingleNode return null and the assignment throw
        /// NullReferenceException. The change stays in memory until Save.
        /// </summary>
        public AppConfig EnableDebugLogging()
        {
            using (MutexHelper helper = new MutexHelper(Mutex, 10000))
            {
                if (helper.MutexAcquired)
                {
                    var logFilters = configFile.SelectNodes("configuration/loggingConfiguration/logFilters");
                    if (logFilters != null)
                    {
                        foreach (var node in logFilters)
                        {
                            // Find log filters with categories
                            // disable them by commenting out
                            ((XmlNode)node).SelectSingleNode("add/categoryFilters").InnerXml = "<!-- <add name=\"Debug\" /> -->";
                        }
                    }
                }
            }

            return this;
        }

        /// <summary>
        /// Writes the whole document back to the path it was loaded from. Any exception raised
        /// inside the try is logged and swallowed, and nothing is written after a mutex timeout.
        /// </summary>
        public AppConfig Save()
        {
            try
            {
                using (MutexHelper helper = new MutexHelper(Mutex, 10000))
                {
                    if (helper.MutexAcquired)
                        configFile.Save(filePath);
                }
            }
            catch (Exception exc)
            {
                Logging.Write(KnownTracer.Common, TracingLevel.Error, exc.ToString());
            }

            return this;
        }

        /// <summary>
        /// Upserts each pair: an existing add element with the same key gets its value attribute
        /// overwritten. Otherwise a new add element is appended by reassigning InnerXml, which
        /// reparses the node's whole content. Example: {"Port": "9000"} on an empty appSettings
        /// yields &lt;add key="Port" value="9000" /&gt;.
        /// </summary>
        public AppConfig UpdateAppSettings(Dictionary<string, string> appSettings)
        {
            using (MutexHelper helper = new MutexHelper(Mutex, 10000))
            {
                if (helper.MutexAcquired)
                {
                    configFile.CreateElementIfItDoesntExist("configuration/appSettings");
                    XmlNode appSettingsNode = configFile.SelectSingleNode("configuration/appSettings");

                    foreach (KeyValuePair<string, string> setting in appSettings)
                    {
                        string xmlNodePath = string.Format("add[@key='{0}']", setting.Key);
                        XmlNode xmlNode = appSettingsNode.SelectSingleNode(xmlNodePath);
                        if (xmlNode != null)
                        {
                            xmlNode.Attributes["value"].InnerText = setting.Value;
                        }
                        else
                        {
                            // as xmlNode.InnerXml does not support SelectNodes() we may use this workaround by use of += as getter returns empty string
                            // The key and value are escaped: a value holding & < > or quotes would make the text invalid XML.
                            appSettingsNode.InnerXml += string.Format("<add key=\"{0}\" value=\"{1}\" />", System.Security.SecurityElement.Escape(setting.Key), System.Security.SecurityElement.Escape(setting.Value));
                        }
                    }
                }
            }

            return this;
        }

        /// <summary>
        /// Matches client endpoints by their name attribute. A match keeps its address scheme,
        /// query and fragment but takes the new host, port and suffix through UpdateUri. An
        /// unmatched endpoint is appended as its ClientEndPoint text unchanged, and the InnerXml
        /// setter throws XmlException if that text is not well-formed markup.
        /// </summary>
        public AppConfig UpdateClientEndpoints(List<EndPoint> endpoints)
        {
            using (MutexHelper helper = new MutexHelper(Mutex, 10000))
            {
                if (helper.MutexAcquired)
                {
                    configFile.CreateElementIfItDoesntExist("configuration/system.serviceModel/client");
                    XmlNode node = configFile.SelectSingleNode(@"configuration/system.serviceModel/client");

                    // Scheme used only when the stored address is not an absolute URI.
                    var schemeBackup = "net.tcp";

                    foreach (EndPoint innerEndpoint in endpoints)
                    {
                        string xmlNodePath = string.Format("endpoint[@name='{0}']", innerEndpoint.Name);
                        XmlNode xmlNode = node.SelectSingleNode(xmlNodePath);
                        if (xmlNode != null)
                        {
                            string newUri = UpdateUri(xmlNode.Attributes["address"].InnerText,
                                innerEndpoint.AddressHost, innerEndpoint.AddressPort, innerEndpoint.Suffix,
                                schemeBackup);
                            xmlNode.Attributes["address"].InnerText = newUri;
                        }
                        else
                        {
                            // as xmlNode.InnerXml does not support SelectNodes() we may use this workaround by use of += as getter returns empty string
                            node.InnerXml += innerEndpoint.ClientEndPoint;
                        }
                    }
                }
            }

            return this;
        }

        /// <summary>
        /// Makes ConfigurationManager reread the client section from disk on next access, so
        /// in-memory edits count only after Save. Returns a fresh AppConfig for the AppDomain's own
        /// configuration file, not this instance's path, and that result is null if the reload
        /// fails.
        /// </summary>
        public AppConfig RefreshClientEndPoints()
        {
            try
            {
                using (MutexHelper helper = new MutexHelper(Mutex, 10000))
                {
                    if (helper.MutexAcquired)
                        ConfigurationManager.RefreshSection("system.serviceModel/client");
                }
            }
            catch (Exception exc)
            {
                Logging.Write(KnownTracer.Common, TracingLevel.Error, exc.ToString());
            }

            return Load();
        }

        /// <summary>
        /// Same as RefreshClientEndPoints but for appSettings, with failures logged through
        /// LogException.
        /// </summary>
        public AppConfig RefreshAppSettings()
        {
            try
            {
                using (MutexHelper helper = new MutexHelper(Mutex, 10000))
                {
                    if (helper.MutexAcquired)
                        ConfigurationManager.RefreshSection("appSettings");
                }
            }
            catch (Exception exc)
            {
                Logging.LogException(exc, KnownTracer.Common);
            }

            return Load();
        }

        public AppConfig OverwriteClientEndpoints(string endpoints)
        {
            using (MutexHelper helper = new MutexHelper(Mutex, 10000))
            {
                if (helper.MutexAcquired)
                {
                    configFile.CreateElementIfItDoesntExist("configuration/system.serviceModel/client");
                    configFile.SetInnerXml("configuration/system.serviceModel/client", endpoints);
                }
            }

            return this;
        }

        public AppConfig OverwriteServiceEndpoints(string endpoints)
        {
            using (MutexHelper helper = new MutexHelper(Mutex, 10000))
            {
                if (helper.MutexAcquired)
                {
                    configFile.CreateElementIfItDoesntExist("configuration/system.serviceModel/services");
                    configFile.SetInnerXml("configuration/system.serviceModel/services", endpoints);
                }
            }

            return this;
        }

        /// <summary>
        /// Sets AddressHost to localhost on each passed EndPoint object itself, so the caller's
        /// list changes too. Only the first service/endpoint with a matching contract is rewritten;
        /// contracts with no match are skipped, not added.
        /// </summary>
        public AppConfig UpdateServiceEndpoints(List<EndPoint> endpoints)
        {
            using (MutexHelper helper = new MutexHelper(Mutex, 10000))
            {
                if (helper.MutexAcquired)
                {
                    configFile.CreateElementIfItDoesntExist("configuration/system.serviceModel/services");
                    var services = configFile.SelectSingleNode(@"configuration/system.serviceModel/services");

                    foreach (var endpoint in endpoints)
                    {
                        // To update only the port (and URI entries), the endpoints's address host value is set to the 'default' "localhost" value
                        // as it might be differ from the previously set entry
                        endpoint.AddressHost = "localhost";
                        string xmlNodePath = string.Format("service/endpoint[@contract='{0}']", endpoint.Contract);
                        XmlNode xmlNode = services.SelectSingleNode(xmlNodePath);
                        if (xmlNode != null)
                        {
                            xmlNode.Attributes["address"].InnerText = UpdateUri(xmlNode.Attributes["address"].InnerText, endpoint.AddressHost, endpoint.AddressPort, endpoint.Suffix, "net.tcp");
                        }
                    }
                }
            }

            return this;
        }

        private static string UpdateUri(string oldUri, string host, int port, string suffix, string schemeBackup)
        {
            Uri uri;
            if (Uri.TryCreate(oldUri, UriKind.Absolute, out uri))
            {
                return new UriBuilder(uri)
                {
                    Host =  host,
                    Port =  port,
                    Path = suffix
                }.ToString();
            }
            else
            {
                return schemeBackup + "://" + host + ":" + port + suffix;
            }
        }

        /// <summary>
        /// Returns the first client endpoint matching the request.
        /// </summary>
        /// <param name="endpointName">Client endpoint name attribute value</param>
        /// <returns>An endpoint with the address, name and contract values; if endpoint not found - null</returns>
        public EndPoint GetClientEndpoint(string endpointName)
        {
            // Null when no endpoint has that name or the mutex times out. An address that is not
            // an absolute URI makes the Uri constructor throw UriFormatException, and a missing
            // address, name or contract attribute throws NullReferenceException.
            EndPoint endpoint = null;

            using (MutexHelper helper = new MutexHelper(Mutex, 10000))
            {
                if (helper.MutexAcquired)
                {
                    var xmlNodePath = $"configuration/system.serviceModel/client/endpoint[@name='{endpointName}']";
                    var node = configFile.SelectSingleNode(xmlNodePath);
                    if ((node != null) && (node.Attributes != null))
                    {
                        endpoint = new EndPoint
                        {
                            Uri = new Uri(node.Attributes["address"].InnerText),
                            Name = node.Attributes["name"].InnerText,
                            Contract = node.Attributes["contract"].InnerText
                        };
                    }
                }
            }

            return endpoint;
        }

        public List<EndPoint> GetClientEndPoints()
        {
            var endpoints = new List<EndPoint>();

            using (MutexHelper helper = new MutexHelper(Mutex, 10000))
            {
                if (helper.MutexAcquired)
                {
                    string xmlNodePath = $"configuration/system.serviceModel/client/endpoint";
                    // Builds one EndPoint per client endpoint element in document order. The same
                    // attribute and URI rules as GetClientEndpoint apply, so one bad entry aborts
                    // the whole call.
                    var nodes = configFile.SelectNodes(xmlNodePath);
                    if (nodes != null)
                    {
                        foreach (XmlNode node in nodes)
                        {
                            if ((node != null) && (node.Attributes != null))
                            {
                                var endpoint = new EndPoint
                                {
                                    Uri = new Uri(node.Attributes["address"].InnerText),
                                    Name = node.Attributes["name"].InnerText,
                                    Contract = node.Attributes["contract"].InnerText
                                };
                                endpoints.Add(endpoint);
                            }
                        }
                    }
                }
            }

            return endpoints;
        }
        #endregion

        #region Connection strings
        /// <summary>
        /// Edits the file at this instance's path through System.Configuration rather than the
        /// XmlDocument, and takes no mutex. The five database keys are added or overwritten; the
        /// two directory keys are updated only when already present. The in-memory document is not
        /// refreshed, so GetAppSettings and GetDbSettings show old values until a new Load.
        /// </summary>
        public void UpdateAppConfigFileDatabaseSettings(DbSettings dbSettings)
        {
            System.Configuration.Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);


            string fileName = this.filePath;
            ExeConfigurationFileMap fileMap = new ExeConfigurationFileMap();
            fileMap.ExeConfigFilename = fileName;
            config = ConfigurationManager.OpenMappedExeConfiguration(fileMap, ConfigurationUserLevel.None);


            if (!config.AppSettings.Settings.AllKeys.Contains("DatabaseServer"))
            {

                KeyValueConfigurationElement keyvalueconfig = new KeyValueConfigurationElement("DatabaseServer", dbSettings.DatabaseServer);
                config.AppSettings.Settings.Add(keyvalueconfig);
            }
            else
            {
                config.AppSettings.Settings["DatabaseServer"].Value = dbSettings.DatabaseServer;
            }

            if (!config.AppSettings.Settings.AllKeys.Contains("DatabaseFile"))
            {

                KeyValueConfigurationElement keyvalueconfig = new KeyValueConfigurationElement("DatabaseFile", dbSettings.DatabaseFile);
                config.AppSettings.Settings.Add(keyvalueconfig);
            }
            else
            {
                config.AppSettings.Settings["DatabaseFile"].Value = dbSettings.DatabaseFile;
            }

            if (!config.AppSettings.Settings.AllKeys.Contains("User"))
            {

                KeyValueConfigurationElement keyvalueconfig = new KeyValueConfigurationElement("User", dbSettings.User);
                config.AppSettings.Settings.Add(keyvalueconfig);
            }
            else
            {
                config.AppSettings.Settings["User"].Value = dbSettings.User;
            }

            if (!config.AppSettings.Settings.AllKeys.Contains("Password"))
            {

                KeyValueConfigurationElement keyvalueconfig = new KeyValueConfigurationElement("Password", dbSettings.Password);
                config.AppSettings.Settings.Add(keyvalueconfig);
            }
            else
            {
                config.AppSettings.Settings["Password"].Value = dbSettings.Password;
            }

            if (!config.AppSettings.Settings.AllKeys.Contains("Authentication"))
            {

                KeyValueConfigurationElement keyvalueconfig = new KeyValueConfigurationElement("Authentication", dbSettings.Authentication);
                config.AppSettings.Settings.Add(keyvalueconfig);
            }
            else
            {
                config.AppSettings.Settings["Authentication"].Value = dbSettings.Authentication;
            }


            if (config.AppSettings.Settings.AllKeys.Contains("BelrobexBinDirectory"))
            {
                config.AppSettings.Settings["BelrobexBinDirectory"].Value = AppDomain.CurrentDomain.BaseDirectory;
            }

            if (config.AppSettings.Settings.AllKeys.Contains("ModulesDirectory"))
            {
                config.AppSettings.Settings["ModulesDirectory"].Value = AppDomain.CurrentDomain.BaseDirectory + @"\Modules";
            }

            // forceSaveAll true writes the configuration even when it reports no modifications.
            config.Save(ConfigurationSaveMode.Modified, true);

            var sections = config.SectionGroups;

        }


        /// <summary>
        /// Sets databasefile inside one [section] of an INI-style text file. Existing databasefile
        /// lines in that section are replaced; otherwise one line is inserted near the section's
        /// end. A missing file is a silent no-op; otherwise the file is always rewritten, unchanged
        /// when the header is never found.
        /// </summary>
        public static void UpdateCfgFileConnectionString(string fileName, string section, string connectionString)
        {
            if (!File.Exists(fileName))
            {
                return;
            }
            var lines = File.ReadAllLines(fileName);
            var modifiedLines = new List<String>();
            bool searchSection = true;
            bool processSectionLines = false;
            bool sectionProcessed = false;

            var findSection = $"[{section}]";
            int currentLineNumber = 0;

            foreach (var currentLine in lines)
            {
                currentLineNumber++;
                var trimmedLine = currentLine.Trim();
                // Every line is copied first, and edits replace or insert entries in this list, so
                // untouched lines and comments keep their original text.
                modifiedLines.Add(currentLine);
                // Lines starting with ; or // after trimming never count as a header, a setting or
                // the end of the section.
                if (!trimmedLine.StartsWith(";") && !trimmedLine.StartsWith("//"))
                {
                    // Search for the Configuration section
                    if (searchSection)
                    {
                        // Compared untrimmed and case-sensitively, so "[Db] " with a trailing
                        // space does not match "[Db]".
                        if (currentLine == findSection)
                        {
                            searchSection = false;
                            processSectionLines = true;
                        }
                        continue;
                    }
                    if (processSectionLines)
                    {
                        // Every databasefile line in the section is replaced, and its leading
                        // whitespace is dropped.
                        if (trimmedLine.StartsWith("databasefile="))
                        {
                            sectionProcessed = true;
                            modifiedLines.RemoveAt(modifiedLines.Count - 1);
                            modifiedLines.Add("databasefile=" + connectionString);
                        }
                        // End of section reached
                        if (trimmedLine.StartsWith("[") || currentLineNumber == lines.Length)
                        {
                            processSectionLines = false;
                            if (!sectionProcessed)
                            {
                                // Count - 2 skips the header just added; at the end of the file no
                                // header was added, so Count - 1. The insert happens at the first
                                // non-"//" line found walking back, which places it before that line.
                                int linePos = modifiedLines.Count - (trimmedLine.StartsWith("[") ? 2 : 1);
                                // Search for the first un-commented line to append
                                // the new option
                                while (modifiedLines[linePos].Trim().StartsWith("//")) linePos--;
                                // Example: lines [Db], server=x, [Other] arrive with linePos 1,
                                // giving [Db], databasefile=cs, server=x, [Other]. At file end,
                                // [Db], a=1, b=2 give linePos 2 and [Db], a=1, databasefile=cs,
                                // b=2.
                                modifiedLines.Insert(linePos, string.Format("databasefile={0}", connectionString));
                                sectionProcessed = true;
                            }
                        }
                    }

                }
            }
            File.WriteAllLines(fileName, modifiedLines.ToArray());
        }
        #endregion

        /// <summary>
        /// Reads from the in-memory document through GetAppSettings, so it shares that method's
        /// mutex timeout and duplicate-key behaviour. Values written by
        /// UpdateAppConfigFileDatabaseSettings appear only after a new Load.
        /// </summary>
        public DbSettings GetDbSettings()
        {
            var appSettings = GetAppSettings();
            return new DbSettings
            {
                Authentication = appSettings.GetOrDefault("Authentication"),
                User = appSettings.GetOrDefault("User"),
                Password = appSettings.GetOrDefault("Password"),
                DatabaseServer = appSettings.GetOrDefault("DatabaseServer"),
                DatabaseFile = appSettings.GetOrDefault("DatabaseFile")
            };
        }
    }
}
