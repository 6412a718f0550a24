using BELROBEX.Common;
using System.Collections.Generic;
using System.Linq;


namespace BELROBEX.NetworkConfigurator.LinkAggregation.Wizard
{
    /// <summary>
    /// wizard data handler for creating and modifying LinkAggregations
    /// </summary>
    public class LinkAggregationWizardDataHandler
        : WizardDataHandler, ILinkAggregationWizardDataHandler
    {
		/// <summary>
		/// Stored in WizardData.WizardStep as a plain int, so the order of these members is their
		/// stored value; inserting or reordering members changes what saved wizard data means.
		/// </summary>
		public enum LinkAggregationWizardStep
        {
            getAvailablePorts,
            getLinkAggregationConfiguration,
            createLinkAggregationStep,
            modifyLinkAggregationConfiguration,
            checkLinkAggregationAffectedServicesWizardStep
        }
        /// <summary>
        /// Selection step for the link aggregation wizard.
        /// </summary>
        /// <value></value>
        public LinkAggregationWizardStep LinkAggregationWizardStepSelection
        {
            // The cast does no range check, so a stored step outside the enum comes back as an
            // undefined value.
            get { return (LinkAggregationWizardStep)WizardData.WizardStep; }
            set { WizardData.WizardStep = (int)value; }
        }
		

        /// <summary>
        /// The link aggregation protocol.
        /// </summary>
        public LinkAggregation.LinkAggregationProtocol Protocol
        {
            get
            {
                // The default of 1 is used when no protocol has been stored yet; the stored int
                // must match a LinkAggregationProtocol value.
                return (LinkAggregation.LinkAggregationProtocol)WizardData.GetProperty("Protocol", 1);
            }
            set
            {
                WizardData.SetProperty("Protocol", (int)value);
            }
        }
		
        /// <summary>
        /// The port description.
        /// </summary>
        public string LinkAggregationPortDescription
        {
            get
            {
                return WizardData.GetProperty("LinkAggregationPortDescription", "");
            }
            set
            {
                WizardData.SetProperty("LinkAggregationPortDescription", value);
            }
        }
		
        /// <summary>
        /// The remarks.
        /// </summary>
        public List<Common.ErrorCode> Remarks
        {
            get
            {
                return WizardData.Remarks;
            }
        }
        /// <summary>
        /// The MELREMEX port control speed values.
        /// </summary>
        public enum MelremexPortCtrlSpeedValues
        {
            /// <summary>
            /// These numbers are passed as plain ints to SetLagPropertiesOnEM, so they must stay as
            /// they are and not be renumbered.
            /// </summary>
            tenMBPS = 1,
            hundredMBPS = 2,
            oneGB = 3,
            tenGB =4
        }

        /// <summary>
        /// The MELREMEX port control duplex values.
        /// </summary>
        public enum MelremexPortCtrlDuplexValues
        {
            full = 1,
            half = 2
        }

        /// <summary>
        /// The MELREMEX port control flow control values.
        /// </summary>
        public enum MelremexPortCtrlFlowControlValues
        {
            /// <summary>
            /// Enable is 4 and disable is 1; NegotiationMode writes disable to FlowControl when
            /// manual mode is chosen.
            /// </summary>
            enable = 4,
            disable = 1
        }

        /// <summary>
        /// The MELREMEX ports control mode values.
        /// </summary>
        public enum MelremexPortCtrlModeValues
        {
            auto = 1,
            noNegotiation = 2
        }

        /// <summary>
        /// The wizard property saving the speed when going from manual to auto mode
        /// </summary>
        public int Speed
        {
            get
            {
                // -1 means no speed has been fixed; NegotiationMode sets it back to -1 when auto
                // mode is chosen.
                return WizardData.GetProperty("Speed", -1);
            }
            set
            {
                WizardData.SetProperty("Speed", value);
            }
        }
       
        /// <summary>
        /// The wizard property saving the negotiation mode from manual to auto mode
        /// </summary>
        public int NegotiationMode
        {
            get
            {
                return WizardData.GetProperty("NegotiationMode", (int)MelremexPortCtrlModeValues.auto);
            }
            set
            {
                // Going from auto to manual sets fixed starting values: half duplex, flow control
                // disabled and one gigabit. This must run before the new mode is stored, because the
                // check reads the old mode.
                if (NegotiationMode == (int)MelremexPortCtrlModeValues.auto && value == (int)MelremexPortCtrlModeValues.noNegotiation)
                {
                    DuplexMode = (int)MelremexPortCtrlDuplexValues.half;
                    FlowControl = (int)MelremexPortCtrlFlowControlValues.disable;
                    Speed = (int)MelremexPortCtrlSpeedValues.oneGB;
                }


                // Going from manual back to auto resets duplex, flow control and speed to -1, the
                // not-set value. Setting the same mode again changes none of them.
                if (NegotiationMode == (int)MelremexPortCtrlModeValues.noNegotiation && value == (int)MelremexPortCtrlModeValues.auto)
                {
                    DuplexMode = -1;
                    FlowControl = -1;
                    Speed = -1;
                }
                // Stored last, so both checks above compare against the previous mode.
                WizardData.SetProperty("NegotiationMode", value);
            }
        }

        /// <summary>
        /// The wizard property saving the duplex mode from manual to auto mode
        /// </summary>
        public int DuplexMode
        {
            get
            {
                // -1 means not set, the same as Speed and FlowControl.
                return WizardData.GetProperty("DuplexMode", -1);
            }
            set
            {
                WizardData.SetProperty("DuplexMode", value);
            }
        }

        /// <summary>
        /// The wizard property saving the flow control mode from manual to auto mode
        /// </summary>
        public int FlowControl
        {
            get
            {
                return WizardData.GetProperty("FlowControl", -1);
            }
            set
            {
                WizardData.SetProperty("FlowControl", value);
            }
        }

		/// <summary>
		/// Wraps existing wizard data, so the properties read values already stored in it.
		/// </summary>
		public LinkAggregationWizardDataHandler(BELROBEX.WCFWizardData data)
            : base(data)
        {
        }

		public LinkAggregationWizardDataHandler()
        {
        }

        public LinkAggregationWizardDataHandler(string wizardType)
            : base(wizardType)
        {
        }

        /// <summary>
        /// gets the parent card Element
        /// </summary>
        /// <value>The SelectedParentElement.</value>
        public BELROBEX.Common.Address SelectedParentElement
        {
            // Stored under the key "Selected Parent Element", so that key must match wherever this
            // element is read.
            get { return GetSingleInvolvedElement<BELROBEX.Common.Address>("Selected Parent Element"); }
            set { SetSingleInvolvedElement("Selected Parent Element", value); }
        }

        /// <summary>
        /// Result address
        /// </summary>
        /// <value>The ResultingAddress.</value>
        public override BELROBEX.Common.Address ResultingAddress
        {
            get
            {
                BELROBEX.Common.Address address = null;
                // The created LAG is stored as an involved element under "LinkAggregation"; only
                // the first entry is used, and null is returned when the list is empty.
                List<BELROBEX.Common.Address> addresses = base.WizardData.GetInvolvedElements<BELROBEX.Common.Address>("LinkAggregation");
                if (addresses.Count > 0)
                {
                    address = addresses[0];
                }
                return address;
            }
        }

        /// <summary>
        /// The FinishedReport
        /// </summary>
        public override string FinishedReport
        {
            get
            {
                // When nothing has been stored, ResultingAddress is null and the report ends after
                // the colon.
                return "created or modified link aggregation: " + this.ResultingAddress;
            }
        }

        /// <summary>
        /// gets the created LAG-Address
        /// </summary>
        /// <value>The created link aggregation.</value>
        public BELROBEX.Common.Address CreatedLinkAggregation
        {
            get { return ResultingAddress; }
            // The list is cleared before the add, so the list always holds just one address and
            // ResultingAddress returns the last one set.
            set { WizardData.ClearInvolvedElementList("LinkAggregation"); WizardData.AddInvolvedElement("LinkAggregation", value); }
        }


        /// <summary>
        /// list of protocols that can be affected by change/removal of the link aggregation
        /// </summary>
        /// <value>The affected protocols.</value>
        public List<string> AffectedProtocols
		{
			get
			{
				// The list is kept as a property list in WizardData under "AffectedProtocols"; the
				// setter replaces that list.
				return this.WizardData.GetPropertyList<string>("AffectedProtocols");
			}
			set
			{
				this.WizardData.SetPropertyList("AffectedProtocols", value);
			}
		}
        /// <summary>
        /// used in unconfigure to save the original port addresses
        /// </summary>
        public bool ReturnOriginalPortAddresses
        {
            get
            {
                // False when never set.
                return WizardData.GetProperty("ReturnOriginalPortAddresses", false);
            }
            set
            {
                WizardData.SetProperty("ReturnOriginalPortAddresses", value);
            }
        }
    }
}
