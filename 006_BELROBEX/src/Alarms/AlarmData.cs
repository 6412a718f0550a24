/*
 * Holds one alarm's state as a serializable record and offers several ways to build it: from a
 * code and texts, from every field for a copy, from a type, an address and loose parameters, or
 * from another alarm under a new id. The id is kept in a nullable field, so HasAlarmid can tell an
 * alarm without an id apart while AlarmId still reads 0. Parameter values live in a private array
 * that ParameterValues copies in and out, so callers never share it. ToString and EqualAddress
 * both choose between ElementAddress and SourceId to identify where the alarm came from.
 */
using BELROBEX.Common;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BELROBEX.Alarms
{
    /// <summary>
    /// Data contract for one alarm as it travels between clients and the alarm server; every public
    /// property below is serialized.
    /// </summary>
    // The alarm codes that AlarmCode may hold, also named here: Mono's WCF ignores the ServiceKnownType
    // attributes of IWCFAlarmServer.
    [DataContract]
    [KnownType(typeof(AlarmCode))]
    [KnownType(typeof(TrapCode))]
    public class AlarmData
    {
        [DataMember]
        public IAlarmCode AlarmCode { get; set; }
        [DataMember]
        public AlarmType AlarmType { get; set; }
        [DataMember]
        public AlarmSeverity Severity { get; set; }
        [DataMember]
        public bool Acked { get; set; }
        [DataMember]
        public bool Cleared { get; set; }
        [DataMember]
        public Address ElementAddress { get; set; }
        [DataMember]
        public string SourceId { get; set; }
        [DataMember]
        public DateTime RaisedTimestamp { get; set; }
        [DataMember]
        public string ReporterId { get; set; }
        [DataMember]
        public string PropName { get; set; }
        [DataMember]
        public DateTime Created { get; set; }
        [DataMember]
        public DateTime Modified { get; set; }
        [DataMember]
        public DateTime LastOccurrence { get; set; }
        [DataMember]
        public string Message { get; set; }
        [DataMember]
        public string Text { get; set; }
        [DataMember]
        public string Help { get; set; }
        /// <summary>
        /// Both accessors copy. The getter returns a fresh list, so adding to it leaves the alarm
        /// unchanged, and the setter stores an array copy of the given list; passing a null list
        /// makes the setter throw.
        /// </summary>
        [DataMember]
        public List<string> ParameterValues {
            get {
                return new List<string>(this.parameters);
            }
            set {
                this.parameters = value.ToArray();
            }
        }
        /// <summary>
        /// No constructor here changes it, so every new alarm, copies included, starts at 1.
        /// </summary>
        [DataMember]
        public uint Counter {
            get {
                return this.counter;
            }
            set {
                this.counter = value;
            }
        }
        /// <summary>
        /// Only the full constructors set it; every other constructor leaves it false.
        /// </summary>
        [DataMember]
        public bool AutoClear {
            get {
                return this.autoClear;
            }
            set {
                this.autoClear = value;
            }
        }

        /// <summary>
        /// Null means no id has been assigned; only the full and copying constructors and the
        /// AlarmId setter fill it.
        /// </summary>
        private ulong? alarmId;

        /// <summary>
        /// Reads 0 when no id is set, so check HasAlarmid to tell that case apart from a real id of
        /// 0. The serializer writes this getter and reads back through the setter, so an alarm sent
        /// without an id arrives with HasAlarmid true and id 0.
        /// </summary>
        [DataMember]
        public ulong AlarmId {
            get { return HasAlarmid ? alarmId.Value : 0; }
            set { this.alarmId = value; }
        }
        private string[] parameters;
        private bool autoClear;
        private uint counter = 1; // Counter defines how many times an alarm has been raised.

        /// <summary>
        /// Builds a new alarm that is neither acknowledged nor cleared, with Created, Modified and
        /// LastOccurrence all set to the current local time. AlarmType keeps its default,
        /// ReporterId and PropName stay null, no id is set, and RaisedTimestamp is
        /// DateTime.MinValue.
        /// </summary>
        public AlarmData(AlarmCode code, AlarmSeverity severity, string message, string text, string help)
        {
            this.AlarmCode = code;
            this.Severity = severity;
            this.Acked = false;
            this.Cleared = false;
            this.ElementAddress = null;
            this.Created = DateTime.Now;
            this.Modified = this.Created;
            this.LastOccurrence = this.Created;
            this.Message = message;
            this.Text = text;
            this.Help = help;
            this.parameters = new string[] { };
            this.SourceId = string.Empty;
            this.RaisedTimestamp = DateTime.MinValue;
        }

        /// <summary>
        /// Same as the constructor above, except that RaisedTimestamp takes the given timestamp
        /// instead of DateTime.MinValue.
        /// </summary>
        public AlarmData(AlarmCode code, AlarmSeverity severity, string message, string text, string help, DateTime timestamp)
        {
            this.AlarmCode = code;
            this.Severity = severity;
            this.Acked = false;
            this.Cleared = false;
            this.ElementAddress = null;
            this.Created = DateTime.Now;
            this.Modified = this.Created;
            this.LastOccurrence = this.Created;
            this.Message = message;
            this.Text = text;
            this.Help = help;
            this.parameters = new string[] { };
            this.SourceId = string.Empty;
            this.RaisedTimestamp = timestamp;
        }

        /// <summary>
        /// A full constructor made to help creating a clear copy.
        /// </summary>
        public AlarmData(ulong alarmId, AlarmType type, IAlarmCode code, AlarmSeverity severity, bool acked, bool cleared,
            Address address, DateTime created, DateTime modified, DateTime lastOccurrence, string message, string text, string help, bool autoClear,
            ICollection<string> parameters)
        {
            // Counter is not a parameter here, so it stays at 1; ReporterId and PropName stay
            // null.
            this.alarmId = alarmId;
            this.AlarmType = type;
            this.AlarmCode = code;
            this.Severity = severity;
            this.Acked = acked;
            this.Cleared = cleared;
            this.ElementAddress = address;
            this.Created = created;
            this.Modified = modified;
            this.LastOccurrence = lastOccurrence;
            this.Message = message;
            this.Text = text;
            this.Help = help;
            this.autoClear = autoClear;
            // Copies the collection, so later changes to the caller's collection do not reach this
            // alarm; a null collection throws here.
            this.parameters = new List<string>(parameters).ToArray();
            // SourceId follows the address's text form, or is empty when there is no address.
            this.SourceId = address == null ? string.Empty : address.ToString();
            this.RaisedTimestamp = DateTime.MinValue;
        }

        /// <summary>
        /// A full constructor made to help creating a clear copy.
        /// </summary>
        public AlarmData(ulong alarmId, AlarmType type, IAlarmCode code, AlarmSeverity severity, bool acked, bool cleared,
            Address address, DateTime created, DateTime modified, DateTime lastOccurrence, string message, string text, string help, bool autoClear,
            ICollection<string> parameters, DateTime timestamp)
        {
            // Identical to the full constructor above, except that RaisedTimestamp takes the given
            // timestamp.
            this.alarmId = alarmId;
            this.AlarmType = type;
            this.AlarmCode = code;
            this.Severity = severity;
            this.Acked = acked;
            this.Cleared = cleared;
            this.ElementAddress = address;
            this.Created = created;
            this.Modified = modified;
            this.LastOccurrence = lastOccurrence;
            this.Message = message;
            this.Text = text;
            this.Help = help;
            this.autoClear = autoClear;
            this.parameters = new List<string>(parameters).ToArray();
            this.SourceId = address == null ? string.Empty : address.ToString();
            this.RaisedTimestamp = timestamp;
        }

        /// <summary>
        /// A constructor made to easier generate a warning.
        /// </summary>
        public AlarmData(AlarmType type, IAlarmCode code, AlarmSeverity severity, Address address, params object[] parameters)
        {
            // Unlike the other constructors, this one also fills ReporterId from the address, and
            // it stamps RaisedTimestamp with the current time.
            this.AlarmType = type;
            this.AlarmCode = code;
            this.Severity = severity;
            this.Acked = false;
            this.Cleared = false;
            this.ElementAddress = address;
            this.SourceId = address == null ? string.Empty : address.ToString();
            this.ReporterId = address == null ? string.Empty : address.ToString();
            this.PropName = string.Empty;
            this.Created = DateTime.Now;
            this.Modified = this.Created;
            this.LastOccurrence = this.Created;
            this.RaisedTimestamp = DateTime.Now;

            // The first three parameters double as Message, Text and Help and are also kept in the
            // parameter list below. Example: ("Disk full", null) gives Message "Disk full", an
            // empty Text and Help, and parameters ["Disk full", "Parameter 1 is null **** "].
            this.Message = GetParam(0, parameters);
            this.Text = GetParam(1, parameters);
            this.Help = GetParam(2, parameters);
            this.parameters = new string[parameters.Length];

            for (int i = 0; i < parameters.Length; i++)
            {
                // A null entry becomes a placeholder that names its index, so the list keeps its
                // length and positions.
                this.parameters[i] = parameters[i] == null ? String.Format("Parameter {0} is null **** ", i) : parameters[i].ToString();
            }
        }

        /// <summary>
        /// Returns the string form of entry i, or an empty string when the array is too short or
        /// the entry is null.
        /// </summary>
        private string GetParam(int i, Object[] parameters)
        {
            if (parameters.Length > i && parameters[i] != null)
            {
                return parameters[i].ToString();
            }
            return "";
        }

        /// <summary>
        /// Copies another alarm under a new id. AutoClear and Counter are not copied, so the copy
        /// has AutoClear false and Counter 1, and RaisedTimestamp is reset to DateTime.MinValue.
        /// </summary>
        public AlarmData(ulong alarmId, AlarmData alarmData)
        {
            this.alarmId = alarmId;
            this.AlarmType = alarmData.AlarmType;
            this.AlarmCode = alarmData.AlarmCode;
            this.Severity = alarmData.Severity;
            this.Acked = alarmData.Acked;
            this.Cleared = alarmData.Cleared;
            this.ElementAddress = alarmData.ElementAddress;
            this.SourceId = alarmData.SourceId;
            this.ReporterId = alarmData.ReporterId;
            this.PropName = alarmData.PropName;
            this.Created = alarmData.Created;
            this.Modified = alarmData.Modified;
            this.LastOccurrence = alarmData.LastOccurrence;
            this.Message = alarmData.Message;
            this.Text = alarmData.Text;
            this.Help = alarmData.Help;
            this.RaisedTimestamp = DateTime.MinValue;

            // Reads through ParameterValues, which already returns a copy, so the two alarms never
            // share an array.
            this.parameters = new List<string>(alarmData.ParameterValues).ToArray();
        }

        public bool HasAlarmid { get { return alarmId.HasValue; } }

        /// <summary>
        /// Creates a string with the alarm values. 
        /// Format: Address+type+code+id+params
        /// </summary>
        public override string ToString()
        {
            // Uses the address when there is one and falls back to SourceId. Example: an alarm
            // with no address, SourceId "X" and no id gives "SourceId=X type=… code=… params=…".
            string strAddress = this.ElementAddress == null ? "SourceId="+this.SourceId : "Address=" + this.ElementAddress.ToString();
            string strRepresentation = strAddress + " type=" + this.AlarmType.ToString() + " code=" + this.AlarmCode;

            // The id is written only when one was actually set, not when AlarmId merely reads 0.
            if (alarmId.HasValue)
            {
                strRepresentation += " id=" + this.AlarmId;
            }

            strRepresentation += " params=" + this.parameters.ToCommaSeparatedString();

            return strRepresentation;

        }

        /// <summary>
        /// Two alarms match when their SourceId strings are equal and their addresses are either
        /// the same instance (both null included) or equal by Address.Equals.
        /// </summary>
        public bool EqualAddress( AlarmData alarm )
        {
            // The reference test comes first because it covers both addresses being null, a case
            // the Equals call below skips through its null guard.
            if( (this.ElementAddress == alarm.ElementAddress) && this.SourceId.Equals( alarm.SourceId ) )
            {
                return true;
            }

            if( (this.ElementAddress != null) && (this.ElementAddress.Equals( alarm.ElementAddress )) && this.SourceId.Equals( alarm.SourceId ) )
            {
                return true;
            }

            return false;
        }
    }
}
