using BELROBEX.Common.Resources;

namespace BELROBEX.Common
{
    /// <summary>
    /// Values are implicit and sequential from 1; add new members only at the end so existing codes
    /// keep their numbers.
    /// </summary>
    [TranslationEnum(TranslationContext = "ErrorCodes.OPErrorCode", TranslationSaveFile = "ErrorCodesOPErrorCode.csv")]
    public enum OPErrorCode
    {
        /// <summary>
        /// Starts at 1, so the default value 0 maps to no member.
        /// </summary>
        unknownException = 1,
        somePropertyValuesNotValid,
        invalidElement,
        omsNotReachable,
        redundantOmsNotFound,
        DatabaseNotInitialized,
        /// <summary>
        /// The OMS proxy does not support the operation.
        /// </summary>
        operationNotSupported
    }
}
