namespace BELROBEX.Gui.WizardDHCPServer
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using BELROBEX.EvveLia;
    using BELROBEX.GuiRD;
    using BELROBEX.NetworkConfigurator.DHCPServer;

    /// <summary>
    /// Settings for dhcp IP element
    /// </summary>
    public class DhcpRowTag : RowTag
    {
        /// <summary>
        /// Gets or sets tag Dhcp Pool
        /// </summary>
        public DHCPPool TagDhcpPool { get; set; }

        /// <summary>
        /// Gets or sets tag Options
        /// </summary>
        public ObservableCollection<string> Options { get; set; } = new ObservableCollection<string>();

        /// <summary>
        /// Gets or sets tag Exclude Ranges
        /// </summary>
        public ObservableCollection<string> ExcludeRanges { get; set; } = new ObservableCollection<string>();

        /// <summary>
        /// Gets or sets tag Lease Time
        /// </summary>
        public string LeaseTime { get; set; }

        /// <summary>
        /// Gets the Selected netbios type
        /// </summary>
        public string SelectedNetbiosType
        {
            get
            {
                // Fills the translated lists on first use, and gives -1 for a node type that is
                // not among the enum values.
                int index = DhcpComboBoxItems.GetIndexNetBiosTypes(TagDhcpPool.NetBiosNodeType);
                // The name list and the value list are filled in the same loop, so one index means
                // the same node type in both. The count check stops a stale index from throwing,
                // and an unknown type shows as an empty string.
                if (index != -1 && DhcpComboBoxItems.NetBiosTypeItems.Count > index)
                {
                    return DhcpComboBoxItems.NetBiosTypeItems[index];
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DhcpRowTag"/> class.
        /// </summary>
        /// <param name="pool">Element in pool list</param>
        public DhcpRowTag(DHCPPool pool)
            : base(pool.StartIPAddress)
        {
            TagDhcpPool = pool;

            foreach (var option in pool.Options)
            {
                Options.Add(string.Format("{0} - {1}", option.Number, option.Value));
            }

            foreach (var exclude in pool.ExcludedRanges)
            {
                // Each range shows as "start - end".
                ExcludeRanges.Add(string.Format("{0} - {1}", exclude.StartIPAddress, exclude.EndIPAddress));
            }

            // LeaseTime is read as seconds. Integer division drops leftover seconds, and hours and
            // minutes are reduced modulo a day and an hour.
            int temp = TagDhcpPool.LeaseTime / 60;
            int days = temp / (24 * 60);
            int hours = (temp % (24 * 60)) / 60;
            int mins = temp % 60;
            // Example: 90061 s gives 1501 min, shown as "01d01h01m". D2 only pads, so 100 days or
            // more show three digits.
            LeaseTime = string.Format("{0:D2}d{1:D2}h{2:D2}m", days, hours, mins);
        }

        /// <summary>
        /// Gets or sets state label "NOT SELECTABLE"
        /// </summary>
        public string NotSelectableRemark { get; set; }
    }

    /// <summary>
    /// Options coresponding to a dhcp pool
    /// </summary>
    public class OptionRowTag : RowTag
    {
        /// <summary>
        /// Gets or sets option number
        /// </summary>
        public string OptionNumber { get; set; }

        /// <summary>
        /// Gets or sets option value
        /// </summary>
        public string OptionValue { get; set; }

        /// <summary>
        /// Gets or sets type
        /// </summary>
        public string OptionType { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="OptionRowTag"/> class.
        /// </summary>
        /// <param name="number">Option number</param>
        /// <param name="value">Option value</param>
        /// <param name="type">Option type</param>
        public OptionRowTag(string number, string value, string type)
            : base(number)
        {
            OptionNumber = number;
            OptionValue = value;
            OptionType = type;
        }

        /// <summary>
        /// Gets or sets state label "NOT SELECTABLE"
        /// </summary>
        public string NotSelectableRemark { get; set; }
    }

    /// <summary>
    /// Exclude range of ip addresses in a pool
    /// </summary>
    public class ExcludeRangeRowTag : RowTag
    {
        /// <summary>
        /// Gets or sets ip address start range
        /// </summary>
        public string StartAddress { get; set; }

        /// <summary>
        /// Gets or sets ip address end range
        /// </summary>
        public string EndAddress { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExcludeRangeRowTag"/> class.
        /// </summary>
        /// <param name="startAddress">Start ip address</param>
        /// <param name="endAddress">End ip address</param>
        public ExcludeRangeRowTag(string startAddress, string endAddress)
            : base(startAddress)
        {
            StartAddress = startAddress;
            EndAddress = endAddress;
        }

        /// <summary>
        /// Gets or sets state label "NOT SELECTABLE"
        /// </summary>
        public string NotSelectableRemark { get; set; }
    }

    /// <summary>
    /// Item for combo boxes
    /// </summary>
    public static class DhcpComboBoxItems
    {
        /// <summary>
        /// Gets or sets option that can be added
        /// </summary>
        public static List<string> OptionTypeItems { get; set; } = new List<string>();

        /// <summary>
        /// Gets or sets netbios type
        /// </summary>
        public static List<string> NetBiosTypeItems { get; set; } = new List<string>();

        /// <summary>
        /// Gets or sets list of netbios type
        /// </summary>
        public static List<int> NetBiosTypeItemsEnums { get; set; } = new List<int>();

        /// <summary>
        /// Set options types
        /// </summary>
        public static void SetOptionTypes()
        {
            // Cleared first so a repeated call replaces the entries rather than appending a second
            // set. Entries follow the order Enum.GetValues returns.
            OptionTypeItems.Clear();
            foreach (var type in System.Enum.GetValues(typeof(DHCPOption.DhcpOptionsType)))
            {
                string valueType = GuiTranslation.Translate("DhcpOptionType" + type, ModuleType.Wizard);
                OptionTypeItems.Add(valueType);
            }
        }

        /// <summary>
        /// Set netbios types
        /// </summary>
        public static void SetNetBiosTypes()
        {
            // Both lists are cleared and filled together, and their positions must stay aligned. A
            // selected index is mapped back to a node type by position alone.
            NetBiosTypeItems.Clear();
            NetBiosTypeItemsEnums.Clear();
            foreach (var type in System.Enum.GetValues(typeof(DHCPPool.NetBiosNodeTypes)))
            {
                string valueType = GuiTranslation.Translate("DhcpNetbiosType" + type, ModuleType.Wizard);
                NetBiosTypeItems.Add(valueType);
                NetBiosTypeItemsEnums.Add((int)type);
            }
        }

        /// <summary>
        /// Get position of netbios item in list
        /// </summary>
        /// <param name="type">Type of netbios</param>
        /// <returns>Index of type</returns>
        public static int GetIndexNetBiosTypes(DHCPPool.NetBiosNodeTypes type)
        {
            // Callers may ask for an index before SetNetBiosTypes was called, so the lists are
            // filled here once. A list that is not empty is reused as it is.
            if (NetBiosTypeItems.Count == 0)
            {
                SetNetBiosTypes();
            }

            if (NetBiosTypeItemsEnums.Contains((int)type))
            {
                // IndexOf gives the first position of the value.
                return NetBiosTypeItemsEnums.IndexOf((int)type);
            }

            return -1;
        }

        /// <summary>
        /// Get netbios type
        /// </summary>
        /// <param name="index">Index of array</param>
        /// <returns>Netbios type from index given</returns>
        public static DHCPPool.NetBiosNodeTypes GetNetBiosTypes(int index)
        {
            // A negative or out-of-range index, such as -1, falls back to None.
            if (index >= 0 && NetBiosTypeItemsEnums.Count > index)
            {
                return (DHCPPool.NetBiosNodeTypes)NetBiosTypeItemsEnums[index];
            }

            return DHCPPool.NetBiosNodeTypes.None;
        }
    }
}
