/*
 * A DD-MIB factory protocol helper for MRP protocols, registered under the name "MRP" and marked
 * with the N50DDMIBHelper attribute.
 */
using BELROBEX.NetworkConfigurator.DDMib;
using BELROBEX.NetworkConfigurator.Interface;

namespace BELROBEX.NetworkConfigurator.MRP
{
    [N50DDMIBHelper]
    public class MRPDDMibHelper : DDMibFactoryProtocolHelper<MRP>
    {
        public MRPDDMibHelper(INetworkConfigurator nc)
            : base(nc, "MRP")
        {
        }

        /// <summary>
        /// The prerequisites are given only as helper names; each read builds a new array.
        /// </summary>
        protected override System.Collections.Generic.IEnumerable<string> PrerequisiteHelpers
        {
            get
            {
                return new string[]
                {
                    "XtranServiceLoadHelper",
                    "MstpDDMibHelper"
                };
            }
        }
    }
}
