/*
 * Builds error results in the Common error domain from a CommonErrorCode and optional message
 * parameters, and can register a display text for every CommonErrorCode value, falling back to the
 * member name when no translation exists.
 */
using System;
using System.Runtime.Serialization;
using GuiTranslation = BELROBEX.GuiRD.GuiTranslation;
using ModuleType = BELROBEX.GuiRD.ModuleType;
using ProtoBuf;

namespace BELROBEX.Common
{
    [DataContract()]
    [ProtoContract]
    public class CommonMethodResult : ErrorCode
    {
        public CommonMethodResult()
        {
        }

        private static void InitAlarmTexts()
        {
            foreach (CommonErrorCode code in Enum.GetValues(typeof(CommonErrorCode)))
            {
                // For a member named X, the lookup key is "CommonErrorCode" followed by X.
                var targetText = GuiTranslation.TranslateOrNull(typeof(CommonErrorCode).Name + Enum.GetName(typeof(CommonErrorCode), code), ModuleType.Common);
                if (targetText is null)
                {
                    targetText = Enum.GetName(typeof(CommonErrorCode), code);
                }

                // The text is registered under ErrorDomain.Common with the member's integer value.
                AddErrorCode(ErrorDomain.Common, (int)code, targetText);
            }
        }

        public CommonMethodResult(CommonErrorCode code)
            : this(code, new object[0])
        {
        }

        public CommonMethodResult(CommonErrorCode code, params object[] parameters)
            : base(ErrorDomain.Common, (int)code, parameters)
        {
        }
    }
}
