/*
 * Holds one logged message with its log time and target endpoint. Instances compare by time, so a
 * list of them sorts into the order the messages were logged.
 */
using System;
using System.ServiceModel.Channels;

namespace WCFTest
{
    public class LoggedWcfCommand : IComparable<LoggedWcfCommand>
    {
        public LoggedWcfCommand(Message message, DateTime time, string wcfEndpoint)
        {
            Message = message;
            Time = time;
            Endpoint = wcfEndpoint;
        }

        public string Endpoint { get; set; }
        public DateTime Time { get; set; }
        public Message Message { get; set; }

        public int CompareTo(LoggedWcfCommand other)
        {
            return Time.CompareTo(other.Time);
        }

        public override string ToString()
        {
            // Gives the action header followed by the endpoint, and serves as the text of each
            // progress line.
            return Message.Headers.Action + " -> " + Endpoint;
        }
    }
}
