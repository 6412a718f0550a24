/*
 * Lets callers pass NCErrorCode and CommonErrorCode values straight to a MethodResult. The filter,
 * ignore and contains helpers fix the domain to NetworkConfiguration, turn the codes into ints and
 * call MethodResult's domain-based overloads. The add helpers wrap the code and its parameters in
 * an NCMethodResult or a CommonMethodResult.
 */
using System.Linq;
using BELROBEX.Common;

namespace BELROBEX.Common.Util
{
    public static class NCMethodResultExtensions
    {
        public static void FilterErrorCodes(this MethodResult result, params NCErrorCode[] whitelistErrorCodes)
        {
            // The codes are cast to int so that the domain-based overload can match them within
            // the NetworkConfiguration domain.
            result.FilterErrorCodes(ErrorCode.ErrorDomain.NetworkConfiguration, 
                whitelistErrorCodes.Cast<int>());
        }

        public static void IgnoreErrorCode(this MethodResult result, params NCErrorCode[] blacklistErrorCodes)
        {
            result.IgnoreErrorCode(ErrorCode.ErrorDomain.NetworkConfiguration,
                blacklistErrorCodes.Cast<int>());
        }

        public static void AddErrorCode(this MethodResult result, NCErrorCode errorCode, params object[] parameters)
        {
            result.AddErrorCode(new NCMethodResult(errorCode, parameters));
        }

        public static void AddErrorCode(this MethodResult result, CommonErrorCode errorCode, params object[] parameters)
        {
            result.AddErrorCode(new CommonMethodResult(errorCode, parameters));
        }

        /// <summary>
        /// Whether the result holds the NC error.
        /// </summary>
        public static bool Contains(this MethodResult result, NCErrorCode errorCode)
        {
            return result.Contains(ErrorCode.ErrorDomain.NetworkConfiguration, (int)errorCode);
        }

        public static void AddNcErrorCode(this MethodResult result, NCErrorCode errorCode, params object[] parameters)
        {
            // This gives the same result as the NCErrorCode overload of AddErrorCode, since both
            // wrap the code and its parameters in an NCMethodResult.
            result.AddErrorCode(new NCMethodResult(errorCode, parameters));
        }
    }
}
