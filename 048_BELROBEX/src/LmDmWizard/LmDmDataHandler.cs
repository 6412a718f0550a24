/*
 * Typed view over the generic wizard data of the LM/DM measurement wizard. Each property reads or
 * writes one named entry of WizardData, with a default used when the entry is absent, so values
 * round-trip as ints, bools, strings or element addresses. The caller sets the input properties
 * (nodes, service, LSP, priority, interval, message count, time), which the step handlers read to
 * build LmDmData. GetStatusHandler fills the result properties, and WizardStep selects which
 * handler LmDmWizard runs.
 */
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator;

namespace BELROBEX.LmDmWizard
{
    public class LmDmDataHandler : WizardDataHandler
    {
        #region constructors

        public LmDmDataHandler()
        {
        }

        /// <summary>
        /// Wraps wizard data received from the client; LmDmWizard.GetWizardDataHandler uses this
        /// constructor for each request.
        /// </summary>
        public LmDmDataHandler(WCFWizardData wizardData) : base(wizardData)
        {
        }

        public LmDmDataHandler(string wizardType) : base(wizardType)
        {
        }

        #endregion

        /// <summary>
        /// The step is stored as a plain int, so the enum's order is part of the stored format:
        /// Start is 0, Stop 1, GetStatus 2, GetAllPathsBetweenNodes 3.
        /// </summary>
        public LmDmWizardStep WizardStep
        {
            get { return (LmDmWizardStep) WizardData.WizardStep; }
            set { WizardData.WizardStep = (int) value; }
        }

        /// <summary>
        /// Stored as an int under MeasurementType; when absent it reads as LM, so a wizard that
        /// never sets it runs a loss measurement.
        /// </summary>
        public Type MeasurementType
        {
            get { return (Type) WizardData.GetProperty("MeasurementType", (int) Type.LM); }
            set { WizardData.SetProperty("MeasurementType", (int) value); }
        }

        public int VlanPriority
        {
            get { return WizardData.GetProperty("VlanPriority", 0); }
            set { WizardData.SetProperty("VlanPriority", value); }
        }

        public int Interval
        {
            get { return WizardData.GetProperty("Interval", 0); }
            set { WizardData.SetProperty("Interval", value); }
        }

        public int NumberOfMessages
        {
            get { return WizardData.GetProperty("NumberOfMessages", 0); }
            set { WizardData.SetProperty("NumberOfMessages", value); }
        }

        /// <summary>
        /// Kept as int here but cast to uint when LmDmData is built, so a negative value becomes a
        /// large unsigned number, e.g. -1 becomes 4294967295.
        /// </summary>
        public int MaximumTime
        {
            get { return WizardData.GetProperty("MaximumTime", 0); }
            set { WizardData.SetProperty("MaximumTime", value); }
        }

        /// <summary>
        /// Returns the address only when exactly one Service element is stored; none or several
        /// give null. The setter clears the list first, so repeated sets never accumulate entries.
        /// </summary>
        public Address Service
        {
            get
            {
                if (WizardData.GetInvolvedElements<Address>("Service").Count == 1)
                {
                    return WizardData.GetInvolvedElements<Address>("Service")[0];
                }
                return null;
            }
            set
            {
                WizardData.ClearInvolvedElementList("Service");
                WizardData.AddInvolvedElement("Service", value);
            }
        }

        /// <summary>
        /// Same single-element rule as Service, under the SourceNode key; the step handlers look
        /// this node up and run the MEP and measurement scenarios on it.
        /// </summary>
        public Address SourceNode
        {
            get
            {
                if (WizardData.GetInvolvedElements<Address>("SourceNode").Count == 1)
                {
                    return WizardData.GetInvolvedElements<Address>("SourceNode")[0];
                }
                return null;
            }
            set
            {
                WizardData.ClearInvolvedElementList("SourceNode");
                WizardData.AddInvolvedElement("SourceNode", value);
            }
        }

        /// <summary>
        /// Same single-element rule under DestinationNode; this node supplies MEP 2 of the
        /// measurement.
        /// </summary>
        public Address DestinationNode
        {
            get
            {
                if (WizardData.GetInvolvedElements<Address>("DestinationNode").Count == 1)
                {
                    return WizardData.GetInvolvedElements<Address>("DestinationNode")[0];
                }
                return null;
            }
            set
            {
                WizardData.ClearInvolvedElementList("DestinationNode");
                WizardData.AddInvolvedElement("DestinationNode", value);
            }
        }

        /// <summary>
        /// Matched against each LSP's DatabaseId to pick the pseudowire used on both nodes.
        /// </summary>
        public int LspId
        {
            get { return WizardData.GetProperty("LspId", 0); }
            set { WizardData.SetProperty("LspId", value); }
        }

        /// <summary>
        /// Result field, filled from LmDmData by GetStatusHandler; it reads false until the first
        /// status query.
        /// </summary>
        public bool MeasurementInProgress
        {
            get { return WizardData.GetProperty("MeasurementInProgress", false); }
            set { WizardData.SetProperty("MeasurementInProgress", value); }
        }

        /// <summary>
        /// The LM counters and loss figures below are results too, written only by GetStatusHandler
        /// and reading as zero before that.
        /// </summary>
        public int LmMessagesOut
        {
            get { return WizardData.GetProperty("LmMessagesOut", 0); }
            set { WizardData.SetProperty("LmMessagesOut", value); }
        }

        public int LmMessagesIn
        {
            get { return WizardData.GetProperty("LmMessagesIn", 0); }
            set { WizardData.SetProperty("LmMessagesIn", value); }
        }

        public int LmNearEndLossAverage
        {
            get { return WizardData.GetProperty("LmNearEndLossAverage", 0); }
            set { WizardData.SetProperty("LmNearEndLossAverage", value); }
        }

        public int LmNearEndLossMinimum
        {
            get { return WizardData.GetProperty("LmNearEndLossMinimum", 0); }
            set { WizardData.SetProperty("LmNearEndLossMinimum", value); }
        }

        public int LmNearEndLossMaximum
        {
            get { return WizardData.GetProperty("LmNearEndLossMaximum", 0); }
            set { WizardData.SetProperty("LmNearEndLossMaximum", value); }
        }

        public int LmFarEndLossAverage
        {
            get { return WizardData.GetProperty("LmFarEndLossAverage", 0); }
            set { WizardData.SetProperty("LmFarEndLossAverage", value); }
        }

        public int LmFarEndLossMinimum
        {
            get { return WizardData.GetProperty("LmFarEndLossMinimum", 0); }
            set { WizardData.SetProperty("LmFarEndLossMinimum", value); }
        }

        public int LmFarEndLossMaximum
        {
            get { return WizardData.GetProperty("LmFarEndLossMaximum", 0); }
            set { WizardData.SetProperty("LmFarEndLossMaximum", value); }
        }

        public int DmMessagesOut
        {
            get { return WizardData.GetProperty("DmMessagesOut", 0); }
            set { WizardData.SetProperty("DmMessagesOut", value); }
        }

        public int DmMessagesIn
        {
            get { return WizardData.GetProperty("DmMessagesIn", 0); }
            set { WizardData.SetProperty("DmMessagesIn", value); }
        }

        /// <summary>
        /// Delay values are kept as text, unlike the integer LM figures, and are copied unchanged
        /// from LmDmData.
        /// </summary>
        public string DmDelayAverage
        {
            get { return WizardData.GetProperty("DmDelayAverage", ""); }
            set { WizardData.SetProperty("DmDelayAverage", value); }
        }

        public string DmDelayMinimum
        {
            get { return WizardData.GetProperty("DmDelayMinimum", ""); }
            set { WizardData.SetProperty("DmDelayMinimum", value); }
        }

        public string DmDelayMaximum
        {
            get { return WizardData.GetProperty("DmDelayMaximum", ""); }
            set { WizardData.SetProperty("DmDelayMaximum", value); }
        }

        public string DmFrameDelayVariationAverage
        {
            get { return WizardData.GetProperty("DmFrameDelayVariationAverage", ""); }
            set { WizardData.SetProperty("DmFrameDelayVariationAverage", value); }
        }

        public string DmInterFrameDelayVariationAverage
        {
            get { return WizardData.GetProperty("DmInterFrameDelayVariationAverage", ""); }
            set { WizardData.SetProperty("DmInterFrameDelayVariationAverage", value); }
        }

        /// <summary>
        /// Stored through the table helpers of WizardDataHandler rather than as one named property.
        /// </summary>
        public List<RouteBetweenNodes> PossibleRoutes
        {
            get { return GetListFromTable<RouteBetweenNodes>("PossibleRoutes"); }
            set { SaveListToTable(value, "PossibleRoutes", false); }
        }

        #region inner classes

        public enum LmDmWizardStep
        {
            Start,
            Stop,
            GetStatus,
            GetAllPathsBetweenNodes
        }

        /// <summary>
        /// Stored as int: LM is 0 and DM 1, so changing the order changes what saved data means.
        /// </summary>
        public enum Type
        {
            LM,
            DM
        }

        #endregion
    }
}
