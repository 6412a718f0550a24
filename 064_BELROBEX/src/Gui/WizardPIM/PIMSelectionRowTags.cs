/*
 * Row tags for the PIM wizard's selection and configuration grids. The selection tag holds a row
 * name, a virtual router text and a remark. Each configuration tag wraps a PIM model object and
 * uses its interface address as the row name and its VRF address as VirtualRouter. Edits are
 * written straight through to that object before a change notification named after the property is
 * raised.
 */
using BELROBEX.EvveLia;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.PIM;

namespace BELROBEX.Gui.WizardPIM
{
    public class PIMInterfaceSelectionRowTag : StringRowTag
    {
        public PIMInterfaceSelectionRowTag(string name) : base(name) { }
        /// <summary>
        /// Both texts start as empty strings rather than null.
        /// </summary>
        public string NotSelectableRemark { get; set; } = string.Empty;
        public string VirtualRouter { get; set; } = string.Empty;
    }

    public class PIMInterfaceConfigurationRowTag : PIMInterfaceSelectionRowTag
    {
        private PIMInterface pimInterface;

        /// <summary>
        /// pimInterface must not be null, because its InterfaceAddress is read while the base
        /// constructor is being called.
        /// </summary>
        public PIMInterfaceConfigurationRowTag(PIMInterface pimInterface) : base(pimInterface.InterfaceAddress.ToString())
        {
            this.pimInterface = pimInterface;
            this.VirtualRouter = this.pimInterface.VrfAddress.ToString();
        }

        public int QueryInterval
        {
            get { return this.pimInterface.QueryInterval; }
            // The value is written to the wrapped PIMInterface, and the notification is raised
            // even when the value is unchanged.
            set
            {
                this.pimInterface.QueryInterval = value;
                this.OnPropertyChanged("QueryInterval");
            }
        }

        public int MessageInterval
        {
            get { return this.pimInterface.MessageInterval; }
            set
            {
                this.pimInterface.MessageInterval = value;
                this.OnPropertyChanged("MessageInterval");
            }
        }

        public int DRPriority
        {
            get { return this.pimInterface.DrPriority; }
            set
            {
                this.pimInterface.DrPriority = value;
                this.OnPropertyChanged("DRPriority");
            }
        }
    }

    public class PIMBootstrapConfigurationRowTag : PIMInterfaceSelectionRowTag
    {
        private PIMBootstrap pimBootstrap;

        /// <summary>
        /// The same precondition applies here: pimBootstrap and its InterfaceAddress are
        /// dereferenced before the body runs.
        /// </summary>
        public PIMBootstrapConfigurationRowTag(PIMBootstrap pimBootstrap) : base(pimBootstrap.InterfaceAddress.ToString())
        {
            this.pimBootstrap = pimBootstrap;
            this.VirtualRouter = this.pimBootstrap.VrfAddress.ToString();
        }

        public int Priority
        {
            get { return this.pimBootstrap.Priority; }
            set
            {
                this.pimBootstrap.Priority = value;
                this.OnPropertyChanged("Priority");
            }
        }
    }

    public class PIMRvPointConfigurationRowTag : PIMInterfaceSelectionRowTag
    {
        private PIMRvPoint pimRvPoint;
        private int holdTime;

        /// <summary>
        /// Ranges lives only on the tag and starts empty.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<string> Ranges { get; set; } = new System.Collections.ObjectModel.ObservableCollection<string>();

        public PIMRvPointConfigurationRowTag(PIMRvPoint pimRvPoint)
            : base(pimRvPoint.InterfaceAddress.ToString())
        {
            this.pimRvPoint = pimRvPoint;
            // HoldTime is held by the tag rather than by the wrapped PIMRvPoint, and it starts at
            // 150.
            this.holdTime = 150;
            this.VirtualRouter = this.pimRvPoint.VrfAddress.ToString();
        }

        public int Priority
        {
            get { return this.pimRvPoint.Priority; }
            set
            {
                this.pimRvPoint.Priority = value;
                this.OnPropertyChanged("Priority");
            }
        }

        public int HoldTime
        {
            get { return this.holdTime; }
            set
            {
                // Unlike the other setters, this one notifies only on an actual change, so setting
                // 150 on a new tag raises nothing.
                if (this.HoldTime != value)
                {
                    this.holdTime = value;
                    this.OnPropertyChanged("HoldTime");
                }
            }
        }
    }
}
