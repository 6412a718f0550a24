using BELROBEX.GuiRD;
using BELROBEX.InventoryManager.Helpers;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// View model for setting a new deployment range on an entry point (ChangeNodeIpDeploymentRange.xaml):
    /// it shows the entry point and its current range and takes the new one. It is valid when the new
    /// range reads as an address with mask, as the inventory manager reads it.
    /// </summary>
    public class ChangeNodeIpDeploymentRangeVm : BaseControl
    {
        string newDeploymentRange;

        public string EntryPoint { get; }

        public string CurrentDeploymentRange { get; }

        public string NewDeploymentRange
        {
            get { return newDeploymentRange; }
            set { newDeploymentRange = value; OnPropertyChanged("NewDeploymentRange"); OnPropertyChanged("ControlValid"); }
        }

        public ChangeNodeIpDeploymentRangeVm(string currentDeploymentRange, string entryPoint)
        {
            this.CurrentDeploymentRange = currentDeploymentRange;
            this.EntryPoint = entryPoint;
            this.NewDeploymentRange = string.Empty;
        }

        /// <summary>
        /// Computed on every read, so the setter does nothing.
        /// </summary>
        public override bool ControlValid
        {
            get { return new DeploymentRange(NewDeploymentRange).IsValid; }
            set {
            }
        }
    }
}
