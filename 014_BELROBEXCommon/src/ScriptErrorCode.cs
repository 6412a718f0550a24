/*
 * Lists script error codes, starting with UnknownException = 1, with each following member one
 * higher.
 */
using BELROBEX.Common.Resources;

namespace BELROBEX.Common
{
    [TranslationEnum(TranslationContext = "ErrorCodes.ScriptErrorCode", TranslationSaveFile = "ErrorCodesScriptErrorCode.csv")]
    public enum ScriptErrorCode
    {
        UnknownException = 1,
        CannotLoadRstpDll,
        ConstOrEnumValueNotFound,
        NcNotStarted,
        UmaNotStarted,
        NoEmsStarted,
        InvalidOperationInThisContext,
        AsNotStarted,
        /// <summary>
        /// As the ninth member, ImNotStarted has value 9.
        /// </summary>
        ImNotStarted
    }
}
