/*
 * Wraps a WCFLogEvent for the audit trail and keeps its database id inside that event, so the
 * wrapper and the event share one EventId. Serialize inserts the event and stores the id the
 * database returns. Delete and CompareTo both rely on that id.
 */
using BELROBEX.Common;
using BELROBEX.UserDatabaseAccess;
using System;

namespace BELROBEX.UserManager
{
    /// <summary>
    /// Container class to store the events for the AuditTrail
    /// </summary>
    public class UserLogEvent : IComparable<UserLogEvent>
    {
        #region Private Fields

        private WCFLogEvent eventData;

        #endregion

        /// <summary>
        /// the databaseClient sets the id.
        /// </summary>
        /// <param name="eventData"></param>
        internal UserLogEvent(WCFLogEvent eventData)
        {
            this.eventData = eventData;
        }

        /// <summary>
        /// Used when the id is already known. It overwrites the id already held in eventData.
        /// </summary>
        internal UserLogEvent(long databaseId, WCFLogEvent eventData)
        {
            this.eventData = eventData;
            this.EventId = databaseId;
        }

        #region Properties

        /// <summary>
        /// EventId, assigned by the database
        /// </summary>
        public long EventId
        {
            get
            {
                return EventData.EventId;
            }
            // The setter writes into the wrapped WCFLogEvent, so anyone holding that event sees
            // the new id.
            private set
            {
                EventData.EventId = value;
            }
        }

        /// <summary>
        /// Event meta data which can be seen by the outside world.
        /// </summary>
        public WCFLogEvent EventData
        {
            get
            {
                return this.eventData;
            }
        }
        #endregion

        #region Methods

        public void Serialize(IUserDbAccess database, int transactionId, ref MethodResult result, params object[] serializationInfo)
        {
            string elementAddress = "";
            // A null element address is stored as an empty string.
            if (this.EventData.ElementAddress != null)
            {
                elementAddress = this.EventData.ElementAddress.ToStringWithoutNodeName();
            }
            // Replaces the id with the one the database returns, so sorting and Delete use the
            // stored row.
            EventId = database.InsertLogItem(transactionId, EventData.UserId, elementAddress, (long)EventData.EventCode, EventData.TimeStamp, EventData.Parameters, ref result);

        }

        public void Delete(IUserDbAccess database, int transactionId, ref MethodResult result)
        {
            // Removes the row whose id is the current EventId, so the event must have been
            // serialized or built with an id first.
            database.DeleteLog(transactionId, EventId, ref result);
        }

        #endregion

        #region IComparable Members

        /// <summary>
        /// Events are ordered by database id only. Other fields are not compared.
        /// </summary>
        public int CompareTo(UserLogEvent other)
        {
            return EventId.CompareTo(other.EventId);
        }

        #endregion
    }
}
