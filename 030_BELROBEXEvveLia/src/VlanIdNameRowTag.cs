using GalaSoft.MvvmLight.Command;
using System.Windows.Input;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// Class which handles all interactions when using the GridMultiselectVlanRenderer in the NDAC GUI
    /// </summary>
    public class VlanIdNameRowTag : StringRowTag
    {
        #region Fields

        private string vlanName;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the VlanIdNameRowTag class.
        /// </summary>
        /// <param name="vlanId"></param>
        /// <param name="name"></param>
        /// <param name="vlanNameCommand"></param>
        /// <param name="checkName"></param>
        public VlanIdNameRowTag(int vlanId, string name, ICommand vlanNameCommand, ICommand checkName) : base(vlanId.ToString())
        {
            VlanId = vlanId;
            vlanName = name;
            this.vlanNameCommand = vlanNameCommand;
            this.checkNameCommand = checkName;
        }

        #endregion Constructors

        #region Properties

        public string VlanName
        {
            get { return vlanName; }
            set
            {
                // Every assignment runs vlanNameCommand with this row, even when the name is
                // unchanged; no PropertyChanged is raised.
                vlanName = value;
                if (this.vlanNameCommand != null)
                {
                    this.vlanNameCommand.Execute(this);
                }
            }
        }

        public DevExpress.Xpf.Editors.ValidationEventArgs ValidationArgs { get; set; }

        /// <summary>
        /// Gets the VLAN id of this row
        /// </summary>
        public int VlanId { get; private set; }

        #endregion Properties

        #region Commands

        private ICommand vlanNameCommand;

        private ICommand checkNameCommand;

        private RelayCommand<DevExpress.Xpf.Editors.ValidationEventArgs> validateCommand;

        /// <summary>
        /// Gets the ValidateCommand.
        /// </summary>
        public RelayCommand<DevExpress.Xpf.Editors.ValidationEventArgs> ValidateCommand
        {
            get
            {
                // Created lazily once and reused, so the bound editor always gets the same command
                // instance.
                return this.validateCommand
                    ?? (this.validateCommand = new RelayCommand<DevExpress.Xpf.Editors.ValidationEventArgs>(CheckName));
            }
        }

        /// <summary>
        /// Method to execute on the Validate event of the DevExpress TextEdit Control
        /// </summary>
        /// <param name="e"></param>
        private void CheckName(DevExpress.Xpf.Editors.ValidationEventArgs e)
        {
            // Null or empty input is skipped: ValidationArgs keeps the previous event and
            // checkNameCommand does not run.
            if (e.Value == null)
            {
                return;
            }

            if (string.IsNullOrEmpty(e.Value.ToString()))
            {
                return;
            }

            // Stored before the command runs, so the command can read the value and set the error
            // through ValidationArgs.
            ValidationArgs = e;

            if (this.checkNameCommand != null)
            {
                this.checkNameCommand.Execute(this);
            }
        }

        #endregion Commands
    }
}
