/*
 * Declares an integer information property with four poll states and supplies a translated display
 * label for each, keyed by the enum's integer value.
 */
namespace BELROBEX.InventoryManager
{
    using System.Collections.Generic;
    using GUIres = BELROBEX.GuiRD;

    using Common;

    public class PollState : IPropertyImplementationCommon<int>
    {
        /// <summary>
        /// Translate is called once per state when the type is initialized, not on each lookup;
        /// UpToDate is shown with the Ready label.
        /// </summary>
        static Dictionary<int, string> enumToString = new Dictionary<int, string>()
        {
            { (int)Values.Discovering, GUIres.GuiTranslation.Translate("Discovering", GUIres.ModuleType.Dashboard) },
            { (int)Values.Connecting, GUIres.GuiTranslation.Translate("Connecting", GUIres.ModuleType.Dashboard) },
            { (int)Values.UpToDate, GUIres.GuiTranslation.Translate("Ready", GUIres.ModuleType.Dashboard) },
            { (int)Values.Standby, GUIres.GuiTranslation.Translate("Standby", GUIres.ModuleType.Dashboard) }
        };

        /// <summary>
        /// The integer values 0 to 3 are the dictionary keys, so changing them breaks the label
        /// lookup.
        /// </summary>
        public enum Values
        {
            Discovering = 0,
            Connecting = 1,
            UpToDate = 2,
            Standby = 3
        }

        public override PropertyType GetPropertyType()
        {
            return PropertyType.Information;
        }

        /// <summary>
        /// Returns the shared static dictionary itself, so any change a caller makes is seen by
        /// every user.
        /// </summary>
        public override Dictionary<int, string> GetEnums()
        {
            return enumToString;
        }
    }
}
