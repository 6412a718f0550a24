/*
 * Authenticates users locally by comparing the decrypted submitted password with the password
 * stored in the UserInfo. It round-trips only its database id and name through
 * TXCareAuthenticationProviderData.
 */
using BELROBEX.Common;
using BELROBEX.UserManagement;
using System;
using System.Diagnostics;

namespace BELROBEX.UserManager
{
    [DebuggerDisplay("{Name} (TXCare)")]
    internal class TXCareAuthenticationProvider : IAuthenticationProvider
    {
        #region Properties
        public int DatabaseId { get; set; }

        public string Name { get; set; } = "Local";
        #endregion

        #region IAuthenticationProvider methods
        public void Initialize(AuthenticationProviderData authenticationProviderData)
        {
            var txCareAuthenticationProviderData = authenticationProviderData as TXCareAuthenticationProviderData;

            if (txCareAuthenticationProviderData == null)
            {
                throw new ArgumentException("The 'authenticationProviderData' parameter has to be of type TXCareAuthenticationProviderData", nameof(authenticationProviderData));
            }

            DatabaseId = authenticationProviderData.DatabaseId;
            Name = authenticationProviderData.Name;
        }

        public AuthenticationProviderData GetSettings()
        {
            return new TXCareAuthenticationProviderData()
            {
                DatabaseId = DatabaseId,
                Name = Name
            };
        }

        public bool Authenticate(UserAuthenticationData userAuthenticationData, UserInfo userInfo, ref MethodResult result)
        {
            if (string.IsNullOrWhiteSpace(userAuthenticationData.EncryptedPassword))
            {
                result.AddErrorCode(new UMAMethodResult(UMAErrorCode.InvalidPassword));
                return false;
            }
            else if (string.Compare(userInfo.Password, Encryption.GetDecryptedPassword(userAuthenticationData.EncryptedPassword), StringComparison.Ordinal) != 0)
            {
                result.AddErrorCode(new UMAMethodResult(UMAErrorCode.InvalidPassword));
                return false;
            }
            return true;
        }

        #endregion
    }
}
