namespace BELROBEX.InventoryManager
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using GUIres = BELROBEX.GuiRD;

    using Common;

    /// <summary>
    /// State property for a measured node's connection as the inventory manager sees it: Unknown
    /// until a neighbour reports it, Connecting while it is being measured, Discovered when found,
    /// UpToDate once measured, Unreachable or Disconnected when it cannot be reached.
    /// </summary>
    public class NodeConnectionState : IPropertyImplementationCommon<int>
    {
        static Dictionary<int, string> enumToString = Enum.GetValues(typeof(Values)).Cast<Values>()
            .ToDictionary(v => (int)v, v => GUIres.GuiTranslation.Translate(v.ToString(), GUIres.ModuleType.Dashboard));

        public enum Values
        {
            Unknown = 0,
            Disconnected = 1,
            Connecting = 2,
            Discovered = 3,
            UpToDate = 4,
            Unreachable = 5
        }

        public override PropertyType GetPropertyType()
        {
            return PropertyType.Information;
        }

        public override Dictionary<int, string> GetEnums()
        {
            return enumToString;
        }
    }
}
