using System.Collections.Generic;
using BELROBEX.GuiRD;

namespace BELROBEX.GUIModel
{
    /// <summary>
    ///     The GUI implementation of the measurement element.
    /// </summary>
    public class GuiMeasurement : ElementGui
    {
        /// <summary>
        /// Nothing shown here sets this flag, so the early return in GetNmResultsToModel depends on
        /// other code.
        /// </summary>
        private bool getNmResults;

        /// <summary>
        ///     Identifier of the measurement element. Uses the external identifier to be flexible enough to support future
        ///     delivery of multiple basestations, network elements in the future.
        /// </summary>
        /// <seealso cref="BELROBEX.GUIModel.ElementGui" />
        public GuiMeasurement(BELROBEX.Common.Address measurementAddress, string name, MeasurementSummary summary) : base(measurementAddress)
        {
            Name = name;
            this.MeasurementParameters = new MeasurementParameters();
            this.ScheduleConfigData = new ScheduleConfigData();
            this.MeasurementParameters.Summary = summary;
        }

        /// <summary>
        ///     Name of the measurement element, is intended to be displayed in the GUI.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        ///     Measurement specific parameters.
        /// </summary>
        public MeasurementParameters MeasurementParameters { get; set; }

        /// <summary>
        ///     ScheduleConfigDatas String to open the .Net Editor
        /// </summary>
        public IScheduleConfigData ScheduleConfigData { get; set; }

        /// <summary>
        ///     Invokes a call to the Network Monitor WCF interface and if successful will call ModelLoadResultElement on the
        ///     IModel instance for every Result element returned from the WCF interface to respective GuiResult element.
        /// </summary>
        public void GetNmResultsToModel()
        {
            if (getNmResults)
            {
                return;
            }

            BELROBEX.Common.MethodResult methResult = new BELROBEX.Common.MethodResult(BELROBEX.Common.MethodResult.OK);
            INM_WCF_Client wcf = Statics.ItsIModel.GetNetworkMonitorWCF(-1);
            if (wcf != null)
            {
                // Each returned result is loaded through the model, which can call back into
                // AddResult.
                Dictionary<BELROBEX.Common.Address, ResultSummary> wcfSummaries = wcf.GetMeasurementResults(this.ElementAddress, Statics.UserCookie, out methResult);
                if (methResult.Success)
                {
                    foreach (KeyValuePair<BELROBEX.Common.Address, ResultSummary> summaryKvp in wcfSummaries)
                    {
                        Statics.ItsIModel.ModelLoadResultElement(this, summaryKvp.Key, summaryKvp.Value);
                    }
                }
            }
        }

        public void GetMeasurementParametersToModel()
        {
            BELROBEX.Common.MethodResult methResult = new BELROBEX.Common.MethodResult(BELROBEX.Common.MethodResult.OK);
            INM_WCF_Client wcf = Statics.ItsIModel.GetNetworkMonitorWCF(-1);
            if (wcf != null)
            {
                // Replaces the whole parameters object on success, including the Summary set in
                // the constructor.
                MeasurementParameters measurementParameters = wcf.GetMeasurementParameters(ElementAddress, Statics.UserCookie, out methResult);
                if (methResult.Success)
                {
                    this.MeasurementParameters = measurementParameters;
                }
            }
        }

        /// <summary>
        /// Results are keyed by address; a duplicate address keeps the first one.
        /// </summary>
        public void AddResult(IElement result)
        {
            if (!ContainingElements.ContainsKey(result.ElementAddress))
            {
                ContainingElements.Add(result.ElementAddress, result);
            }
        }

        public void RemoveResult(IElement result)
        {
            if (ContainingElements.ContainsKey(result.ElementAddress))
            {
                ContainingElements.Remove(result.ElementAddress);
            }
        }
    }
}
