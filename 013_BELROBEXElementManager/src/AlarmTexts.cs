using BELROBEX.GuiRD;

namespace BELROBEX.ElementManager
{
    /// <summary>
    /// A static class used as a connection between the generated alarm codes (represented as integers) and
    /// the translated message, text and help strings, using GetMessage(), GetText() and GetHelp() methods.
    /// </summary>
    public static class AlarmTexts
    {
        /// <summary>
        /// Gets the message string for the specified alarm code.
        /// </summary>
        /// <param name="code">The alarm code.</param>
        /// <returns>The translated message string, or null of not found.</returns>
        public static string GetMessage(AlarmCodes code)
        {
            // Key has the form Alarm_1_<code>_msg; for code 5 it is "Alarm_1_5_msg". The 1 is
            // fixed here.
            return GuiTranslation.TranslateOrNull("Alarm_" + 1 + "_" + (int) code + "_msg", ModuleType.ElementManager);
        }

        /// <summary>
        /// Gets the text string for the specified alarm code.
        /// </summary>
        /// <param name="code">The alarm code.</param>
        /// <returns>The translated text string, or null of not found.</returns>
        public static string GetText(AlarmCodes code)
        {
            return GuiTranslation.TranslateOrNull("Alarm_" + 1 + "_" + (int) code + "_txt", ModuleType.ElementManager);
        }

        /// <summary>
        /// Gets the help string for the specified alarm code.
        /// </summary>
        /// <param name="code">The alarm code.</param>
        /// <returns>The translated help string, or null if not found.</returns>
        public static string GetHelp(AlarmCodes code)
        {
            return GuiTranslation.TranslateOrNull("Alarm_" + 1 + "_" + (int) code + "_hlp", ModuleType.ElementManager);
        }

    }
}
