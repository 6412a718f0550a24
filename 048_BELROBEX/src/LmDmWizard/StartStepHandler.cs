/*
 * Starts an LM or DM measurement between the source and destination nodes, with one measurement
 * tracked at a time. It stops any measurement recorded in NetworkConfigurator.LmDmRunning and
 * checks both nodes. It then creates MEPs on the source and then the destination, and starts the
 * measurement on the source. On success it records this wizard data as the running measurement.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.UserFeedback;

namespace BELROBEX.LmDmWizard
{
    public class StartStepHandler : LmDmStepHandlerBase
    {
        public StartStepHandler(INetworkConfigurator nc)
            : base(nc)
        {
        }

        public override void HandleThisStep(LmDmDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {

            // The previous measurement's Stop writes into the same result, so if it fails, the
            // Success check below ends this step as well.
            if (BELROBEX.NetworkConfigurator.NetworkConfigurator.LmDmRunning != null)
            {
                Stop(BELROBEX.NetworkConfigurator.NetworkConfigurator.LmDmRunning as LmDmDataHandler, cookie, ref result);
            }

            //Find Data
            var sourceNode = FindElement<INode>(wizardDataHandler.SourceNode);
            var destinationNode = FindElement<INode>(wizardDataHandler.DestinationNode);

            //Node state checks
            CheckNodeState(sourceNode, ref result);
            CheckNodeState(destinationNode, ref result);
            // Unlike Stop and GetStatus, any node-state error aborts the start, not only
            // NodeLocked.
            if (!result.Success)
            {
                return;
            }

            //Prepare Lmdmdata
            var lmdmdata = CreateLmDmDataFromWizardData(wizardDataHandler);
            var feedbackData = new FeedbackData();
            cookie.IsTrusted = true;


            lmdmdata.MepId1IsSource = true;


            //create source node meps
            var scenario = CreateMepsForNode(lmdmdata, sourceNode);
            // RunScenario replaces result, so errors left by the earlier checks or stop are not
            // carried on from here.
            sourceNode.ElementManager.RunScenario(scenario, feedbackData, "", "", cookie, out result);
            if (!result.Success)
            {
                // The scenario's own errors are replaced by one CreateLmDmMepError naming the node
                // that failed.
                result.Clear();
                result.AddErrorCode(new NCMethodResult(NCErrorCode.CreateLmDmMepError, sourceNode.Address));
                return;
            }

            //create destination node meps
            lmdmdata.MepId1IsSource = false;
            scenario = CreateMepsForNode(lmdmdata, destinationNode);
            destinationNode.ElementManager.RunScenario(scenario, feedbackData, "", "", cookie, out result);
            if (!result.Success)
            {
                result.Clear();
                // When the destination fails, the source MEPs created just before are left in
                // place.
                result.AddErrorCode(new NCMethodResult(NCErrorCode.CreateLmDmMepError, destinationNode.Address));
                return;
            }

            //Start measurement
            lmdmdata.MepId1IsSource = true;
            scenario = new Scenario(sourceNode.GetElementAddress(), false);
            var csm = sourceNode.CSM;
            if (csm != null)
            {
                if (wizardDataHandler.MeasurementType == LmDmDataHandler.Type.LM)
                {
                    scenario.Combine(csm.StartLm(lmdmdata));
                }
                else
                {
                    scenario.Combine(csm.StartDm(lmdmdata));
                }
            }
            sourceNode.ElementManager.RunScenario(scenario, feedbackData, "", "", cookie, out result);


            //Accept starting measurement
            if (result.Success)
            {
                BELROBEX.NetworkConfigurator.NetworkConfigurator.LmDmRunning = wizardDataHandler;
            }
        }



        private Scenario CreateMepsForNode(LmDmData lmDmData, INode node)
        {
            var scenario = new Scenario(node.GetElementAddress(), false);
            var csm = node.CSM;
            if (csm != null)
            {
                scenario.Combine(csm.CreateLmDmMeps(lmDmData));
            }
            return scenario;
        }
    }
}
