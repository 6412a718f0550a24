/*
 * Lists error codes for WCF calls: one general exception per subsystem, plus callback, ping and
 * interface-mismatch failures, all numbered upward from 1.
 */
using BELROBEX.Common.Resources;

namespace BELROBEX.Common
{
    [TranslationEnum(TranslationContext = "ErrorCodes.WcfErrorCode", TranslationSaveFile = "ErrorCodesWcfErrorCode.csv")]
    public enum WCFErrorCode
    {
        /// <summary>
        /// Values follow declaration order. For example, generalNMException is 8 and
        /// generalWCFException is 18.
        /// </summary>
        generalNCException = 1,
        generalEMException,
        generalUMException,
        generalLOGException,
        generalALARMException,
        generalIMException,
        generalBDException,
        generalNMException,
        generalDBSException,
        generalLMException,
        generalSNException,
        generalOMSException,
        callbackFailed,
        pingFailed,
        generalRSException,
        generalSCHException,
        generalGUIException,
        /// <summary>
        /// RemotedInterfaceMismatch, the member after this one, takes the value 19.
        /// </summary>
        generalWCFException,
        /// <summary>
        /// The remote side offers another version of the interface than the caller.
        /// </summary>
        RemotedInterfaceMismatch
    }
}
