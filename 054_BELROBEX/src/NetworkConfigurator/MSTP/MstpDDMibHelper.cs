/*
 * Supplies the DDMib helper for MSTP, bound to the MSTP protocol type name, and declares by name
 * the one helper that must come before it.
 */
using BELROBEX.NetworkConfigurator.DDMib;

namespace BELROBEX.NetworkConfigurator.MSTP
{
    /// <summary>
    /// Implements the DDMIB helper of the MSTP
    /// </summary>
    [N50DDMIBHelper]
    public class MstpDDMibHelper : DDMibFactoryProtocolHelper<MSTP>
    {

        public MstpDDMibHelper(BELROBEX.NetworkConfigurator.Interface.INetworkConfigurator nc) : base(nc, MSTP.ProtocolTypeName)
        {

        }

        /// <summary>
        /// Each read builds a new one-element array.
        /// </summary>
        protected override System.Collections.Generic.IEnumerable <string> PrerequisiteHelpers
        {
            get { return new []{ "XtranServiceLoadHelper" }; }
        }
    }
}
