using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace BELROBEX.Common
{
    /// <summary>
    /// A CLI command file (cli.xml, or the one a switch card names), beside the program:
    /// its commands by category, each a command text with parameters, and extra information by node type.
    /// <code>
    /// &lt;CliCommandFile&gt;
    ///   &lt;Category Name="Show"&gt;
    ///     &lt;Command Description="Show port" Command="show port"&gt;
    ///       &lt;Parameter Name="Port" MinValue="1" MaxValue="8" /&gt;
    ///       &lt;Parameter Name="Mode"&gt;&lt;AllowedValue&gt;brief&lt;/AllowedValue&gt;&lt;/Parameter&gt;
    ///     &lt;/Command&gt;
    ///   &lt;/Category&gt;
    ///   &lt;ExtraInformation ElementType="Switch"&gt;text&lt;/ExtraInformation&gt;
    /// &lt;/CliCommandFile&gt;
    /// </code>
    /// </summary>
    public class CliCommandFile
    {
        private readonly Dictionary<string, List<CliCommand>> commands = new Dictionary<string, List<CliCommand>>();
        private readonly Dictionary<string, string> extraInformation = new Dictionary<string, string>();

        public List<string> Categories { get; } = new List<string>();

        /// <summary>
        /// Reads the file (a relative name beside the program); throws when it is missing or no such XML.
        /// </summary>
        public static CliCommandFile DeserializeFromXml(string file)
        {
            var root = XDocument.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file)).Root;
            var cmdFile = new CliCommandFile();
            foreach (var category in root.Elements("Category"))
            {
                string name = (string)category.Attribute("Name");
                cmdFile.Categories.Add(name);
                cmdFile.commands[name] = category.Elements("Command").Select(c => new CliCommand
                {
                    Description = (string)c.Attribute("Description"),
                    Command = (string)c.Attribute("Command"),
                    Parameters = c.Elements("Parameter").Select(p => new CliCommandParameter
                    {
                        ParameterName = (string)p.Attribute("Name"),
                        MinValue = (int?)p.Attribute("MinValue"),
                        MaxValue = (int?)p.Attribute("MaxValue"),
                        AllowedValues = p.Elements("AllowedValue").Select(v => v.Value).ToList()
                    }).ToList()
                }).ToList();
            }
            foreach (var info in root.Elements("ExtraInformation"))
            {
                cmdFile.extraInformation[(string)info.Attribute("ElementType")] = info.Value;
            }
            return cmdFile;
        }

        /// <summary>
        /// The commands of a category; empty for an unknown one.
        /// </summary>
        public List<CliCommand> GetCommands(string category)
        {
            List<CliCommand> list;
            return category != null && commands.TryGetValue(category, out list) ? list : new List<CliCommand>();
        }

        /// <summary>
        /// The extra information on a node type; empty when the file has none.
        /// </summary>
        public string GetExtraInformation(string elementType)
        {
            string text;
            return elementType != null && extraInformation.TryGetValue(elementType, out text) ? text : string.Empty;
        }
    }

    public class CliCommand
    {
        public string Description { get; set; }

        public string Command { get; set; }

        public List<CliCommandParameter> Parameters { get; set; } = new List<CliCommandParameter>();

        /// <summary>
        /// The command text followed by the parameters' values, separated by spaces.
        /// </summary>
        public string ComposeCliCommand()
        {
            return string.Join(" ", new[] { Command }.Concat(Parameters.Select(p => p.ParameterValue)).Where(s => !string.IsNullOrEmpty(s)));
        }
    }

    public class CliCommandParameter
    {
        public string ParameterName { get; set; }

        public string ParameterValue { get; set; }

        public List<string> AllowedValues { get; set; } = new List<string>();

        public int? MinValue { get; set; }

        public int? MaxValue { get; set; }

        public bool HasAllowedValues
        {
            get { return AllowedValues.Count > 0; }
        }

        public bool HasMinMaxValue
        {
            get { return MinValue.HasValue || MaxValue.HasValue; }
        }
    }
}
