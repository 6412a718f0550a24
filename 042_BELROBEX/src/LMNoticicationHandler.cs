namespace BELROBEX
{
    using BELROBEX.Common;

    /// <summary>
    /// The licence manager's subscribers: every profile subscribes to the licence usage changes.
    /// </summary>
    public class LMNoticicationHandler : NotificationHandler<IWCFLicenseManagerCallback>
    {
        public override void ChangeSubscription(NotificationProfile profile, SubscriptionType type)
        {
            ChangeSubscription(type);
        }

        public virtual void LicenseUsageChange(LicenseType licenseType, int avail, int reserved, int used, LicensesTileSeverity tileAlarm)
        {
            DoCallback(new DataLmLicenseUsageChange(licenseType, avail, reserved, used, tileAlarm));
        }
    }

    public class DataLmLicenseUsageChange : ICallbackData<IWCFLicenseManagerCallback>
    {
        private readonly LicenseType licenseType;
        private readonly int avail;
        private readonly int reserved;
        private readonly int used;
        private readonly LicensesTileSeverity tileAlarm;

        public DataLmLicenseUsageChange(LicenseType licenseType, int avail, int reserved, int used, LicensesTileSeverity tileAlarm)
        {
            this.licenseType = licenseType;
            this.avail = avail;
            this.reserved = reserved;
            this.used = used;
            this.tileAlarm = tileAlarm;
        }

        public void DoCallback(IWCFLicenseManagerCallback client)
        {
            client.LicenseUsageChange(licenseType, avail, reserved, used, tileAlarm);
        }

        public void Clear()
        {
        }

        /// <summary>
        /// The data is fixed at construction, so the instance itself serves as its copy.
        /// </summary>
        public ICallbackData<IWCFLicenseManagerCallback> DeepCopy(bool clearData = false)
        {
            return this;
        }
    }
}
