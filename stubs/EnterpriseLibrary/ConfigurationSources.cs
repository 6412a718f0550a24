// Stand-in for Microsoft.Practices.EnterpriseLibrary.Common.Configuration: configuration sources that read
// sections from the program's app.config or from a given file, write them back, and report file changes.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Microsoft.Practices.EnterpriseLibrary.Logging.Configuration;

namespace Microsoft.Practices.EnterpriseLibrary.Common.Configuration
{
    public interface IConfigurationSource
    {
        /// <summary>Raised once a burst of writes to the underlying file has settled.</summary>
        event EventHandler<ConfigurationSourceChangedEventArgs> SourceChanged;

        ConfigurationSection GetSection(string sectionName);
    }

    public class ConfigurationSourceChangedEventArgs : EventArgs
    {
        public ConfigurationSourceChangedEventArgs(IConfigurationSource configurationSource, ICollection<string> changedSectionNames)
        {
            ConfigurationSource = configurationSource;
            ChangedSectionNames = changedSectionNames;
        }

        public IConfigurationSource ConfigurationSource { get; }

        public ICollection<string> ChangedSectionNames { get; }
    }

    public static class ConfigurationSourceFactory
    {
        /// <summary>The program's own configuration (its app.config).</summary>
        public static IConfigurationSource Create() => new SystemConfigurationSource();
    }

    /// <summary>
    /// Reads a section of a configuration file through System.Configuration, so the file declares it in
    /// configSections; every read takes the file as it is now. Save and Remove rewrite the file.
    /// </summary>
    public class FileConfigurationSource : IConfigurationSource
    {
        private readonly object locker = new object();
        private readonly HashSet<string> readSections = new HashSet<string>();
        private EventHandler<ConfigurationSourceChangedEventArgs> sourceChanged;
        private FileSystemWatcher watcher;
        private Timer changeTimer;

        public FileConfigurationSource(string configurationFilepath) => ConfigurationFilePath = Path.GetFullPath(configurationFilepath);

        public string ConfigurationFilePath { get; }

        /// <summary>Subscribing starts watching the file.</summary>
        public event EventHandler<ConfigurationSourceChangedEventArgs> SourceChanged
        {
            add
            {
                lock (locker)
                {
                    sourceChanged += value;
                    StartWatching();
                }
            }
            remove
            {
                lock (locker)
                {
                    sourceChanged -= value;
                }
            }
        }

        public ConfigurationSection GetSection(string sectionName)
        {
            lock (locker)
            {
                readSections.Add(sectionName);
            }
            ExeConfigurationFileMap map = new ExeConfigurationFileMap { ExeConfigFilename = ConfigurationFilePath };
            return ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None).GetSection(sectionName);
        }

        /// <summary>Writes the section into the file, replacing an older copy, and declares it in configSections.</summary>
        public void Save(string sectionName, ConfigurationSection configurationSection)
        {
            LoggingSettings settings = configurationSection as LoggingSettings;
            if (settings == null)
            {
                throw new NotSupportedException("Only LoggingSettings sections can be saved.");
            }
            XDocument document = File.Exists(ConfigurationFilePath) ? XDocument.Load(ConfigurationFilePath) : new XDocument(new XElement("configuration"));
            XElement declarations = document.Root.Element("configSections");
            if (declarations == null)
            {
                declarations = new XElement("configSections");
                document.Root.AddFirst(declarations);
            }
            if (Declaration(declarations, sectionName) == null)
            {
                Type type = typeof(LoggingSettings);
                declarations.Add(new XElement("section", new XAttribute("name", sectionName), new XAttribute("type", type.FullName + ", " + type.Assembly.GetName().Name)));
            }
            XElement section = settings.ToXml(sectionName);
            XElement old = document.Root.Element(sectionName);
            if (old != null)
            {
                old.ReplaceWith(section);
            }
            else
            {
                document.Root.Add(section);
            }
            document.Save(ConfigurationFilePath);
        }

        /// <summary>Takes the section and its declaration out of the file.</summary>
        public void Remove(string sectionName)
        {
            if (File.Exists(ConfigurationFilePath))
            {
                XDocument document = XDocument.Load(ConfigurationFilePath);
                document.Root.Element(sectionName)?.Remove();
                Declaration(document.Root.Element("configSections"), sectionName)?.Remove();
                document.Save(ConfigurationFilePath);
            }
        }

        private static XElement Declaration(XElement declarations, string sectionName) =>
            declarations?.Elements("section").FirstOrDefault(e => (string)e.Attribute("name") == sectionName);

        /// <summary>A file that cannot be watched (no folder, no watch handles left) is simply not watched.</summary>
        private void StartWatching()
        {
            if (watcher != null)
            {
                return;
            }
            try
            {
                // Editors and Save write a file in several steps; the timer waits for them to settle.
                changeTimer = new Timer(state => RaiseSourceChanged());
                watcher = new FileSystemWatcher(Path.GetDirectoryName(ConfigurationFilePath), Path.GetFileName(ConfigurationFilePath));
                watcher.NotifyFilter = NotifyFilters.LastWrite | NotifyFilters.Size | NotifyFilters.FileName;
                watcher.Changed += (sender, e) => changeTimer?.Change(500, Timeout.Infinite);
                watcher.Created += (sender, e) => changeTimer?.Change(500, Timeout.Infinite);
                watcher.Renamed += (sender, e) => changeTimer?.Change(500, Timeout.Infinite);
                watcher.EnableRaisingEvents = true;
            }
            catch (Exception e) when (e is ArgumentException || e is IOException || e is PlatformNotSupportedException)
            {
                Console.Error.WriteLine("Configuration file " + ConfigurationFilePath + " is not watched: " + e.Message);
            }
        }

        private void RaiseSourceChanged()
        {
            EventHandler<ConfigurationSourceChangedEventArgs> handler;
            List<string> sections;
            lock (locker)
            {
                handler = sourceChanged;
                sections = readSections.ToList();
            }
            handler?.Invoke(this, new ConfigurationSourceChangedEventArgs(this, sections));
        }
    }

    /// <summary>
    /// The program's app.config. It is read like any file source (not through ConfigurationManager's cache,
    /// which ConfigurationManager.RefreshSection does not renew under Mono), so edits are seen.
    /// </summary>
    public class SystemConfigurationSource : FileConfigurationSource
    {
        public SystemConfigurationSource()
            : base(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile)
        {
        }
    }
}
