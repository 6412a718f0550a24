using System.Collections;
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Connection;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Port;
using BELROBEX.NetworkConfigurator.Service;
using VerificationRouting.ExtensionMethods;
using ErrorCode = BELROBEX.Common.ErrorCode;

namespace VerificationRouting
{
    /// <summary>
    /// This NetworkRule verifies that the Node.QueueSize is >= SUM(ILSP(T).CBS) + SUM(IPseudoWire(E).CBS)
    /// Queue Node size has to be larger than the “Committed Burst Size” of the connection.
    /// Node.QueueSize >= SUM(LSP(T).CBS) + SUM(PW(E).CBS)
    /// </summary>
    public class NodeRule_NodeQueueSize_SumPWCBS : NodeRule
    {
               
        public NodeRule_NodeQueueSize_SumPWCBS()
        {
        }
        public override string ToString()
        {
            return base.ToString() + " Node.QueueSize >= SUM(LSP(T).CBS) + SUM(PW(E).CBS)";
        }

        public override bool Verify(INode node, ref MethodResult mresults)
        {
            // An invalid node stops the check early; Valid is expected to have recorded the reason
            // in mresults.
            if(!node.Valid(ref mresults)) return false;                  
            
            bool result = true;
            int queue_size = node.QueueSize;
                       
            long cbs_LSP_T = 0;
            foreach (ILSP lsp in node.GetLSPs(Termination.Transit))
            {
                cbs_LSP_T += lsp.Bwp.Cbs;
            }     

            long cbs_LSP_E = 0;
            foreach (ILSP lsp in node.GetLSPs(Termination.Edge))
            {
                // The cast needs every edge LSP to be a concrete LSP; any other ILSP
                // implementation throws InvalidCastException.
                var concrete_lsp = (LSP)lsp;

                foreach (IPseudoWire pw in concrete_lsp.PseudoWires)
                {
                    BandwidthProfile bwp;
                    // The direction follows the node's role: the source node sums forward policer
                    // CBS and the other end sums reverse CBS.
                    if (concrete_lsp.SourceNode == node)
                    {
                        bwp = pw.GetVrFwPolicerBwpL1();
                    }
                    else
                    {
                        bwp = pw.GetVrRevPolicerBwpL1();
                    }
                    cbs_LSP_E += bwp.Cbs;
                }
            }

            // The int queue size is compared to long sums, so large CBS totals cannot overflow the
            // comparison.
            if (queue_size < cbs_LSP_T + cbs_LSP_E )
            {
                string msg = ToString();
                // Sizes are shown divided by 1000, for example a queue of 64000 is shown as 64KB.
                msg += ": Node.QueueSize=" + ((double)queue_size/1000) + "KB";
                msg += ", SUM(LSP(T).CBS)=" + ((double)cbs_LSP_T/1000) + "KB";
                msg += ", SUM(PW(E).CBS)=" + ((double)cbs_LSP_E/1000) + "KB";
                mresults.AddErrorCode(new VRMethodResult(VRErrorCode.NodeRuleError, node.Address, msg));

                result = false;
            }
            return result;
        }
    }

    /// <summary>
    /// this rule checks that the sum of the bandwidth configured for all services
    /// using a port, that is, the sum of (port, service) Bandwidth Profiles does not
    /// exceed the max bandwidth configured for the port.
    /// </summary>
    public class NodeRule_BEPortsBandWidthConsumption : NodeRule
    {
        public override string ToString()
        {
            return base.ToString() + " BWOverconsumptionRule";
        }

        public override bool Verify(INode node, ref MethodResult mresults)
        {
            if (!node.Valid(ref mresults)) return false;
            
            // Find all BE ports used by the existent services in node. 
            // For each one sum the amount of BW the services are using and check if
            // the total Bandwith is less than the available bandwith in the port. 
            foreach (var port in node.GetBackEndPorts(ref mresults))
            {
                int used_bw = 0;
                foreach (var service in port.Services)
                {
                    // The QoS port may differ from the back-end port being checked, and the
                    // bandwidth profile is read from that port.
                    INCPort portConfig = service.GetQosPortToUse((INCPort)port);
                    BandwidthProfile bandwidthProfile = service.GetPortBandwidthProfile(portConfig);

                    // The int sum can overflow when many services have large CIRs.
                    used_bw += bandwidthProfile.Cir;
                }

                // A positive value is the excess over the port maximum, reported with the error;
                // being exactly at the maximum passes.
                int overconsumption = used_bw - port.MaxBandWidth;
                if (overconsumption > 0)
                {
                    mresults.AddErrorCode(new VRMethodResult(VRErrorCode.BackEndPortBandWidthOverconsumed, overconsumption, port.Address));
                }
            }
            // This returns the overall state of mresults, so errors added earlier by other rules
            // also make this call return false.
            return mresults.Success;
        }
    }
}
