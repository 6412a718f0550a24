using System;
using System.Linq;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator;

namespace VerificationRouting.ExtensionMethods
{
    /// <summary>
    /// This is a public class for extension methods that will be called on a Link instance.
    /// </summary>
    public static class LinkExtensionMethods
    {
        /// <summary>
        /// The bandwidth to add in WAN Links for management 
        /// </summary>
        private const int DCN_BANDWIDTH = 0;

        /// <summary>
        /// For the given link, return the Layer 1 bandwidth available to carry traffic in units
        /// of bits per second.  This is the shaper capacity.
        /// </summary>
        /// <param name="link">Wan link for which you want to derive operating capacity</param>
        /// <returns>A long integer containing the bandwidth available to carry traffic in bits per second</returns>
        public static long GetVrCapacity(this IWanLink link)
        {
            // Although the summary mentions the shaper, this returns ActualCapacity;
            // GetVrShaperCapacity is the one that reads ShaperCapacity.
            return link.ActualCapacity;
        }

        /// <summary>
        /// For the given link, return the gross Layer 1 bandwidth in units of 
        /// bits per second
        /// </summary>
        /// <param name="link"></param>
        /// <returns></returns>
        public static long GetVrGrossCapacity(this IWanLink link)
        {
            // With DCN_BANDWIDTH at zero, no extra management bandwidth is added. NewElements must
            // be set beforehand, because ToArray on a null list throws.
            return link.GetLayer2Capacity((ulong)DCN_BANDWIDTH, Network.NewElements.ToArray());
        }

        /// <summary>
        /// For the given link, return the sum of the committed CIR of the traffic carried by all PseudoWires 
        /// in all LSPs that have this link as a route.
        /// </summary>
        /// <param name="link">Link which you want to determine what is committed on it.</param>
        /// <returns>A long integer containing the total committed rate of all PseudoWires requiring this link.</returns>
        public static long GetVrReservedBandwidthL2(this IWanLink link)
        {
            return link.ReservedBandwidth;
        }

        /// <summary>
        /// Get the shaper capacity of the given link, which in effect is the
        /// actual capacity and is used by the NetworkConfigurator.  The
        /// utilization ratio is applied.
        /// </summary>
        /// <param name="link">Link for which you want to determine the control capacity.</param>
        /// <returns>A long integer containing the capacity in bits per second to allocate.</returns>
        public static long GetVrShaperCapacity(this IWanLink link)
        {
            // The cast to long assumes ShaperCapacity fits in a long.
            return (long)link.ShaperCapacity;
        }

        /// <summary>
        /// Validate the given link is complete enough for Route Optimization.
        /// A link must have its nodes defined (i.e., FromNode and ToNode must not be null)
        /// For each LSP requiring this link:
        ///     If there is more than one link, then this link must have exactly one predecessor and one successor.
        /// </summary>
        /// <param name="link">Link for which you want to perform the validation.</param>
        /// <param name="mresults">Any results of validation are held in ErrorCodes, including the following...unless
        /// otherwise noted, the ErrorODe has no corresponding log message or exception.
        /// 
        /// ErrorCode VRErrorCode.LinkIsALoop  occurs when ToNode and FromNode of the Link are the same Node.
        /// This ErrorCode corresponds to log message Error=Link({0}) is a loop: {1]
        /// where {0} is the Link.Address and {1} is ToNode.Address.
        /// 
        /// ErrorCode VRErrorCode.LinkCapacityError occurs when the link has a negative capacity.
        /// This Errorcode corresponds to log message Error=Link({0}) has negative capacity {1}
        /// where {0} is the Link.Address and {1} is the CapacityInBps.
        /// 
        /// ErrorCode VRErrorCode.CrossReferenceFailure occurs when an inconsistency is found the associated LSP contains
        /// the link.
        /// This Errorcode corresponds to log message Error=Link({0}) to LSP({1}) inconsistency
        /// where {0} is the Link.Address and {1} is the NCLSP.Address.</param>
        /// <returns></returns>
        public static bool Valid(this IWanLink link, ref MethodResult mresults)
        {
            bool valid = true;
            // This uses reference equality, so two distinct objects for the same node do not count
            // as a loop. Two null ends do count as a loop.
            if (link.FromNode == link.ToNode)
            {
                mresults.AddErrorCode(new VRMethodResult(VRErrorCode.LinkIsALoop, link.Address));
                valid = false;
            }
            // Zero capacity is accepted; only negative values are reported.
            if (link.GetVrCapacity() < 0)
            {
                mresults.AddErrorCode(new VRMethodResult(VRErrorCode.LinkCapacityError, link.Address, link.GetVrCapacity()));
                valid = false;
            }
            // Every LSP a link lists must list the link back. Network.Valid checks the opposite
            // direction.
            foreach (ILSP lsp in link.LSPs)
            {
                // Contains uses default equality, unlike the reference comparisons in
                // Network.Valid.
                if (!lsp.Links.Contains(link))
                {
                    mresults.AddErrorCode(new VRMethodResult(VRErrorCode.CrossReferenceFailure, link.Address, lsp.Address));
                    valid = false;
                }
            }
            return valid;
        }

    }
}
