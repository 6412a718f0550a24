using System.Collections.Generic;

namespace BELROBEX.GUIModel
{
    /// <summary>
    /// Orders dotted version numbers ("1.2.10") part by part (Statics.VersionCompare).
    /// </summary>
    public interface IVersionComparer : IComparer<string>
    {
    }
}
