using System.Collections.Generic;
using System.Reflection;

namespace BELROBEX.GUIModel
{
    /// <summary>
    /// Registers monitoring infos: the parameterless constructor of each MonitoringInfo, by key. The
    /// model finds the implementations with the AssemblyScanner.
    /// </summary>
    public interface IGuiRegisteredMonitoringInfo
    {
        Dictionary<string, ConstructorInfo> GetTypes();
    }
}
