using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using BELROBEX.Common;

namespace BELROBEX.SNMP
{
    /// <summary>
    /// The file behind SNMPWriteStub: one Entry element per (ip, key) with its value, in the working
    /// folder. A write replaces the value of the same ip and key and saves the file at once.
    /// </summary>
    public class XmlFile
    {
        private readonly string fileName;
        private readonly object fileLock = new object();

        public XmlFile(string fileName)
        {
            this.fileName = fileName;
        }

        public void Write(string ipAddress, string key, string value, ref MethodResult result)
        {
            lock (fileLock)
            {
                try
                {
                    XDocument document = Load();
                    XElement entry = Find(document, ipAddress, key);
                    if (entry == null)
                    {
                        entry = new XElement("Entry", new XAttribute("ip", ipAddress ?? string.Empty), new XAttribute("key", key));
                        document.Root.Add(entry);
                    }
                    entry.SetAttributeValue("value", value);
                    document.Save(fileName);
                }
                catch (Exception e)
                {
                    Logging.Write(KnownTracer.SNMP, TracingLevel.Error, "Writing {0} to {1} failed : {2}", key, fileName, e);
                    result.AddErrorCode(new SNMPMethodResult(SNMPErrorCode.unknownException, e.Message));
                }
            }
        }

        /// <summary>rowNotFound when the file holds no such entry, invalidCastException when its value is not a T.</summary>
        public T Read<T>(string ipAddress, string key, SNMPType snmpType, ref MethodResult result)
        {
            XElement entry;
            lock (fileLock)
            {
                entry = Find(Load(), ipAddress, key);
            }
            if (entry == null)
            {
                result.AddErrorCode(new SNMPMethodResult(SNMPErrorCode.rowNotFound, key));
                return default(T);
            }
            string value = (string)entry.Attribute("value");
            try
            {
                Type type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
                return (T)(type.IsEnum ? Enum.Parse(type, value) : Convert.ChangeType(value, type));
            }
            catch (Exception)
            {
                result.AddErrorCode(new SNMPMethodResult(SNMPErrorCode.invalidCastException, key, value));
                return default(T);
            }
        }

        /// <summary>The row indexes of a table: what follows "tableOid.column." in the keys of that ip, first seen first.</summary>
        public List<string> ReadTable(string ipAddress, string tableOid, ref MethodResult result)
        {
            lock (fileLock)
            {
                return Load().Root.Elements("Entry")
                    .Where(e => (string)e.Attribute("ip") == (ipAddress ?? string.Empty) && ((string)e.Attribute("key")).StartsWith(tableOid + "."))
                    .Select(e => ((string)e.Attribute("key")).Substring(tableOid.Length + 1))
                    .Where(rest => rest.Contains("."))
                    .Select(rest => rest.Substring(rest.IndexOf('.') + 1))
                    .Distinct()
                    .ToList();
            }
        }

        private XDocument Load()
        {
            return File.Exists(fileName) ? XDocument.Load(fileName) : new XDocument(new XElement("SNMP"));
        }

        private static XElement Find(XDocument document, string ipAddress, string key)
        {
            return document.Root.Elements("Entry").FirstOrDefault(e => (string)e.Attribute("ip") == (ipAddress ?? string.Empty) && (string)e.Attribute("key") == key);
        }
    }
}
