using System.ServiceModel;
using BELROBEX.Common;

namespace BELROBEX
{
    /// <summary>
    /// Interface that exposes methods related to license management on the Server
    /// </summary>
    [ServiceContractAttribute(SessionMode = SessionMode.Allowed,
        CallbackContract = typeof(IWCFLicenseManagerCallback))]
    public interface IWCFLicenseManager : IWCFTracer, IWCFPingable, IWCFServer
    {
        /// <summary>
        /// Consumes a license for the given element.
        /// </summary>
        /// <param name="licenseType">The type of license to consume. E.g. A routerlicense, an RF port license, etc.</param>
        /// <param name="elementAddress">The address of the element for which the license is requested.</param>
        [OperationContract]
        void ConsumeLicense(LicenseType licenseType, Address elementAddress, bool overrideBehavior, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Releases a license for the given element.
        /// </summary>
        /// <param name="licenseType">The type of license to release. E.g. A routerlicense, an RF port license, etc.</param>
        /// <param name="elementAddress">The address of the element for which the license is released.</param>
        [OperationContract]
        void ReleaseLicense(LicenseType licenseType, Address elementAddress, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Checks if we have any licenses available for the given element.
        /// </summary>
        /// <param name="address">The element for which we should check the licenses.</param>
        /// <returns>True if we have, or can create any licenses for the element.</returns>
        /// <remarks>Automatically consumes licenses as soon as we detect there is enough licenses available for all used functionality of the element based on the configuration of the element.</remarks>
        [OperationContract]
        bool CheckAndUseLicenses(Address address, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Checks if we have any licenses available for the given element and given licensetype.
        /// </summary>
        /// <param name="address">The element for which we should check the licenses.</param>
        /// <returns>True if we have, or can create any license of the given type for the element.</returns>
        /// <remarks>Automatically consumes licenses as soon as we detect that enough licenses are available for used functionality of the element based on its configuration of the element.</remarks>
        [OperationContract]
        bool CheckAndUseLicense(LicenseType licenseType, Address address, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Gets the current statusses of all license types.
        /// </summary>
        /// <returns>The current license status.</returns>
        [OperationContract]
        LicenseStatus RetrieveLicenceInformation(Cookie cookie, out MethodResult result);

        /// <summary>
        /// Checks if there is a license for the given culture.
        /// </summary>
        [OperationContract]
        bool HasLicenseForLanguage(System.Globalization.CultureInfo culture, Cookie cookie, out MethodResult result);

        /// <summary>
        /// This Subscribe has no address or applyToChildren, since license notifications are not
        /// tied to a network element.
        /// </summary>
        [OperationContract]
        void Subscribe(NotificationProfile profile, Cookie cookie, out MethodResult result);

        [OperationContract]
        void Unsubscribe(NotificationProfile profile, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Takes no arguments besides the cookie; which database to switch to is not passed by the
        /// caller.
        /// </summary>
        [OperationContract]
        void ChangeDatabase(Cookie cookie, out MethodResult result);
    }
}
