/*
 * Backs a wizard row where a port can be checked and given MAC addresses, one per line.
 * DisplayMacData shows either the full text or a first-line preview depending on textDisplay, and
 * UpdateDisplayAll switches that mode and refreshes the bound flags. Edits are validated through
 * ValidateCommand, which by default runs CheckForValidMac and writes a translated error into the
 * editor's ValidationEventArgs via ApplyCheckForValidMac. Changes to MacData and PortChecked are
 * forwarded to commands supplied by the owner.
 */
using System;
using System.Windows.Input;
using System.Text.RegularExpressions;
using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;
using DevExpress.Xpf.Editors;
using DevExpress.XtraEditors.DXErrorProvider;

namespace BELROBEX.EvveLia
{
    public class MacPortRowTag : ElementRowTag
    {
        /// <summary>
        /// Result of CheckForValidMac; when IsValid is false, InvalidMacAddress names the offending
        /// entry.
        /// </summary>
        public class MacValidationResult
        {
            public bool IsValid { get; set; }
            public bool IsDuplicate { get; set; }
            public bool IsMulticastMac { get; set; }
            public string InvalidMacAddress { get; set; }
            public bool IsBroadcastMac { get; set; }
        }

        private bool textDisplay;
        private ICommand macEnabledCommand;
        private bool portChecked;
        private string macData;
        private ICommand validateCommand;

        public string MacData
        {
            get { return macData; }
            set
            {
                // SetMac runs only on a real change, and DisplayMacData is refreshed so the shown
                // text follows the stored one.
                if (macData != value)
                {
                    macData = value;
                    if (SetMac != null)
                    {
                        SetMac.Execute(this);
                    }
                    OnPropertyChanged("DisplayMacData");
                }
            }
        }

        public string DisplayMacData
        {
            get
            {
                if (MacData == null)
                {
                    return "";
                }
                if (MacData == string.Empty)
                {
                    // An empty list shows a "..." placeholder only while the port is checked.
                    return PortChecked ? "..." : "";
                }

                if (textDisplay)
                {
                    return MacData;
                }
                else
                {
                    // In preview mode the first non-empty line is shown with "  ..." appended,
                    // e.g. "first\r\nsecond" gives "first  ..."; a single line also gets the
                    // suffix, and text made only of line breaks gives "...".
                    var splitMac = MacData.Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
                    if (splitMac.Length == 0)
                    {
                        return "...";
                    }

                    return (splitMac[0] + "  ...");
                }
            }
            set
            {
                // The setter ignores the value and only raises a change, so a binding that writes
                // here just forces a refresh.
                OnPropertyChanged("DisplayMacData");
            }
        }

        public ICommand SetMac { get; set; }

        public bool MemoDisplay
        {
            // MemoDisplay and TextDisplay exclude each other for ports and are both false for rows
            // that are not ports.
            get { return !textDisplay && IsPort; }
        }

        public bool TextDisplay
        {
            get { return textDisplay && IsPort; }
        }

        public bool PortChecked
        {
            get { return portChecked; }
            set
            {
                portChecked = value;
                if (macEnabledCommand != null)
                {
                    macEnabledCommand.Execute(this);
                }
                OnPropertyChanged("PortChecked");
                OnPropertyChanged("DisplayMacData");
            }
        }

        public bool IsPort { get; set; }

        public bool PortCanBeChecked { get; set; }

        public ICommand ValidateCommand
        {
            // Created lazily on first read, bound to CheckMac.
            get { return validateCommand ?? (validateCommand = new GalaSoft.MvvmLight.Command.RelayCommand<ValidationEventArgs>(CheckMac)); }
            set { validateCommand = value; }
        }
        
        private void CheckMac(ValidationEventArgs e)
        {
            // An empty editor value is accepted without checks.
            if (e.Value == null || String.IsNullOrEmpty(e.Value.ToString()))
            {
                return;
            }

            var result = CheckForValidMac(e.Value.ToString());

            ApplyCheckForValidMac(e, result);
        }

        public static MacValidationResult CheckForValidMac(string mac)
        {
            // Splitting on both line-break characters and dropping empty entries means "\r\n"
            // pairs and blank lines add no entries.
            string[] results =
                mac.Split(new char[] { '\n', '\r' },
                    StringSplitOptions.RemoveEmptyEntries);

            ushort countMacAddresses = 0;
            foreach (String m in results)
            {
                if (m != "")
                {
                    // Each entry must be six two-digit hex groups joined by single separator
                    // characters such as '-' or ':', or twelve hex digits with none; the first
                    // entry matching neither is returned as invalid.
                    var macFormat = new Regex("^([0-9a-fA-F]{2}[-|:]{1}){5}[0-9a-fA-F]{2}$");
                    var onlyNums = new Regex("^([0-9a-fA-F]){12}$");

                    if (!macFormat.IsMatch(m) && !onlyNums.IsMatch(m))
                    {
                        return new MacValidationResult {
                            IsValid = false,
                            InvalidMacAddress = m
                        };
                    }
                    else
                    {
                        countMacAddresses++;
                    }
                }
            }

            // remove for double Macs
            ushort i = 0;
            // Separators are stripped in place so different spellings of one address compare
            // equal, e.g. "00-1A-2B-3C-4D-5E" and "001A2B3C4D5E" both become "001A2B3C4D5E";
            // letter case is kept, so the comparison is case-sensitive.
            foreach (string s in results)
            {
                string s2 = s.Replace("-", "");
                s2 = s2.Replace(":", "");
                results[i] = s2;
                i++;

            }

            ushort doubleCount = 0;
            // Each entry is compared with every entry including itself, so a count above one means
            // a repeat; the returned InvalidMacAddress is the separator-free form.
            foreach (String m in results)
            {
                doubleCount = 0;
                foreach (String m2 in results)
                {
                    if (m == m2)
                    {
                        if (m != "")
                        {
                            doubleCount++;
                            if (doubleCount > 1)
                            {
                                return new MacValidationResult {
                                    IsValid = false,
                                    IsDuplicate = true,
                                    InvalidMacAddress = m
                                };
                            }
                        }
                    }
                }
            }

            return new MacValidationResult { IsValid = true };
        }

        /// <summary>
        /// Does nothing for a valid result; otherwise duplicate, broadcast, multicast and format
        /// errors are tested in that order, and the duplicate and format messages get the offending
        /// address appended.
        /// </summary>
        public static void ApplyCheckForValidMac(ValidationEventArgs e, MacValidationResult result)
        {
            if (!result.IsValid)
            {
                if (result.IsDuplicate)
                {
                    e.SetError(GuiTranslation.Translate("MacAddressDoubleError") + result.InvalidMacAddress, ErrorType.Default);
                }
                else if (result.IsBroadcastMac)
                {
                    e.SetError(GuiTranslation.Translate("MacAddressBroadcastError"), ErrorType.Default);
                }
                else if (result.IsMulticastMac)
                {
                    e.SetError(GuiTranslation.Translate("MacAddressMulticastError"), ErrorType.Default);
                }
                else
                {
                    e.SetError(GuiTranslation.Translate("MacAddressFormatError") + result.InvalidMacAddress, ErrorType.Default);
                }
            }
        }

        public MacPortRowTag(IElement element)
            : base(element, null, false, false, "", "")
        {
        }

        /// <summary>
        /// A unique row passes a fresh GUID string to the base as its key; other rows pass an empty
        /// string.
        /// </summary>
        public MacPortRowTag(IElement element, IElement parent, bool portChecked, ICommand macEnabledCommand, string macData, ICommand setMac, bool textDisplay = true, bool unique = false, ICommand validatorCommand = null)
            : base(element, parent, unique, false, unique ? Guid.NewGuid().ToString() : "", "")
        {
            IsPort = true;
            // PortChecked and MacData are set before their commands are stored, so construction
            // does not call the owner's commands.
            this.PortChecked = portChecked;
            this.macEnabledCommand = macEnabledCommand;

            MacData = "";
            if (!string.IsNullOrEmpty(macData))
            {
                MacData = macData.TrimEnd(new char[] { '\n', '\r' });
            }
            this.SetMac = setMac;
            this.textDisplay = textDisplay;
            // Without a supplied validator the lazily built CheckMac command is used.
            if (validatorCommand == null)
            {
                validatorCommand = ValidateCommand;
            }
            this.validateCommand = validatorCommand;
        }

        protected override void OnDispose()
        {
        }

        public override void UpdateElementDisplayName()
        {
            if (ItsElement.ElementAddress.AddressType == AddressType.ProtocolAddress)
            {
                ElementDisplayName = ItsElement.GetCardPortName();
            }
            else
            {
                base.UpdateElementDisplayName();
            }
        }

        public void UpdateDisplayAll(bool textDisplay)
        {
            // Switches between full text and preview and raises changes for every property that
            // depends on the mode.
            this.textDisplay = textDisplay;
            OnPropertyChanged("DisplayMacData");
            OnPropertyChanged("MemoDisplay");
            OnPropertyChanged("TextDisplay");
        }
    }
}
