/*
 * Shows one static MAC entry as an editable port row in the GUI wizard and checks what the user
 * types into it. The constructor hands the MAC text to the base row and wires two commands.
 * Validation runs CheckMac, which adds broadcast and multicast rejection to the base format check.
 * SetMac relabels an edited row as manually sourced.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using DevExpress.Xpf.Editors;
using GalaSoft.MvvmLight.Command;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using BELROBEX.StaticMacTable.NetworkConfigurator.Service;
using BELROBEX.StaticMacTable.NetworkConfigurator.Wizard;
using IStaticMacAddress = BELROBEX.StaticMacTable.NetworkConfigurator.Service.IStaticMacAddress;

namespace BELROBEX.Gui.WizardStaticMacTable
{
    [DebuggerDisplay("MAC = {MacData}, Source = {SourceType}")]
    public class StaticMacRowTag : MacPortRowTag, IStaticMacAddress
    {
        /// <summary>
        /// Called after each validation of a non-empty value, whatever the result. When it is null,
        /// nothing is called.
        /// </summary>
        private readonly Action _macAddedSuccesfully;

        public StaticMacSourcetype SourceType { get; set; }

        /// <summary>
        /// The key is built from the enum member name. For example, source Manual looks up
        /// StaticMacTableSourceType_Manual.
        /// </summary>
        public string SourceTypeGui
        {
            get { return GuiTranslation.Translate("StaticMacTableSourceType_" + this.SourceType); }
        }

        public StaticMacRowTag(IElement element, IElement parent,StaticMacAddress mac, Action macAddedSuccesfully = null)
            : base(element, parent, true, EmptyCommand, mac.MacData, EmptyCommand)
        {
            this.IsPort = true;
            this.PortCanBeChecked = true;
            SourceType = mac.SourceType;
            _macAddedSuccesfully = macAddedSuccesfully;
            this.ValidateCommand = ValidateCommandMulticast;
            // Relabels the row handed to the command, which need not be this row. The change
            // notice is raised on this row.
            this.SetMac = new RelayCommand<MacPortRowTag>(rowTag => this.SetMacToManual(rowTag as StaticMacRowTag));
        }

        /// <summary>
        /// Yields a fresh no-op command on each read. It fills both command slots of the base
        /// constructor.
        /// </summary>
        private static ICommand EmptyCommand
        {
            get { return new RelayCommand<object>((param) => { }); }
        }

        private void SetMacToManual(StaticMacRowTag e)
        {
            e.SourceType = StaticMacSourcetype.Manual;
            OnPropertyChanged("SourceTypeGui");
        }
        private ICommand validateCommandMulticast;
        private ICommand ValidateCommandMulticast
        {
            get { return this.validateCommandMulticast ?? (validateCommandMulticast = new RelayCommand<ValidationEventArgs>(CheckMac)); }
        }

        private void CheckMac(ValidationEventArgs e)
        {
            // Empty input skips every check and the callback, so no result is applied for it.
            if (e.Value == null || string.IsNullOrEmpty(e.Value.ToString()))
            {
                return;
            }

            var result = CheckForValidMac(e.Value.ToString());

            if (result.IsValid)
            {
                var macString = e.Value.ToString();
                // Broadcast is matched only as this exact uppercase, colon-separated text.
                if (macString == "FF:FF:FF:FF:FF:FF")
                {
                    result.IsValid = false;
                    result.IsBroadcastMac = true;
                    result.InvalidMacAddress = macString;
                }
                else
                {
                    var firstByteHex = macString.Split(':').First();
                    // Only the first colon-separated group is parsed as hex. For example,
                    // "01:00:5E:00:00:01" gives 1, which the low-bit test rejects, while
                    // "00:1A:2B:3C:4D:5E" gives 0 and stays valid.
                    var firstByte = int.Parse(firstByteHex, NumberStyles.HexNumber);
                    bool multicastMacAddress = (firstByte & 1) != 0; //The least significant bit of the first byte specifies the type of the MAC address: 0 = Unicast, 1 = Multi-Cast. 

                    if (multicastMacAddress)
                    {
                        result.IsValid = false;
                        result.IsMulticastMac = true;
                        result.InvalidMacAddress = macString;
                    }
                }
            }

            // Runs before the result is applied, and also when the MAC was just rejected.
            if (_macAddedSuccesfully != null)
            {
                _macAddedSuccesfully();
            }

            ApplyCheckForValidMac(e, result);
        }

        /// <summary>
        /// Maps the interface's MacData onto the base row's MacData, so both views share one value.
        /// </summary>
        string IStaticMacAddress.MacData
        {
            get { return base.MacData; }
            set { base.MacData = value; }
        }
    }
}
