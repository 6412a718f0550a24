/*
 * Lists SNMP error codes numbered 1 to 14, following the same translation attribute pattern as the
 * sibling enums.
 */
using BELROBEX.Common.Resources;

namespace BELROBEX.Common
{
    [TranslationEnum(TranslationContext = "ErrorCodes.SNMPErrorCode", TranslationSaveFile = "ErrorCodesSNMPErrorCode.csv")]
    public enum SNMPErrorCode
    {
        unknownException = 1,
        snmpConnectionException,
        dartErrorCode,
        DDMibValueNotFound,
        readingDDMibFailed,
        rowNotFound,
        lockTimeout,
        unknownSNMPType,
        queueIsEmpty,
        noSuchInstance,
        invalidResponseReceived,
        snmpSecurityException,
        authorizationException,
        /// <summary>
        /// As the fourteenth member, this one has value 14. Adding codes only at the end keeps
        /// earlier numbers stable.
        /// </summary>
        invalidCastException
    }
}
