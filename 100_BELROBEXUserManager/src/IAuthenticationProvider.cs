/*
 * Contract for a pluggable authentication provider: it takes and returns
 * AuthenticationProviderData settings and checks a user's credentials, reporting errors through
 * the ref result.
 */
using BELROBEX.Common;
using BELROBEX.UserManagement;

namespace BELROBEX.UserManager
{
    internal interface IAuthenticationProvider
    {
        int DatabaseId { get; set; }

        string Name { get; set; }

        void Initialize(AuthenticationProviderData authenticationProviderData);

        AuthenticationProviderData GetSettings();

        bool Authenticate(UserAuthenticationData userAuthenticationData, UserInfo userInfo, ref MethodResult result);
    }
}
