/*
 * Implements the client side of the GUI WCF service: stopping, component settings, server
 * switching, showing and closing miniapps, starting and stopping servers, selecting a database,
 * and reading state. Each method sets result to OK, connects, and forwards to the inherited Client
 * proxy, whose out parameter replaces result. On any exception it closes the connection and
 * appends a GUI error code with the exception text. The fallback value for methods that return
 * something differs: an empty string, an empty list, or null.
 */
using BELROBEX.Common;
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace BELROBEX
{
    /// <summary>
    /// Callbacks may arrive concurrently and are not marshalled to a synchronization context, so
    /// callback code must not assume it runs on a particular thread, such as a UI thread.
    /// </summary>
    [CallbackBehavior(ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    public class WCFGuiClient : WCFClient<IWCFGui>, IWCFGui, IWCFPingCallback
    {
        public WCFGuiClient(string endpointName) : base(endpointName, true)
        {
        }

        /// <summary>
        /// Passes an existing client to the base, which decides what the two instances share.
        /// </summary>
        public WCFGuiClient(WCFGuiClient client) : base(client) { }

        public void Stop(out MethodResult result)
        {
            // Set before connecting so result holds a value even if Connect throws.
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.Stop(out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalGUIException, "Stop", e.ToString()));
            }
        }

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
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalGUIException, "UpdateComponentSetting", e.ToString()));
            }
        }

        public string GetComponentSetting(string settingKey, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                // Returns the service's value directly. The out result from the proxy tells the
                // caller whether that value is meaningful.
                return Client.GetComponentSetting(settingKey, out result); ;
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalGUIException, "GetComponentSetting", e.ToString()));
                // An empty string is the fallback, so an empty setting can only be told apart from
                // a failure by checking result.
                return String.Empty;
            }
        }

        public void SwitchServer(int componentId, string ipAddress, int port, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.SwitchServer(componentId, ipAddress, port, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalGUIException, "SwitchServer", e.ToString()));
            }
        }

        public void CheckWCFConnections(out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.CheckWCFConnections(out result);
            }
            catch (Exception e)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalGUIException, "CheckWCFConnections", e.ToString()));
            }
        }
        /// <summary>
        /// The list is forwarded as given. A failure only appends an error, so the caller does not
        /// learn which miniapps were shown, if any.
        /// </summary>
        public void GuiShowMiniapps(List<string> miniApps, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.GuiShowMiniapps(miniApps, out result);
            }
            catch (Exception e)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalGUIException, "GuiShowMiniapps", e.ToString()));
            }
        }
        /// <summary>
        /// Forwarded unchanged to the service. No filtering of the list happens on the client side.
        /// </summary>
        public void GuiCloseAllMiniapps(List<string> excludeMiniApps, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.GuiCloseAllMiniapps(excludeMiniApps, out result);
            }
            catch (Exception e)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalGUIException, "GuiCloseAllMiniapps", e.ToString()));
            }
        }
        /// <summary>
        /// One flag selects the direction: true is forwarded to ask for a start and false for a
        /// stop, with the same error handling either way.
        /// </summary>
        public void StopStartServers(bool start, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.StopStartServers(start,out result);
            }
            catch (Exception e)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalGUIException, "StopStartServers", e.ToString()));
            }
        }

        /// <summary>
        /// The database name is passed through without checks. An empty or null name reaches the
        /// service as is.
        /// </summary>
        public void SelectDatabase(string dbName, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.SelectDatabase(dbName, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalGUIException, "SelectDatabase", e.ToString()));
            }
        }

        public string ServersState(out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                return Client.ServersState(out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalGUIException, "ServersState", e.ToString()));
                // An empty string is the fallback for a failed state query.
                return String.Empty;
            }
        }

        public List<int> GetNumbersForMiniApp(string miniApp, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                return Client.GetNumbersForMiniApp(miniApp, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalGUIException, "GetNumbersForMiniApp", e.ToString()));
                // A new empty list is the fallback, so callers can enumerate the return value
                // without a null check but must consult result to tell "no numbers" from failure.
                return new List<int>();
            }
        }

        public string GetGuiState(out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                return Client.GetGuiState(out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalGUIException, "GuiState", e.ToString()));
                // Unlike ServersState, the fallback here is null, so callers must null-check
                // before using the state.
                return null;
            }
        }

        public List<string> GetOpenedMiniApps(out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                return Client.GetOpenedMiniApps(out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalGUIException, "GetOpenedMiniApps", e.ToString()));
                // null is the fallback on failure, unlike GetNumbersForMiniApp, which returns an
                // empty list.
                return null;
            }
        }
		
		/// <summary>
		/// Takes no arguments. The service decides what gets saved, and the client only reports
		/// success or the caught exception.
		/// </summary>
		public void SaveUserSettings(out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.SaveUserSettings(out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalGUIException, "SaveSettings", e.ToString()));
            }
        }
    }
}
