using BELROBEX.Common;
using BELROBEX.Common.Extensions;
using BELROBEX.NetworkConfigurator.Protocol;

namespace BELROBEX.NetworkConfigurator.Wizard
{
    /// <summary>
    /// Wizard data handler to be used in the RGERP Wizard.
    /// </summary>
    public interface IRGERPDataHandler : IRingProtectionDataHandler
    {
        /// <summary>
        /// The ring Id of the dedicated RGERP ring.
        /// </summary>
        int RingId { get; set; }
    }
}
