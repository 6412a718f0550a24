/*
 * Reads a WCF message log as plain text and joins the lines of each MessageLogTraceRecord. It
 * keeps only records logged as received requests whose first child is a SOAP envelope. Each kept
 * envelope becomes a Message stamped with the record's time and the file's endpoint. Parsing runs
 * fully in the constructor, so Commands is complete once the object exists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.ServiceModel.Channels;
using System.Text;
using System.Xml;

namespace WCFTest
{
    public class WcfLogFile
    {
        private readonly List<LoggedWcfCommand> commands;

        public WcfLogFile(string fileName, string wcfEndpointName)
        {
            commands = new List<LoggedWcfCommand>();
            Endpoint = wcfEndpointName;
            ParseLogFile(fileName);
        }

        private void ParseLogFile(string logFile)
        {
            var lines = File.ReadAllLines(logFile);

            // Reconstruct XMl line if one log record spanned multiple lines in the logfile
            var line = "";
            foreach (var currentLine in lines)
            {
                // A line that starts a record discards any partial text gathered before it. Other
                // lines are appended without a newline, so text split across lines joins directly.
                if (currentLine.Trim().StartsWith("<MessageLogTraceRecord "))
                {
                    line = currentLine;
                }
                else
                {
                    line += currentLine;
                }

                // A record is handled once its closing tag has been gathered; e.g. three lines
                // (opening, body, closing) yield one record at the third line.
                if (line.Contains("</MessageLogTraceRecord>"))
                {
                    var msg = GetMessage(line);
                    if (msg != null)
                    {
                        var dateTime = GetDateTime(line);
                        var logRecord = new LoggedWcfCommand(msg, dateTime, Endpoint);
                        commands.Add(logRecord);
                    }

                    // The record is done: a line after it that opens no new record (a blank line)
                    // must not be read with the record again, which would replay it twice.
                    line = "";
                }
            }
        }

        private static Message GetMessage(string line)
        {
            Message msg = null;
            var xmlRecord = new XmlDocument();
            xmlRecord.LoadXml(line);
            var root = xmlRecord.ChildNodes[0];
            // Records from any other source produce null and are not kept.
            if (root.Name == "MessageLogTraceRecord" && root.Attributes["Source"].Value == "ServiceLevelReceiveRequest")
            {
                var envelope = root.ChildNodes[0];
                if (envelope.Name == "s:Envelope")
                {
                    var sw = new StringWriter();
                    var xw = new XmlTextWriter(sw);

                    // The envelope is written back to text and read again from UTF-8 bytes, with
                    // maximal reader quotas, a 1024 header size limit and the default message
                    // version.
                    envelope.WriteTo(xw);

                    var message = sw.ToString();

                    msg = Message.CreateMessage(XmlDictionaryReader.CreateTextReader(
                                                    new MemoryStream(
                                                        Encoding.UTF8.GetBytes(message)), XmlDictionaryReaderQuotas.Max),
                                                1024,
                                                MessageVersion.Default);
                }
            }

            return msg;
        }

        private static DateTime GetDateTime(string line)
        {
            // DateTime.Now is returned only for a record that is not a received request.
            // ParseLogFile calls this only after GetMessage has accepted the same record.
            DateTime dateTime = DateTime.Now;

            var xmlRecord = new XmlDocument();
            xmlRecord.LoadXml(line);
            var root = xmlRecord.ChildNodes[0];
            if (root.Name == "MessageLogTraceRecord" && root.Attributes["Source"].Value == "ServiceLevelReceiveRequest")
            {
                dateTime = DateTime.Parse(root.Attributes["Time"].Value);
            }

            return dateTime;
        }

        public string Endpoint { get; set; }

        public List<LoggedWcfCommand> Commands
        {
            get { return commands; }
        }

    }
}
