/*
 * Builds the shared item lists behind the MSTP combo boxes: translated link-type captions kept
 * index-for-index with their enum values, port priorities, and bridge priorities in both integer
 * and formatted text form. The lists are static and start empty, so the Set methods must run
 * before any row looks items up by index. Each call clears and rebuilds its lists, so repeated
 * calls do not duplicate entries.
 */
using System.Collections.Generic;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.MSTP;

namespace BELROBEX.Gui.MSTP
{
    public static class MstpComboBoxItems
    {
        public static List<string> LinkTypeItems { get; set; } = new List<string>();
        public static List<int> EnumLinkTypeValues { get; set; } = new List<int>();

        public static void SetLinkTypes()
        {
            LinkTypeItems.Clear();
            EnumLinkTypeValues.Clear();
            // Captions and values are added in the same loop, so LinkTypeItems[i] always describes
            // EnumLinkTypeValues[i]; rows rely on this pairing to turn a caption index back into
            // an enum value.
            foreach (MstpLinkType linkType in System.Enum.GetValues(typeof (MstpLinkType)))
            {
                var description = GuiTranslation.Translate("MstpLinkType" + linkType, ModuleType.Wizard);
                LinkTypeItems.Add(description);
                EnumLinkTypeValues.Add((int) linkType);
            }
        }

        public static List<string> PriorityList { get; set; } = new List<string>();
        public static List<string> BridgePriorityList { get; set; } = new List<string>();
        public static List<int> BridgePriorityIntList { get; set; } = new List<int>();

        private static readonly int[] allowedBridgeIDs = {0, 4096, 8192, 12288, 16384, 20480, 24576, 28672, 32768, 36864, 40960, 45056, 49152, 53248, 57344, 61440};

        public static void SetPriorityLists()
        {
            PriorityList.Clear();
            // Yields 0, 16, 32 … 240, sixteen entries in total.
            for (var i = 0; i < 241; i += 16)
            {
                PriorityList.Add(i.ToString());
            }
            BridgePriorityIntList.Clear();
            BridgePriorityList.Clear();
            foreach (var bridgeId in allowedBridgeIDs)
            {
                BridgePriorityIntList.Add(bridgeId);
            }
            foreach (var priority in BridgePriorityIntList)
            {
                // "N0" adds the culture's group separators with no decimals, e.g. 4096 becomes
                // "4,096" under en-US, so this text list must not be parsed back with a plain
                // integer conversion.
                BridgePriorityList.Add(priority.ToString("N0"));
            }
        }
    }
}
