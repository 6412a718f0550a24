using System;
using System.Runtime.Serialization;
using ProtoBuf;

namespace BELROBEX.Common
{
    /// <summary>
    /// Credentials of a caller, passed with every service call. A new cookie carries an empty
    /// SessionId and no rights until the user manager fills it at log on.
    /// </summary>
    [DataContract]
    [ProtoContract]
    public class Cookie
    {
        [DataMember]
        [ProtoMember(1)]
        public Guid SessionId { get; set; }

        [DataMember]
        [ProtoMember(2)]
        public string UserName { get; set; }

        /// <summary>
        /// Set for calls made by the servers themselves, which need no user session.
        /// </summary>
        [DataMember]
        [ProtoMember(3)]
        public bool IsTrusted { get; set; }

        [DataMember]
        [ProtoMember(4)]
        public bool IsAdmin { get; set; }

        /// <summary>
        /// Free text a caller passes along with the call, such as "IgnoreOffline".
        /// </summary>
        [DataMember]
        [ProtoMember(5)]
        public string Info { get; set; }

        public override string ToString()
        {
            return string.Format("{0} ({1})", UserName, SessionId);
        }
    }
}
