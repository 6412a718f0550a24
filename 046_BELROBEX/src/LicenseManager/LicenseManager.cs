using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.IocContainer;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace BELROBEX.LicenseManager
{
    /// <summary>
    /// The licence manager service. The licences granted come from the licence file (the newest file in the
    /// licence directory); the licences consumed (reserved) by elements and addons are License records in
    /// the configuration database. A consumed licence is in use once CheckAndUseLicense(s) found a free one
    /// for it, so at most as many licences of a type are used as the file grants; the in-use marks are kept
    /// in memory only. Without a licence file (or with an expired demo) every type grants none: consuming is
    /// refused unless overridden, no licence is used, only the languages without a licence type are allowed,
    /// and the licence alarm is raised.
    /// </summary>
    public class LicenseManager : WCFLicenseManagerServer, ILicenseManager
    {
        /// <summary>
        /// The cultures that need a language licence, by two-letter language name; other cultures need none.
        /// </summary>
        private static readonly Dictionary<string, LicenseType[]> languageLicenses = new Dictionary<string, LicenseType[]>
        {
            { "zh", new[] { LicenseType.LanguageChinese, LicenseType.LanguageChinese_V3 } },
            { "de", new[] { LicenseType.LanguageGerman, LicenseType.LanguageGerman_V3 } },
            { "pl", new[] { LicenseType.LanguagePolish } },
        };

        private readonly string licenseDirectory;
        private readonly LicenseFile licenseFile;
        private readonly LicenseAlarmState alarmState = new LicenseAlarmState();
        private readonly LMNoticicationHandler notificationHandler = new LMNoticicationHandler();
        private readonly TraceListener<LicenseManager> tracer = new TraceListener<LicenseManager>();
        private readonly object licensesLock = new object();
        private List<License> licenses = new List<License>();

        /// <param name="licenseDirectory">The folder of the licence file; empty: the License folder beside the program.</param>
        public LicenseManager(string licenseDirectory)
        {
            this.licenseDirectory = string.IsNullOrEmpty(licenseDirectory) ? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "License") : licenseDirectory;
            string filePath = Directory.Exists(this.licenseDirectory) ? Directory.GetFiles(this.licenseDirectory).OrderByDescending(File.GetLastWriteTimeUtc).FirstOrDefault() : null;
            licenseFile = filePath != null ? new LicenseFile(filePath) : new LicenseFile();
            Logging.Write(KnownTracer.LicenseManager, TracingLevel.Information, "License file '{0}' in {1}", filePath, this.licenseDirectory);

            MethodResult result = new MethodResult();
            LoadLicenses(ref result);
            UpdateAlarm();
        }

        public bool IsDisposed { get; private set; }

        public LMNoticicationHandler NotificationHandlerLicenseUsage
        {
            get { return notificationHandler; }
        }

        public string CDKey
        {
            get { return licenseFile.CDKey; }
        }

        public IConfigDbAccess Database
        {
            get { return IoContainer.Container.GetInstanceOf<IConfigDbAccess>(); }
        }

        public string GetLicenseDirectory()
        {
            return licenseDirectory;
        }

        public override void ConsumeLicense(LicenseType licenseType, Address elementAddress, bool overrideBehavior, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.LicenseManager, TracingLevel.Information, "ConsumeLicense({0}, {1}, {2})", licenseType, elementAddress, overrideBehavior);
            result = new MethodResult();
            try
            {
                lock (licensesLock)
                {
                    if (Find(licenseType, elementAddress) != null)
                    {
                        result.AddErrorCode(new IMMethodResult(IMErrorCode.duplicateLicense, licenseType));
                        return;
                    }

                    // Beyond the licences granted, a consumption is kept only when overridden, with a warning.
                    if (Consumed(licenseType).Count >= Available(licenseType))
                    {
                        if (!overrideBehavior)
                        {
                            result.AddErrorCode(new IMMethodResult(IMErrorCode.ErrorNoLicenseAvailable, licenseType));
                            return;
                        }
                        result.AddErrorCode(new IMMethodResult(IMErrorCode.WarningTooManyConfiguredLicensesForLicenseType, licenseType));
                    }

                    License license = new License(licenseType, elementAddress);
                    license.Serialize(Database, -1, ref result);
                    if (result.Success)
                    {
                        licenses.Add(license);
                    }
                }
                Changed(licenseType);
            }
            catch (Exception e)
            {
                result.AddErrorCode(new IMMethodResult(IMErrorCode.unknownException, e.Message));
            }
            Logging.Write(KnownTracer.LicenseManager, TracingLevel.Information, "ConsumeLicense finished : result = {0}", result);
        }

        public override void ReleaseLicense(LicenseType licenseType, Address elementAddress, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.LicenseManager, TracingLevel.Information, "ReleaseLicense({0}, {1})", licenseType, elementAddress);
            result = new MethodResult();
            try
            {
                lock (licensesLock)
                {
                    License license = Find(licenseType, elementAddress);
                    if (license == null)
                    {
                        Logging.Write(KnownTracer.LicenseManager, TracingLevel.Warning, "ReleaseLicense: no {0} license consumed for {1}", licenseType, elementAddress);
                        return;
                    }
                    license.Unserialize(Database, -1, ref result);
                    if (result.Success)
                    {
                        licenses.Remove(license);
                    }
                }
                Changed(licenseType);
            }
            catch (Exception e)
            {
                result.AddErrorCode(new IMMethodResult(IMErrorCode.unknownException, e.Message));
            }
            Logging.Write(KnownTracer.LicenseManager, TracingLevel.Information, "ReleaseLicense finished : result = {0}", result);
        }

        /// <summary>
        /// Uses a free licence for each consumed licence of the element (null: of every element and addon)
        /// that is not in use yet; true when all of them are in use.
        /// </summary>
        public override bool CheckAndUseLicenses(Address address, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.LicenseManager, TracingLevel.Information, "CheckAndUseLicenses({0})", address);
            result = new MethodResult();
            List<License> checkedLicenses;
            lock (licensesLock)
            {
                checkedLicenses = licenses.Where(l => address == null || Equals(l.ElementAddress, address)).ToList();
                checkedLicenses.ForEach(l => Use(l));
            }
            foreach (LicenseType licenseType in checkedLicenses.Select(l => l.LicenseType).Distinct())
            {
                Changed(licenseType);
            }
            return checkedLicenses.All(l => l.InUse);
        }

        /// <summary>
        /// True when the element's consumed licence of this type is in use, or a free licence is used for it
        /// now; false when it consumed none or none is free.
        /// </summary>
        public override bool CheckAndUseLicense(LicenseType licenseType, Address address, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.LicenseManager, TracingLevel.Information, "CheckAndUseLicense({0}, {1})", licenseType, address);
            result = new MethodResult();
            bool used;
            lock (licensesLock)
            {
                License license = Find(licenseType, address);
                used = license != null && Use(license);
            }
            Changed(licenseType);
            return used;
        }

        public override LicenseStatus RetrieveLicenceInformation(Cookie cookie, out MethodResult result)
        {
            result = new MethodResult();
            LicenseStatus status = new LicenseStatus
            {
                CDKey = licenseFile.CDKey,
                LicenseFilePath = licenseFile.LicenseFilePath ?? licenseDirectory,
                LicenseFileName = licenseFile.LicenseFileName,
                LicenseFileFound = licenseFile.LicenseFileFound,
            };
            lock (licensesLock)
            {
                foreach (LicenseType licenseType in LicenseTypes)
                {
                    List<License> consumed = Consumed(licenseType);
                    status.SetLicenses(licenseType, Available(licenseType), consumed.Select(l => l.ElementAddress).ToList(), consumed.Where(l => l.InUse).Select(l => l.ElementAddress).ToList());
                    status.TileSeverity = (LicensesTileSeverity)Math.Max((int)status.TileSeverity, (int)TileSeverity(licenseType));
                }
            }
            return status;
        }

        public override bool HasLicenseForLanguage(CultureInfo culture, Cookie cookie, out MethodResult result)
        {
            result = new MethodResult();
            LicenseType[] licenseTypes;
            return !languageLicenses.TryGetValue(culture.TwoLetterISOLanguageName, out licenseTypes) || licenseTypes.Any(t => Available(t) > 0);
        }

        public override void Subscribe(NotificationProfile profile, Cookie cookie, out MethodResult result)
        {
            result = new MethodResult();
            notificationHandler.ChangeSubscription(profile, SubscriptionType.Subscribe);
        }

        public override void Unsubscribe(NotificationProfile profile, Cookie cookie, out MethodResult result)
        {
            result = new MethodResult();
            notificationHandler.ChangeSubscription(profile, SubscriptionType.Unsubscribe);
        }

        /// <summary>
        /// Rereads the database settings and the consumed licences of the database they name; none is in use
        /// until checked again.
        /// </summary>
        public override void ChangeDatabase(Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.LicenseManager, TracingLevel.Information, "ChangeDatabase()");
            result = new MethodResult();
            Utils.ResetDbSettings();
            LoadLicenses(ref result);
            foreach (LicenseType licenseType in LicenseTypes)
            {
                Changed(licenseType);
            }
        }

        public override void Ping(Guid guid, out MethodResult result)
        {
            result = MethodResult.OK;
            IWCFLicenseManagerCallback clientCallback = OperationContextWrapper.GetCurrentCallbackChannel<IWCFLicenseManagerCallback>();
            if (clientCallback != null)
            {
                try
                {
                    clientCallback.PingCallback();
                    NotificationHandler<IWCFLicenseManagerCallback>.AddStaticClient(clientCallback, guid);
                }
                catch (Exception ex)
                {
                    Logging.Write(KnownTracer.LicenseManager, TracingLevel.Warning, "PingCallback failed {0}", ex.ToString());
                    result.AddErrorCode(new WCFMethodResult(WCFErrorCode.callbackFailed));
                }
            }
        }

        public override void Stop(out MethodResult result)
        {
            result = MethodResult.OK;
            Dispose();
        }

        public override void Dispose()
        {
            Logging.Write(KnownTracer.LicenseManager, TracingLevel.Information, "Disposing");
            IsDisposed = true;
        }

        public override void UpdateComponentSetting(string settingKey, string value, out MethodResult result)
        {
            result = MethodResult.OK;
        }

        public override string GetComponentSetting(string settingKey, out MethodResult result)
        {
            result = MethodResult.OK;
            return string.Empty;
        }

        public override void SwitchServer(int componentId, string ipAddress, int port, out MethodResult result)
        {
            result = MethodResult.OK;
        }

        public override void CheckWCFConnections(out MethodResult result)
        {
            result = MethodResult.OK;
        }

        public override string Trace(string tracer, string parameters)
        {
            Logging.Write(KnownTracer.LicenseManager, TracingLevel.Information, "Trace({0}, {1})", tracer, parameters);
            try
            {
                return this.tracer.Trace(this, tracer, parameters);
            }
            catch (Exception e)
            {
                return e.ToString();
            }
        }

        private static IEnumerable<LicenseType> LicenseTypes
        {
            get { return Enum.GetValues(typeof(LicenseType)).Cast<LicenseType>().Where(t => t != LicenseType.None); }
        }

        /// <summary>
        /// The licences the file grants; none without a file or once a demo expired.
        /// </summary>
        private int Available(LicenseType licenseType)
        {
            return licenseFile.DemoExpired ? 0 : licenseFile.GetNumAvailableLicenses(licenseType);
        }

        private List<License> Consumed(LicenseType licenseType)
        {
            return licenses.Where(l => l.LicenseType == licenseType).ToList();
        }

        private License Find(LicenseType licenseType, Address address)
        {
            return licenses.FirstOrDefault(l => l.LicenseType == licenseType && Equals(l.ElementAddress, address));
        }

        private bool Use(License license)
        {
            if (!license.InUse && Consumed(license.LicenseType).Count(l => l.InUse) < Available(license.LicenseType))
            {
                license.InUse = true;
            }
            return license.InUse;
        }

        /// <summary>
        /// Insufficient when more licences are consumed than granted; more needed when all granted are consumed.
        /// </summary>
        private LicensesTileSeverity TileSeverity(LicenseType licenseType)
        {
            int consumed = Consumed(licenseType).Count;
            int available = Available(licenseType);
            if (consumed > available)
            {
                return LicensesTileSeverity.InsufficentLicenses;
            }
            return consumed > 0 && consumed == available ? LicensesTileSeverity.MoreLicensesNeeded : LicensesTileSeverity.None;
        }

        private void LoadLicenses(ref MethodResult result)
        {
            List<License> loaded = new List<License>();
            foreach (Belrobex_License record in Database.GetAllLicenses(-1, ref result) ?? new List<Belrobex_License>())
            {
                License license = new License(record.License_Id);
                MethodResult licenseResult = new MethodResult();
                license.Deserialize(Database, ref licenseResult, record);
                if (licenseResult.Success)
                {
                    loaded.Add(license);
                }
                else
                {
                    Logging.Write(KnownTracer.LicenseManager, TracingLevel.Warning, "License {0} not loaded: {1}", record.License_Id, licenseResult);
                }
            }
            lock (licensesLock)
            {
                licenses = loaded;
            }
            Logging.Write(KnownTracer.LicenseManager, TracingLevel.Information, "{0} consumed licenses loaded; result = {1}", loaded.Count, result);
        }

        /// <summary>
        /// Tells the subscribers the counts of the licence type and raises or clears the licence alarm.
        /// </summary>
        private void Changed(LicenseType licenseType)
        {
            int reserved, used;
            LicensesTileSeverity severity;
            lock (licensesLock)
            {
                List<License> consumed = Consumed(licenseType);
                reserved = consumed.Count;
                used = consumed.Count(l => l.InUse);
                severity = TileSeverity(licenseType);
            }
            notificationHandler.LicenseUsageChange(licenseType, Available(licenseType), reserved, used, severity);
            UpdateAlarm();
        }

        /// <summary>
        /// Critical without a valid licence file, major while more licences are consumed than granted.
        /// </summary>
        private void UpdateAlarm()
        {
            try
            {
                bool insufficient;
                lock (licensesLock)
                {
                    insufficient = licenses.Any(l => Consumed(l.LicenseType).Count > Available(l.LicenseType));
                }
                if (!licenseFile.LicenseFileFound || licenseFile.DemoExpired)
                {
                    alarmState.Raise(AlarmSeverity.Critical);
                }
                else if (insufficient)
                {
                    alarmState.Raise(AlarmSeverity.Major);
                }
                else
                {
                    alarmState.Clear();
                }
            }
            catch (Exception e)
            {
                Logging.Write(KnownTracer.LicenseManager, TracingLevel.Error, "License alarm not updated: {0}", e.Message);
            }
        }
    }
}
