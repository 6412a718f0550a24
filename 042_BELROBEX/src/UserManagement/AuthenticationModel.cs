/*
 * Serializable data for logging in: a user name with an encrypted password, and descriptions of
 * authentication providers. AuthenticationProviderData is the abstract base, and its KnownType
 * attributes let a DataContract serializer rebuild the TXCare and RADIUS subclasses. Each subclass
 * reports its provider type from a fixed override rather than from a stored field.
 */
using System;
using System.Diagnostics;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using BELROBEX.UserManagement.BE;

namespace BELROBEX.UserManagement
{
    [DataContract]
    public class UserAuthenticationData
    {
        [DataMember]
        public string UserName { get; set; }
        [DataMember]
        public string EncryptedPassword { get; set; }
    }
    
    [DataContract]
    [DebuggerDisplay("{Name} (TXCare)")]
    public class TXCareAuthenticationProviderData : AuthenticationProviderData
    {
        public override AuthenticationProviderType AuthenticationProviderType
        {
            get { return AuthenticationProviderType.TXCare; }
        }
    }

    [DataContract]
    [DebuggerDisplay("{Name} (Radius)")]
    public class RadiusAuthenticationProviderData : AuthenticationProviderData
    {
        public const int MaxNumberRadiusServers = 4;

        /// <summary>
        /// Starts with four null slots, which are filled one at a time through SetRadiusServerData.
        /// </summary>
        [DataMember]
        private RadiusServerData[] radiusServers = new RadiusServerData[MaxNumberRadiusServers];

        public override AuthenticationProviderType AuthenticationProviderType
        {
            get { return AuthenticationProviderType.RADIUS; }
        }

        public RadiusServerData[] RadiusServers {
            get { return radiusServers; }
        }

        /// <summary>
        /// Writes into an existing slot, so the array length never changes. For example, index 4 on
        /// a four-slot array throws ArgumentException, and passing null empties a slot.
        /// </summary>
        public void SetRadiusServerData(RadiusServerData radiusServerData, int index)
        {
            if (index < 0 || index >= RadiusServers.Length)
            {
                throw new System.ArgumentException(String.Format("The given index must be between 0 and {0}.", MaxNumberRadiusServers - 1), "index");
            }
            RadiusServers[index] = radiusServerData;
        }
    }

    [DataContract]
    [DebuggerDisplay("HostName : {HostName}, Shared Secret : {SharedSecret}, Port : {Port}, SocketTimeout : {SocketTimeout}")]
    public class RadiusServerData
    {
        public const int DefaultSocketTimeout = 3000;
        public const uint DefaultPort = 1812;

        [DataMember]
        public string HostName { get; set; }
        [DataMember]
        public string SharedSecret { get; set; }
        /// <summary>
        /// Both are nullable, so a server entry can leave the port or the socket timeout unset.
        /// </summary>
        [DataMember]
        public uint? Port { get; set; }
        [DataMember]
        public int? SocketTimeout { get; set; }
    }

    [DataContract]
    [KnownType(typeof(TXCareAuthenticationProviderData))]
    [KnownType(typeof(RadiusAuthenticationProviderData))]
    public abstract class AuthenticationProviderData
    {
        public abstract AuthenticationProviderType AuthenticationProviderType { get; }

        /// <summary>
        /// This and Name are serialized for DataContract transfer, but JsonIgnore keeps them out of
        /// Json.NET output.
        /// </summary>
        [DataMember, JsonIgnore]
        public int DatabaseId { get; set; }

        [DataMember, JsonIgnore]
        public string Name { get; set; }
    }
}
