namespace BELROBEX.NetworkConfigurator.Routing
{
    using System.Collections.Generic;
    using BELROBEX.NetworkConfigurator.DDMib;
    using BELROBEX.NetworkConfigurator.Interface;

    /// <summary>
    /// DDMib handler for the VRF/Routing protocol.
    /// </summary>
    [N50DDMIBHelper]
    public class RoutingDDMibHandler : DDMibFactoryProtocolHelper<StaticRouting>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="nc">Owner object.</param>
        public RoutingDDMibHandler(INetworkConfigurator nc)
            : base(nc, StaticRouting.ProtocolTypeName)
        {
        }

        /// <summary>
        /// Returns the type name of this class.
        /// </summary>
        public override string HelperType
        {
            get
            {
                return typeof(RoutingDDMibHandler).Name;
            }
        }

        protected override IEnumerable<string> PrerequisiteHelpers
        {
            get
            {
                // The VRF helper must run first, because a static route can only attach to an
                // existing router.
                return new[]
                {
                    "VrfDDMibHandler"
                };
            }
        }
    }
}
