using System;
using System.Globalization;
using System.ServiceModel;

using BELROBEX.Common;

namespace BELROBEX
{
    /// <summary>
    /// Client of the licence manager (duplex: the manager calls LicenseUsageChange back on subscribed clients).
    /// As the other clients, a call reports a failed connection in its result, with generalLMException.
    /// </summary>
    [CallbackBehavior(ConcurrencyMode = ConcurrencyMode.Multiple,
                      UseSynchronizationContext = false)]
    public class WCFLicenseManagerClient : WCFClient<IWCFLicenseManager>, IWCFLicenseManagerClient, IWCFLicenseManagerCallback
    {
        public delegate void LicenseUsageChangeDelegate(LicenseType licenseType, int avail, int reserved, int used, LicensesTileSeverity tileAlarm);
        public event LicenseUsageChangeDelegate LicenseUsageChangeEvent;

        public WCFLicenseManagerClient(string endpointName) : base(endpointName, true)
        {
        }

        public void ConsumeLicense(LicenseType licenseType, Address elementAddress, bool overrideBehavior, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;

            try
            {
                Connect();
                Client.ConsumeLicense(licenseType, elementAddress, overrideBehavior, cookie, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalLMException, "ConsumeLicense", e.ToString()));
            }
        }

        public void ReleaseLicense(LicenseType licenseType, Address elementAddress, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;

            try
            {
                Connect();
                Client.ReleaseLicense(licenseType, elementAddress, cookie, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalLMException, "ReleaseLicense", e.ToString()));
            }
        }

        public bool CheckAndUseLicenses(Address address, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;

            try
            {
                Connect();
                return Client.CheckAndUseLicenses(address, cookie, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalLMException, "CheckAndUseLicenses", e.ToString()));
                return false;
            }
        }

        public bool CheckAndUseLicense(LicenseType licenseType, Address address, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;

            try
            {
                Connect();
                return Client.CheckAndUseLicense(licenseType, address, cookie, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalLMException, "CheckAndUseLicense", e.ToString()));
                return false;
            }
        }

        public LicenseStatus RetrieveLicenceInformation(Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;

            try
            {
                Connect();
                return Client.RetrieveLicenceInformation(cookie, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalLMException, "RetrieveLicenceInformation", e.ToString()));
                return null;
            }
        }

        public bool HasLicenseForLanguage(CultureInfo culture, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;

            try
            {
                Connect();
                return Client.HasLicenseForLanguage(culture, cookie, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalLMException, "HasLicenseForLanguage", e.ToString()));
                return false;
            }
        }

        public void Subscribe(NotificationProfile profile, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;

            try
            {
                Connect();
                Client.Subscribe(profile, cookie, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalLMException, "Subscribe", e.ToString()));
            }
        }

        public void Unsubscribe(NotificationProfile profile, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;

            try
            {
                Connect();
                Client.Unsubscribe(profile, cookie, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalLMException, "Unsubscribe", e.ToString()));
            }
        }

        public void ChangeDatabase(Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;

            try
            {
                Connect();
                Client.ChangeDatabase(cookie, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalLMException, "ChangeDatabase", e.ToString()));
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
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalLMException, "Stop", e.ToString()));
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
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalLMException, "UpdateComponentSetting", e.ToString()));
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
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalLMException, "GetComponentSetting", e.ToString()));
                return string.Empty;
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
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalLMException, "SwitchServer", e.ToString()));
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
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalLMException, "CheckWCFConnections", e.ToString()));
            }
        }

        public string Trace(string tracer, string parameters)
        {
            try
            {
                Connect();
                return Client.Trace(tracer, parameters);
            }
            catch (Exception)
            {
                CloseConnection();
                return "Exception while connecting to server!";
            }
        }

        /// <summary>
        /// Callback from the manager when the counts of a licence type changed; exceptions from subscribers
        /// are logged and swallowed so they never reach the WCF dispatcher.
        /// </summary>
        public virtual void LicenseUsageChange(LicenseType licenseType, int avail, int reserved, int used, LicensesTileSeverity tileAlarm)
        {
            try
            {
                LicenseUsageChangeEvent?.Invoke(licenseType, avail, reserved, used, tileAlarm);
            }
            catch (Exception e)
            {
                Common.Logging.Write(Common.KnownTracer.Common, Common.TracingLevel.Error, "Exception in callback : {0}", e.ToString());
            }
        }
    }
}
