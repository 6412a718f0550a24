using System;
using BELROBEX.UserManagement;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// This Object will be used to communicate user session with server.
    /// </summary>
    public class UM_WCF_Command_Object
    {
        /// <summary>
        /// Eventtype
        /// </summary>
        public UmEventType Eventtype { get; set; }

        /// <summary>
        /// User information
        /// </summary>
        public UserInfo UserInfo { get; set; }

        /// <summary>
        /// Session Id to send depending on the event type
        /// </summary>
        public Guid SessionId { get; set; }

        /// <summary>
        /// User name
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="evttype">Eventtype</param>
        public UM_WCF_Command_Object(UmEventType evttype)
        {
            // Fields unused by an event type get fixed defaults: null user info, Guid.Empty
            // session and an empty user name.
            Eventtype = evttype;
            UserInfo = null;
            SessionId = Guid.Empty;
            UserName = string.Empty;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="evttype">Eventtype</param>
        /// <param name="userInfo">User informations</param>
        public UM_WCF_Command_Object(UmEventType evttype, UserInfo userInfo)
        {
            // Session and user name stay at their defaults here; this form carries only the user
            // information.
            Eventtype = evttype;
            UserInfo = userInfo;
            SessionId = Guid.Empty;
            UserName = string.Empty;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="evttype">Eventtype</param>
        /// <param name="sessionId">Session Id</param>
        /// <param name="userName">User name</param>
        public UM_WCF_Command_Object(UmEventType evttype, Guid sessionId, string userName)
        {
            // Session-based form: UserInfo stays null, so the receiver has to rely on SessionId
            // and UserName for this event type.
            Eventtype = evttype;
            SessionId = sessionId;
            UserInfo = null;
            UserName = userName;
        }
    }
}
