using System;
using System.Globalization;
using System.ServiceModel;
using BELROBEX.Common;

namespace BELROBEX
{
    /// <summary>
    /// One instance serves every client and calls may run in parallel, so implementations must guard their
    /// own shared state; fault details are not sent to callers.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false, IncludeExceptionDetailInFaults = false)]
    public abstract class WCFLicenseManagerServer : IWCFLicenseManager, IWCFTracer, IWCFPingable, IWCFServer
    {
        public abstract void Dispose();
        public abstract void ConsumeLicense(LicenseType licenseType, Address elementAddress, bool overrideBehavior, Cookie cookie, out MethodResult result);
        public abstract void ReleaseLicense(LicenseType licenseType, Address elementAddress, Cookie cookie, out MethodResult result);
        public abstract bool CheckAndUseLicenses(Address address, Cookie cookie, out MethodResult result);
        public abstract bool CheckAndUseLicense(LicenseType licenseType, Address address, Cookie cookie, out MethodResult result);
        public abstract LicenseStatus RetrieveLicenceInformation(Cookie cookie, out MethodResult result);
        public abstract bool HasLicenseForLanguage(CultureInfo culture, Cookie cookie, out MethodResult result);
        public abstract void Subscribe(NotificationProfile profile, Cookie cookie, out MethodResult result);
        public abstract void Unsubscribe(NotificationProfile profile, Cookie cookie, out MethodResult result);
        public abstract void ChangeDatabase(Cookie cookie, out MethodResult result);
        public abstract void Ping(Guid guid, out MethodResult result);
        public abstract void Stop(out MethodResult result);
        public abstract void UpdateComponentSetting(string settingKey, string value, out MethodResult result);
        public abstract string GetComponentSetting(string settingKey, out MethodResult result);
        public abstract void SwitchServer(int componentId, string ipAddress, int port, out MethodResult result);
        public abstract void CheckWCFConnections(out MethodResult result);
        public abstract string Trace(string tracer, string parameters);
    }
}
