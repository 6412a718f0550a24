using BELROBEX.GuiRD;
using System;
using System.Collections.Generic;

namespace BELROBEX.GUIModel
{
    /// <summary>
    /// Compares 2 Wizard Menus and returns the compare result of their numbering
    /// </summary>
    public class WizardMenuNumberComparer : IComparer<GuiWizard>
    {
        /// <summary>
        /// Compare two wizard menus' numbering
        /// </summary>
        /// <param name="x">A GuiWizard</param>
        /// <param name="y">A GuiWizard</param>
        /// <returns>The compare result of the menu numbering</returns>
        public int Compare(GuiWizard x, GuiWizard y)
        {
            if (x == null || y == null)
            {
                return 0;
            }

            // The translated texts are compared as strings, not numbers, so "10" sorts before "9"
            // unless the translations are zero-padded.
            return GuiTranslation.Translate(string.Concat("MenuNumber", x.WizardName)).CompareTo(GuiTranslation.Translate(string.Concat("MenuNumber", y.WizardName)));
        }
    }
}
