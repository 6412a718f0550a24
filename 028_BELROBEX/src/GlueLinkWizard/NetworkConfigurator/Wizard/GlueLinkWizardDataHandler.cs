/*
 * Holds the glue link wizard's state by checking and loading a GlueLinkWizardData object and
 * exposing its fields through pass-through properties that read and write that object. From the
 * stored pair of selected links it derives the involved ports and nodes, the node both links
 * share, the node that stays unchanged and the address of the link to create. CommonNodeAddress
 * feeds UnchangedNodeAddress, and both feed NewLinkAddress. Each derived value is computed again
 * from GlueLinkList on every access and none is cached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.GlueLinkWizard.WizardStepHandlers;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.GlueLinkWizard.NetworkConfigurator.Wizard
{
    public class GlueLinkWizardDataHandler : WizardDataHandler, IGlueLinkWizardDataHandler
    {
        public override WCFWizardData CreateWizardDataForType(string type)
        {
            return new GlueLinkWizardData(type);
        }

        public GlueLinkWizardDataHandler(WCFWizardData data)
        {
            LoadWizardData(data);
        }

        public GlueLinkWizardDataHandler()
        {
        }

        #region TempAccessors
        /// <summary>
        /// Rejects null or data of another type before the base class sees it, then copies the glue
        /// link fields through the setters below; ApplySuccess is not among the copied fields.
        /// </summary>
        public override void LoadWizardData(WCFWizardData wizardData)
        {
            if (wizardData == null)
                throw new Exception("WizardData is null!");

            if (!(wizardData is GlueLinkWizardData))
                throw new Exception("Invalid WizardData object. Wrong type.");

            base.LoadWizardData(wizardData);

            GlueLinkWizardData castedData = wizardData as GlueLinkWizardData;
            GlueLinkList = castedData.GlueLinkList;
            ModifyLspLabelNodeAddress = castedData.ModifyLspLabelNodeAddress;
            AvailableLinks = castedData.AvailableLinks;
            AvailableModifyLspLabelNodes = castedData.AvailableModifyLspLabelNodes;
            LspLabels = castedData.LspLabels;
        }

        /// <summary>
        /// Every accessor below reads and writes through this cast of WizardData rather than
        /// keeping its own copy.
        /// </summary>
        private GlueLinkWizardData CastedWizardData
        {
            get { return WizardData as GlueLinkWizardData; }
        }

        public GlueLinkWizardStep WizardStep
        {
            get { return (GlueLinkWizardStep)WizardData.WizardStep; }
            set { WizardData.WizardStep = (int)value; }
        }

        public List<LinkAddress> GlueLinkList
        {
            get { return CastedWizardData.GlueLinkList; }
            set { CastedWizardData.GlueLinkList = value; }
        }

        public Address ModifyLspLabelNodeAddress
        {
            get { return CastedWizardData.ModifyLspLabelNodeAddress; }
            set { CastedWizardData.ModifyLspLabelNodeAddress = value; }
        }

        public List<LinkAddress> AvailableLinks
        {
            get { return CastedWizardData.AvailableLinks; }
            set { CastedWizardData.AvailableLinks = value; }
        }

        public List<Address> AvailableModifyLspLabelNodes
        {
            get { return CastedWizardData.AvailableModifyLspLabelNodes; }
            set { CastedWizardData.AvailableModifyLspLabelNodes = value; }
        }

        public List<LspLabel> LspLabels
        {
            get { return CastedWizardData.LspLabels; }
            set { CastedWizardData.LspLabels = value; }
        }

        public bool ApplySuccess
        {
            get { return CastedWizardData.ApplySuccess; }
            set { CastedWizardData.ApplySuccess = value; }
        }

        #endregion TempAccessors

        /// <summary>
        /// Node addresses of all involved ports, with duplicates removed by
        /// AddressEqualityComparer; for A–B and B–C this gives A, B and C.
        /// </summary>
        public List<Address> InvolvedNodes
        {
            get { return InvolvedPorts.Select(p => p.NodeAddress).Distinct(new AddressEqualityComparer()).ToList(); }
        }


        /// <summary>
        /// Both endpoint ports of every glue link, first endpoint before second, with duplicates
        /// kept, so two links give four ports.
        /// </summary>
        public List<Address> InvolvedPorts
        {
            get { return GlueLinkList.SelectMany(l => l.Ports()).ToList(); }
        }


        /// <summary>
        ///     UL has chosen this node on wizardpage 1, need to display this info in wizardpage 3
        /// </summary>
        public Address CommonNodeAddress
        {
            // Only a pair of links can have a common node here; any other count yields null
            // without calling GetCommonLinksNode.
            get
            {
                //use the extension method defined in GlueLinkWizardExtensionsMethods
                return GlueLinkList.Count == 2 ? GlueLinkList.GetCommonLinksNode() : null;
            }
        }

        public Address UnchangedNodeAddress
        {
            get
            {
                if (ModifyLspLabelNodeAddress == null)
                    return null;
                // Removes the modify node and the common node from the involved nodes. For A–B and
                // B–C with common node B and modify node C, only A remains and is returned; zero
                // or several leftovers give null.
                var rest = InvolvedNodes.Except(new[] {ModifyLspLabelNodeAddress, CommonNodeAddress}).ToList();
                return rest.Count() == 1 ? rest.Single() : null;
            }
        }

        /// <summary>
        ///     Returns the link addres of the link we need to create.
        /// </summary>
        /// <remarks>
        ///     This is the part of the selected glue links not used in the glue link, defined by the user on wizardpage 4
        /// </remarks>
        public LinkAddress NewLinkAddress
        {
            get
            {
                var commonNode = CommonNodeAddress;
                if (commonNode == null)
                {
                    //impossible since we did this already before.
                    return null;
                }
                // Keeps the far port of each link, the one not on the common node; two links
                // meeting at one node give exactly two.
                List<Address> newLinkAddresses =
                    GlueLinkList.SelectMany(g => g.Ports()).Where(p => !p.NodeAddress.Equals(commonNode)).ToList();
                if (newLinkAddresses.Count != 2) //not ok
                {
                    return null;
                }

                var unchangedNode = UnchangedNodeAddress;
                if (unchangedNode != null)
                {
                    var unchangedLinks =
                        GlueLinkList.Where(g => g.Nodes().Contains(unchangedNode)).ToList();
                    if (unchangedLinks.Count == 1)
                    {
                        var unchangedLink = unchangedLinks.Single();
                        // The two reversals orient the new link like the unchanged link. For
                        // unchanged link B:1–A:1 and far ports [C:1, A:1], C:1 is not in that
                        // link, so the first reversal gives [A:1, C:1]; A:1 is not the first
                        // endpoint B:1, so the second gives [C:1, A:1], leaving A second as in the
                        // unchanged link.
                        bool order = unchangedLink.Ports().Contains(newLinkAddresses[0]);
                        if (!order)
                        {
                            newLinkAddresses.Reverse();
                        }
                        bool order2 = newLinkAddresses[0].Equals(unchangedLink.FirstEndPoint);
                        if (!order2)
                        {
                            newLinkAddresses.Reverse();
                        }
                    }
                }

                return Address.CreateLinkAddress(newLinkAddresses[0], newLinkAddresses[1]);
            }
        }
    }
}
