/*
 * Represents one result belonging to a measurement element. The constructor stores the summary in
 * new ResultDetails, sets the parent, and adds the result to the parent's contained elements when
 * the parent is a GuiMeasurement. GetNmResultDetailToModel replaces the details with those fetched
 * from the network monitor client.
 */
namespace BELROBEX.GUIModel
{
    public class GuiResult : ElementGui
    {
        public ResultDetails ResultDetails { get; set; }

        public GuiResult(ElementGui parentElement, BELROBEX.Common.Address resultAddress, ResultSummary summary)
            : base(resultAddress)
        {
            this.ResultDetails = new ResultDetails();
            this.ResultDetails.Summary = summary;
            this.ElementParent = parentElement;
            GuiMeasurement guiMeasurement = parentElement as GuiMeasurement;
            if (guiMeasurement != null)
            {
                guiMeasurement.AddResult(this);
            }
        }

        public void GetNmResultDetailToModel()
        {
            BELROBEX.Common.MethodResult methResult = new BELROBEX.Common.MethodResult(BELROBEX.Common.MethodResult.OK);
            INM_WCF_Client wcf = Statics.ItsIModel.GetNetworkMonitorWCF(-1);
            if (wcf != null)
            {
               ResultDetails resultDetails = wcf.GetResultDetails(this.ElementAddress, Statics.UserCookie, out methResult);
                // If there is no client or the call fails, the existing details are kept, which at
                // first hold only the summary.
                if (methResult.Success)
                {
                    this.ResultDetails = resultDetails;
                }
            }
        }
    }
}
