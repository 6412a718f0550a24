/*
 * Describes a route between two nodes: the end addresses, the working and protection link
 * addresses (marked for data-table serialization), and the pseudowire ids along the route. The end
 * pseudowire ids are the first and last ids, or 0 when the list is null or empty. For example, [5,
 * 7, 9] gives 5 and 9.
 */
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.Common.Model;

namespace BELROBEX.LmDmWizard
{
    public class RouteBetweenNodes
    {
        public Address SourceNode { get; set; }
        public Address DestinationNode { get; set; }
        [SerializeInDataTable]
        public List<Address> LinkAddresses { get; set; }
        [SerializeInDataTable]
        public List<Address> ProtectionLinkAddresses { get; set; }

        public List<int> PseudowireIds { get; set; }
        public int SourceNodePseudowireId
        {
            get
            {
                int sourceNodePseudowireId = 0;
                if (PseudowireIds != null && PseudowireIds.Count > 0)
                {
                    sourceNodePseudowireId = PseudowireIds[0]; // First pw that starts in source node
                }
                return sourceNodePseudowireId;
            }
        }
        public int DestinationNodePseudowireId
        {
            get
            {
                int destinationNodePseudowireId = 0;
                if (PseudowireIds != null && PseudowireIds.Count > 0)
                {
                    destinationNodePseudowireId = PseudowireIds[PseudowireIds.Count - 1]; // Last pw that ends in destination node
                }
                return destinationNodePseudowireId;
            }
        }


    }
}
