/*
 * Backs a grid row whose port can be checked, forwarding each check change to a command supplied
 * by the owner and raising PortChecked afterwards. Port addresses show the card-port name; other
 * addresses use the base display name.
 */
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using System.Windows.Input;

namespace BELROBEX.EvveLia
{
    public class PortCheckedRowTag : ElementRowTag
    {
        private ICommand portEnabledCommand;
        private bool portChecked;
        private bool portCanBeChecked;

        public bool PortChecked
        {
            get { return portChecked; }
            set
            {
                // The command runs on every assignment, even when the value does not change.
                portChecked = value;
                if (portEnabledCommand != null)
                {
                    portEnabledCommand.Execute(this);
                }
                OnPropertyChanged("PortChecked");
            }
        }

        public bool IsPort { get; set; }

        public bool PortCanBeChecked
        {
            get { return portCanBeChecked; }
            set
            {
                portCanBeChecked = value;
                OnPropertyChanged("PortCanBeChecked");
            }
        }

        /// <summary>
        /// Rows built this way leave IsPort false.
        /// </summary>
        public PortCheckedRowTag(IElement element)
            : base(element, null, false, false, "", "")
        {
        }

        public PortCheckedRowTag(IElement element, IElement parent, bool portChecked, ICommand portEnabledCommand)
            : base(element, parent, false, false, "", "")
        {
            IsPort = true;
            // Set before the command is stored, so construction does not run the owner's command.
            this.PortChecked = portChecked;
            this.portEnabledCommand = portEnabledCommand;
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
    }
}
