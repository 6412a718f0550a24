/*
 * Three link rules compare the bandwidth demand of the LSPs or pseudowires crossing a WAN link
 * against that link's capacity. The first sums LSP CIR against GetVrCapacity. The other two are
 * set up through their constructor with a bandwidth-profile property, a service-priority filter
 * and a percentage limit. They sum that property per direction over the pseudowires of every LSP
 * on the link, keep new and existing pseudowires apart, and fail when a total exceeds the given
 * percentage of capacity. Each Verify returns false at once if the Valid check fails, and
 * otherwise adds one error per failing direction to mresults.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Connection;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Service;
using ErrorCode = BELROBEX.Common.ErrorCode;
using VerificationRouting.ExtensionMethods;

namespace VerificationRouting
{
    /// <summary>
    /// This LinkRule verifies that Link.Capacity >= SUM(LSP.CIR)
    /// </summary>
    public class LinkRule_LinkCapacity_SumLSPCIR : LinkRule
    {
        public override string ToString()
        {
            return base.ToString() + " Link.Capacity >= SUM(LSP.CIR)";
        }
        
        public override bool Verify(IWanLink link, ref MethodResult mresults)
        {
            if (!link.Valid(ref mresults)) return false;
            
            bool result = true;
            long capacity = link.GetVrCapacity();

            long sum = 0;

            foreach (LSP lsp in link.LSPs)
            {
                sum += lsp.Bwp.Cir;
            }

            // Equality passes. Example: capacity 1,000,000 with LSPs of 600,000 and 500,000 gives
            // a sum of 1,100,000, which is reported as "Link.Capacity=1000Kb/s,
            // SUM(LSP.CIR)=1100Kb/s".
            if (capacity < sum)
            {
                string msg = ToString();
                msg += ": Link.Capacity=" + (capacity / 1000.0) + "Kb/s";
                msg += ", SUM(LSP.CIR)=" + (sum / 1000.0) + "Kb/s";
                mresults.AddErrorCode(new VRMethodResult(VRErrorCode.LinkRuleError, link.Address, msg));
                result = false;
            }
            return result;
        }
    }

    /// <summary>
    /// This LinkRule verifies SUM(PW.CIRViaShaper) <= Link.AvailableCapacity(L2*)
    /// </summary>
    public class LinkRule_SumPWBWP_LinkPolicerCapacity : LinkRule
    {
        /// <summary>
        /// These are set once by the constructor and fix which profile value is summed, which
        /// pseudowires count, and what share of capacity is allowed.
        /// </summary>
        BwpProperty bwp_property;
        ConnectionPriority priority;
        int percentage;

        public LinkRule_SumPWBWP_LinkPolicerCapacity(BwpProperty bwp_property, ConnectionPriority priority, int percentage)
        {
            this.bwp_property = bwp_property;
            // A priority whose integer value is outside 0 to 8 falls back to PRIO0, and a
            // percentage outside 0 to 100 falls back to 100, which allows the full capacity.
            if (0 <= (int)priority && (int)priority <= 8) this.priority = priority;
            else this.priority = ConnectionPriority.PRIO0;
            if (percentage >= 0 && percentage <= 100) this.percentage = percentage;
            else this.percentage = 100;
        }

        public override string ToString()
        {
            string concrete_cir = bwp_property.ToString();
            // The message includes the configuration, so instances with different settings can be
            // told apart in error text.
            return base.ToString() + " SUM(PW[" + priority + "].BWP." + concrete_cir + ") <= " + percentage + "% Link.Capacity";
        }

        public override bool Verify(IWanLink link, ref MethodResult mresults)
        {
            if (!link.Valid(ref mresults)) return false;
                   	        
            bool result = true;
            long capacity = link.GetVrCapacity();

            //for new PWs: (to be created)
            long sum_fwd_l1_new = 0;
            long sum_rev_l1_new = 0;
            long sum_fwd_l2_new = 0;
            long sum_rev_l2_new = 0;

            //for modified PWs: (to be modified)            
            long sum_fwd_l1_old = 0;
            long sum_rev_l1_old = 0;
            long sum_fwd_l2_old = 0;
            long sum_rev_l2_old = 0;

            foreach (LSP lsp in link.LSPs)
            {                
                foreach (IPseudoWire pw in lsp.PseudoWires)
                {
                    // PRIO_ALL matches every pseudowire; any other setting must equal the service
                    // priority as an integer.
                    if (priority == ConnectionPriority.PRIO_ALL || (int)priority == pw.Service.ServicePriority)
                    {
                        // New and existing pseudowires are summed apart. The split decides which
                        // error is reported, and the existing layer-2 sums also lower the
                        // available figure.
                        if (pw.GetVrIsNew())
                        {
                            // Across these four calls the flag pairs follow the variable names:
                            // first flag true for forward, second flag true for layer 1.
                            sum_fwd_l1_new += pw.GetPolicerBwp(link, true, true).GetPropertyValue(bwp_property);
                            sum_rev_l1_new += pw.GetPolicerBwp(link, false, true).GetPropertyValue(bwp_property);
                            sum_fwd_l2_new += pw.GetPolicerBwp(link, true, false).GetPropertyValue(bwp_property);
                            sum_rev_l2_new += pw.GetPolicerBwp(link, false, false).GetPropertyValue(bwp_property);
                        }
                        else
                        {
                            sum_fwd_l1_old += pw.GetPolicerBwp(link, true, true).GetPropertyValue(bwp_property);
                            sum_rev_l1_old += pw.GetPolicerBwp(link, false, true).GetPropertyValue(bwp_property);
                            sum_fwd_l2_old += pw.GetPolicerBwp(link, true, false).GetPropertyValue(bwp_property);
                            sum_rev_l2_old += pw.GetPolicerBwp(link, false, false).GetPropertyValue(bwp_property);
                        }
                    }
                }
            }

            //total
            long sum_fwd = sum_fwd_l1_old + sum_fwd_l1_new;
            // Only the layer-1 totals are tested against the limit. The layer-2 totals feed the
            // error messages alone.
            long remaining_fwd = sum_fwd_l2_old + sum_fwd_l2_new;
            //disponible para l1 nuevos
            long available_fwd = link.GetVrGrossCapacity() - link.GetVrReservedBandwidthL2() - sum_fwd_l2_old;
            
            //total
            long sum_rev = sum_rev_l1_old + sum_rev_l1_new;
            long remaining_rev = sum_rev_l2_old + sum_rev_l2_new;
            //disponible para l1 nuevos
            long available_rev = link.GetVrGrossCapacity() - link.GetVrReservedBandwidthL2() - sum_rev_l2_old;
            
            // The limit is computed in float. Example: capacity 1,000,000 at 80% gives 800,000, so
            // a forward sum of 850,000 fails.
            if (sum_fwd > capacity * (percentage / 100.0f))
            {
                // Any new layer-1 demand in this direction selects the creation error. Otherwise
                // the failure comes only from existing pseudowires, and the modification error is
                // used.
                if (sum_fwd_l1_new > 0)
                {
                    //new capacity
                    mresults.AddErrorCode(GetErrorCodeCreate(link, "forward", remaining_fwd, sum_fwd_l2_new, available_fwd));
                }
                else
                {
                    //the link must have enough capacity for the reserved bandwidth of the path
                    mresults.AddErrorCode(GetErrorCodeModify(link, "forward", remaining_fwd));
                }
                
                result = false;
            }
            if (sum_rev > capacity * (percentage / 100.0f))
            {
                if (sum_rev_l1_new > 0)
                {
                    //new capacity
                    mresults.AddErrorCode(GetErrorCodeCreate(link, "reverse", remaining_rev, sum_rev_l2_new, available_rev));
                }
                else
                {
                    //the link must have enough capacity for the reserved bandwidth of the path
                    mresults.AddErrorCode(GetErrorCodeModify(link, "reverse", remaining_rev));
                }
                result = false;
            }
            return result;
        }

        //VR_003_ERR : network capacity link %s too low (forward: capacity=%dKb, required=%dKb, available=%dKb)
        private VRMethodResult GetErrorCodeCreate(IWanLink link, string direction, long sum, long additional, long remaining)
        {
            // Values are passed in the order direction, gross capacity, new layer-2 sum, available
            // capacity. Dividing by 1000 is integer division, so 1,999 becomes 1.
            return new VRMethodResult(VRErrorCode.LinkCapacityInsufficient, link.Address, direction
                , link.GetVrGrossCapacity() / 1000
                , additional / 1000
                , remaining / 1000
                );
        }

        //VR_004_ERR : network capacity link %s too low (forward: capacity=%dKb, available=%dKb, required=%dKb)
        private VRMethodResult GetErrorCodeModify(IWanLink link, string direction, long sum)
        {
            // The first figure is passed unscaled, as the used layer-1 capacity plus the reserved
            // layer-1 bandwidth. The second adds the reserved layer-2 bandwidth to the layer-2
            // total before dividing by 1000.
            return new VRMethodResult(VRErrorCode.LinkCapacityInsufficientForModification, link.Address, direction
                , link.GetUsedLayer1Capacity(null) + link.ReservedLayer1Bandwidth
                , (sum + link.GetVrReservedBandwidthL2()) / 1000);
        }
    }

    /// <summary>
    /// This LinkRule verifies SUM(PW.CIRViaShaper) + SUM(PW.PIRViaShaper) <= maxQueueThroughput
    /// Throughput of services SHAPER LINK must be lower or equal than the link capacity
    /// </summary>
	public class LinkRule_SumPWBWP_LinkShaperCapacity : LinkRule
	{
        /// <summary>
        /// These follow the same rules and fallbacks as in the policer rule above.
        /// </summary>
        BwpProperty bwp_property;
        ConnectionPriority priority;
        int percentage;

        public LinkRule_SumPWBWP_LinkShaperCapacity(BwpProperty bwp_property, ConnectionPriority priority, int percentage)
        {
            this.bwp_property = bwp_property;
            if (0 <= (int)priority && (int)priority <= 8) this.priority = priority;
            else this.priority = ConnectionPriority.PRIO0;
            if (percentage >= 0 && percentage <= 100) this.percentage = percentage;
            else this.percentage = 100;
        }

        public override string ToString()
        {
            string concrete_cir = bwp_property.ToString();
            return base.ToString() + " SUM(PW[" + priority + "].BWP." + concrete_cir + ") <= " + percentage + "% Link.OutputBandwidth";
        }

        public override bool Verify(IWanLink link, ref MethodResult mresults)
		{
		    if (!link.Valid(ref mresults)) return false;

            bool result = true;
            // Shaper capacity is used here, and GetShaperBwp takes only a direction, with no layer
            // choice.
            long capacity = link.GetVrShaperCapacity();

            //for new PWs: (to be created)
            long sum_fwd_new = 0;
            long sum_rev_new = 0;
            
            //for modified PWs: (to be modified)
            long sum_fwd_old = 0;
            long sum_rev_old = 0;

            foreach (LSP lsp in link.LSPs)
            {
                foreach (IPseudoWire pw in lsp.PseudoWires)
                {
                    // The filter is the same as in the policer rule: PRIO_ALL, or an exact match
                    // on service priority.
                    if (priority == ConnectionPriority.PRIO_ALL || (int)priority == pw.Service.ServicePriority)
                    {
                        if (pw.GetVrIsNew())
                        {
                            sum_fwd_new += pw.GetShaperBwp(link, true).GetPropertyValue(bwp_property);
                            sum_rev_new += pw.GetShaperBwp(link, false).GetPropertyValue(bwp_property);
                        }
                        else
                        {
                            sum_fwd_old += pw.GetShaperBwp(link, true).GetPropertyValue(bwp_property);
                            sum_rev_old += pw.GetShaperBwp(link, false).GetPropertyValue(bwp_property);
                        }
                    }
                }
            }

            //total
            long sum_fwd = sum_fwd_old + sum_fwd_new;
            //available of the rest
            long remaining_fwd = capacity - sum_fwd_old;
            //total
            long sum_rev = sum_rev_old + sum_rev_new;
            //available of the rest
            long remaining_rev = capacity - sum_rev_old;

            // Unlike the policer rule, one error code is used whether or not new pseudowires are
            // involved. remaining is capacity minus existing demand, so capacity 5,000,000 with
            // 3,000,000 existing reports 2,000,000.
            if (sum_fwd > capacity * (percentage / 100.0f))
            {
                mresults.AddErrorCode(GetErrorCode(link, "forward", sum_fwd, remaining_fwd));
                result = false;
            }
            if (sum_rev > capacity * (percentage / 100.0f))
            {
                mresults.AddErrorCode(GetErrorCode(link, "reverse", sum_rev, remaining_rev));
                result = false;
            }
            return result;
        }

        private VRMethodResult GetErrorCode(IWanLink link, string direction, long sum, long remaining)
        {
            // The message reads the ShaperCapacity property, while the check above uses
            // GetVrShaperCapacity. Each value is divided by 1000 in integer arithmetic.
            return new VRMethodResult(VRErrorCode.LinkCapacityInsufficient, link.Address, direction, link.ShaperCapacity / 1000, sum / 1000, remaining / 1000);
        }
	}
}
