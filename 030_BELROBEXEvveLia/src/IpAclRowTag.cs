/*
 * Backs one wizard row that lets a port take part in an IP access list, holding its checked state
 * and its source and destination address texts. Address and check changes are handed to commands
 * supplied by the owner, and validation outcomes come back through InvalidIpAddress.
 * CheckEmptyAddress recomputes SourceValid and DestValid from the check state, the address texts
 * and the stored errors. RowInvalid turns that state into the single error text the grid shows
 * through IDXDataErrorInfo.
 */
using System;
using System.Windows.Input;
using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;
using DevExpress.XtraEditors.DXErrorProvider;

namespace BELROBEX.EvveLia
{
    public class IpAclRowTag : ElementRowTag, IDXDataErrorInfo
    {
        private ICommand portEnabledCommand;
        private ICommand setSourceIpAddress;
        private ICommand setDestIpAddress;
        private bool portChecked;
        private string ipAclSource;
        private string ipAclDest;

        private string sourceError;
        private string destError;

        public string IpAclSource
        {
            get { return ipAclSource; }
            set
            {
                // The owner's command runs only on a real change and only once it has been stored,
                // which the constructor does last.
                if (ipAclSource != value)
                {
                    ipAclSource = value;
                    if (setSourceIpAddress != null)
                    {
                        setSourceIpAddress.Execute(this);
                    }
                }
            }
        }

        public string IpAclDest
        {
            get { return ipAclDest; }
            set
            {
                if (ipAclDest != value)
                {
                    ipAclDest = value;
                    if (setDestIpAddress != null)
                    {
                        setDestIpAddress.Execute(this);
                    }
                }
            }
        }

        public bool PortChecked
        {
            get { return portChecked; }
            set
            {
                // Validity is recomputed before the owner's command runs, so the command already
                // sees SourceValid and DestValid for the new check state.
                this.portChecked = value;

                CheckEmptyAddress();

                if (this.portEnabledCommand != null)
                {
                    this.portEnabledCommand.Execute(this);
                }
                this.OnPropertyChanged("PortChecked");
            }
        }

        public bool IsPort { get; set; }

        public bool PortCanBeChecked { get; set; }

        public ICommand ValidateCommand { get; set; }

        public bool SourceValid { get; set; }
        public bool DestValid { get; set; }

        /// <summary>
        /// Rows built this way leave IsPort false, so RowInvalid never flags them.
        /// </summary>
        public IpAclRowTag(IElement element)
            : base(element, null, false, false, "", "")
        {
        }

        public IpAclRowTag(IElement element, IElement parent, bool portChecked, ICommand portEnabledCommand,
                           string ipAclSource, ICommand setSourceIpAddress, string ipAclDest, ICommand setDestIpAddress)
            : base(element, parent, false, false, "", "")
        {
            IsPort = true;
            // The commands are still null and the addresses unset here, so no owner command runs
            // and the validity computed now is replaced by the CheckEmptyAddress call at the end.
            this.PortChecked = portChecked;
            this.portEnabledCommand = portEnabledCommand;

            this.IpAclSource = "";
            if (!string.IsNullOrEmpty(ipAclSource))
            {
                this.IpAclSource = ipAclSource.TrimEnd(new char[] { '\n', '\r' });
            }
            this.IpAclDest = "";
            if (!string.IsNullOrEmpty(ipAclDest))
            {
                this.IpAclDest = ipAclDest.TrimEnd(new char[] { '\n', '\r' });
            }
            this.setSourceIpAddress = setSourceIpAddress;
            this.setDestIpAddress = setDestIpAddress;

            CheckEmptyAddress();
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

        /// <summary>
        /// Stores the outcome for one side, chosen by isSource, and raises a change on that side's
        /// address property.
        /// </summary>
        public void InvalidIpAddress(bool isSource, bool isValid, string error)
        {
            if (isSource)
            {
                this.SourceValid = isValid;
                this.sourceError = error;
                this.OnPropertyChanged("IpAclSource");
            }
            else
            {
                this.DestValid = isValid;
                this.destError = error;
                this.OnPropertyChanged("IpAclDest");
            }
        }

        private void CheckEmptyAddress()
        {
            // An unchecked port needs no addresses, so both sides count as valid; a checked one
            // needs a non-empty address and no stored error on each side.
            if (this.portChecked)
            {
                this.SourceValid = !string.IsNullOrEmpty(this.ipAclSource) && string.IsNullOrEmpty(this.sourceError);
                this.DestValid = !string.IsNullOrEmpty(this.ipAclDest) && string.IsNullOrEmpty(this.destError);
            }
            else
            {
                this.SourceValid = true;
                this.DestValid = true;
            }
        }


        #region IDXDataErrorInfo Members

#pragma warning disable 675

        public void GetError(ErrorInfo info)
        {
        }

        /// <summary>
        /// The IDXDataErrorInfo.GetPropertyError method is called once for each of the displayed editors containing a key in a particular row
        /// </summary>
        public void GetPropertyError(string propertyName, ErrorInfo info)
        {
            string error;
            // Only the ElementDisplayName editor receives the row's error, so that one cell
            // carries the message for the whole row.
            if (propertyName == "ElementDisplayName" && RowInvalid(out error))
            {
                SetErrorInfo(info, error, ErrorType.Critical);
            }
        }

        /// <summary>
        /// Indicates if a Row in the wizard table is not a valid configuration for the IpAcl
        /// </summary>
        /// <param name="error">If the return value is true, the error is filled with the issue, which causes this return value</param>
        public bool RowInvalid(out string error)
        {
            error = string.Empty;
            bool result = false;
            if (!IsPort)
            {
                return result;
            }

            if (!PortChecked)
            {
                return result;
            }

            if (string.IsNullOrEmpty(ipAclSource) && string.IsNullOrEmpty(ipAclDest))
            {
                    error = GuiTranslation.Translate("IpAclWizardAddressEmpty", ModuleType.Wizard);
                    result = true;
            }
            else if (!SourceValid && !string.IsNullOrEmpty(sourceError))
            {
                // A source error is reported before any destination error, so only one message
                // shows at a time.
                error = sourceError;
                result = true;
            }
            else if (!DestValid && !string.IsNullOrEmpty(destError))
            {
                error = destError;
                result = true;
            }
            return result;
        }

        private void SetErrorInfo(ErrorInfo info, string errorText, ErrorType errorType)
        {
            info.ErrorText = errorText;
            info.ErrorType = errorType;
        }

#pragma warning restore 675
        #endregion
    }
}
