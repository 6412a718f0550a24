using System.Collections.Generic;
using System.Reflection;

namespace BELROBEX.GUIModel
{
    /// <summary>
    /// Registers GUI information (DllInfo) for element types: the parameterless constructor of each
    /// DllInfo, by element type name. The model finds the implementations with the AssemblyScanner.
    /// </summary>
    public interface IGuiRegisteredInfo
    {
        Dictionary<string, ConstructorInfo> GetTypes();
    }
}
