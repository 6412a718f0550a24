using System;
using System.Globalization;

namespace BELROBEX.GUIModel
{
    /// <summary>
    /// This class represents the interface for the WCF License Manager client.
    /// </summary>
    public interface ILM_WCF_Client
    {
        /// <summary>
        /// Raised to refresh license usage in the UI and on the license tile.
        /// </summary>
        event LM_WCF_Client.LicensesUsageUpdateUIDelegate LicenseUsageUpdateEvent;
        event LM_WCF_Client.LicensesUsageTileNotificationDelegate LicenseUsageTileUpdateEvent;
        /// <summary>
        /// Underlying License Manager proxy; every call below goes through it.
        /// </summary>
        IWCFLicenseManager Client { get; set; }
        /// <summary>
        /// Raises LicenseUsageUpdateEvent with the given license info.
        /// </summary>
        void LicenseUsageUpdateEventTrigger(LM_WCF_Command_LicenseInfo_Object licenseInfo);

        /// <summary>
        /// Raised when the service reports changed license counts through LicenseUsageChange.
        /// </summary>
        event WCFLicenseManagerClient.LicenseUsageChangeDelegate LicenseUsageChangeEvent;

        void Dispose();

        /// <summary>
        /// This method consumes the specific license
        /// </summary>
        /// <param name="cookie"> The cookie object used for callback validation. </param>
        /// <param name="result"> 
        /// MethodResult containing the information if executing the method was successful. 
        /// Only if this method returns MethodResult.OK the operation has been executed correctly. 
        /// All other return codes indicate that an error occurred during execution. 
        /// </param>
        void ConsumeLicense(LicenseType licenseType, Common.Address elementAddress, bool overrideBehavior, Common.Cookie cookie, out Common.MethodResult result);

        /// <summary>
        /// This method releases the specific license
        /// </summary>
        /// <param name="cookie"> The cookie object used for callback validation. </param>
        /// <param name="result"> 
        /// MethodResult containing the information if executing the method was successful. 
        /// Only if this method returns MethodResult.OK the operation has been executed correctly. 
        /// All other return codes indicate that an error occurred during execution. 
        /// </param>
        void ReleaseLicense(LicenseType licenseType, Common.Address elementAddress, Common.Cookie cookie, out Common.MethodResult result);

        /// <summary>
        /// method checks and uses the given licences (M3K + M4K) in the AdLicense struct
        /// this merges the window 'Check licences' which is shown when entering OVP with 
        /// the backup restore window in the process the restore of a backup of M3K only network
        /// into a M4K only network. The GUI will call this in the transition from the element
        /// tree to the map view
        /// </summary>
        /// <param name="cookie"> The cookie object used for callback validation. </param>
        /// <param name="result"> 
        /// MethodResult containing the information if executing the method was successful. 
        /// Only if this method returns MethodResult.OK the operation has been executed correctly. 
        /// All other return codes indicate that an error occurred during execution. 
        /// </param>
        bool CheckAndUseLicenses(Common.Address address, Common.Cookie cookie, out Common.MethodResult result);

        /// <summary>
        /// method checks and uses the given licences
        /// </summary>
        /// <param name="cookie"> The cookie object used for callback validation. </param>
        /// <param name="result"> 
        /// MethodResult containing the information if executing the method was successful. 
        /// Only if this method returns MethodResult.OK the operation has been executed correctly. 
        /// All other return codes indicate that an error occurred during execution. 
        /// </param>
        bool CheckAndUseLicense(LicenseType licenseType, Common.Address address, Common.Cookie cookie, out Common.MethodResult result);

        /// <summary>
        /// Returns the overall license status; only valid when result reports success.
        /// </summary>
        LicenseStatus RetrieveLicenceInformation(Common.Cookie cookie, out Common.MethodResult result);

        /// <summary>
        /// This method returns if the system has a license for the specified language
        /// </summary>
        /// <param name="cookie"> The cookie object used for callback validation. </param>
        /// <param name="result"> 
        /// MethodResult containing the information if executing the method was successful. 
        /// Only if this method returns MethodResult.OK the operation has been executed correctly. 
        /// All other return codes indicate that an error occurred during execution. 
        /// </param>
        bool HasLicenseForLanguage(CultureInfo culture, Common.Cookie cookie, out Common.MethodResult result);

        /// <summary>
        /// This method Informs the GUI when the license usage has changed
        /// </summary>
        void LicenseUsageChange(LicenseType licenseType, int avail, int reserved, int used, Common.LicensesTileSeverity tileAlarm);

        /// <summary>
        /// Channel lifecycle. The channel has to be created before it can be connected.
        /// </summary>
        void UpdateEndpoint();
        void CloseConnection();
        void CloseChannel();
        void CreateChannel();
        void Ping(Guid guid, out Common.MethodResult result);
        void Connect();
        void PingCallback();
        /// <summary>
        /// Subscribing to a profile is what delivers license notifications to this client.
        /// </summary>
        void Subscribe(Common.NotificationProfile profile, Common.Cookie cookie, out Common.MethodResult result);
        void Unsubscribe(Common.NotificationProfile profile, Common.Cookie cookie, out Common.MethodResult result);
    }
}
