/*
 * Holds one checkbox cell of a VLAN selection row: its checked, visible and enabled flags, a help
 * tooltip, the command to run on a check change, and the row it belongs to.
 */
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.GuiRD;
using System.Windows;
using System.Windows.Input;

namespace BELROBEX.EvveLia
{
    public class CellData : BaseControl
    {
        private bool checkBoxIsChecked;

        public bool CheckBoxIsChecked
        {
            get
            {
                return checkBoxIsChecked;
            }

            set
            {
                // The command runs on every assignment, even when the value is unchanged, and
                // receives ParentRow, which is null if never set; no property change notice is
                // raised here.
                checkBoxIsChecked = value;
                if (VlanCheckCommand != null)
                {
                    VlanCheckCommand.Execute(ParentRow);
                }
            }
        }

        public bool CheckBoxIsVisible
        {
            get; set;
        } = true;

        public bool CheckBoxIsEnabled
        {
            get; set;
        } = true;

        public string HelpIconTooltip
        {
            get; set;
        }

        public ICommand VlanCheckCommand
        {
            get; set;
        }

        public VlanSelectionData ParentRow
        {
            get; set;
        }
    }
}
