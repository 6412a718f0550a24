using BELROBEX.Common;

namespace BELROBEX.InventoryManager
{
    /// <summary>
    ///  Property implementation that holds the mac address of the node
    /// </summary>
    public class NodeIdentifier : IPropertyImplementationCommon<string>
    {
        
        public override PropertyType GetPropertyType() { return PropertyType.Indication; }
    }
    
    /// <summary>    
    /// This Property gets the Node Identifier(StringRepresentation of the macaddress)
    /// </summary>
    public class NodeIdentifierSNMP : IPropertyImplementationSNMP
    {
        public override string GetOid()
        {
            // Column 10 of the interfaces table, read as a MAC address.
            return DcnNetworkInterfacesTable.Oid + ".1.10.";
        }

        public override SNMPType GetSNMPType() { return SNMPType.MacAddress; }
    }

   
}
