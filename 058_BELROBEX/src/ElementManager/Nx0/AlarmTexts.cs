/*
 * Builds a translation key from the fixed unit, the alarm code's number and a suffix, and returns
 * the Nx0xx module's translation for message, text or help.
 */
using BELROBEX.GuiRD;

namespace BELROBEX.ElementManager.Nx0
{
    public static class AlarmTexts
    {
        /// <summary>
        /// Placed in every key, so code 5 gives Alarm_3_5_msg.
        /// </summary>
        private const int AlarmUnit = 3;

        public static string GetMessage(AlarmCodes code)
        {
            return GuiTranslation.Translate(string.Format("Alarm_{0}_{1}_msg", AlarmUnit, (int)code), ModuleType.Nx0xx);
        }

        public static string GetText(AlarmCodes code)
        {
            return GuiTranslation.Translate(string.Format("Alarm_{0}_{1}_txt", AlarmUnit, (int)code), ModuleType.Nx0xx);
        }

        public static string GetHelp(AlarmCodes code)
        {
            return GuiTranslation.Translate(string.Format("Alarm_{0}_{1}_hlp", AlarmUnit, (int)code), ModuleType.Nx0xx);
        }
    }

}
