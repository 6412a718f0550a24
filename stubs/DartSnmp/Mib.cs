// Stand-in for Dart PowerSNMP (Dart.Snmp): MIB nodes and a small SMI parser for MIB modules (OBJECT
// IDENTIFIER assignments, MODULE-IDENTITY, OBJECT-IDENTITY, OBJECT-TYPE tables, entries, columns and
// scalars, NOTIFICATION-TYPE, textual conventions). Reset loads the standard roots and the SNMPv2-MIB
// system group that modules import.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Dart.Snmp.SimpleType;

namespace Dart.Snmp
{
    public enum Usage
    {
        Mandatory,
        Optional
    }

    public enum Access
    {
        NotAccessible,
        AccessibleForNotify,
        ReadOnly,
        ReadWrite,
        ReadCreate
    }

    public enum Status
    {
        Current,
        Deprecated,
        Obsolete
    }

    internal enum NodeKind
    {
        Other,
        Scalar,
        Table,
        Entry,
        Column,
        Notification
    }

    public class MibNode
    {
        internal MibNode(string name, string oid)
        {
            Name = name;
            Oid = oid;
            Description = string.Empty;
        }

        /// <summary>A scalar node made in code; the clauses after the value type are not used.</summary>
        public MibNode(Usage usage, string oid, string indexes, Access access, Status status, string description, string name,
            Type valueType, params string[] clauses)
            : this(name, oid)
        {
            Usage = usage;
            Access = access;
            Status = status;
            Description = description;
            ValueType = valueType;
            Kind = NodeKind.Scalar;
        }

        public string Name { get; }
        public string Oid { get; internal set; }
        public string Description { get; internal set; }
        public Usage Usage { get; internal set; }
        public Access Access { get; internal set; }
        public Status Status { get; internal set; }

        /// <summary>The SimpleType class of the node's values; null for nodes that hold none.</summary>
        public Type ValueType { get; internal set; }

        internal NodeKind Kind { get; set; }

        /// <summary>The instance id of a scalar: its OID plus ".0".</summary>
        public string GetIid()
        {
            return Oid + ".0";
        }

        public override string ToString()
        {
            return Name + " (" + Oid + ")";
        }
    }

    public class MibNodes
    {
        private const string BaseModule = @"
            SNMPv2-MIB DEFINITIONS ::= BEGIN
            org OBJECT IDENTIFIER ::= { iso 3 }
            dod OBJECT IDENTIFIER ::= { org 6 }
            internet OBJECT IDENTIFIER ::= { dod 1 }
            mgmt OBJECT IDENTIFIER ::= { internet 2 }
            mib-2 OBJECT IDENTIFIER ::= { mgmt 1 }
            system OBJECT IDENTIFIER ::= { mib-2 1 }
            experimental OBJECT IDENTIFIER ::= { internet 3 }
            private OBJECT IDENTIFIER ::= { internet 4 }
            enterprises OBJECT IDENTIFIER ::= { private 1 }
            snmpV2 OBJECT IDENTIFIER ::= { internet 6 }
            snmpModules OBJECT IDENTIFIER ::= { snmpV2 3 }
            snmpMIB OBJECT IDENTIFIER ::= { snmpModules 1 }
            snmpMIBObjects OBJECT IDENTIFIER ::= { snmpMIB 1 }
            snmpTrap OBJECT IDENTIFIER ::= { snmpMIBObjects 4 }
            DisplayString ::= TEXTUAL-CONVENTION STATUS current DESCRIPTION """" SYNTAX OCTET STRING (SIZE (0..255))
            TruthValue ::= TEXTUAL-CONVENTION STATUS current DESCRIPTION """" SYNTAX INTEGER { true(1), false(2) }
            sysDescr OBJECT-TYPE SYNTAX DisplayString MAX-ACCESS read-only STATUS current DESCRIPTION ""A description of the entity."" ::= { system 1 }
            sysObjectID OBJECT-TYPE SYNTAX OBJECT IDENTIFIER MAX-ACCESS read-only STATUS current DESCRIPTION ""The vendor's identification of the entity."" ::= { system 2 }
            sysUpTime OBJECT-TYPE SYNTAX TimeTicks MAX-ACCESS read-only STATUS current DESCRIPTION ""Time since the agent started."" ::= { system 3 }
            sysContact OBJECT-TYPE SYNTAX DisplayString MAX-ACCESS read-write STATUS current DESCRIPTION ""The contact person."" ::= { system 4 }
            sysName OBJECT-TYPE SYNTAX DisplayString MAX-ACCESS read-write STATUS current DESCRIPTION ""The name of the node."" ::= { system 5 }
            sysLocation OBJECT-TYPE SYNTAX DisplayString MAX-ACCESS read-write STATUS current DESCRIPTION ""The location of the node."" ::= { system 6 }
            sysServices OBJECT-TYPE SYNTAX INTEGER (0..127) MAX-ACCESS read-only STATUS current DESCRIPTION ""The services offered."" ::= { system 7 }
            snmpTrapOID OBJECT-TYPE SYNTAX OBJECT IDENTIFIER MAX-ACCESS accessible-for-notify STATUS current DESCRIPTION ""The notification being sent."" ::= { snmpTrap 1 }
            END";

        private static readonly string[] Macros = { "OBJECT-TYPE", "NOTIFICATION-TYPE", "OBJECT-IDENTITY", "MODULE-IDENTITY", "OBJECT-GROUP", "NOTIFICATION-GROUP", "MODULE-COMPLIANCE", "AGENT-CAPABILITIES" };
        private static readonly string[] Clauses = { "SYNTAX", "UNITS", "MAX-ACCESS", "ACCESS", "STATUS", "DESCRIPTION", "REFERENCE", "INDEX", "AUGMENTS", "DEFVAL", "OBJECTS", "NOTIFICATIONS", "LAST-UPDATED", "ORGANIZATION", "CONTACT-INFO", "REVISION", "MODULE", "MANDATORY-GROUPS", "GROUP", "OBJECT", "WRITE-SYNTAX", "MIN-ACCESS", "::=" };

        private readonly List<Definition> pending = new List<Definition>();
        private readonly Dictionary<string, string> textualConventions = new Dictionary<string, string>();
        private readonly HashSet<string> entryTypes = new HashSet<string>();
        private readonly Dictionary<string, MibNode> byName = new Dictionary<string, MibNode>();
        private readonly Dictionary<string, MibNode> byOid = new Dictionary<string, MibNode>();

        public MibNodes()
        {
            Reset();
        }

        /// <summary>The node of that name; KeyNotFoundException when no module defines it.</summary>
        public MibNode this[string name]
        {
            get
            {
                MibNode node;
                if (!byName.TryGetValue(name, out node))
                {
                    throw new KeyNotFoundException("No MIB node named '" + name + "'");
                }
                return node;
            }
        }

        /// <summary>Forgets every parsed module, keeping only the standard nodes.</summary>
        public void Reset()
        {
            pending.Clear();
            textualConventions.Clear();
            entryTypes.Clear();
            byName.Clear();
            byOid.Clear();
            foreach (var root in new[] { Tuple.Create("ccitt", "0"), Tuple.Create("iso", "1"), Tuple.Create("joint-iso-ccitt", "2") })
            {
                Add(new MibNode(root.Item1, root.Item2));
            }
            Parse(new MemoryStream(Encoding.UTF8.GetBytes(BaseModule)));
            GenerateNodes();
        }

        /// <summary>Reads the definitions of a MIB module; GenerateNodes then gives them their OIDs.</summary>
        public void Parse(Stream stream)
        {
            List<string> tokens = Tokenize(new StreamReader(stream).ReadToEnd());
            for (int i = 0; i < tokens.Count; i++)
            {
                string token = tokens[i];
                string next = i + 1 < tokens.Count ? tokens[i + 1] : string.Empty;
                if (token == "IMPORTS" || token == "EXPORTS")
                {
                    while (i < tokens.Count && tokens[i] != ";") i++;
                }
                else if (next == "DEFINITIONS")
                {
                    while (i < tokens.Count && tokens[i] != "BEGIN") i++;
                }
                else if (next == "::=")
                {
                    i = ParseTypeAssignment(tokens, i);
                }
                else if (next == "OBJECT" && i + 2 < tokens.Count && tokens[i + 2] == "IDENTIFIER")
                {
                    var definition = new Definition { Name = token, Macro = "OBJECT IDENTIFIER" };
                    i = ParseValue(tokens, i + 3, definition);
                    pending.Add(definition);
                }
                else if (Macros.Contains(next))
                {
                    var definition = new Definition { Name = token, Macro = next };
                    i += 2;
                    while (tokens[i] != "::=")
                    {
                        string clause = tokens[i];
                        int end = i + 1;
                        while (end < tokens.Count && !Clauses.Contains(tokens[end])) end++;
                        definition.Clauses[clause] = tokens.Skip(i + 1).Take(end - i - 1).ToList();
                        i = end;
                    }
                    i = ParseValue(tokens, i, definition);
                    pending.Add(definition);
                }
            }
        }

        /// <summary>Gives the parsed definitions their OIDs, parents before children.</summary>
        public void GenerateNodes()
        {
            bool progress = true;
            while (pending.Count > 0 && progress)
            {
                progress = false;
                foreach (Definition definition in pending.ToList())
                {
                    MibNode parent;
                    if (byName.TryGetValue(definition.Parent, out parent) || definition.Parent.All(char.IsDigit))
                    {
                        string start = parent != null ? parent.Oid : definition.Parent;
                        Add(CreateNode(definition, string.Join(".", new[] { start }.Concat(definition.Arcs)), parent));
                        pending.Remove(definition);
                        progress = true;
                    }
                }
            }
            if (pending.Count > 0)
            {
                throw new InvalidDataException("Unresolved MIB parents: " + string.Join(", ", pending.Select(d => d.Name + " -> " + d.Parent)));
            }
        }

        /// <summary>The columns of a table (by table name or OID), in OID order; empty when there is no such table.</summary>
        public MibNode[] GetTableColumns(string tableNameOrOid)
        {
            MibNode table;
            if (!byName.TryGetValue(tableNameOrOid, out table) && !byOid.TryGetValue(tableNameOrOid.TrimStart('.'), out table))
            {
                return new MibNode[0];
            }
            MibNode entry = byOid.Values.FirstOrDefault(n => n.Kind == NodeKind.Entry && n.Oid.StartsWith(table.Oid + "."));
            if (entry == null)
            {
                return new MibNode[0];
            }
            return byOid.Values.Where(n => n.Kind == NodeKind.Column && n.Oid.StartsWith(entry.Oid + "."))
                .OrderBy(n => n.Oid, Comparer<string>.Create(Ber.CompareOids)).ToArray();
        }

        /// <summary>The scalar or column node an instance id belongs to, or null.</summary>
        internal MibNode NodeOf(string instanceId)
        {
            return byOid.Values.Where(n => (n.Kind == NodeKind.Scalar || n.Kind == NodeKind.Column) && instanceId.StartsWith(n.Oid + "."))
                .OrderByDescending(n => n.Oid.Length).FirstOrDefault();
        }

        private void Add(MibNode node)
        {
            byName[node.Name] = node;
            byOid[node.Oid] = node;
        }

        private MibNode CreateNode(Definition definition, string oid, MibNode parent)
        {
            var node = new MibNode(definition.Name, oid);
            List<string> description = definition.Clause("DESCRIPTION");
            node.Description = description.Count > 0 ? description[0].Trim('"') : string.Empty;
            node.Status = ParseStatus(definition.Clause("STATUS").FirstOrDefault());
            node.Access = ParseAccess(definition.Clause("MAX-ACCESS").Concat(definition.Clause("ACCESS")).FirstOrDefault());
            if (definition.Macro == "NOTIFICATION-TYPE")
            {
                node.Kind = NodeKind.Notification;
            }
            else if (definition.Macro == "OBJECT-TYPE")
            {
                List<string> syntax = definition.Clause("SYNTAX");
                if (syntax.FirstOrDefault() == "SEQUENCE")
                {
                    node.Kind = NodeKind.Table;
                }
                else if (entryTypes.Contains(syntax.FirstOrDefault() ?? string.Empty))
                {
                    node.Kind = NodeKind.Entry;
                }
                else
                {
                    node.Kind = parent != null && parent.Kind == NodeKind.Entry ? NodeKind.Column : NodeKind.Scalar;
                    node.ValueType = ValueTypeOf(syntax);
                }
            }
            return node;
        }

        private Type ValueTypeOf(List<string> syntax)
        {
            string name = syntax.FirstOrDefault() ?? "OCTET";
            string baseSyntax;
            while (textualConventions.TryGetValue(name, out baseSyntax))
            {
                name = baseSyntax;
            }
            switch (name)
            {
                case "INTEGER":
                case "Integer32": return typeof(Integer);
                case "Unsigned32":
                case "Gauge32":
                case "Gauge": return typeof(Gauge);
                case "Counter32":
                case "Counter": return typeof(Counter32);
                case "Counter64": return typeof(Counter64);
                case "TimeTicks": return typeof(TimeTicks);
                case "IpAddress": return typeof(IpAddress);
                case "OBJECT": return typeof(Id);
                default: return typeof(OctetString);
            }
        }

        private static Status ParseStatus(string text)
        {
            return text == "deprecated" ? Status.Deprecated : text == "obsolete" ? Status.Obsolete : Status.Current;
        }

        private static Access ParseAccess(string text)
        {
            switch (text)
            {
                case "read-write": return Access.ReadWrite;
                case "read-create": return Access.ReadCreate;
                case "not-accessible": return Access.NotAccessible;
                case "accessible-for-notify": return Access.AccessibleForNotify;
                default: return Access.ReadOnly;
            }
        }

        /// <summary>"Name ::= ..." : a textual convention, an entry's SEQUENCE type or a type alias.</summary>
        private int ParseTypeAssignment(List<string> tokens, int i)
        {
            string name = tokens[i];
            i += 2;
            if (tokens[i] == "TEXTUAL-CONVENTION")
            {
                while (tokens[i] != "SYNTAX") i++;
                textualConventions[name] = tokens[i + 1];
                return SkipSyntax(tokens, i + 1);
            }
            if (tokens[i] == "SEQUENCE" && tokens[i + 1] == "{")
            {
                entryTypes.Add(name);
                return SkipBalanced(tokens, i + 1);
            }
            textualConventions[name] = tokens[i];
            return SkipSyntax(tokens, i);
        }

        private static int SkipSyntax(List<string> tokens, int i)
        {
            if (tokens[i] == "OCTET" || tokens[i] == "OBJECT") i++;
            while (i + 1 < tokens.Count && (tokens[i + 1] == "(" || tokens[i + 1] == "{"))
            {
                i = SkipBalanced(tokens, i + 1);
            }
            return i;
        }

        private static int SkipBalanced(List<string> tokens, int i)
        {
            int depth = 0;
            do
            {
                if (tokens[i] == "(" || tokens[i] == "{") depth++;
                if (tokens[i] == ")" || tokens[i] == "}") depth--;
                i++;
            }
            while (depth > 0 && i < tokens.Count);
            return i - 1;
        }

        /// <summary>"::= { parent 3 }" or "{ iso org(3) dod(6) 1 }": the first name, then the numbers.</summary>
        private static int ParseValue(List<string> tokens, int i, Definition definition)
        {
            if (tokens[i] != "::=" || tokens[i + 1] != "{")
            {
                throw new InvalidDataException("Expected '::= {' after " + definition.Name);
            }
            i += 2;
            definition.Parent = tokens[i++];
            while (tokens[i] != "}")
            {
                if (tokens[i] == "(")
                {
                    definition.Arcs[definition.Arcs.Count - 1] = tokens[i + 1];
                    i += 3;
                    continue;
                }
                definition.Arcs.Add(tokens[i++]);
            }
            if (definition.Arcs.Any(a => !a.All(char.IsDigit)))
            {
                throw new InvalidDataException("Unsupported OID value for " + definition.Name);
            }
            return i;
        }

        private static List<string> Tokenize(string text)
        {
            var tokens = new List<string>();
            foreach (Match match in Regex.Matches(text, @"--.*?(--|$)|""[^""]*""|::=|\.\.|[{}(),;|]|[^\s{}(),;|""]+", RegexOptions.Multiline))
            {
                if (!match.Value.StartsWith("--"))
                {
                    tokens.Add(match.Value);
                }
            }
            return tokens;
        }

        private class Definition
        {
            public string Name;
            public string Macro;
            public string Parent;
            public readonly List<string> Arcs = new List<string>();
            public readonly Dictionary<string, List<string>> Clauses = new Dictionary<string, List<string>>();

            public List<string> Clause(string name)
            {
                List<string> value;
                return Clauses.TryGetValue(name, out value) ? value : new List<string>();
            }
        }
    }
}
