using BELROBEX.GuiRD;
using System;
using System.Collections.Generic;

namespace BELROBEX.GUIModel
{
    /// <summary>
    /// Compare protocol names and give result based on the compare result of the protocols' numbering
    /// </summary>
    public class ProtocolTabComparer : IComparer<ProtocolType>
    {
        /// <summary>
        /// Compare the numbering of two protocols
        /// </summary>
        /// <param name="x">A ProtocolType</param>
        /// <param name="y">A ProtocolType</param>
        /// <returns>The compare result of the numbering of the two protocols</returns>
        public int Compare(ProtocolType x, ProtocolType y)
        {
            if (x == null || y == null)
            {
                return 0;
            }

            // The tab order comes from the translation table in the Gui module and is compared as
            // text, so numbers with unequal digit counts need padding.
            return GuiTranslation.Translate(string.Concat("TabNumber", x.GetElementName()), ModuleType.MainApp).CompareTo(GuiTranslation.Translate(string.Concat("TabNumber", y.GetElementName()), ModuleType.MainApp));
        }
    }
}
