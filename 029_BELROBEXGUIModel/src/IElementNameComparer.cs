using System.Collections.Generic;
using BELROBEX.GuiRD;

namespace BELROBEX.GUIModel
{
    /// <summary>
    /// Interface for comparing elements based on their name
    /// </summary>
    public interface IElementNameComparer : IComparer<IElement>
    {
        /// <summary>
        /// Compares strings which may end with a number (eg.: node111sd message comparison will be done like the number would be separated)
        /// </summary>
        /// <param name="x">string</param>
        /// <param name="y">string</param>
        /// <returns>1 if x is greater, -1 if y is greater, 0 if equal</returns>
        int CompareStringWithNumber(string x, string y);
    }
}
