namespace BELROBEX.WizardService
{
    #region Using directives

    using System.Collections.Generic;
    using System.Windows.Media;
    using EvveLia;
    using NetworkConfigurator.Service;
    using static NetworkConfigurator.Service.TdmDefines;
    #endregion

    /// <summary>
    /// the port as node tag specific for a tdm service
    /// </summary>
    public class TdmPortNodeTag : PortAsNodeTag
    {
        /// <summary>
        /// Holds the tdm type
        /// </summary>
        private TdmDefines.TdmType tdmType;

        /// <summary>
        /// Gets or sets the used timeslots of the port
        /// </summary>
        public List<int> TsSelected { get; set; }

        /// <summary>
        /// Gets or sets the tdm type for the element.
        /// </summary>
        public TdmDefines.TdmType TdmType
        {
            get
            {
                return this.tdmType;
            }

            set
            {
                this.tdmType = value;
                // Only the port-based and timeslot-based types set a label; any other type leaves
                // ExtraInfo as it was.
                switch (value)
                {
                    case TdmType.Satop:
                        this.ExtraInfo = GuiTdmServiceInfo.ServiceWizardLabelTdmUsagePortBased;
                        break;
                    case TdmType.Cesop:
                        this.ExtraInfo = GuiTdmServiceInfo.ServiceWizardLabelTdmUsageTSBased;
                        break;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [TDM protocol is T1].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [TDM protocol is T1]; otherwise, <c>false</c>.
        /// </value>
        public bool TdmProtocolIsT1 { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="TdmPortNodeTag"/> class
        /// </summary>
        /// <param name="nodeStyle">
        /// the node style
        /// </param>
        /// <param name="nodeEnabled">
        /// enabled or not
        /// </param>
        /// <param name="nodeStatus">
        /// Status of the node.
        /// </param>
        /// <param name="tdmProtocolIsT1">
        /// T1 or  E1.
        /// </param>
        public TdmPortNodeTag(IDefaultNodeStyle nodeStyle, bool nodeEnabled, NetworkNodeTag.EnumNodeStatus nodeStatus, bool tdmProtocolIsT1 = false) : base(nodeStyle, nodeEnabled, nodeStatus)
        {
            // All TDM port nodes start light green; serial nodes use their own blue shades.
            this.BackgroundColor = Brushes.LightGreen;
            this.TdmProtocolIsT1 = tdmProtocolIsT1;
        }
    }
}
