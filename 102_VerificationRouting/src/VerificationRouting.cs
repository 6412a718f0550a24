/*
 * Holds node, link, LSP and pseudowire rules in four lists and runs them over the network elements
 * touched by a change. The constructor seeds a few built-in rules, builds the Network from the
 * configurator, then appends rules returned by Extensions.CompileNewRules for a Rules folder.
 * AddAllRules can later replace every list with a fixed set. VerifyNetwork publishes the new
 * elements on Network, asks it which nodes, links, LSPs and pseudowires they involve, and runs the
 * matching list over each. All results are combined with &=, so every rule runs and all messages
 * collect in one MethodResult. PerformanceAttributes is a small value holder for delay, delay
 * variation and loss that can be summed and formatted.
 */
using System;
using System.Collections.Generic;
using BELROBEX.Common;

namespace VerificationRouting
{
    ///
    ///<summary>
    /// Main class of the VerificationRouting.dll DLL implementing network rules verification 
    /// Class instances in other assemblies are obtained thru IOC only and refer to <see cref="VerificationRouting.Verification"/> 
    /// class instance, do NOT attempt to create them directly
    ///</summary>
    public class Verification : BELROBEX.NetworkConfigurator.Interface.IVerification
    {
        /// <summary>
        /// Built from the configurator in the constructor; it supplies the involved elements for
        /// VerifyNetwork and the whole-network check in ValidateNetwork.
        /// </summary>
        private Network network;

        /// <summary>
        /// Each list is walked by its matching Verify method in insertion order. The constructor
        /// appends to these lists, while AddAllRules clears and refills them, which also drops any
        /// compiled rules added earlier.
        /// </summary>
        private List<NodeRule> nodeRules = new List<NodeRule>();
        private List<LinkRule> linkRules = new List<LinkRule>();
        private List<LSPRule> lspRules = new List<LSPRule>();
        private List<PWRule> pwRules = new List<PWRule>();

        /// <summary>
        /// Constructor loads all rules in all referencing assemblies
        /// </summary>
        /// <param name="nc"></param>
        public Verification(BELROBEX.NetworkConfigurator.Interface.INetworkConfigurator nc)
        {
            //add link rules for CIR and EIR capacities for all priorities
            linkRules.Add(new LinkRule_SumPWBWP_LinkPolicerCapacity(BwpProperty.CIR, ConnectionPriority.PRIO_ALL, cirCapacity));
            linkRules.Add(new LinkRule_SumPWBWP_LinkShaperCapacity(BwpProperty.CIR, ConnectionPriority.PRIO_ALL, eirCapacity));

            //add group/category specific rules
            nodeRules.Add(new NodeRule_BEPortsBandWidthConsumption());

            //instantiate the network
            network = new Network(nc);

            // Runs after the built-in rules are added, so compiled rules sit at the end of each
            // list and are verified after the built-in ones.
            AddCompiledRules();
        }

        /// <summary>
        /// Static cache shared by every instance. It is filled on the first call that gets a
        /// non-null result, and later instances reuse the same Rule objects instead of compiling
        /// again.
        /// </summary>
        private static List<Rule> compiledRules = null;
        private void AddCompiledRules()
        {
            // The folder is resolved against the process working directory, not the assembly's
            // location, so the rules found depend on where the host was started.
            if (compiledRules == null) compiledRules = Extensions.CompileNewRules(System.IO.Directory.GetCurrentDirectory() + "\\Rules\\");
            foreach (Rule r in compiledRules)
            {
                // Each rule is sorted into a list by runtime type. A compiled rule that is none of
                // the four kinds is skipped without any message.
                if (r is NodeRule)
                    nodeRules.Add(r as NodeRule);
                else if(r is LinkRule)
                    linkRules.Add(r as LinkRule);
                else if (r is LSPRule)
                    lspRules.Add(r as LSPRule);
                else if (r is PWRule)
                    pwRules.Add(r as PWRule);
            }
        }

        /// <summary>
        /// Replaces all four lists with a fixed set: two node rules, nineteen link rules, one LSP
        /// rule and no pseudowire rules. Compiled rules are not re-added.
        /// </summary>
        public void AddAllRules()
        {
            nodeRules.Clear();
            nodeRules.Add(new NodeRule_NodeQueueSize_SumPWCBS());
            nodeRules.Add(new NodeRule_BEPortsBandWidthConsumption());
            linkRules.Clear();
            linkRules.Add(new LinkRule_LinkCapacity_SumLSPCIR());

            //add link rules for CIR and EIR capacities for all priorities
            cirCapacity = 90;
            // cirCapacity is static and was just set to 90, so this rule gets 90. Any Verification
            // constructed later also reads 90 instead of the initial 100.
            linkRules.Add(new LinkRule_SumPWBWP_LinkPolicerCapacity(BwpProperty.CIR, ConnectionPriority.PRIO_ALL, cirCapacity));
            // Per-priority limits come from the static table, for example PRIO_HIGH gets 35 and
            // PRIO5 gets 75. Every priority used here has an entry, so the indexer lookup does not
            // throw.
            linkRules.Add(new LinkRule_SumPWBWP_LinkPolicerCapacity(BwpProperty.CIR, ConnectionPriority.PRIO_HIGH, cirCapacityForPrio[ConnectionPriority.PRIO_HIGH]));
            linkRules.Add(new LinkRule_SumPWBWP_LinkPolicerCapacity(BwpProperty.CIR, ConnectionPriority.PRIO6, cirCapacityForPrio[ConnectionPriority.PRIO6]));
            linkRules.Add(new LinkRule_SumPWBWP_LinkPolicerCapacity(BwpProperty.CIR, ConnectionPriority.PRIO5, cirCapacityForPrio[ConnectionPriority.PRIO5]));
            linkRules.Add(new LinkRule_SumPWBWP_LinkPolicerCapacity(BwpProperty.CIR, ConnectionPriority.PRIO4, cirCapacityForPrio[ConnectionPriority.PRIO4]));
            linkRules.Add(new LinkRule_SumPWBWP_LinkPolicerCapacity(BwpProperty.CIR, ConnectionPriority.PRIO3, cirCapacityForPrio[ConnectionPriority.PRIO3]));
            linkRules.Add(new LinkRule_SumPWBWP_LinkPolicerCapacity(BwpProperty.CIR, ConnectionPriority.PRIO2, cirCapacityForPrio[ConnectionPriority.PRIO2]));
            linkRules.Add(new LinkRule_SumPWBWP_LinkPolicerCapacity(BwpProperty.CIR, ConnectionPriority.PRIO1, cirCapacityForPrio[ConnectionPriority.PRIO1]));
            linkRules.Add(new LinkRule_SumPWBWP_LinkPolicerCapacity(BwpProperty.CIR, ConnectionPriority.PRIO0, cirCapacityForPrio[ConnectionPriority.PRIO0]));

            // Unlike the CIR case, eirCapacity is not reassigned here and stays at its initial 100
            // unless changed elsewhere.
            linkRules.Add(new LinkRule_SumPWBWP_LinkPolicerCapacity(BwpProperty.EIR, ConnectionPriority.PRIO_ALL, eirCapacity));
            linkRules.Add(new LinkRule_SumPWBWP_LinkPolicerCapacity(BwpProperty.EIR, ConnectionPriority.PRIO_HIGH, eirCapacityForPrio[ConnectionPriority.PRIO_HIGH]));
            linkRules.Add(new LinkRule_SumPWBWP_LinkPolicerCapacity(BwpProperty.EIR, ConnectionPriority.PRIO6, eirCapacityForPrio[ConnectionPriority.PRIO6]));
            linkRules.Add(new LinkRule_SumPWBWP_LinkPolicerCapacity(BwpProperty.EIR, ConnectionPriority.PRIO5, eirCapacityForPrio[ConnectionPriority.PRIO5]));
            linkRules.Add(new LinkRule_SumPWBWP_LinkPolicerCapacity(BwpProperty.EIR, ConnectionPriority.PRIO4, eirCapacityForPrio[ConnectionPriority.PRIO4]));
            linkRules.Add(new LinkRule_SumPWBWP_LinkPolicerCapacity(BwpProperty.EIR, ConnectionPriority.PRIO3, eirCapacityForPrio[ConnectionPriority.PRIO3]));
            linkRules.Add(new LinkRule_SumPWBWP_LinkPolicerCapacity(BwpProperty.EIR, ConnectionPriority.PRIO2, eirCapacityForPrio[ConnectionPriority.PRIO2]));
            linkRules.Add(new LinkRule_SumPWBWP_LinkPolicerCapacity(BwpProperty.EIR, ConnectionPriority.PRIO1, eirCapacityForPrio[ConnectionPriority.PRIO1]));
            linkRules.Add(new LinkRule_SumPWBWP_LinkPolicerCapacity(BwpProperty.EIR, ConnectionPriority.PRIO0, eirCapacityForPrio[ConnectionPriority.PRIO0]));

            lspRules.Clear();
            lspRules.Add(new LSPRule_LSPCIR_SumPWCIR());
            // The pseudowire list is left empty, so VerifyNetwork's count check skips the
            // pseudowire lookup entirely after this call.
            pwRules.Clear();
        }

        /// <summary>
        /// The int is read when a rule is built, so changing this field later does not affect rules
        /// that already exist.
        /// </summary>
        private static int cirCapacity = 100;
        /// <summary>
        /// CIR percentage limit per priority, read only by AddAllRules when it builds the
        /// per-priority policer rules.
        /// </summary>
        private static Dictionary<ConnectionPriority, int> cirCapacityForPrio = new Dictionary<ConnectionPriority, int> {
            { ConnectionPriority.PRIO_HIGH  ,   35 },
            { ConnectionPriority.PRIO6      ,   35 }, 
            { ConnectionPriority.PRIO5      ,   75 },
            { ConnectionPriority.PRIO4      ,   75 },
            { ConnectionPriority.PRIO3      ,   25 },
            { ConnectionPriority.PRIO2      ,   25 },
            { ConnectionPriority.PRIO1      ,   20 },
            { ConnectionPriority.PRIO0      ,   10 }
        };
        private static int eirCapacity = 100;
        private static Dictionary<ConnectionPriority, int> eirCapacityForPrio = new Dictionary<ConnectionPriority, int> {
            { ConnectionPriority.PRIO_HIGH  ,   90 },
            { ConnectionPriority.PRIO6      ,   90 }, 
            { ConnectionPriority.PRIO5      ,   95 },
            { ConnectionPriority.PRIO4      ,   95 },
            { ConnectionPriority.PRIO3      ,  100 },
            { ConnectionPriority.PRIO2      ,  100 },
            { ConnectionPriority.PRIO1      ,  100 },
            { ConnectionPriority.PRIO0      ,  100 }
        };

        /// <summary>
        /// Returns a new list in node, link, LSP, pseudowire order. Changing that list leaves the
        /// fields alone, but the rule objects in it are the same instances.
        /// </summary>
        internal List<Rule> GetRules()
        {
            List<Rule> rules = new List<Rule>();
            rules.AddRange(nodeRules);
            rules.AddRange(linkRules);
            rules.AddRange(lspRules);
            rules.AddRange(pwRules);
            return rules;
        }

        /// <summary>
        /// Returns true when the list is empty. Otherwise the result is true only if every rule
        /// returned true and none threw.
        /// </summary>
        private bool VerifyNodeRules(BELROBEX.NetworkConfigurator.INode node, ref MethodResult mresults)
        {
            bool valid = true;
            foreach (NodeRule rule in nodeRules)
            {
                // The &= operator is not short-circuiting, so every rule runs and adds its
                // messages even after an earlier rule has failed. A rule that throws is logged
                // and fails the node.
                try { valid &= rule.Verify(node, ref mresults); }
                catch (Exception e)
                {
                    Logging.Write(KnownTracer.VerificationRouting, TracingLevel.Error, "Error while verifying rule {0}: {1}", rule, e);
                    valid = false;
                }
            }
            return valid;
        }

        /// <summary>
        /// Public so a single link can be checked directly. With no link rules it returns true.
        /// </summary>
        public bool VerifyLinkRules(BELROBEX.NetworkConfigurator.Interface.IWanLink link, ref MethodResult mresults)
        {
            bool valid = true;
            foreach (LinkRule rule in linkRules)
            {
                // Same accumulation as for node rules: all link rules run, and a throwing rule
                // fails the link.
                try { valid &= rule.Verify(link, ref mresults); }
                catch (Exception e)
                {
                    Logging.Write(KnownTracer.VerificationRouting, TracingLevel.Error, "Error while verifying rule {0}: {1}", rule, e);
                    valid = false;
                }
            }
            return valid;
        }

        /// <summary>
        /// With an empty list it returns true. VerifyNetwork only calls it when at least one LSP
        /// rule exists.
        /// </summary>
        public bool VerifyLSPRules(BELROBEX.NetworkConfigurator.Connection.Xtran.ILSP lsp, ref MethodResult mresults)
        {
            bool valid = true;
            foreach (LSPRule rule in lspRules)
            {
                // All LSP rules run; a rule that throws is logged and treated as failed.
                try { valid &= rule.Verify(lsp, ref mresults); }
                catch (Exception e)
                {
                    Logging.Write(KnownTracer.VerificationRouting, TracingLevel.Error, "Error while verifying rule {0}: {1}", rule, e);
                    valid = false;
                }
            }
            return valid;
        }

        /// <summary>
        /// With an empty list it returns true. VerifyNetwork only calls it when at least one
        /// pseudowire rule exists.
        /// </summary>
        public bool VerifyPWRules(BELROBEX.NetworkConfigurator.Connection.Xtran.IPseudoWire pw, ref MethodResult mresults)
        {
            bool valid = true;
            foreach (PWRule rule in pwRules)
            {
                // All PW rules run; a rule that throws is logged and treated as failed.
                try { valid &= rule.Verify(pw, ref mresults); }
                catch (Exception e)
                {
                    Logging.Write(KnownTracer.VerificationRouting, TracingLevel.Error, "Error while verifying rule {0}: {1}", rule, e);
                    valid = false;
                }
            }
            return valid;
        }

        /// <summary>
        /// Runs network validation (whole network, or whole network supergroup)
        /// </summary>
        public bool ValidateNetwork(ref MethodResult mresults)
        {
            //Validate network (at least the first supergroup in the network)
            return network.Valid(ref mresults);
        }

        /// <summary>
        /// The 'main' function. Use <paramref name="mresults"/> to retrieve the result of network verification. This
        /// variable may also contain warnings even if the verification (eg. DBA assignment) passed.
        /// For the exact verification steps see the Rules.txt file.
        /// </summary>
        /// <returns>True if the configuration is valid, false if it is invalid, or an error occured during verification.</returns>
        public bool VerifyNetwork(IEnumerable<BELROBEX.NetworkConfigurator.IElementNc> newElements, ref MethodResult mresults)
        {
            bool valid = true;
            // Network.NewElements is reached through the type, so it is shared state that each
            // call overwrites. Copying into a new list keeps the stored set fixed even if the
            // caller's sequence changes, and the network's involvement queries below read it.
            Network.NewElements = new List<BELROBEX.NetworkConfigurator.IElementNc>(newElements);

            // Nodes, then links, LSPs and pseudowires are checked in that order. A failure in one
            // category does not stop the later ones, so mresults gathers messages from all of
            // them.
            foreach (var node in network.GetInvolvedNodes(Network.NewElements))
            {
                valid &= VerifyNodeRules(node, ref mresults);
            }
            foreach (var link in network.GetInvolvedLinks(Network.NewElements))
            {
                valid &= VerifyLinkRules(link, ref mresults);
            }
            // Skipping the lookup when no LSP rules exist avoids computing involved LSPs that
            // would never be checked.
            if (lspRules.Count > 0)
                foreach (var lsp in network.GetInvolvedLsps(Network.NewElements))
                {
                    valid &= VerifyLSPRules(lsp, ref mresults);
                }
            if (pwRules.Count > 0)
                foreach (var pw in network.GetInvolvedPseudowires(Network.NewElements))
                {
                    valid &= VerifyPWRules(pw, ref mresults);
                }
            return valid;
        }
    }

    /// <summary>
    /// Class for packet delay (PD) and packet delay variation (PDV) attribute values of an LSP, a Pseudowire, a Node or a Link
    /// </summary>
    public class PerformanceAttributes
    {
        /// <summary>
        /// Plain integers with private setters. Their units, as reported by GetPropertyUnits, are
        /// milliseconds, microseconds and percent.
        /// </summary>
        public int PacketDelay { get; private set; }
        public int PacketDelayVariation { get; private set; }
        public int PacketLoss { get; private set; }

        public PerformanceAttributes(int pd, int pdv, int pl)
        {
            this.PacketDelay = pd;
            this.PacketDelayVariation = pdv;
            this.PacketLoss = pl;
        }

        /// <summary>
        /// Builds a new instance with each field summed and leaves both operands unchanged. For
        /// example, (10, 200, 1) + (5, 50, 0) gives (15, 250, 1). A null operand throws
        /// NullReferenceException when its properties are read.
        /// </summary>
        public static PerformanceAttributes operator +(PerformanceAttributes pa1, PerformanceAttributes pa2)
        {
            return new PerformanceAttributes(0, 0, 0) { 
                PacketDelay = pa1.PacketDelay + pa2.PacketDelay,
                PacketDelayVariation = pa1.PacketDelayVariation + pa2.PacketDelayVariation,
                PacketLoss = pa1.PacketLoss + pa2.PacketLoss 
            };
        }

        /// <summary>
        /// Undefined, or any other unlisted value, falls to the default branch in each switch
        /// below.
        /// </summary>
        public enum Property { Undefined, PacketDelay, PacketDelayVariation, PacketLoss };

        /// <summary>
        /// Undefined yields 0, which a caller cannot tell apart from a real zero value.
        /// </summary>
        public int GetPropertyValue(Property property)
        {
            switch (property)
            {
                case PerformanceAttributes.Property.PacketDelay: return this.PacketDelay;
                case PerformanceAttributes.Property.PacketDelayVariation: return this.PacketDelayVariation;
                case PerformanceAttributes.Property.PacketLoss: return this.PacketLoss;
                default: return 0;
            }
        }

        /// <summary>
        /// Returns the short label used in messages, or "?" for Undefined.
        /// </summary>
        public static string GetPropertyName(Property property)
        {
            switch (property)
            {
                case PerformanceAttributes.Property.PacketDelay: return "PD";
                case PerformanceAttributes.Property.PacketDelayVariation: return "PDV";
                case PerformanceAttributes.Property.PacketLoss: return "PL";
                default: return "?";
            }
        }

        /// <summary>
        /// The units match ToString's format: PD in ms, PDV in us and PL in %.
        /// </summary>
        public static string GetPropertyUnits(Property property)
        {
            switch (property)
            {
                case PerformanceAttributes.Property.PacketDelay: return "ms";
                case PerformanceAttributes.Property.PacketDelayVariation: return "us";
                case PerformanceAttributes.Property.PacketLoss: return "%";
                default: return "?";
            }
        }

        public override string ToString()
        {
            // Doubled braces produce literal braces. For example, (15, 250, 1) formats as
            // PA={PD=15ms, PDV=250us, PL=1%}.
            return string.Format("PA={{PD={0}ms, PDV={1}us, PL={2}%}}", PacketDelay, PacketDelayVariation, PacketLoss);
        }
    }
}
