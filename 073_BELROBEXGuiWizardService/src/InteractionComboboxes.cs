/*
 * Holds two process-wide string lists that serve as combo box items. Each starts empty, and any
 * code can replace a whole list through its static setter, so every reader shares the same current
 * instance.
 */
using System.Collections.Generic;

namespace BELROBEX.Gui.WizardService
{
    public static class ETreeComboBoxItems
    {
        public static List<string> ETreeModes
        {
            get { return eTreeModes; }
            set { eTreeModes = value; }
        }

        private static List<string> eTreeModes = new List<string>();
    }

    public static class SerialEthernetComboBoxItems
    {
        public static List<string> MasterSlaveModes
        {
            get { return masterSlaveModes; }
            set { masterSlaveModes = value; }
        }

        private static List<string> masterSlaveModes = new List<string>();
    }
}
