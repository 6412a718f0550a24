/*
 * Stands in for a network element: almost every member passes straight through to
 * NetworkElementOwner, whose internal setter must run before any of them is used, or they throw
 * NullReferenceException. ActualElement exposes that owner, and GetMeasuredCopy is the one member
 * that builds nothing and returns null.
 */
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using static BELROBEX.ConfigurationDatabaseAccess.ConfigDbAccess;
using BELROBEX.NetworkConfigurator;

namespace BELROBEX.NetworkConfigurator
{
    public class ElementNcStub : ElementNc
    {
        /// <summary>
        /// Passes the network-element property handler type and false to the ElementNc base; the
        /// stub keeps no state of its own apart from the owner.
        /// </summary>
        internal ElementNcStub()
            : base(PropertyHandlerType.NetworkElementPropertyHandler, false)
        {
        }

        public override Address Address
        {
            get
            {
                // Address and ElementName both come from the owner, so renaming the owner shows up
                // here too.
                return NetworkElementOwner.Address;
            }
        }

        public override string ElementName
        {
            get
            {
                return NetworkElementOwner.Address.Name;
            }
        }

        public override List<T> GetChildren<T>(IEnumerable<AddressType> addressTypes)
        {
            return NetworkElementOwner.GetChildren<T>(addressTypes);
        }

        public override List<Address> GetUserManagementComponents()
        {
            return NetworkElementOwner.GetUserManagementComponents();
        }

        public override bool IsRelatedToNode(Address nodeAddress)
        {
            return NetworkElementOwner.IsRelatedToNode(nodeAddress);
        }

        public override IElementNc GetMeasuredCopy(IElementNc element, IMeasuredModel neContainer)
        {
            // Always null here; no measured copy is built for a stub.
            return null;
        }

        public override List<INode> GetInvolvedNodesToLoad()
        {
            return NetworkElementOwner.GetInvolvedNodesToLoad();
        }

        internal NetworkElementNC NetworkElementOwner { get; set; }

        public override IElementNc ActualElement
        {
            // Returns the owner as an IElementNc, so callers holding the stub can reach the real
            // element.
            get { return NetworkElementOwner; }
        }
    }
}
