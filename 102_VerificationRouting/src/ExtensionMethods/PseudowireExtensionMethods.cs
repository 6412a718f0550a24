/*
 * Picks a pseudowire's bandwidth profiles to match the direction of the LSP it uses. IsInverted
 * finds pseudowires whose endpoints are swapped against the LSP. The Vr getters then swap the
 * forward and reverse profiles, and the L1 variants convert them with the service packet size.
 * GetPolicerBwp and GetShaperBwp choose a direction from the order of two nodes on the route of
 * the working or protection LSP.
 */
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.Common;

namespace VerificationRouting.ExtensionMethods
{
    public static class PseudowireExtensionMethods
    {
        /// <summary>
        /// A pseudowire counts as inverted only when both endpoints are swapped; partly matching
        /// endpoints give false. UsedLSP is read directly, so this needs a pseudowire whose UsedLSP
        /// is set.
        /// </summary>
        public static bool IsInverted(this IPseudoWire pw)
        {
            var lsp = pw.UsedLSP;
            return pw.SourceNode == lsp.DestinationNode && pw.DestinationNode == lsp.SourceNode;
        }

        /// <summary>
        /// Returns the policer profile for the LSP's source-to-destination direction: the forward
        /// profile normally, the reverse one when inverted.
        /// </summary>
        public static BandwidthProfile GetVrFwPolicerBwp(this IPseudoWire pw)
        {
            if (!pw.IsInverted())
            {
                return pw.ForwardPolicerGrossBandwidthProfile;
            }
            else
            {
                return pw.ReversePolicerGrossBandwidthProfile;
            }
        }

        public static BandwidthProfile GetVrFwShaperBwp(this IPseudoWire pw)
        {
            if (!pw.IsInverted())
            {
                return pw.ForwardShaperGrossBandwidthProfile;
            }
            else
            {
                return pw.ReverseShaperGrossBandwidthProfile;
            }
        }

        /// <summary>
        /// Mirror of GetVrFwPolicerBwp: the reverse profile normally, the forward profile when
        /// inverted.
        /// </summary>
        public static BandwidthProfile GetVrRevPolicerBwp(this IPseudoWire pw)
        {
            if (!pw.IsInverted())
            {
                return pw.ReversePolicerGrossBandwidthProfile;
            }
            else
            {
                return pw.ForwardPolicerGrossBandwidthProfile;
            }
        }

        public static BandwidthProfile GetVrRevShaperBwp(this IPseudoWire pw)
        {
            if (!pw.IsInverted())
            {
                return pw.ReverseShaperGrossBandwidthProfile;
            }
            else
            {
                return pw.ForwardShaperGrossBandwidthProfile;
            }
        }

        /// <summary>
        /// Converts the direction-corrected profile with ToLayerOneBandwidth, using the
        /// pseudowire's ServicePacketSize and 0.
        /// </summary>
        public static BandwidthProfile GetVrFwPolicerBwpL1(this IPseudoWire pw)
        {
            return pw.GetVrFwPolicerBwp().ToLayerOneBandwidth(pw.ServicePacketSize, 0);
        }

        public static BandwidthProfile GetVrFwShaperBwpL1(this IPseudoWire pw)
        {
            return pw.GetVrFwShaperBwp().ToLayerOneBandwidth(pw.ServicePacketSize, 0);
        }

        public static BandwidthProfile GetVrRevPolicerBwpL1(this IPseudoWire pw)
        {
            return pw.GetVrRevPolicerBwp().ToLayerOneBandwidth(pw.ServicePacketSize, 0);
        }

        public static BandwidthProfile GetVrRevShaperBwpL1(this IPseudoWire pw)
        {
            return pw.GetVrRevShaperBwp().ToLayerOneBandwidth(pw.ServicePacketSize, 0);
        }

        public static BandwidthProfile GetPolicerBwp(this IPseudoWire pw, IWanLink link,
            INode from, INode to, bool l1 = true)
        {
            if (pw.UsedLSP != null)
            {
                // The working LSP is used when it carries the link; otherwise the protection LSP
                // is used.
                var lsp = pw.UsedLSP.Links.Contains(link) ? pw.UsedLSP : pw.UsedLSP.ProtectionLsp;
                if(lsp != null)
                {
                    var route = lsp.Route;
                    var fromIndex = route.IndexOf(from);
                    var toIndex = route.IndexOf(to);
                    // Direction comes from adjacent route positions. On route [A,B,C], going from
                    // B to C gives indices 1 and 2, so forward. Going from C to B gives 2 and 1,
                    // so reverse. Nodes that are not adjacent give null.
                    if (fromIndex + 1 == toIndex)
                    {
                        // The l1 flag chooses the layer-one converted profile or the raw gross
                        // profile.
                        return l1 ? pw.GetVrFwPolicerBwpL1() : pw.GetVrFwPolicerBwp(); 
                    }
                    else if(fromIndex - 1 == toIndex)
                    {
                        return l1 ? pw.GetVrRevPolicerBwpL1() : pw.GetVrRevPolicerBwp();
                    }
                }
            }
            // Also reached when there is no UsedLSP or the chosen LSP is null.
            return null;
        }

        public static BandwidthProfile GetPolicerBwp(this IPseudoWire pw, IWanLink link, bool forward, bool l1 = true)
        {
            // forward=true means traffic goes from the link's FromNode to its ToNode; false swaps
            // the two.
            return forward ? pw.GetPolicerBwp(link, link.FromNode, link.ToNode, l1)
                : pw.GetPolicerBwp(link, link.ToNode, link.FromNode, l1);
        }

        public static BandwidthProfile GetShaperBwp(this IPseudoWire pw, IWanLink link,
           INode from, INode to)
        {
            if (pw.UsedLSP != null)
            {
                var lsp = pw.UsedLSP.Links.Contains(link) ? pw.UsedLSP : pw.UsedLSP.ProtectionLsp;
                if (lsp != null)
                {
                    var route = lsp.Route;
                    var fromIndex = route.IndexOf(from);
                    var toIndex = route.IndexOf(to);
                    if (fromIndex + 1 == toIndex)
                    {
                        // Unlike the policer lookup, this always returns the layer-one converted
                        // profile.
                        return pw.GetVrFwShaperBwpL1();
                    }
                    else if (fromIndex - 1 == toIndex)
                    {
                        return pw.GetVrRevShaperBwpL1();
                    }
                }
            }
            return null;
        }

        public static BandwidthProfile GetShaperBwp(this IPseudoWire pw, IWanLink link, bool forward)
        {
            return forward ? pw.GetShaperBwp(link, link.FromNode, link.ToNode)
                : pw.GetShaperBwp(link, link.ToNode, link.FromNode);
        }

        public static bool GetVrIsNew(this IPseudoWire pw)
        {
            // True only when the pseudowire's service is listed in Network.NewElements.
            return Network.NewElements.Contains(pw.Service);
        }

        public static bool Valid(this IPseudoWire pw, ref MethodResult mresults)
        {
            var allOk = true;
            // A pseudowire without a UsedLSP passes. A pseudowire whose LSP does not list it back
            // adds a CrossReferenceFailure.
            if (pw.UsedLSP != null && !pw.UsedLSP.PseudoWires.Contains(pw))
            {
                mresults.AddErrorCode(new VRMethodResult(VRErrorCode.CrossReferenceFailure, pw.ToString(), pw.UsedLSP.ToString()));
                allOk = false;
            }
            return allOk;
        }

        public static long GetPropertyValue(this BandwidthProfile bwp, BwpProperty property)
        {
            switch (property)
            {
                case BwpProperty.CIR:
                    // Each value is multiplied by 1000L as a long, so Cir 5 gives 5000. EIR reads
                    // Pir and EBS reads Pbs.
                    return bwp.Cir * 1000L;
                case BwpProperty.EIR:
                    return bwp.Pir * 1000L;
                case BwpProperty.CBS:
                    return bwp.Cbs * 1000L;
                case BwpProperty.EBS:
                    return bwp.Pbs * 1000L;
                default:
                    // Undefined, or any other value, gives 0.
                    return 0;
            }
        }
    }
}
