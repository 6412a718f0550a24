/*
 * Event data for a language switch, carrying the previous and the current language strings; both
 * are fixed once the constructor has set them.
 */
namespace BELROBEX.GuiRD
{
    using System;

    public class LanguageChangedEventArgs : EventArgs
    {
        public string PreviousLanguage { get; private set; }

        public string CurrentLanguage { get; private set; }

        public LanguageChangedEventArgs(string previousLanguage, string currentLanguage)
        {
            this.PreviousLanguage = previousLanguage;
            this.CurrentLanguage = currentLanguage;
        }
    }
}
