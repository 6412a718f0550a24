/*
 * GenericDevice is a node that reports the GenericDevice element family and adds nothing else to
 * its base constructor.
 */
using BELROBEX.Common.Model;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator;

namespace BELROBEX.GenericDevice.NetworkConfigurator
{
    public class GenericDevice : Node
    {
        public GenericDevice(INetworkConfigurator owner, NetworkElementData networkElementData, INetworkElement parent)
            : base(owner, networkElementData, parent)
        {
        }

        /// <summary>
        /// Subclasses such as ETS inherit this family unless they override it.
        /// </summary>
        public override BELROBEX.Common.ElementFamilyType GetElementFamilyType()
        {
            return BELROBEX.Common.ElementFamilyType.GenericDevice;
        }
    }
}
