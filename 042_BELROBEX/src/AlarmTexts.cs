using BELROBEX.GuiRD;

namespace BELROBEX
{
    /// <summary>
    /// Resolves alarm texts by building a translation key from the numeric alarm code and a fixed
    /// suffix, and looks each key up in the GUI module.
    /// </summary>
    public static class AlarmTexts
    {
        /// <summary>
        /// Gets the translated message belonging to the given Code
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public static string GetMessage(AlarmCodes code)
        {
            // Key uses the integer value of the enum, so renumbering an AlarmCodes member changes
            // which translation is found. Code 12 gives "Alarm_2_12_msg".
            string databaseCode = $"Alarm_2_{(int)code}_msg";
            return GuiRD.GuiTranslation.Translate(databaseCode, ModuleType.IWCF);
        }

        /// <summary>
        /// Gets the translated text belonging to the given Code
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public static string GetText(AlarmCodes code)
        {
            // Same key scheme as GetMessage, with the "_txt" suffix instead of "_msg".
            string databaseCode = $"Alarm_2_{(int)code}_txt";
            return GuiRD.GuiTranslation.Translate(databaseCode, ModuleType.IWCF);
        }

        /// <summary>
        /// Gets the translated help value belonging to the given Code
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public static string GetHelp(AlarmCodes code)
        {
            // Same key scheme, with the "_hlp" suffix.
            string databaseCode = $"Alarm_2_{(int)code}_hlp";
            return GuiRD.GuiTranslation.Translate(databaseCode, ModuleType.IWCF);
        }
    }
}
