/*
 * Lists two error codes, unknownException = 1 and snmpNorthboundNotFullyStarted = 2, with their
 * own translation attribute.
 */
using BELROBEX.Common.Resources;

namespace BELROBEX.Common
{
    [TranslationEnum(TranslationContext = "ErrorCodes.SNErrorCode", TranslationSaveFile = "ErrorCodesSNErrorCode.csv")]
    public enum SNErrorCode
    {
        unknownException = 1,
        snmpNorthboundNotFullyStarted        
    }
}
