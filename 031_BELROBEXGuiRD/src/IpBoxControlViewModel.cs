/*
 * Edits an IP address, optionally followed by a slash and a mask, as a row of
 * NumberControlViewModel fields: four for the address, plus a fifth for the mask when MaskVisible
 * is set. The constructor builds the fields once from the initial text. After that, text flows
 * both ways. Writing StringValue splits the text back into the fields, and any field change
 * rebuilds StringValue from all the fields, then raises a change request if ValidateAgain passes.
 * CheckAndSplitIpAddress is the shared gate, so text with the wrong number of parts never reaches
 * the fields.
 */
namespace BELROBEX.GuiRD
{
    using System.Collections.ObjectModel;

    using BELROBEX.Common;

    public class IpBoxControlViewModel : TextBoxControlViewModel
    {
        private bool maskVisible;

        public IpBoxControlViewModel(string content, bool isEnabled = true, bool maskVisible = true)
            : base(isEnabled)
        {
            this.IpNumbers = new ObservableCollection<NumberControlViewModel>();
            // MaskVisible must be set before SetIpBox, because it decides how many fields are
            // built and how the text is split.
            this.MaskVisible = maskVisible;
            this.SetIpBox(content);
            // Assigning through the overridden setter also pushes the parts into the fields that
            // SetIpBox has just created.
            this.StringValue = content;
        }

        public override string StringValue
        {
            get
            {
                return base.StringValue;
            }

            set
            {
                base.StringValue = value;
                // Only text that splits into exactly the expected number of parts reaches the
                // fields; any other text still becomes StringValue but leaves the fields as they
                // were.
                this.SetIpAddress(value);
            }
        }

        public ObservableCollection<NumberControlViewModel> IpNumbers { get; private set; }

        public bool MaskVisible
        {
            get
            {
                return this.maskVisible;
            }

            private set
            {
                this.maskVisible = value;
                this.OnPropertyChanged("MaskVisible");
            }
        }

        public override void ClearContent()
        {
            // Only the fields are emptied; StringValue itself is not reset here.
            foreach (var valueToClear in this.IpNumbers)
            {
                valueToClear.StringValue = "";
            }
        }

        private void SetIpBox(string ipAddress)
        {
            string[] split;
            // With a valid split, one field is built per part, and a part that is not an integer
            // gives an empty field, so "10.x.0.5/24" yields 10, empty, 0, 5, 24.
            if (this.CheckAndSplitIpAddress(ipAddress, out split))
            {
                this.IpNumbers.Clear();
                foreach (string s in split)
                {
                    int value;
                    if (int.TryParse(s, out value))
                    {
                        NumberControlViewModel ip = new NumberControlViewModel(s, this.ContentIsEnabled);
                        // Each field reports its edits back through
                        // NumberControlVMBaseRequestChange, which reassembles the whole address.
                        ip.BaseRequestChange += this.NumberControlVMBaseRequestChange;
                        this.IpNumbers.Add(ip);
                    }
                    else
                    {
                        NumberControlViewModel ip = new NumberControlViewModel("", this.ContentIsEnabled);
                        ip.BaseRequestChange += this.NumberControlVMBaseRequestChange;
                        this.IpNumbers.Add(ip);
                    }
                }
            }
            else
            {
                // fill with default entries
                int numberDefaultEntries = this.MaskVisible ? 5 : 4;
                // Null or badly split text lands here; for example, an empty string splits into a
                // single part.
                for (int i = 0; i < numberDefaultEntries; i++)
                {
                    NumberControlViewModel ip = new NumberControlViewModel("", this.ContentIsEnabled);
                    ip.BaseRequestChange += this.NumberControlVMBaseRequestChange;
                    this.IpNumbers.Add(ip);
                }
            }

            // set proper number type
            this.IpNumbers[0].NumberType = NumberControlViewModel.NumberControlType.IpNumber;
            this.IpNumbers[1].NumberType = NumberControlViewModel.NumberControlType.IpNumber;
            this.IpNumbers[2].NumberType = NumberControlViewModel.NumberControlType.IpNumber;
            this.IpNumbers[3].NumberType = NumberControlViewModel.NumberControlType.IpNumber;
            // The fifth field, when present, is typed PortNumber, which gives it the wider minimum
            // width of NumberControlViewModel.
            if (this.MaskVisible)
            {
                this.IpNumbers[4].NumberType = NumberControlViewModel.NumberControlType.PortNumber;
            }
        }

        private void NumberControlVMBaseRequestChange(object sender, System.EventArgs e)
        {
            this.StringValue = this.IpNumbers[0].TextValue + "." +
                          this.IpNumbers[1].TextValue + "." +
                          this.IpNumbers[2].TextValue + "." +
                          this.IpNumbers[3].TextValue;
            if (this.MaskVisible)
            {
                this.StringValue = this.StringValue + "/" + this.IpNumbers[4].TextValue;
            }

            // ValidateAgain decides whether the change is passed on to listeners of this box.
            if (this.ValidateAgain())
            {
                this.OnRequestChange();
            }
        }

        public void SetIpAddress(string ipAddress)
        {
            string[] split;
            // On a successful split, split has 5 or 4 entries depending on MaskVisible, the same
            // counts SetIpBox builds, so the fields and the parts line up by position.
            if (!this.CheckAndSplitIpAddress(ipAddress, out split))
            {
                return;
            }

            int i = 0;
            foreach (NumberControlViewModel ipNumber in this.IpNumbers)
            {
                ipNumber.StringValue = split[i];
                i++;
            }
        }

        public bool IsIpBoxEmpty()
        {
            bool isEmpty = false;
            foreach (NumberControlViewModel ipNumber in this.IpNumbers)
            {
                // The flag collects whether any field holds text, so the method returns true only
                // when every field is empty, and also when there are no fields.
                isEmpty |= ipNumber.StringValue != string.Empty;
            }

            return !isEmpty;
        }

        public string GetIpPart()
        {
            // Returns an empty string when every field is empty or when fewer than four fields
            // exist; otherwise it joins the first four display values with dots and ignores any
            // mask field.
            if (this.IsIpBoxEmpty())
            {
                return "";
            }

            if (this.IpNumbers.Count < 4)
            {
                return "";
            }

            return this.IpNumbers[0].TextValue +
                          "." +
                          this.IpNumbers[1].TextValue +
                          "." +
                          this.IpNumbers[2].TextValue +
                          "." +
                          this.IpNumbers[3].TextValue;
        }

        public string GetMaskPart()
        {
            // The mask is available only when exactly five fields exist, that is, when MaskVisible
            // was set at construction.
            if (this.IpNumbers.Count != 5)
            {
                return "";
            }

            return this.IpNumbers[4].TextValue;
        }

        private bool CheckAndSplitIpAddress(string ipAddress, out string[] splitContent)
        {
            // Null counts as a failed split with an empty result.
            if (ipAddress == null)
            {
                splitContent = new string[0];
                return false;
            }

            bool check;
            if (this.MaskVisible)
            {
                char[] delimiter1 = new[] { '.', '/', ' ' };
                splitContent = ipAddress.Split(delimiter1);
                check = splitContent.Length == 5;
            }
            else
            {
                char[] delimiter1 = new[] { '/', ' ' };
                var splitIp = ipAddress.Split(delimiter1);
                char[] delimiter2 = new[] { '.', ' ' };
                splitContent = splitIp[0].Split(delimiter2);
                check = splitContent.Length == 4;
            }

            return check;
        }
    }
}
