namespace BELROBEX.NetworkConfigurator.GlueLinkWizard.WizardStepHandlers
{
    using System.Collections.Generic;
    using System.Linq;

    using BELROBEX.Common;
    using BELROBEX.GlueLinkWizard.NetworkConfigurator.Wizard;
    using BELROBEX.NetworkConfigurator.Interface;

    /// <summary>
    /// Offers the links that can be glued to the first selected link, and stores them in
    /// AvailableLinks.
    /// </summary>
    public class RetrieveSecondAvailableLinksWizardStep : AbstractGlueLinkWizardStep
    {
        public RetrieveSecondAvailableLinksWizardStep(INetworkConfigurator nc)
            : base(nc)
        {
        }
// ReSharper disable once RedundantAssignment
        public override void HandleThisStep(IGlueLinkWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            // With no first link chosen, AvailableLinks is left as it was.
            if (wizardDataHandler.GlueLinkList.Count != 0)
            {
                var firstLink = wizardDataHandler.GlueLinkList[0].GetLink(NetworkConfigurator, ref result);
                // A failed lookup leaves AvailableLinks as it was, and the failure stays in result
                // for the caller.
                if (!result.Success)
                {
                    return;
                }

                wizardDataHandler.AvailableLinks = GetAvailableSecondLinksForLink(firstLink);
            }
        }

        protected List<LinkAddress> GetAvailableSecondLinksForLink(IWanLink firstLink)
        {
                var linkNodes =
                    firstLink.Nodes.Select(n => n.Address).ToList();
                var addressEq = new AddressEqualityComparer();
                // Retrieve list of guids stored in the second glued Link that should be retrieved.
                var linkConnections = firstLink.GetConnections();

                // A candidate must share a node address with the first link, have the same
                // LinkType and have equal connection sets. Its common node must also be an LSR for
                // all of its LSPs.
                var availableLinks =
                    /*first link out*/NetworkConfigurator.WanLinks.Except(new[] { firstLink }).Where(
                        /*that have at least one endpoint is in common with the links selected*/
                        link => link.Nodes.Select(n => n.Address).Intersect(linkNodes, addressEq).Any()).Where(
                        /*that have the same layering*/                  link => link.LinkType == firstLink.LinkType).Where(
                        /*only select links having a set of connections that 
                          has the same Guid than the set of connections of the first link*/
            link => link.GetConnections().IsEqualCollection(linkConnections)).Select(
                        /*Return a tupple with the selected link and the common node of this tupple and first link*/
                        link => new { link = link, commonNode = link.GetCommonLinksNode(firstLink) }).Where(
                        /*Keep links with everything is OK*/
                        c => c.commonNode != null && c.commonNode.IsLsrForAllLsps(c.link.LSPs)).Select(
                            /*Get link from tupple*/
                        c => c.link).Select(
                            /*Return its Link Address object, but it must be a Link Address object to be a valid link.*/
                        l => l.Address as LinkAddress);

                // ToList runs the query once here, so later changes to WanLinks do not change the
                // returned list.
                return availableLinks.ToList();
        }
    }
}
