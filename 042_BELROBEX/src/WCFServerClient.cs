/*
 * Wraps a WCF channel to the server interface so callers get a MethodResult instead of exceptions.
 * Each forwarding method presets result to OK, connects, passes the call to Client, and on any
 * exception closes the connection and adds a generalWCFException entry naming the method.
 * ChangeEndpointAddress rebuilds the endpoint from the current URI, replacing only the host, port
 * and path the caller supplies, then creates a new channel.
 */
using System;
using System.ServiceModel;
using BELROBEX.Common;

namespace BELROBEX
{
    // ****************************************************************************
    //
    // WCFServerClient
    //
    // ****************************************************************************

    /// <summary>
    /// Server WCF Client
    /// </summary>
    [CallbackBehavior(ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    public class WCFServerClient : WCFClient<IWCFServer>, IWCFServer, IWCFPingCallback
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="endpointName"></param>
        public WCFServerClient(string endpointName)
            : base(endpointName, true)
        {
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="client"></param>
        public WCFServerClient(WCFServerClient client)
            : base(client)
        {
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~WCFServerClient()
        {
            Dispose(false);
        }

        /// <summary>
        /// Changes the client endpoint address
        /// </summary>
        /// <param name="ipAddress"></param>
        /// <param name="port"></param>
        /// <param name="suffix"></param>
        /// <param name="result"></param>
        public void ChangeEndpointAddress(string ipAddress, int port, string suffix, ref MethodResult result)
        {
            // The old channel is closed before the address is replaced; if anything below throws,
            // the catch closes it again and no new channel is created.
            CloseChannel();

            try
            {
                // The current endpoint supplies every part the caller leaves out.
                var uri = EndpointAddressUri;

                if (String.IsNullOrEmpty(ipAddress))
                {
                    ipAddress = uri.Host;
                }

                // Only a negative port means "keep the current port"; zero is passed through as
                // given.
                if (port < 0)
                {
                    port = uri.Port;
                }

                // Example: with a current path of "/Server", a null or empty suffix keeps
                // "/Server", while "Monitor" becomes "/Monitor". AbsolutePath already starts with
                // a slash, but a caller's suffix has one prepended.
                if (String.IsNullOrEmpty(suffix))
                {
                    suffix = uri.AbsolutePath;
                }
                else
                {
                    suffix = "/" + suffix;
                }

                // The scheme always comes from the current URI, so only host, port and path can
                // change here; any query string on the old URI is not carried over.
                MyEndpointAddress = new System.ServiceModel.EndpointAddress(uri.Scheme + "://" + ipAddress + ":" + port + suffix);

                CreateChannel();
            }
            catch (Exception e)
            {
                CloseChannel();

                // result is passed by ref and is not reset to OK here, so this error is appended
                // to whatever the caller passed in.
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalWCFException, "ChangeEndpointAddress", e.ToString()));
            }
        }

        /// <summary>
        /// Stop the Network Monitor
        /// </summary>
        /// <param name="result"></param>
        public void Stop(out MethodResult result)
        {
            // Set first so result is definitely assigned before the catch can add an error to it;
            // a successful remote call replaces it with the server's result.
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.Stop(out result);
            }
            catch (Exception e)
            {
                // Runs whether the failure came from Connect or from the remote call itself.
                CloseConnection();
                // The entry carries the method name and the full exception text.
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalWCFException, "Stop", e.ToString()));
            }
        }

        /// <summary>
        /// Update a setting for the Network Monitor
        /// </summary>
        /// <param name="settingKey"></param>
        /// <param name="value"></param>
        /// <param name="result"></param>
        public void UpdateComponentSetting(string settingKey, string value, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.UpdateComponentSetting(settingKey, value, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalWCFException, "UpdateComponentSetting", e.ToString()));
            }
        }

        /// <summary>
        /// Get a setting for the Network Monitor
        /// </summary>
        /// <param name="settingKey"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public string GetComponentSetting(string settingKey, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                return Client.GetComponentSetting(settingKey, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalWCFException, "GetComponentSetting", e.ToString()));
                // An empty string is also a possible real setting value, so callers must check
                // result to tell failure apart.
                return string.Empty;
            }
        }

        /// <summary>
        /// Server Switch
        /// </summary>
        /// <param name="componentId"></param>
        /// <param name="ipAddress"></param>
        /// <param name="port"></param>
        /// <param name="result"></param>
        public void SwitchServer(int componentId, string ipAddress, int port, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                // The switch request is only forwarded; this client's own endpoint is not changed,
                // which is what ChangeEndpointAddress is for.
                Client.SwitchServer(componentId, ipAddress, port, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalWCFException, "SwitchServer", e.ToString()));
            }
        }

        /// <summary>
        /// Check configured WCF connections
        /// </summary>
        /// <param name="result"></param>
        public void CheckWCFConnections(out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                // Same connect, forward and close-on-exception pattern as the other forwarding
                // methods.
                Client.CheckWCFConnections(out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalWCFException, "CheckWCFConnections", e.ToString()));
            }
        }
    }
}
