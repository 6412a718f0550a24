/*
 * Reads an XML settings file from the working directory and registers each listed log file, with
 * its endpoint, on a replayer. It also registers each ignored action name, then runs the replay.
 * Without the settings file nothing is replayed.
 */
using System;
using System.IO;
using System.Xml;

namespace WCFTest
{
    public class Program
    {
        /// <summary>
        /// Expects a relative path to the log files defined in the settings file
        /// as argument or uses the current working directory.
        /// </summary>
        public static void Main(string[] args)
        {
            var logFilePath = Directory.GetCurrentDirectory();
            // The settings file is always taken from the working directory; only the log folder
            // can be changed, by the first argument.
            var settingsFile = Directory.GetCurrentDirectory() + "\\ReplayerSettings.xml";

            if (args.Length > 0)
            {
                logFilePath = args[0];
            }

            if (!File.Exists(settingsFile))
            {
                Console.WriteLine("Settings file '{0}' not found!", settingsFile);
                return;
            }

            var replayer = new WcfReplayer();
            LoadSettingsFromXml(settingsFile, logFilePath, replayer);
            replayer.Run();
        }

        private static void LoadSettingsFromXml(string settingsFile, string logFilePath, WcfReplayer replayer)
        {
            var doc = new XmlDocument();
            doc.Load(settingsFile);

            var root = doc.DocumentElement;
            // Any other root element leaves the replayer empty, so Run replays nothing.
            if (root.Name != "Commands")
            {
                return;
            }

            foreach (XmlNode node in root.ChildNodes)
            {
                if (node.Name == "Servers")
                {
                    foreach (XmlNode subNode in node.ChildNodes)
                    {
                        if (subNode.Name != "Server")
                        {
                            continue;
                        }

                        // The attribute is appended to the folder with no separator added, e.g.
                        // folder logs\ and logfile a.svclog give logs\a.svclog.
                        var logFile = logFilePath + subNode.Attributes["logfile"].Value;
                        // Missing log files are skipped without any message.
                        if (!File.Exists(logFile))
                        {
                            continue;
                        }

                        var endpoint = subNode.Attributes["endpoint"].Value;

                        Console.WriteLine(" -> Will replay all commands in log file {0} to endpoint {1}", logFile, endpoint);

                        // The whole log file is parsed here, at registration, not later during
                        // Run.
                        replayer.AddLogfile(logFile, endpoint);
                    }
                }
                else if (node.Name == "IgnoredActions")
                {
                    foreach (XmlNode subNode in node.ChildNodes)
                    {
                        if (subNode.Name == "Ignore")
                        {
                            // Each Ignore element adds one action name, which is later matched
                            // against the end of each message's action.
                            replayer.AddIgnoredActions(new[] { subNode.InnerText });
                        }
                    }
                }
            }
        }
    }
}
