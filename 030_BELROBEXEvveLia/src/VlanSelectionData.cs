/*
 * Holds one row's VLAN choices: a checkbox cell per VLAN id in VlanCellData, and a combo selection
 * for untagged traffic kept as both an index and a string into a list of items. While IsEnabled is
 * false, the untagged selection cannot change; the second constructor relies on this to build a
 * hidden, disabled row with no items.
 */
using BELROBEX.Common.Model;
using BELROBEX.GuiRD;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace BELROBEX.EvveLia
{
    public class VlanSelectionData : BaseControl
    {
        private List<string> unTaggedTrafficSelectionItems;

        private int unTaggedTrafficSelectionIndex;

        private string unTaggedTrafficSelectionString = string.Empty;

        private IElement element;

        /// <summary>
        /// Buffer reused by VlanIdChecked; each caller receives this same dictionary, so a later
        /// read overwrites what an earlier caller holds.
        /// </summary>
        private Dictionary<int, bool> vlanIdChecked = new Dictionary<int, bool>();

        private bool isVisible;

        private bool isEnabled;

        public Dictionary<int, CellData> VlanCellData
        {
            get;
            set;
        } = new Dictionary<int, CellData>();

        public bool IsVisible
        {
            get
            {
                return isVisible;
            }
            set
            {
                isVisible = value;
                OnPropertyChanged("IsVisible");
            }
        }

        public bool IsEnabled
        {
            get
            {
                return isEnabled;
            }
            set
            {
                isEnabled = value;
                OnPropertyChanged("IsEnabled");
            }
        }

        public IElement ItsElement
        {
            get
            {
                return element;
            }
        }

        public Dictionary<int, bool> VlanIdChecked
        {
            get
            {
                // Rebuilt from the cells on every get; for example, cells for ids 10 and 20 with
                // only 20 ticked give {10: false, 20: true}.
                vlanIdChecked.Clear();
                foreach (var item in VlanCellData)
                {
                    vlanIdChecked.Add(item.Key, item.Value.CheckBoxIsChecked);
                }
                return vlanIdChecked;
            }
        }

        public string UnTaggedTrafficSelectionString
        {
            get
            {
                return unTaggedTrafficSelectionString;
            }

            set
            {
                // Empty values, a disabled row and an unchanged value are all ignored, and no
                // notice is raised for them.
                if (string.IsNullOrEmpty(value))
                {
                    return;
                }

                if (!IsEnabled)
                {
                    return;
                }

                if (value != unTaggedTrafficSelectionString)
                {
                    unTaggedTrafficSelectionString = value;
                    OnPropertyChanged("UnTaggedTrafficSelectionString");
                }
            }
        }

        public List<string> UnTaggedTrafficSelectionItems
        {
            get
            {
                return unTaggedTrafficSelectionItems;
            }

            set
            {
                unTaggedTrafficSelectionItems = value;
                // If the current string is not among the new items, the index is reset to 0 and,
                // on an enabled row, the string becomes the first item; a null list throws here,
                // and an empty list throws on an enabled row.
                if (!unTaggedTrafficSelectionItems.Contains(unTaggedTrafficSelectionString))
                {
                    UnTaggedTrafficSelectionIndex = 0;
                    if (IsEnabled)
                    {
                        UnTaggedTrafficSelectionString = unTaggedTrafficSelectionItems[0];
                    }
                }
                OnPropertyChanged("UnTaggedTrafficSelectionItems");
            }
        }

        public int UnTaggedTrafficSelectionIndex
        {
            get
            {
                return unTaggedTrafficSelectionIndex;
            }
            set
            {
                // Ignores -1 and a disabled row, and copies the chosen item into the string, so
                // index 2 selects the third item; an index past the end of the list throws.
                if (IsEnabled && (value != unTaggedTrafficSelectionIndex) && (value != -1))
                {
                    unTaggedTrafficSelectionIndex = value;
                    UnTaggedTrafficSelectionString = unTaggedTrafficSelectionItems[unTaggedTrafficSelectionIndex];
                    OnPropertyChanged("UnTaggedTrafficSelectionIndex");
                }
            }
        }

        public VlanSelectionData(IElement element, List<string> unTaggedTrafficSelectionItems, bool isVisible)
        {
            this.element = element;
            this.unTaggedTrafficSelectionItems = unTaggedTrafficSelectionItems;
            // This runs while IsEnabled is still false, so it changes nothing and the index keeps
            // its default of 0; the string is set to the first item once the row is enabled.
            UnTaggedTrafficSelectionIndex = 0;
            IsVisible = isVisible;
            IsEnabled = true;
            UnTaggedTrafficSelectionString = unTaggedTrafficSelectionItems[0];
        }

        public VlanSelectionData(IElement element)
        {
            this.element = element;
            IsVisible = false;
            IsEnabled = false;
        }
    }
}
