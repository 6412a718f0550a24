/*
 * Reads the current loss or delay results from the source node and copies them into the wizard
 * data. HandleThisStep checks the source node and builds LmDmData from the wizard data. It then
 * asks the node's CSM for LM or DM results, according to MeasurementType. Finally it writes every
 * result field back into the handler, so the caller sees them in WizardData.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.UserFeedback;

namespace BELROBEX.LmDmWizard
{
    public class GetStatusHandler : LmDmStepHandlerBase
    {
        public GetStatusHandler(INetworkConfigurator nc)
            : base(nc)
        {
        }

        public override void HandleThisStep(LmDmDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            //Find Data
            var sourceNode = FindElement<INode>(wizardDataHandler.SourceNode);

            //Node state checks
            CheckNodeState(sourceNode, ref result);
            // Only a locked (offline) source node ends the step. The other node-state errors are
            // dropped by the Clear below, so an unreachable node or a timestamp mismatch still
            // goes on to query the CSM.
            if (result.Contains(ErrorCode.ErrorDomain.NetworkConfiguration, (int)NCErrorCode.NodeLocked))
            {
                return;
            }
            
            result.Clear();

            //Prepare Lmdmdata
            var lmdmdata = CreateLmDmDataFromWizardData(wizardDataHandler);
            // Results are read from the source side, so the source node's MEP is MEP 1.
            lmdmdata.MepId1IsSource = true;

            var csm = sourceNode.CSM;
            // Without a CSM nothing is queried, and the wizard data keeps its previous result
            // values.
            if (csm != null)
            {
                if (wizardDataHandler.MeasurementType == LmDmDataHandler.Type.LM)
                {
                    csm.GetLmResults(sourceNode, lmdmdata, ref result);
                }
                else
                {
                    csm.GetDmResults(sourceNode, lmdmdata, ref result);
                }
                UpdateWizardDataResults(lmdmdata, wizardDataHandler);
            }
        }

        /// <summary>
        /// Copies both the LM and the DM fields whichever type was measured, so the fields of the
        /// other type are overwritten from lmdmData too.
        /// </summary>
        private void UpdateWizardDataResults(LmDmData lmdmData, LmDmDataHandler wizardDataHandler)
        {
            wizardDataHandler.MeasurementInProgress = lmdmData.MeasurementInProgress;
            wizardDataHandler.LmMessagesOut = lmdmData.LmMessagesOut;
            wizardDataHandler.LmMessagesIn = lmdmData.LmMessagesIn;
            wizardDataHandler.LmFarEndLossAverage = lmdmData.LmFarEndLossAverage;
            wizardDataHandler.LmFarEndLossMaximum = lmdmData.LmFarEndLossMaximum;
            wizardDataHandler.LmFarEndLossMinimum = lmdmData.LmFarEndLossMinimum;
            wizardDataHandler.LmNearEndLossAverage = lmdmData.LmNearEndLossAverage;
            wizardDataHandler.LmNearEndLossMaximum = lmdmData.LmNearEndLossMaximum;
            wizardDataHandler.LmNearEndLossMinimum = lmdmData.LmNearEndLossMinimum;
            wizardDataHandler.DmMessagesOut = lmdmData.DmMessagesOut;
            wizardDataHandler.DmMessagesIn = lmdmData.DmMessagesIn;
            wizardDataHandler.DmDelayAverage = lmdmData.DmDelayAverage;
            wizardDataHandler.DmDelayMaximum = lmdmData.DmDelayMaximum;
            wizardDataHandler.DmDelayMinimum = lmdmData.DmDelayMinimum;
            wizardDataHandler.DmFrameDelayVariationAverage = lmdmData.DmFrameDelayVariationAverage;
            wizardDataHandler.DmInterFrameDelayVariationAverage = lmdmData.DmInterFrameDelayVariationAverage;
        }
    }
}
