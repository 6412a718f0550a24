/*
 * Backs a wizard row that takes one IP address for an element. A changed address is passed to a
 * command from the owner. RowInvalid reports an empty address or a stored address error, and the
 * grid receives it through IDXDataErrorInfo on the ElementDisplayName editor only.
 */
using System;
using System.Windows.Input;
using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;
using DevExpress.XtraEditors.DXErrorProvider;

namespace BELROBEX.EvveLia
{
    public class VrfRowTag : ElementRowTag, IDXDataErrorInfo
    {
        private string ipAddress;
        private string ipError;
        private ICommand setIpAddress;

        public string IpAddress
        {
            get { return ipAddress; }
            set
            {
                // The owner's command runs only on a real change, but the change notification is
                // raised on every assignment.
                if (ipAddress != value)
                {
                    ipAddress = value;
                    if (setIpAddress != null)
                    {
                        setIpAddress.Execute(this);
                    }
                }
                OnPropertyChanged("IpAddress");
            }
        }

        public bool SourceValid { get; set; }

        public VrfRowTag(IElement element)
            : base(element, null, false, false, "", "")
        {
        }

        public VrfRowTag(IElement element, string ipAddress, ICommand setIpAddress)
            : base(element, null, false, false, "", "")
        {
            // Set before setIpAddress is stored, so construction does not call the owner's
            // command.
            this.IpAddress = "";
            if (!string.IsNullOrEmpty(ipAddress))
            {
                this.IpAddress = ipAddress.TrimEnd(new char[] { '\n', '\r' });
            }
            this.setIpAddress = setIpAddress;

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

        private void CheckEmptyAddress()
        {
            // A non-empty address with no stored error counts as valid.
            this.SourceValid = !string.IsNullOrEmpty(this.ipAddress) && string.IsNullOrEmpty(this.ipError);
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
            if (propertyName == "ElementDisplayName" && RowInvalid(out error))
            {
                SetErrorInfo(info, error, ErrorType.Critical);
            }
        }

        /// <summary>
        /// Indicates if a Row in the wizard table holds no valid IP address
        /// </summary>
        /// <param name="error">If the return value is true, the error may be filled with the issue, which causes this return value</param>
        public bool RowInvalid(out string error)
        {
            error = string.Empty;
            bool result = false;

            // An empty address is invalid but leaves the error text empty, so the grid marks the
            // row critical without a message.
            if (string.IsNullOrEmpty(this.IpAddress))
            {
                result = true;
            }
            else if (!SourceValid && !string.IsNullOrEmpty(ipError))
            {
                // A stored error is shown only while SourceValid is false.
                error = ipError;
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
