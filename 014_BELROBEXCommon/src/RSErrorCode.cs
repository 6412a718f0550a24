/*
 * Lists three report server error codes, numbered 1 to 3, under their own translation context and
 * CSV file.
 */
using BELROBEX.Common.Resources;

namespace BELROBEX.Common
{
    [TranslationEnum(TranslationContext = "ErrorCodes.RSErrorCode", TranslationSaveFile = "ErrorCodesRSErrorCode.csv")]
    public enum RSErrorCode
    {
        unknownException = 1,
        reportServerNotFullyStarted,
        ERR_DESERIALIZATION
    }
}
