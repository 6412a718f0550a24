/*
 * Abstract base for card elements in the element tree. The constructor registers three read-only
 * information properties for slot, position and type. A card can create ports, persisting each one
 * to the database, and can remove them. Virtual hooks cover port naming, virtual port numbers,
 * licensing and deletion checks; their base versions either report an error or do nothing.
 * CreateChildPorts combines these steps: for each port number it calls GetPortTypeAndName, then
 * AddPort, then AddToChildren, and it stops at the first failure. Extension parent and child cards
 * are looked up through the parent node's slot container and kept once found.
 */
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.ConfigurationDatabaseAccess;

namespace BELROBEX.ElementManager
{
    public abstract class Card : Element
    {
        private ICardImplementationCommon cardImplementationCommon;
		private Card extensionParentCard;
		private Card extensionChildCard;

        public ICardImplementationCommon CardImplementationCommon 
		{
            get { return cardImplementationCommon; }
			protected set { cardImplementationCommon = value; }
		}

        /// <summary>
        /// The slot number is the element Id itself.
        /// </summary>
        public int SlotNumber
		{
            get { return Id; }
		}

        protected Card(ElementManager elementManager, NetworkElementData data, INetworkElement parent)
            : base(elementManager, parent, data)
        {
            AddProperty(new Information<string>(this, new CardSlot(), new CardSlotValue()));
            AddProperty(new Information<int>(this, new CardPosition(), new CardPositionValue()));
            AddProperty(new Information<string>(this, new CardType(), new CardTypeValue()));
        }

        /// <summary>
        /// Builds a port address from the number and name and leaves the work to
        /// CreatePortInternal; the new port is not added to the children here.
        /// </summary>
        public Port AddPort(int portId, string type, int portNumber, string portName, ref MethodResult result)
        {
            Address portAddress = Address.CreateAddress(null, portNumber, portName, portNumber, AddressType.PortAddress);
            return CreatePortInternal(type, portNumber, portAddress, ref result);
        }

        /// <summary>
        /// Builds the address exactly as AddPort does.
        /// </summary>
        public Port AddLoopbackPort(string type, int portNumber, string portName, ref MethodResult result)
        {
            Address portAddress = Address.CreateAddress(null, portNumber, portName, portNumber, AddressType.PortAddress);
            return CreatePortInternal(type, portNumber, portAddress, ref result);
        }

        /// <summary>
        /// Port number 0 is rejected with illegalPortNumber and a log entry, and null is returned.
        /// Otherwise the element factory creates the port. The port is serialized within the
        /// element manager's current transaction only if creation succeeded and the result really
        /// is a Port.
        /// </summary>
        private Port CreatePortInternal(string type, int portNumber, Address address, ref MethodResult result)
        {
            Port port = null;
            if (portNumber != 0)
            {
                var data = new NetworkElementData(address, type);
                port = Element.CreateElement(EM, data, this, ref result) as Port;
                if (result.Success && port != null)
                {
                    port.Serialize(EM.Database, EM.TransactionId, ref result);
                }
            }
            else
            {
                result.AddErrorCode(new EMMethodResult(EMErrorCode.illegalPortNumber, type));
                Logging.Write(KnownTracer.ElementManager, TracingLevel.Error, "AddPort: Port number can not be zero.", type);
            }
            return port;
        }

        /// <summary>
        /// The port is unserialized from the database first and taken out of the children only when
        /// that succeeds, so a database failure leaves it in the tree.
        /// </summary>
        public void RemovePort(Address address, ref MethodResult result)
        {
            Port port = GetElement<Port>(address, ref result);
            if (result.Success && port != null)
            {
                port.Unserialize(EM.Database, -1, ref result);
                if (result.Success)
                    RemoveFromChildren(port, ref result);
            }
        }

        /// <summary>
        /// The base version yields -1 and empty strings and reports illegalPortNumber, so
        /// CreateChildPorts on a card that does not override this stops at port 1.
        /// </summary>
        public virtual void GetPortTypeAndName(int portNumber, bool isLagPort, out int portId, out string portType, out string portName, ref MethodResult result)
        {
            portId = -1;
            portType = "";
            portName = "";
            result.AddErrorCode(new EMMethodResult(EMErrorCode.illegalPortNumber, portNumber));
        }

        /// <summary>
        /// The base version reports cardMaxVirtualPorts and returns 0.
        /// </summary>
        public virtual int GetFreeVirtualPortNumber(ref MethodResult result)
        {
            result.AddErrorCode(new EMMethodResult(EMErrorCode.cardMaxVirtualPorts));
            return 0;
        }

        public virtual void UnreserveVirtualPortNumber(int portNumber, ref MethodResult result) { }

        public virtual void ReserveVirtualPortNumber(int portNumber, ref MethodResult result) { }

        /// <summary>
        /// Like GetFreeVirtualPortNumber, the base version always fails with cardMaxVirtualPorts.
        /// </summary>
        public virtual int ReserveVirtualPortWithIndex(int index, ref MethodResult result)
        {
            result.AddErrorCode(new EMMethodResult(EMErrorCode.cardMaxVirtualPorts));
            return 0;
        }

        /// <summary>
        /// Ports are numbered from 1 to amount; for example, amount 4 creates ports 1 to 4. An
        /// amount of 0 or less creates none. Ports made before a failure stay in place.
        /// </summary>
        protected void CreateChildPorts(int amount, ref MethodResult result)
        {
            for (int i = 1; i <= amount; i++)
            {
                int id;
                string type, name;
                GetPortTypeAndName(i, false, out id, out type, out name, ref result);
                if (!result.Success)
                    break;

                Port port = AddPort(id, type, i, name, ref result);
                if (!result.Success)
                    break;

                AddToChildren(port, ref result);
            }
        }

        /// <summary>
        /// The base license hooks overwrite result with OK, which discards any errors the caller
        /// had already collected in it.
        /// </summary>
        public virtual void ConsumeCardLicense(ref MethodResult result)
        {
            result = MethodResult.OK;
        }

        public virtual void CheckAndUseCardLicense(ref MethodResult result)
        {
            result = MethodResult.OK;
        }

        public virtual void ReleaseCardLicense(ref MethodResult result)
        {
            result = MethodResult.OK;
        }

        /// <summary>
        /// Leaving result untouched means the base card raises no objection to deletion.
        /// </summary>
        public virtual void CanBeDeleted(ref MethodResult result)
        {         
        }

		/// <summary>
		/// The lookup runs only while no parent card is cached. A failed or empty lookup is not
		/// stored, so it is tried again on the next call.
		/// </summary>
		public Card GetExtensionParentCard()
		{
			if (null == extensionParentCard)
			{
				var node = Parent as INode;
			    if (node != null)
			    {
			        var result = MethodResult.OK;
			        var slot = node.SlotContainer.GetExtensionParentElement(node, this, ref result) as Card;
			        if (result.Success && slot != null)
			        {
			            extensionParentCard = slot;
			        }
			    }
			}
			return extensionParentCard;
		}

		/// <summary>
		/// As with the parent card, a null result keeps the cache empty, so the lookup repeats on
		/// every call until it finds a card.
		/// </summary>
		public Card GetExtensionChildCard()
		{
			if (null == extensionChildCard)
			{
				var node = Parent as INode;
				if (node != null)
				{
					var result = MethodResult.OK;
					var slot = node.SlotContainer.GetExtensionChildElement(node, this, ref result) as Card;
					if (result.Success)
					{
						extensionChildCard = slot;
					}
				}
			}
			return extensionChildCard;
		}
    }
}
