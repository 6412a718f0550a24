/*
 * A DD-MIB factory protocol helper for RGERP protocols, registered under the name "RGERP" and
 * marked with the N50DDMIBHelper attribute.
 */
using BELROBEX.NetworkConfigurator.DDMib;
using BELROBEX.NetworkConfigurator.Interface;

namespace BELROBEX.NetworkConfigurator.MRP
{
    [N50DDMIBHelper]
    public class RGERPDDMibHelper : DDMibFactoryProtocolHelper<RGERP>
    {
        public RGERPDDMibHelper(INetworkConfigurator nc)
            : base(nc, "RGERP")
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
