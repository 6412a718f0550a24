/*
 * A named table row for one LSP that offers a set of protection modes and runs a command whenever
 * a mode is selected.
 */
using System.Collections.Generic;
using System.Windows.Input;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;
using BELROBEX.NetworkConfigurator.Connection.Xtran;

namespace BELROBEX.Gui.WizardConnection
{
    public class LspRowTag : StringRowTag
    {
        public int LspCounter { get; private set; }
        public int SelectedProtectionMode
        {
            get { return selectedProtectionMode; }
            // Each assignment runs the command with this row's LspCounter before raising the
            // change notification, even when the value is unchanged.
            set
            {
                selectedProtectionMode = value;
                protectionCommand.Execute(LspCounter);
                OnPropertyChanged("SelectedProtectionMode");
            }
        }

        /// <summary>
        /// Maps mode values to display text; SelectedProtectionMode holds one of its keys.
        /// </summary>
        public Dictionary<int, string> ProtectionModes { get; private set; }

        private int selectedProtectionMode;
        private ICommand protectionCommand;

        public LspRowTag(string name, int lspCounter, ICommand protectionCommand, Dictionary<int, string> protectionMode) : base(name)
        {
            LspCounter = lspCounter;
            this.protectionCommand = protectionCommand;
            ProtectionModes = protectionMode;
        }
    }
}
