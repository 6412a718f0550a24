using System.Collections.Generic;
using BELROBEX.Common;

namespace BELROBEX.GUIModel
{
    /// <summary>
    /// Orders element addresses by their configured elements' names (Statics.ElementAddressCompare).
    /// </summary>
    public interface IElementAddressComparer : IComparer<Address>
    {
    }
}
