/*
 * Supplies translated captions for message box buttons. Yes and No are translated on every read
 * from a key and module type that callers may replace, while Cancel and OK use fixed keys with the
 * default module.
 */
using BELROBEX.GuiRD;

namespace BELROBEX.EvveLia
{
    using static GuiTranslation;

    public static class DXMessageBoxButtonsHelper
    {
        public static string NoButtonText => GuiTranslation.Translate(NoButtonTextKey, NoButtonTextModuleType);

        public static string YesButtonText => GuiTranslation.Translate(YesButtonTextKey, YesButtonTextModuleType);

        public static string CancelButtonText => GuiTranslation.Translate("ButtonCancel");

        public static string OkButtonText => GuiTranslation.Translate("ButtonOK");

        /// <summary>
        /// These settings are static, so an assigned key or module type applies to every later read
        /// anywhere, until it is assigned again.
        /// </summary>
        public static string NoButtonTextKey { get; set; } = "ButtonNo";

        public static ModuleType NoButtonTextModuleType { get; set; } = ModuleType.Default;

        public static string YesButtonTextKey { get; set; } = "ButtonYes";

        public static ModuleType YesButtonTextModuleType { get; set; } = ModuleType.Default;
    }
}
