/*
 * Builds a Python script that recreates the current network configuration by calling scripting
 * functions such as CreateNode, CreateLink, CreateTunnel and SetProperty. ExportNetwork calls the
 * Export methods in creation order. Each one reads the model through Context.FirstElementManager
 * or NetworkConfigurator and returns script lines, and AddIfNotEmpty joins them under heading
 * comments. The same categories are then run again with delete set, in reverse order, inside a
 * quoted block. Property lines for nodes, cards, ports and links come from ExportProperties and
 * ExportNcProperties, and quoted arguments go through GetEscapeStringForScripting. The finished
 * script is written to a file or to the console.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.Links;
using static BELROBEX.NCDefinitions;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.NetworkConfigurator.ServiceWizard.DAO;
using System.CodeDom.Compiler;
using BELROBEX;
using System.IO;

namespace TXCare_Script
{
    public static partial class PythonTXCare
    {
        /// <summary>
        /// Builds the whole script in memory and only then writes it, so a write failure can still
        /// print the full text to the console. The script has three parts: creation calls, a commit
        /// block (PortModeSettings, SetAllPortsToLan, Finish) after nodes, links and entry points,
        /// and then the configuration that needs those elements to exist.
        /// </summary>
        public static void ExportNetwork(string fileName)
        {
            Try((result) =>
            {
                // Each category adds its heading only when it returns lines, so an empty category
                // leaves no trace in the script.
                List<string> outputLines = new List<string>();
                AddIfNotEmpty(outputLines, ExportEntrypoints(), "# Create Entrypoints");
                AddIfNotEmpty(outputLines, ExportNodes(), "# Create Nodes");
                AddIfNotEmpty(outputLines, ExportLinks(), "# Create Links");
                // The commit calls are written only when at least one entry point, node or link
                // was exported. Monitored links, tunnels, services and the rest are written after
                // this block.
                if (outputLines.Any())
                {
                    outputLines.Add("PortModeSettings()");
                    outputLines.Add("SetAllPortsToLan()");
                    outputLines.Add("Finish()");
                    outputLines.Add(string.Empty);
                }
                AddIfNotEmpty(outputLines, ExportMonitoredLinks(), "# Create Monitored Links");
                AddIfNotEmpty(outputLines, ExportLinkProperties(), "# Set Link Properties");
                AddIfNotEmpty(outputLines, ExportConnections(), "# Create Tunnels");
                AddIfNotEmpty(outputLines, ExportLinkAggregations(), "# Create Link Aggregations");
                AddIfNotEmpty(outputLines, ExportServices(), "# Create services");
                AddIfNotEmpty(outputLines, ExportServicesAddonMacLimits(), "# MAC Limits");
                AddIfNotEmpty(outputLines, ExportServicesAddonStickyMac(), "# Sticky MAC");
                AddIfNotEmpty(outputLines, ExportStaticMacTable(), "# Static MAC Table");
                AddIfNotEmpty(outputLines, ExportProtocols(), "# Create protocols");
                AddIfNotEmpty(outputLines, ExportMeasurements(), "# Create measurements");
                AddIfNotEmpty(outputLines, ExportNodeProperties(), "# Set Node Properties");
                // This quote line opens a Python triple-quoted string whose content starts with
                // one quote character. The delete calls below therefore end up inside a string
                // literal and do not run when the script is executed.
                if (outputLines.Any())
                {
                    outputLines.Add("''''");
                }
                // Deletion runs in the reverse of the creation order: measurements, protocols and
                // services first, entry points last.
                AddIfNotEmpty(outputLines, ExportMeasurements(true), "# Delete measurements");
                AddIfNotEmpty(outputLines, ExportProtocols(true), "# Delete protocols");
                AddIfNotEmpty(outputLines, ExportServices(true), "# Delete services");
                AddIfNotEmpty(outputLines, ExportLinkAggregations(true), "# Delete Link Aggregations");
                AddIfNotEmpty(outputLines, ExportConnections(true), "# Delete Tunnels");
                AddIfNotEmpty(outputLines, ExportMonitoredLinks(true), "# Delete Monitored Links");
                AddIfNotEmpty(outputLines, ExportLinks(true), "# Delete Links");
                AddIfNotEmpty(outputLines, ExportNodes(true), "# Delete Nodes");
                AddIfNotEmpty(outputLines, ExportEntrypoints(true), "# Delete Entrypoints");
                // The closing triple quote ends the string opened above. A network with no
                // exportable content produces a single comment line instead.
                if (outputLines.Any())
                {
                    outputLines.Add("'''");
                }
                else
                {
                    outputLines.Add("# network is empty");
                }


                // A null or empty fileName means the script goes to the console only.
                if (!string.IsNullOrEmpty(fileName))
                {
                    try
                    {
                        string dirName = Path.GetDirectoryName(fileName);
                        // GetDirectoryName returns an empty string for a bare file name, so a bare
                        // name is written to the current directory without creating anything.
                        if (!string.IsNullOrEmpty(dirName) && !Directory.Exists(dirName))
                        {
                            Directory.CreateDirectory(dirName);
                        }
                        // WriteAllLines replaces any existing file at this path.
                        File.WriteAllLines(fileName, outputLines);
                        Console.WriteLine("Wrote script to " + fileName);
                    }
                    catch (Exception e)
                    {
                        // On any exception during directory creation or writing, the error is
                        // reported and the script is printed to the console, so the generated text
                        // is still shown.
                        Context.ReportError("Failed to write to file " + fileName + ": " + e.Message);
                        foreach (var line in outputLines)
                        {
                            Console.WriteLine(line);
                        }
                    }
                }
                else
                {
                    foreach (var line in outputLines)
                    {
                        Console.WriteLine(line);
                    }
                }
            });
        }

        /// <summary>
        /// Adds a backslash to each pair of adjacent double quotes, with the position of the
        /// backslash alternating between pairs. Trace for a""b""c: the first pair (count 1, odd)
        /// becomes "\" and the second pair (count 2, even) becomes \"". The result is a"\"b\""c.
        /// </summary>
        private static string EscapeQuotes(string line)
        {
            int numQuotes = 0;
            // A trailing space is appended so the one-character look-ahead at i + 1 is always
            // inside the string. The loop stops one short of the new length, so that space is
            // never copied to the result.
            line += " ";
            string escapedLine = "";
            for (int i = 0; i < line.Length - 1; ++i)
            {
                string cur = line.Substring(i, 1);
                string next = line.Substring(i + 1, 1);
                // After a pair is handled, i is advanced an extra step, so the second quote of the
                // pair is not examined again as the start of a new pair. A lone quote is copied
                // unchanged.
                if (cur == "\"" && next == "\"")
                {
                    numQuotes++;
                    // Only one of the two branches runs per pair, because numQuotes does not
                    // change between the two checks.
                    if (numQuotes % 2 == 1)
                    {
                        escapedLine = escapedLine + cur + "\\" + next;
                        i++;
                    }
                    if (numQuotes % 2 == 0)
                    {
                        escapedLine = escapedLine + "\\" + cur + next;
                        i++;
                    }
                }
                else
                {
                    escapedLine = escapedLine + cur;
                }
            }
            return escapedLine;
        }

        /// <summary>
        /// Converts the address to its string form and then escapes it the same way as plain text.
        /// </summary>
        private static string GetEscapeStringForScripting(this Address address)
        {
            return address.ToString().GetEscapeStringForScripting();
        }

        /// <summary>
        /// Puts a backslash before every double quote so the value can sit inside a double-quoted
        /// Python argument. For example, Ring "A" becomes Ring \"A\". No other characters are
        /// changed.
        /// </summary>
        private static string GetEscapeStringForScripting(this String text)
        {
            return text.Replace("\"", "\\\"");
        }
        /// <summary>
        /// Appends the title and the lines only when lines is non-empty. A blank separator line
        /// follows unless the last appended line is already empty; ExportNode and
        /// ExportNodeProperties, for instance, end their own output with one.
        /// </summary>
        private static void AddIfNotEmpty(List<string> output, List<string> lines, string title)
        {
            if (lines.Any())
            {
                output.Add(title);
                output.AddRange(lines);
                if (output.Last() != string.Empty)
                {
                    output.Add(string.Empty);
                }
            }
        }


        /// <summary>
        /// Asks for the children of the network root address. Each returned top-level item's
        /// Children are flattened into one list, and those are treated as the nodes.
        /// </summary>
        public static List<NetworkElementData> GetAllNodes()
        {
            MethodResult result;
            List<NetworkElementData> topLevel = Context.FirstElementManager.GetChildren(new List<Address> { Address.CreateAddress(AddressType.NetworkAddress) }, Context.Cookie, out result);
            return topLevel.SelectMany(item => item.Children).ToList();
        }

        #region MethodsForIronPython

        /// <summary>
        /// Returns an empty list when reading the entry points does not succeed.
        /// </summary>
        public static List<string> ExportEntrypoints(bool delete = false)
        {
            List<string> nodeProps = new List<string>();

            MethodResult result;
            List<EntryPointData> entryPoints = GetEntryPointData(out result);
            if (result.Success)
            {
                // A backup entry point is exported with the entry point it backs up, not on its own.
                foreach (EntryPointData entrypoint in entryPoints.Where(ep => !entryPoints.Any(other => object.Equals(other.BackupName, ep.Name))))
                {
                    EntryPointData backupEntryPoint = null;
                    // A backup is looked up only when BackupName is set, and then by that
                    // name. SingleOrDefault throws if more than one entry point
                    // matches.
                    if (!string.IsNullOrEmpty(entrypoint.BackupName))
                        backupEntryPoint = entryPoints.SingleOrDefault(ep => object.Equals(ep.Name, entrypoint.BackupName));
                    nodeProps.AddRange(ExportEntrypoint(entrypoint, backupEntryPoint, delete));
                }
            }
            return nodeProps;
        }

        /// <summary>
        /// On delete, the backup entry point is removed before the one it backs up. On create, the
        /// backup is created after its primary and receives the primary's name as its last
        /// argument, so the primary must already exist.
        /// </summary>
        private static List<string> ExportEntrypoint(EntryPointData entrypoint, EntryPointData backupEntryPoint, bool delete)
        {
            var output = new List<string>();
            if (delete)
            {
                if (backupEntryPoint != null)
                    output.AddExportCall("DeleteDiscoveryEntryPoint", backupEntryPoint.Name);
                output.AddExportCall("DeleteDiscoveryEntryPoint", entrypoint.Name);
            }
            else
            {
                output.AddExportCall("CreateDiscoveryEntryPoint", entrypoint.Name, entrypoint.IpAddress, entrypoint.RedundantIpAddress, entrypoint.Gateway, entrypoint.DeploymentRangeStartIpAddress, entrypoint.DeploymentRangeMask);
                if (backupEntryPoint != null)
                    output.AddExportCall("CreateRedundantDiscoveryEntryPoint", backupEntryPoint.Name, backupEntryPoint.IpAddress, backupEntryPoint.RedundantIpAddress, backupEntryPoint.Gateway, entrypoint.Name);
            }
            return output;
        }

        /// <summary>
        /// Nodes are sorted by name, so the same network always gives the same script order.
        /// </summary>
        public static List<string> ExportNodes(bool delete = false)
        {
            var nodeProps = new List<string>();
            foreach (NetworkElementData node in GetAllNodes().OrderBy((n) => n.Name))
            {
                nodeProps.AddRange(ExportNode(node.ElementAddress, delete));
            }
            return nodeProps;
        }

        /// <summary>
        /// Walks the same two levels below the network root as GetAllNodes, sorted by node name,
        /// and collects the property lines for each node.
        /// </summary>
        public static List<string> ExportNodeProperties()
        {
            MethodResult result;

            var lines = new List<string>();
            var topLevel = Context.FirstElementManager.GetChildren(new List<Address> { Address.CreateAddress(AddressType.NetworkAddress) }, Context.Cookie, out result);
            var children = topLevel.SelectMany(item => item.Children);
            foreach (NetworkElementData node in children.OrderBy((n) => n.Name))
            {
                lines.AddRange(ExportNodeProperties(node.ElementAddress));
            }

            return lines;
        }

        public static List<string> ExportNode(string address, bool delete = false)
        {
            return ExportNode(GetAddress(address), delete);
        }

        /// <summary>
        /// Writes the node's own properties first and then, for each child of PortAddress type
        /// sorted by full address name, the card's properties followed by its ports' properties. A
        /// blank line ends the node's block.
        /// </summary>
        public static List<string> ExportNodeProperties(Address address)
        {
            MethodResult result;
            var node = NetworkConfigurator.GetNetworkElement(address, Context.Cookie, out result);

            var exports = new List<string>();
            ExportProperties(node.ElementAddress, exports);

            foreach (var card in node.Children.Where(c => c.AddressType == AddressType.PortAddress).OrderBy(n => n.ElementAddress.FullName))
            {
                ExportCardProperties(card, exports, node);
            }

            exports.Add(String.Empty);

            return exports;
        }

        /// <summary>
        /// On delete, every module is removed before the node itself, and the method returns
        /// without writing any creation lines.
        /// </summary>
        public static List<string> ExportNode(Address address, bool delete = false)
        {
            MethodResult result;
            NetworkElementData node = NetworkConfigurator.GetNetworkElement(address, Context.Cookie, out result);

            var exports = new List<string>();
            var nodeAddress = node.ElementAddress;
            if (delete)
            {
                foreach (var card in node.Children.Where(c => c.AddressType == AddressType.PortAddress).OrderBy(n => n.ElementAddress.FullName))
                {
                    exports.Add(string.Format("DeleteModule(\"{0}\")", card.ElementAddress.GetEscapeStringForScripting()));
                }
                exports.Add(string.Format("DeleteNode(\"{0}\")", nodeAddress.GetEscapeStringForScripting()));
                return exports;
            }

            // The name is escaped, but the type and Id are inserted unescaped.
            exports.Add(string.Format("CreateNode(\"{0}\", \"{1}\", \"{2}\")", node.Type, node.Name.GetEscapeStringForScripting(), node.Id));

            // OrderBy on a bool places false before true, so cards whose type is not in
            // extensionModuleTypes are created first, then extension modules. Ties are broken by
            // full address name.
            foreach (var card in node.Children.Where(c => c.AddressType == AddressType.PortAddress).OrderBy(c => extensionModuleTypes.Contains(c.Type)).ThenBy(n => n.ElementAddress.FullName))
            {
                ExportCard(card, exports, node);
            }
            exports.Add(String.Empty);
            return exports;
        }

        /// <summary>
        /// Emits CreateModule for the card and then one CreateVirtualPort for each virtual-port
        /// child of the card.
        /// </summary>
        private static void ExportCard(NetworkElementData cardData, List<string> output, NetworkElementData nodeData)
        {
            string portIndex = ((String)cardData.ElementAddress.ToString()).Replace("MODULE://", String.Empty);
            portIndex = portIndex.Substring(portIndex.IndexOf("/")).Replace("/", String.Empty);

            output.Add(string.Format("CreateModule(\"{0}\", \"{1}\", \"{2}\")",
                                        nodeData.ElementAddress.GetEscapeStringForScripting(),
                                        portIndex,
                                        cardData.Type));

            foreach (var card in cardData.Children.Where(p => p.AddressType == AddressType.PortAddress && p.Type.Equals(RegisteredTypes.TYPE_L3CARD_VIRTUALPORT)))
            {
                // The port number is taken from the name with LOOPBACK removed, so LOOPBACK2 gives
                // 2. Convert.ToInt32 throws if the remainder is not an integer, and an empty
                // remainder gives 0.
                int index = Convert.ToInt32(card.Name.Replace("LOOPBACK", ""));
                output.Add(string.Format("CreateVirtualPort(\"{0}\", \"{1}\")", cardData.ElementAddress.ToString(), index));
            }
        }

        private static void ExportCardProperties(NetworkElementData cardData, List<string> output, NetworkElementData nodeData)
        {
            ExportProperties(cardData.ElementAddress, output);
            foreach (var port in cardData.Children.OrderBy(n => n.ElementAddress.FullName))
            {
                ExportProperties(port.ElementAddress, output);
            }
        }

        /// <summary>
        /// Reads the configured property values of the address, sorted by name, and emits
        /// SetProperty only for those that are valid and settable. It then appends the
        /// NetworkConfigurator-side properties of the same address.
        /// </summary>
        private static void ExportProperties(Address address, List<string> output)
        {
            MethodResult methodResult;
            IList<PropertyData> allProps = Context.FirstElementManager.GetPropertyValues(address, new List<PropertyIdentifier>(), Selection.Configured, context.Cookie, out methodResult);
            foreach (PropertyData pdata in allProps.OrderBy(n => n.PropertyName))
            {
                object valueAsObject = pdata.GetValue();
                string valueAsString;
                // A null value is written as an empty string argument.
                if (valueAsObject != null)
                    valueAsString = valueAsObject.ToString();
                else
                    valueAsString = string.Empty;

                string validValues = Context.FirstElementManager.GetPropertyValueAsString(address, new PropertyIdentifier(pdata.PropertyName), Selection.Configured, Context.Cookie, out methodResult);

                if (!pdata.ValueNotValid && pdata.CanBeSet)
                {
                    // When the string form from GetPropertyValueAsString is non-empty and differs
                    // from the raw value, it is appended as a Python comment. For example, a raw
                    // value 1 with string Enabled gives SetProperty(...,"1") # Enabled.
                    string extra = (validValues == valueAsString || string.IsNullOrEmpty(validValues)) ? "" : " # " + validValues;
                    output.Add(string.Format("SetProperty(\"{0}\", \"{1}\", \"{2}\"){3}", address.GetEscapeStringForScripting(), pdata.PropertyName, valueAsString.GetEscapeStringForScripting(), extra));
                }
            }

            ExportNcProperties(address, output);
        }

        /// <summary>
        /// Works the same way as ExportProperties, but reads through NetworkConfigurator. Property
        /// names listed in propsToExclude are skipped, and a null list excludes nothing.
        /// </summary>
        private static void ExportNcProperties(Address address, List<string> output, List<string> propsToExclude = null)
        {
            MethodResult result;

            var allProps = NetworkConfigurator.GetPropertyValues(address, new List<PropertyIdentifier>(), Context.Cookie, out result);
            foreach (var pdata in allProps.OrderBy(n => n.PropertyName))
            {
                if (propsToExclude != null && propsToExclude.Contains(pdata.PropertyName))
                    continue;

                var valueAsObject = pdata.GetValue();
                string valueAsString;
                if (valueAsObject != null)
                    valueAsString = valueAsObject.ToString();
                else
                    valueAsString = string.Empty;

                var validValues = NetworkConfigurator.GetPropertyValueAsString(address, pdata.PropertyName, Context.Cookie, out result);

                if (!pdata.ValueNotValid && pdata.CanBeSet)
                {
                    var extra = (validValues == valueAsString || string.IsNullOrEmpty(validValues)) ? "" : " # " + validValues;
                    output.Add(string.Format("SetProperty(\"{0}\", \"{1}\", \"{2}\"){3}", address.GetEscapeStringForScripting(), pdata.PropertyName, valueAsString.GetEscapeStringForScripting(), extra));
                }
            }
        }

        /// <summary>
        /// Exports every configured link except those whose type matches MonitoredLink, ignoring
        /// case. Links are sorted by first and then second endpoint name. Monitored links are
        /// handled separately in ExportMonitoredLinks.
        /// </summary>
        public static List<string> ExportLinks(bool delete = false)
        {
            MethodResult result;
            var exports = new List<string>();
            foreach (var link in NetworkConfigurator.GetAllConfiguredLinks(Context.Cookie, out result).Where(l => !l.LinkType.Equals("MonitoredLink", StringComparison.OrdinalIgnoreCase)).OrderBy(n => n.LinkAddress.FirstEndPoint.FullName).ThenBy(n => n.LinkAddress.SecondEndPoint.FullName))
            {
                exports.Add(ExportLink(link, delete));
            }
            return exports;
        }

        /// <summary>
        /// Takes the complement of ExportLinks, so each configured link falls into exactly one of
        /// the two lists. ExportNetwork writes these after the commit block.
        /// </summary>
        public static List<string> ExportMonitoredLinks(bool delete = false)
        {
            MethodResult result;
            var exports = new List<string>();
            foreach (var link in NetworkConfigurator.GetAllConfiguredLinks(Context.Cookie, out result).Where(l => l.LinkType.Equals("MonitoredLink", StringComparison.OrdinalIgnoreCase)).OrderBy(n => n.LinkAddress.FirstEndPoint.FullName).ThenBy(n => n.LinkAddress.SecondEndPoint.FullName))
            {
                exports.Add(ExportLink(link, delete));
            }
            return exports;
        }

        /// <summary>
        /// Resolves the address string and then the link data before formatting the link, by way of
        /// the overloads below.
        /// </summary>
        public static string ExportLink(string address, bool delete = false)
        {
            return ExportLink(GetAddress(address), delete);
        }

        public static string ExportLink(Address address, bool delete = false)
        {
            MethodResult result;
            LinkData linkData = NetworkConfigurator.GetLink(address, Context.Cookie, out result);
            return ExportLink(linkData, delete);
        }

        /// <summary>
        /// A delete identifies the link only by its two endpoints. A create also passes the escaped
        /// link name and the link type.
        /// </summary>
        public static string ExportLink(LinkData data, bool delete = false)
        {
            if (delete)
            {
                return string.Format("DeleteLink(\"{0}\", \"{1}\")",
                                    data.LinkAddress.FirstEndPoint.GetEscapeStringForScripting(),
                                    data.LinkAddress.SecondEndPoint.GetEscapeStringForScripting());
            }
            return string.Format("CreateLink(\"{0}\", \"{1}\", \"{2}\", \"{3}\")",
                                data.LinkAddress.FirstEndPoint.GetEscapeStringForScripting(),
                                data.LinkAddress.SecondEndPoint.GetEscapeStringForScripting(),
                                data.LinkName.GetEscapeStringForScripting(),
                                data.LinkType);
        }

        /// <summary>
        /// Covers every configured link, monitored or not, in the same endpoint order as the link
        /// exports.
        /// </summary>
        public static List<string> ExportLinkProperties()
        {
            MethodResult result;
            var exports = new List<string>();
            foreach (var link in NetworkConfigurator.GetAllConfiguredLinks(Context.Cookie, out result).OrderBy(n => n.LinkAddress.FirstEndPoint.FullName).ThenBy(n => n.LinkAddress.SecondEndPoint.FullName))
            {
                exports.Add(ExportLinkProperties(link));
            }
            return exports;
        }

        /// <summary>
        /// The link's property lines are joined with newlines into one list entry. A link with no
        /// exportable properties contributes an empty string, which shows up as a blank line.
        /// </summary>
        private static string ExportLinkProperties(LinkData data)
        {
            var output = new List<string>();
            ExportProperties(data.LinkAddress, output);
            return output.ToSeparatedString(Environment.NewLine);
        }

        /// <summary>
        /// Tunnels are created in ascending Id order and deleted in descending Id order, so
        /// deletion reverses creation.
        /// </summary>
        public static List<string> ExportConnections(bool delete = false)
        {
            MethodResult result;
            var exports = new List<string>();
            IEnumerable<Address> connections;
            if (!delete)
            {
                connections = NetworkConfigurator.GetAllConnections(Context.Cookie, out result).OrderBy((a) => a.Id);
            }
            else
            {
                connections = NetworkConfigurator.GetAllConnections(Context.Cookie, out result).OrderByDescending((a) => a.Id);
            }
            foreach (var connection in connections)
            {
                exports.AddRange(ExportConnection(connection, delete));
            }
            return exports;
        }

        public static List<string> ExportConnection(string address, bool delete = false)
        {
            return ExportConnection(GetAddress(address), delete);
        }

        /// <summary>
        /// Produces nothing when the connection data cannot be read. Auto-created XTRAN connections
        /// are skipped for both create and delete.
        /// </summary>
        public static List<string> ExportConnection(Address address, bool delete = false)
        {
            var result = MethodResult.OK;
            var connection = GetConnectionData(address, ref result);
            var exports = new List<string>();

            if (result.Success)
            {
                if (connection.XTRANConnectionInfo != null && connection.XTRANConnectionInfo.IsAutoCreated)
                {
                    return exports;
                }
                if (delete)
                {
                    // A delete refers to the tunnel by its address, while a create uses the
                    // connection name.
                    exports.Add(string.Format("DeleteTunnel(\"{0}\")", address.GetEscapeStringForScripting()));
                    return exports;
                }

                // The stored topology value is cast to TopologyTypes. This value selects both the
                // name passed to CreateTunnel and the protection settings written below.
                var topoType = (TopologyTypes)connection.SelectedTopology;

                exports.Add(string.Format("CreateTunnel(\"{0}\", \"{1}\")", connection.ConnectionName.GetEscapeStringForScripting(), GetTopologyName(topoType)));
                if (connection.MasterRing != null)
                {
                    exports.Add(string.Format("SetMasterRing(\"{0}\")", connection.MasterRing.GetEscapeStringForScripting()));
                }

                // Nodes and links are sorted by their string form so the output order stays
                // stable.
                foreach (var node in connection.SelectedNodes.OrderBy(n => n.ToString()))
                {
                    exports.Add(string.Format("AddNode(\"{0}\")", node.GetEscapeStringForScripting()));
                }

                foreach (var link in connection.SelectedLinks.OrderBy(n => n.ToString()))
                {
                    exports.Add(string.Format("AddLink(\"{0}\")", link.GetEscapeStringForScripting()));
                }

                switch (topoType)
                {
                    case TopologyTypes.Point2Point:
                    case TopologyTypes.Mesh:
                        // Each protection entry is keyed by an LSP. The source and destination
                        // node addresses are written with its mode, followed by that LSP's
                        // protection links.
                        foreach (var protlink in connection.SelectedProtectionLinks)
                        {
                            var lsp = protlink.Key;
                            var mode = connection.GetProtectionMode(lsp);
                            // A mode of None is written as OnePlusOne, so the script never asks
                            // for an unprotected entry here.
                            if (mode == PathProtectionType.None) mode = PathProtectionType.OnePlusOne;

                            exports.Add(string.Format("AddProtection(\"{0}\", \"{1}\", \"{2}\")", lsp.SourcePort.NodeAddress.GetEscapeStringForScripting(), lsp.DestinationPort.NodeAddress.GetEscapeStringForScripting(), mode));
                            foreach (var link in protlink.Value)
                            {
                                exports.Add(string.Format("AddProtectionLink(\"{0}\")", link.GetEscapeStringForScripting()));
                            }
                        }
                        break;
                    // Ring and sub-ring tunnels write owner, neighbor, shared-LSP and revertive
                    // settings, then per-link forward and reverse labels. Other topologies write
                    // no topology-specific lines.
                    case TopologyTypes.Ring:
                    case TopologyTypes.SubRing:
                        exports.Add(string.Format("SetOwnerNode(\"{0}\")", connection.ProtectNode.GetEscapeStringForScripting()));
                        exports.Add(string.Format("SetNeighborNode(\"{0}\")", connection.NeighborNode.GetEscapeStringForScripting()));
                        exports.Add(string.Format("SetUseSharedLsps(\"{0}\")", connection.UseSharedLsps.ToString().GetEscapeStringForScripting()));
                        exports.Add(string.Format("SetRevertive(\"{0}\")", connection.IsProtectionRevertive.ToString().GetEscapeStringForScripting()));
                        // Ring priority is written only when shared LSPs are used.
                        if (connection.UseSharedLsps)
                        {
                            exports.Add(string.Format("SetRingPriority(\"{0}\")", connection.RingPriority.ToString().GetEscapeStringForScripting()));
                        }

                        foreach (LinkLabels labelInfo in connection.LabelInformation)
                        {
                            exports.Add(string.Format("SetLinkLspLabels(\"{0}\", \"{1}\", \"{2}\")", labelInfo.LspLinkInfo.Link.ToString().GetEscapeStringForScripting(), labelInfo.ForwardLabel, labelInfo.ReverseLabel));
                        }
                        break;
                }

                // HQoS settings are written for every exported tunnel, whatever the topology.
                exports.Add(string.Format("SetUseHQos(\"{0}\", \"{1}\")", connection.UseHQos, connection.HQosApplicationPriority));
                // A BFD interval of 50 is not written. Any other value produces SetBfdInterval.
                if (connection.BfdSessionInterval != 50)
                {
                    exports.Add(string.Format("SetBfdInterval(\"{0}\")", connection.BfdSessionInterval));
                }
                // Each tunnel block ends with Finish and a blank line.
                exports.Add(string.Format("Finish()"));
                exports.Add(string.Empty);
            }
            return exports;
        }

        /// <summary>
        /// The service collection is grouped. Each entry's Value holds the members, and every
        /// member is exported in turn and its lines concatenated.
        /// </summary>
        public static List<string> ExportServices(bool delete = false)
        {
            MethodResult result;
            var exports = new List<string>();

            foreach (var service in NetworkConfigurator.GetAllServices(Context.Cookie, out result))
            {
                foreach (var member in service.Value)
                {
                    exports.AddRange(ExportService(member, delete));
                }
            }
            return exports;
        }

        /// <summary>
        /// Delegates one address to ExportService and returns that service's lines only.
        /// </summary>
        public static List<string> ExportServices(string address, bool delete = false)
        {
            return ExportService(GetAddress(address), delete);
        }

        #endregion
    }
}
