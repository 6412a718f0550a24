/*
 * Authenticates users against a list of RADIUS servers built from
 * RadiusAuthenticationProviderData, and turns that list back into settings. Initialize must run
 * first: it copies the id and name and wraps every non-null entry that has a host name in a
 * private RadiusServer, which fills in the port and timeout defaults. Authenticate tries the
 * servers in order and moves on when one gives no reply or throws. It stops at the first server
 * that answers. PingAsync checks one server on its own and uses no configured state.
 */
using FP.Radius;
using BELROBEX.Common;
using BELROBEX.UserManagement;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;

namespace BELROBEX.UserManager
{
    [DebuggerDisplay("{Name} (Radius)")]
    internal class RadiusAuthenticationProvider : IAuthenticationProvider
    {
        #region Properties
        public int DatabaseId { get; set; }
        public string Name { get; set; } = "Radius";

        /// <summary>
        /// Starts empty, so Authenticate before Initialize finds no servers and reports
        /// UserAuthenticationFailed.
        /// </summary>
        private List<RadiusServer> RadiusServers { get; set; } = new List<RadiusServer>();
        #endregion

        #region IAuthenticationProvider methods
        public void Initialize(AuthenticationProviderData authenticationProviderData)
        {
            var radiusAuthenticationProviderData = authenticationProviderData as RadiusAuthenticationProviderData;
            // The type check throws before any property is assigned, so a rejected call leaves the
            // current id, name and server list unchanged.
            if (radiusAuthenticationProviderData == null)
            {
                throw new ArgumentException("The 'authenticationProviderData' parameter has to be of type RadiusAuthenticationProviderData", nameof(authenticationProviderData));
            }

            DatabaseId = authenticationProviderData.DatabaseId;
            Name = authenticationProviderData.Name;

            // Entries that are null or have a blank host name are dropped, so list positions can
            // differ from the incoming data.
            RadiusServers = radiusAuthenticationProviderData.RadiusServers.Where(rs => rs != null && !string.IsNullOrWhiteSpace(rs.HostName))
                .Select(rs => new RadiusServer(rs))
                .ToList();
        }

        public AuthenticationProviderData GetSettings()
        {
            var radiusAuthenticationProviderData = new RadiusAuthenticationProviderData
            {
                DatabaseId = this.DatabaseId,
                Name = this.Name
            };

            // Only the first four servers are written back. For example, six stored servers
            // produce settings for indexes 0 to 3 only, while Initialize keeps all six.
            for (int i = 0, n = Math.Min(RadiusServers.Count, 4); i < n; ++i)
            {
                radiusAuthenticationProviderData.SetRadiusServerData(RadiusServers[i].GetSettings(), i);
            }

            return radiusAuthenticationProviderData;
        }

        public bool Authenticate(UserAuthenticationData userAuthenticationData, UserInfo userInfo, ref MethodResult result)
        {
            // An empty or whitespace password fails at once, before any server is contacted.
            if (string.IsNullOrWhiteSpace(userAuthenticationData.EncryptedPassword))
            {
                result.AddErrorCode(new UMAMethodResult(UMAErrorCode.InvalidPassword));
                return false;
            }

            foreach (var radiusServer in RadiusServers)
            {
                if (string.IsNullOrWhiteSpace(radiusServer.HostName))
                {
                    continue;
                }

                try
                {
                    // A null shared secret is passed as an empty string.
                    var client = new RadiusClient(radiusServer.HostName, radiusServer.SharedSecret ?? string.Empty, radiusServer.SocketTimeout, radiusServer.Port);

                    var radiusPacket = client.Authenticate(userAuthenticationData.UserName, Encryption.GetDecryptedPassword(userAuthenticationData.EncryptedPassword));
                    // Result blocks this thread until the reply or the client's timeout arrives.
                    var userAuthentication = client.SendAndReceivePacket(radiusPacket).Result;

                    if (userAuthentication == null)
                    {
                        Logging.Write(KnownTracer.UserManager, TracingLevel.Warning, $"No authentication result for Radius server {radiusServer.HostName} on port {radiusServer.Port}.");
                        continue;
                    }

                    Logging.Write(KnownTracer.UserManager, TracingLevel.Debug, $"Authentication result for Radius server {radiusServer.HostName} on port {radiusServer.Port} was {userAuthentication.PacketType}.");

                    // Any answer ends the loop. Only a missing reply or an exception lets the next
                    // server be tried.
                    switch (userAuthentication.PacketType)
                    {
                        case RadiusCode.ACCESS_ACCEPT:
                            return true;

                        case RadiusCode.ACCESS_REJECT:
                        case RadiusCode.PASSWORD_REJECT:
                            result.AddErrorCode(new UMAMethodResult(UMAErrorCode.InvalidUserOrPassword));
                            return false;

                        // Any other packet type counts as a definite failure and is not retried on
                        // the next server.
                        default:
                            result.AddErrorCode(new UMAMethodResult(UMAErrorCode.UserAuthenticationFailed));
                            return false;
                    }
                }
                catch (Exception ex)
                {
                    // The exception is logged and swallowed, so the loop goes on to the next
                    // server.
                    Logging.Write(KnownTracer.UserManager, TracingLevel.Error, $"Error while trying to authenticate with Radius server {radiusServer.HostName} on port {radiusServer.Port}." + Environment.NewLine + ex);
                }
            }

            // Reached when no server gave an answer or the list was empty.
            result.AddErrorCode(new UMAMethodResult(UMAErrorCode.UserAuthenticationFailed));
            return false;
        }
        #endregion

        /// <summary>
        /// PingAsync never throws: both an exception and a null status reply yield false.
        /// </summary>
        public static async Task<bool> PingAsync(string hostName, string sharedSecret, uint port, int socketTimeout)
        {
            try
            {
                var client = new RadiusClient(hostName, sharedSecret, socketTimeout, port);
                var statusServer = await client.Ping();
                return statusServer != null;
            }
            catch(Exception ex)
            {
                Logging.Write(KnownTracer.UserManager, TracingLevel.Error, $"Failed to ping Radius server {hostName} on port {port}." + Environment.NewLine + ex);
                return false;
            }
        }

        [DebuggerDisplay("HostName : {HostName}, Shared Secret : {SharedSecret}, Port : {Port}, SocketTimeout : {SocketTimeout}")]
        private class RadiusServer
        {
            public string HostName { get; private set; }
            public string SharedSecret { get; private set; }
            public uint Port { get; private set; }
            public int SocketTimeout { get; private set; }

            public RadiusServer(RadiusServerData radiusServerData)
            {
                Initialize(radiusServerData);
            }

            private void Initialize(RadiusServerData radiusServerData)
            {
                HostName = radiusServerData.HostName;
                SharedSecret = radiusServerData.SharedSecret;
                // Unset values fall back to 1812, the standard RADIUS authentication port, and a
                // socket timeout of 3000.
                Port = radiusServerData.Port ?? 1812;
                SocketTimeout = radiusServerData.SocketTimeout ?? 3000;
            }

            public RadiusServerData GetSettings()
            {
                return new RadiusServerData {
                    HostName = HostName,
                    SharedSecret = SharedSecret,
                    Port = Port,
                    SocketTimeout = SocketTimeout
                };
            }
        }
    }
}
