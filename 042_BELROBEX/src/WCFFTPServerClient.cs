using System;
using System.Collections.Generic;
using System.ServiceModel;
using BELROBEX.Common;

namespace BELROBEX
{
    /// <summary>
    /// Client of the FTP server's WCF service. As the other clients, a call reports a failed
    /// connection in its result, with generalWCFException; Ping is WCFClient's, which opens the channel.
    /// </summary>
    [CallbackBehavior(ConcurrencyMode = ConcurrencyMode.Multiple,
                      UseSynchronizationContext = false)]
    public class WCFFTPServerClient : WCFClient<IWCFFtpServer>, IWCFFtpServer, IWCFPingCallback
    {
        public WCFFTPServerClient(string endpointName) : base(endpointName, true)
        {
        }

        public void CheckFirmwareSignature(List<string> loadNames, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.CheckFirmwareSignature(loadNames, cookie, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalWCFException, "CheckFirmwareSignature", e.ToString()));
            }
        }

        public void Stop(out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.Stop(out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalWCFException, "Stop", e.ToString()));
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
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalWCFException, "UpdateComponentSetting", e.ToString()));
            }
        }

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
                return null;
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
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalWCFException, "SwitchServer", e.ToString()));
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
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalWCFException, "CheckWCFConnections", e.ToString()));
            }
        }

        public string Trace(string tracer, string parameters)
        {
            try
            {
                Connect();
                return Client.Trace(tracer, parameters);
            }
            catch (Exception e)
            {
                CloseConnection();
                return "Exception while connecting to server!";
            }
        }

        public void PingCallback()
        {
        }
    }
}
