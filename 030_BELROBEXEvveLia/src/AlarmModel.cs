/*
 * Holds one alarm's data for display and raises PropertyChanged so that bound views refresh.
 * Status, StatusString, SeverityString and CellColor have no setters, so the setters of Acked,
 * Cleared and Severity also announce them. Message, Help and Text are stored as format templates
 * and filled from Parameters each time they are read. UpdateData copies the changing state from
 * another model onto this one, and AlarmIdData pairs an alarm id with its server id.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using BELROBEX.Alarms;
using BELROBEX.Common;
using BELROBEX.GuiRD;

namespace BELROBEX.EvveLia
{
    public class AlarmModel : INotifyPropertyChanged
    {
        /// <summary>
        /// One instance is reused for the whole life of the model. The CellColor getter overwrites
        /// its two fields on every read, so a reference kept by a caller changes when CellColor is
        /// read again.
        /// </summary>
        private AlarmCellColor cellColor = new AlarmCellColor();

        private bool acked;
        private IAlarmCode alarmCode;
        private ulong alarmId;
        private AlarmType alarmType;
        private bool cleared;
        private DateTime created;
        private Address elementAddress;
        private string sourceId;
        private string help;
        private string message;
        private DateTime modified;
        private DateTime lastOccurrence;
        private List<string> parameters;
        private AlarmSeverity severity;
        private string text;
        private uint counter;
        private DateTime timestamp;

        public event PropertyChangedEventHandler PropertyChanged;

        public bool Acked
        {
            get { return acked; }
            set
            {
                acked = value;

                // Status is worked out from acked and cleared, so a change here must also be
                // announced for Status, StatusString and CellColor, or bound views would keep
                // showing the old state.
                NotifyOfPropertychange("Acked");
                NotifyOfPropertychange("Status");
                NotifyOfPropertychange("StatusString");
                NotifyOfPropertychange("CellColor");
            }
        }

        public IAlarmCode AlarmCode
        {
            get { return alarmCode; }
            set
            {
                alarmCode = value;

                NotifyOfPropertychange("AlarmCode");
            }
        }

        public ulong AlarmId
        {
            get { return alarmId; }
            set
            {
                alarmId = value;

                NotifyOfPropertychange("AlarmId");
            }
        }

        public AlarmType AlarmType
        {
            get { return alarmType; }
            set
            {
                alarmType = value;

                NotifyOfPropertychange("AlarmType");
            }
        }

        public string AlarmTypeString
        {
            get
            {
                // Translated within the Alarms module, while SeverityString and StatusString call
                // Translate without a module.
                return GuiTranslation.Translate(AlarmType.ToString(), ModuleType.Alarms);
            }
        }

        public bool Cleared
        {
            get { return cleared; }
            set
            {
                cleared = value;

                NotifyOfPropertychange("Cleared");
                // Same reason as in Acked: Status and the values built from it depend on cleared.
                NotifyOfPropertychange("Status");
                NotifyOfPropertychange("StatusString");
                NotifyOfPropertychange("CellColor");
            }
        }

        public DateTime Created
        {
            get { return created; }
            set
            {
                created = value;

                NotifyOfPropertychange("Created");
            }
        }

        public Address ElementAddress
        {
            get { return elementAddress; }
            set
            {
                elementAddress = value;
                NotifyOfPropertychange("ElementAddress");
            }
        }

        public string SourceId
        {
            get { return sourceId; }
            set
            {
                sourceId = value;

                NotifyOfPropertychange("SourceId");
            }
        }

        /// <summary>
        /// Falls back to SourceId when no address is set; with a null ElementAddress and SourceId
        /// "X", this returns "X".
        /// </summary>
        public string ElementAddressToStringWithNodeName
        {
            get
            {
                if(ElementAddress != null)
                {
                    return ElementAddress.ToString();
                }
                else
                {
                    return SourceId;
                }
            }
        }
        
        public string ElementAddressToStringWithoutNodeName
        {
            get
            {
                if (ElementAddress != null)
                {
                    return ElementAddress.ToStringWithoutNodeName();
                }
                else
                {
                    return SourceId;
                }
            }
        }

        public string Help
        {
            // Reading needs Parameters to be non-null and Help to have been assigned, because the
            // field starts as null. Each placeholder index must be below the parameter count, or
            // string.Format throws a FormatException.
            get { return string.Format(help, Parameters.ToArray()); }
            set
            {
                // Null is stored as an empty string, so the getter never passes a null template to
                // string.Format.
                help = value ?? string.Empty;

                NotifyOfPropertychange("Help");
            }
        }

        public string Message
        {
            // Follows the same rules as Help. For example, the template "Axis {0} at {1}" with
            // Parameters ["2", "90"] reads as "Axis 2 at 90".
            get { return string.Format(message, Parameters.ToArray()); }
            set
            {
                message = value ?? string.Empty;

                NotifyOfPropertychange("Message");
            }
        }

        public DateTime Modified
        {
            get { return modified; }
            set
            {
                modified = value;

                NotifyOfPropertychange("Modified");
            }
        }

        public DateTime LastOccurrence
        {
            get { return lastOccurrence; }
            set
            {
                lastOccurrence = value;

                NotifyOfPropertychange("LastOccurrence");
            }
        }

        public List<string> Parameters
        {
            get { return parameters; }
            set
            {
                parameters = value;

                NotifyOfPropertychange("Parameters");
            }
        }

        public AlarmSeverity Severity
        {
            get { return severity; }
            set
            {
                severity = value;

                NotifyOfPropertychange("Severity");
                // SeverityString and CellColor are built from severity, so they are announced
                // along with it.
                NotifyOfPropertychange("SeverityString");
                NotifyOfPropertychange("CellColor");
            }
        }

        public string SeverityString
        {
            get { return GuiTranslation.Translate(severity.ToString()); }
        }

        /// <summary>
        /// Maps the two flags to a status: acked and cleared gives Dead, acked only gives
        /// Acknowledged, cleared only gives Cleared, and neither gives Created.
        /// </summary>
        public AlarmStatus Status
        {
            get
            {
                if (acked == true)
                {
                    if (cleared == true)
                    {
                        return AlarmStatus.Dead;
                    }
                    return AlarmStatus.Acknowledged;
                }
                else
                {
                    if (cleared == false)
                    {
                        return AlarmStatus.Created;
                    }
                    return AlarmStatus.Cleared;
                }
            }
        }

        public string StatusString
        {
            get { return GuiTranslation.Translate(Status.ToString()); }
        }

        public AlarmCellColor CellColor
        {
            get
            {
                // Both fields are refreshed just before returning, so the shared object matches
                // the current severity and status at the moment of the read.
                cellColor.AlarmSeverity = severity;
                cellColor.AlarmStatus = Status;
                return cellColor;
            }
        }

        public string Text
        {
            // Follows the same rules as Help and Message: Parameters must be set and placeholder
            // indices must be in range.
            get { return string.Format(text, Parameters.ToArray()); }
            set
            {
                text = value ?? string.Empty;
                NotifyOfPropertychange("Text");
            }
        }

        public uint Counter
        {
            get { return counter; }
            set
            {
                counter = value;

                NotifyOfPropertychange("Counter");
            }
        }

        /// <summary>
        /// Unlike the other properties, this auto-property raises no PropertyChanged, so bindings
        /// on it do not refresh when UpdateData sets it.
        /// </summary>
        public Guid AlarmServerId { get; set; }

        public DateTime Timestamp
        {
            get { return timestamp; }
            set
            {
                timestamp = value;

                NotifyOfPropertychange("Timestamp");
            }
        }

        /// <summary>
        /// Copies eight values from the model passed in. AlarmId, AlarmType, the text templates,
        /// Parameters and the address fields are left as they are. Each copy goes through a setter,
        /// so events fire even when the value is unchanged, and Acked, Cleared and Severity each
        /// announce the derived properties again.
        /// </summary>
        public void UpdateData(AlarmModel model)
        {
            Acked = model.Acked;
            Cleared = model.Cleared;
            Modified = model.Modified;
            LastOccurrence = model.LastOccurrence;
            Counter = model.Counter;
            Severity = model.Severity;
            AlarmServerId = model.AlarmServerId;
            Timestamp = model.Timestamp;
        }

        private void NotifyOfPropertychange(string propertyName)
        {
            // The event is raised only when it has subscribers; without this check, invoking a
            // null delegate would throw.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public override string ToString()
        {
            // Joins the server id and the alarm id with a space, the same pair that AlarmIdData
            // holds.
            return AlarmServerId + " " + AlarmId.ToString();
        }
    }

    /// <summary>
    /// A plain holder for the severity and status pair that CellColor hands to views. It raises no
    /// change notifications of its own.
    /// </summary>
    public class AlarmCellColor
    {
        public AlarmSeverity AlarmSeverity { get; set; }
        public AlarmStatus AlarmStatus { get; set; }
    }

    /// <summary>
    /// Identifies an alarm by its id and its server id, and it cannot be changed after
    /// construction. Equals is not overridden, so two instances holding the same values still
    /// compare unequal.
    /// </summary>
    public class AlarmIdData
    {
        private ulong alarmId;
        private Guid alarmServerId;

        public AlarmIdData(ulong alarmId, Guid alarmServerId)
        {
            this.alarmId = alarmId;
            this.alarmServerId = alarmServerId;
        }

        public ulong AlarmId
        {
            get { return alarmId; }
        }
        
        public Guid AlarmServerId
        {
            get { return alarmServerId; }
        }
    }
}
