/*
 * Carries one log event through WCF as a data contract: the private fields are what gets
 * serialized, and the properties only read or set them. Parameters are turned into strings when
 * the event is built. ToString formats them into the translated text of the event code.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.GuiRD;

namespace BELROBEX
{
    [DataContract]
    public class WCFLogEvent
    {
        #region Private
        /// <summary>
        /// Every constructor sets -1. Another value only comes through the EventId setter.
        /// </summary>
        [DataMember]
        private Int64 eventId;
        /// <summary>
        /// Null unless a constructor taking userId or the UserId setter sets it.
        /// </summary>
        [DataMember]
        private int? userId;
        /// <summary>
        /// DateTime.Now at construction, so local time. It can be replaced through TimeStamp.
        /// </summary>
        [DataMember]
        private DateTime timestamp;
        [DataMember]
        private Address elementAddress;
        [DataMember]
        private bool createdByUser;
        [DataMember]
        private LogEventCode eventCode;
        [DataMember]
        private List<string> parameters;
        #endregion

        #region Constructor
        /// <summary>
        /// Each parameter is stored as its ToString text, and null as "(null)". For example,
        /// (address, code, 5, null) stores ["5", "(null)"]. createdByUser is false.
        /// </summary>
        public WCFLogEvent(Address elementAddress, LogEventCode eventCode, params object[] parameters)
        {
            this.eventId = -1;
            this.timestamp = DateTime.Now;
            this.eventCode = eventCode;
            this.elementAddress = elementAddress;
            this.createdByUser = false;

            this.parameters = new List<string>();
            foreach (object param in parameters)
            {
                this.parameters.Add(param == null ? "(null)" : param.ToString());
            }
        }

        /// <summary>
        /// Same as the constructor above, except that createdByUser comes from the caller.
        /// </summary>
        public WCFLogEvent(Address elementAddress, LogEventCode eventCode, bool createdByUser, params object[] parameters)
        {
            this.eventId = -1;
            this.timestamp = DateTime.Now;
            this.eventCode = eventCode;
            this.elementAddress = elementAddress;
            this.createdByUser = createdByUser;

            this.parameters = new List<string>();
            foreach (object param in parameters)
            {
                this.parameters.Add(param == null ? "(null)" : param.ToString());
            }
        }

        /// <summary>
        /// Runs the matching constructor first, then sets userId.
        /// </summary>
        public WCFLogEvent(int? userId, Address elementAddress, LogEventCode eventCode, params object[] parameters)
            : this(elementAddress, eventCode, parameters)
        {
            this.userId = userId;
        }

        public WCFLogEvent(int? userId, Address elementAddress, LogEventCode eventCode, bool createdByUser, params object[] parameters)
            : this(elementAddress, eventCode, createdByUser, parameters)
        {
            this.userId = userId;
        }
        #endregion

        #region Properties
        public Int64 EventId
        {
            get
            {
                return eventId;
            }
            set
            {
                eventId = value;
            }
        }

        public int? UserId
        {
            get
            {
                return userId;
            }
            set
            {
                userId = value;
            }
        }

        public LogEventCode EventCode
        {
            get
            {
                return eventCode;
            }
        }

        public Address ElementAddress
        {
            get
            {
                return elementAddress;
            }
        }

        public bool CreatedByUser
        {
            get
            {
                return createdByUser;
            }
        }

        /// <summary>
        /// Returns the stored list itself, so changes made through it alter the event.
        /// </summary>
        public List<string> Parameters
        {
            get
            {
                return parameters;
            }
        }

        public DateTime TimeStamp
        {
            get
            {
                return timestamp;
            }
            set
            {
                timestamp = value;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// The translated text of the event code is used as a format string over the parameters:
        /// "{0} on {1}" with ["5", "x"] gives "5 on x". If translating or formatting throws, as
        /// when the template names {2} with two parameters, the code name is returned followed by
        /// each parameter after "; ".
        /// </summary>
        public override string ToString()
        {
            string tmp;
            try
            {
                tmp = String.Format(Translate(EventCode.ToString()), Parameters.ToArray());
            }
            catch (Exception)
            {
                tmp = EventCode.ToString();

                foreach (string param in Parameters)
                {
                    tmp += "; " + param;
                }
            }

            return tmp;
        }

        /// <summary>
        /// Looks the key up through GuiTranslation for the IWCF module.
        /// </summary>
        static public string Translate(string key)
        {
            return GuiTranslation.Translate(key, ModuleType.IWCF);
        }

        #endregion
    }
}
