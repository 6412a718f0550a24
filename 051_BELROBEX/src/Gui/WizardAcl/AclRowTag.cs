/*
 * Holds one row of the ACL wizard grid: a port's enabled state and its MAC text, each raising a
 * change notification, plus MAC validation for text typed into an editor. The validate command
 * wraps CheckMac, which skips empty input, runs CheckForValidMac over the text split into lines,
 * and hands the result to ApplyCheckForValidMac to set an error on the ValidationEventArgs.
 * CheckForValidMac first returns on the first line that is not a MAC in delimited or bare
 * 12-hex-digit form, then strips '-' and ':' and reports the first repeated MAC. Both static
 * methods are public and can be called without a row.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Input;
using DevExpress.Xpf.Editors;
using DevExpress.XtraEditors.DXErrorProvider;
using GalaSoft.MvvmLight.Command;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardAcl
{
    public class AclRowTag : StringRowTag
    {
        private ICommand validateCommand;
        private bool isPortEnabled;
        private string macData;

        public Common.Address PortAddress { get; set; }

        /// <summary>
        /// Port enable state dependent on SwitchPorts state
        /// </summary>
        public bool IsPortEnabled
        {
            get
            {
                return isPortEnabled;
            }
            set
            {
                // Notifies only on a real change, so setting the same value raises no
                // IsPortEnabled event.
                if (!isPortEnabled.Equals(value))
                {
                    isPortEnabled = value;
                    OnPropertyChanged("IsPortEnabled");
                }
            }
        }

        /// <summary>
        /// MAC Address for port
        /// </summary>
        public string MacData
        {
            get
            {
                return macData;
            }
            set
            {
                if (macData != value)
                {
                    macData = value;
                    OnPropertyChanged("MacData");
                }
            }
        }

        /// <summary>
        /// Indicates whether tag represents port data or not.
        /// </summary>
        public bool IsPort { get; set; }

        /// <summary>
        /// Indicates whether tag represents ACL rule identifier (should  be ACL_ID) or not.
        /// </summary>
        public bool IsRule { get; set; }

        /// <summary>
        /// Whether checkboxes for switch ports can be checked
        /// </summary>
        public bool PortCanBeChecked { get; set; }

        public AclRowTag(string name) : base(name) { }

        /// <summary>
        /// Constructor for port rows; the single-name constructor does not assign PortAddress.
        /// </summary>
        public AclRowTag(string name, string parent, bool portCanBeChecked, bool isPortEnabled, string macData = null)
            : base(name, parent)
        {
            PortAddress = new Common.Address();
            PortCanBeChecked = portCanBeChecked;
            IsPortEnabled = isPortEnabled;
            // A null or empty macData leaves MacData at its default and raises no MacData
            // notification.
            if (!string.IsNullOrEmpty(macData))
            {
                MacData = macData;
            }
        }

        public ICommand ValidateCommand
        {
            get
            {
                // Built on first read and then cached; a command set through the setter replaces
                // it, and setting null makes the next read build a new CheckMac command.
                return validateCommand ?? (validateCommand = new RelayCommand<ValidationEventArgs>(CheckMac));
            }
            set
            {
                validateCommand = value;
            }
        }

        private void CheckMac(ValidationEventArgs e)
        {
            // Empty input counts as valid, so no error is set on e.
            if (e.Value == null || string.IsNullOrEmpty(e.Value.ToString()))
            {
                return;
            }
            // Retrieve richt mac address representation
            //e.Value stores inserted text
            var result = CheckForValidMac(e.Value.ToString());
            // And then configure ValidationEventArgs e
            ApplyCheckForValidMac(e, result);
        }

        /// <summary>
        /// Outcome of a MAC check; InvalidMacAddress carries the offending entry when IsValid is
        /// false.
        /// </summary>
        public class MacValidationResult
        {
            public bool IsValid { get; set; }
            public bool IsDuplicate { get; set; }
            public bool IsMulticastMac { get; set; }
            public string InvalidMacAddress { get; set; }
            public bool IsBroadcastMac { get; set; }
        }
        public static MacValidationResult CheckForValidMac(string mac)
        {
            // Each line holds one MAC; a CRLF pair leaves an empty piece that RemoveEmptyEntries
            // drops, so "AA-BB-CC-DD-EE-FF\r\n001122334455" yields two entries.
            char[] delimiterChars = { '\n', '\r' };
            // Internal variables
            string[] macAddresses = mac.Split(delimiterChars, StringSplitOptions.RemoveEmptyEntries);
            int count = 0;
            // First find out if there's an invalid MAC
            foreach (string mact in macAddresses)
            {
                if (mact == "")
                {
                    continue;
                }
                // Six hex pairs joined by single separators; the class [-|:] accepts '-', '|' or
                // ':', and separators may be mixed, e.g. "00:11-22:33-44:55" matches.
                var macWithDelimiters = new Regex("^([0-9a-fA-F]{2}[-|:]{1}){5}[0-9a-fA-F]{2}$");
                // Bare form: exactly 12 hex digits; a line with surrounding spaces matches neither
                // pattern.
                var macWithoutDelimiters = new Regex("^([0-9a-fA-F]){12}$");
                // Returns at the first bad line, so later lines are not checked and no duplicate
                // is reported.
                if (!macWithDelimiters.IsMatch(mact) && !macWithoutDelimiters.IsMatch(mact))
                {
                    return new MacValidationResult()
                    {
                        IsValid = false,
                        InvalidMacAddress = mact
                    };
                }
                else
                {
                    count++;
                }
            }
            // Then remove delimiters for future work with duplicate MACs
            int count1 = 0;
            foreach (string mact in macAddresses)
            {
                // Rewrites the array in place so "00-11-22-33-44-55" and "001122334455" compare
                // equal; letter case is kept, so "aabb…" and "AABB…" differ.
                string revisionString = mact.Replace("-", "");
                revisionString = revisionString.Replace(":", "");
                macAddresses[count1] = revisionString;
                count1++;
            }

            // Then find duplicities in MAC list
            int macNumber;
            int dupNumber;
            // Compares each entry with every entry, itself included; the self-match gives
            // dupNumber 1, so a second match means a repeat. For ["A","B","A"], macNumber 0
            // matches i=0 and i=2 and returns "A".
            for (macNumber = 0; macNumber < macAddresses.Count(); macNumber++)
            {
                dupNumber = 0;
                for (int i = 0; i < macAddresses.Count(); i++)
                {
                    if (macAddresses[macNumber] == macAddresses[i] && macAddresses[macNumber] != "")
                    {
                        dupNumber++;
                        if (dupNumber > 1)
                        {
                            // InvalidMacAddress holds the stripped form here, not the text as
                            // typed.
                            return new MacValidationResult()
                            {
                                IsValid = false,
                                IsDuplicate = true,
                                InvalidMacAddress = macAddresses[macNumber]
                            };
                        }
                    }
                }
            }
            // Also reached when the input has no non-empty lines.
            return new MacValidationResult() { IsValid = true };
        }

        public static void ApplyCheckForValidMac(ValidationEventArgs e, MacValidationResult result)
        {
            // A valid result leaves e untouched.
            if (!result.IsValid)
            {
                if (result.IsDuplicate)
                {
                    // The duplicate case returns before the other flags are looked at; the message
                    // is the translated text followed by the stripped MAC.
                    e.SetError(GuiTranslation.Translate("MacAddressDoubleError") + result.InvalidMacAddress, ErrorType.Default);
                    return;
                }
                if (result.IsBroadcastMac)
                {
                    e.SetError(GuiTranslation.Translate("MacAddressBroadcastError"), ErrorType.Default);
                }
                else if (result.IsMulticastMac)
                {
                    e.SetError(GuiTranslation.Translate("MacAddressMulticastError"), ErrorType.Default);
                }
                else
                {
                    // Format errors append the offending line as typed.
                    e.SetError(GuiTranslation.Translate("MacAddressFormatError") + result.InvalidMacAddress, ErrorType.Default);
                }
            }
        }
    }
}
