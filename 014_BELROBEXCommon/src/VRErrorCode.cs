/*
 * Lists network, node, link, LSP and PW rule error codes, numbered 1 to 23.
 */
using BELROBEX.Common.Resources;

namespace BELROBEX.Common
{
    [TranslationEnum(TranslationContext = "ErrorCodes.VRErrorCode", TranslationSaveFile = "ErrorCodesVRErrorCode.csv")]
    public enum VRErrorCode
    {
        /// <summary>
        /// Unlike most sibling enums, the first member here is not an unknown-exception code, yet
        /// numbering still starts at 1.
        /// </summary>
        NodeNotConnected = 1,
        LinkIsALoop,
        LinkCapacityError,
        LSPNotContiguous,
        CrossReferenceFailure,
        NetworkInconsistent,
        LSPNotFound,
        LSPExists,
        LSPNotEmpty,
        PWNotFound,
        PWExists,
        ConnectionError,
        ProtectionError,
        LogicalRingError,
        NetworkRuleError,
        NodeRuleError,
        LinkRuleError,
        LinkCapacityInsufficient,
        LinkCapacityInsufficientForModification,
        LSPRuleError,
        PWRuleError,
        EirInsufficient,
        /// <summary>
        /// This last member has value 23.
        /// </summary>
        BackEndPortBandWidthOverconsumed
    }
}
