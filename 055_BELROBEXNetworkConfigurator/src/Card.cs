/*
 * Models a slot card inside a node: the card resolves its owning node through the parent chain,
 * manages its ports as children, and reads card-type and connection-state properties from the
 * element manager to detect conflicts. PortList is rebuilt on every read from the card's own
 * descendants plus any extension child card, and the find, add and replace steps for ports all go
 * through it. Adding and removing ports both change the child collection and raise child
 * notifications, so observers hear of every port change. Subclasses override the extension-card,
 * backend-port and port-selection hooks.
 */
namespace BELROBEX.NetworkConfigurator
{
	using System.Collections.Generic;
	using System.Linq;

	using BELROBEX.NetworkConfigurator.Layer2;
	using BELROBEX.NetworkConfigurator.Service;
	using BELROBEX.ElementManager;
	using BELROBEX.Common.Model;

	using Common;

	public abstract class Card : NetworkElementNC, ICard
	{
		protected Card(Interface.INetworkConfigurator owner, NetworkElementData networkElementData, INetworkElement parent) : base(owner, networkElementData, parent)
		{			
		}

		/// <summary>
		/// Found by walking up the parent chain, so a card that is not under a node gets whatever
		/// GetParent returns for a missing parent.
		/// </summary>
		public INode Node
		{
			get
			{
				return GetParent<INode>();
			}
		}

        public override List<INode> GetInvolvedNodesToLoad()
        {
            return Node.GetInvolvedNodesToLoad();
        }

        /// <summary>
        /// Keeps only children whose address is of type T and whose AddressType is in the given
        /// set. The MethodResult from the base child lookup is not checked.
        /// </summary>
        public override List<T> GetChildren<T>(IEnumerable<AddressType> addressTypes)
        {
            var list = new List<T>();
            var result = new MethodResult();

            foreach (var child in base.GetChildren<INetworkElement>(ref result))
            {
                var address = ((IAddressable)child).Address as T;

                if (address != null && addressTypes.Contains(address.AddressType))
                {
                    list.Add(address);
                }
            }

            return list;
        }
		
		public override List<Address> GetUserManagementComponents()
        {
            return new List<Address>() { Address };
        }
		
		/// <summary>
		/// Compares the node part of the given address with the address of the node this card
		/// belongs to, so any address on the same node counts as related.
		/// </summary>
		public override bool IsRelatedToNode(Address nodeAddress)
		{
            return nodeAddress.NodeAddress.Equals(this.GetNode().Address);
		}

		#region Port methods

		/// <summary>
		/// Built anew on each read by a recursive search for ports, then extended with the
		/// extension child card's ports, so callers get a fresh list and changing it does not
		/// change the card.
		/// </summary>
		public ICollection<INCPort> PortList
		{
			get
			{
				List<INCPort> ports = GetAllChildrenOfType<INCPort>(true);
                ICard extCard = GetExtensionChildCard();
                if (extCard != null)
                {
                    ports.AddRange(extCard.PortList);
                }
				return ports;
			}
		}

		/// <summary>
		/// Adding a port with an address already in use replaces the old port. If no match is found
		/// and the port's parent address equals its own address, the old port is looked for among
		/// the new port's own children. SingleOrDefault throws if two ports share the address.
		/// </summary>
		public void AddPort(INCPort port, ref MethodResult result)
		{
			INCPort existingPort = PortList.SingleOrDefault(p => p.Address.Equals(port.Address));
			if (existingPort == null && port.Address.ParentAddress != null && port.Address.ParentAddress.Equals(port.Address))
			{
				existingPort = port.FindChild<INCPort>(port.Address);
			}
			if (existingPort != null)
			{
				RemovePort(existingPort);
			}
			// A port still attached to another element is refused. Because result is passed in by
			// reference, an error already in it from the caller also stops the add.
			if (port.Parent != null && port.Parent != this)
			{
				result.AddErrorCode(new NCMethodResult(NCErrorCode.portAlreadyInserted, new object[] { port }));
			}
            if (result.Success)
            {
                NotifyChildAdded(port);

                AddToChildren(port, ref result);
            }
		}

		/// <summary>
		/// Scans PortList in order. An exact address match returns that port; a port whose address
		/// is the target's parent address is searched for a child port instead, and the scan stops
		/// there even if that search finds nothing.
		/// </summary>
		public INCPort FindPort(Address portAddress)
		{
			INCPort foundPort = null;
			foreach (INCPort port in PortList)
			{
				Address address = port.Address;
				if (address.Equals(portAddress))
				{
					foundPort = port;
					break;
				}
				else if (portAddress.ParentAddress != null && portAddress.ParentAddress.Equals(address))
				{
					foundPort = port.FindChild<INCPort>(portAddress);
					break;
				}
			}
			return foundPort;
		}

        /// <summary>
        /// Returns the first port whose name matches exactly, or null when none does.
        /// </summary>
        public INCPort FindPort(string portName)
        {
            INCPort foundPort = null;
            foreach (INCPort port in PortList)
            {
                if (port.Name == portName)
                {
                    foundPort = port;
                    break;
                }
            }
            return foundPort;
        }

		/// <summary>
		/// The removal result is discarded, so the removal notice is sent even if the port was not
		/// a child.
		/// </summary>
		public void RemovePort(INCPort port)
		{
			MethodResult removeRes = new MethodResult();
			RemoveFromChildren(port, ref removeRes);
			NotifyChildRemoved(port);
		}

		#endregion

		/// <summary>
		/// Reads the card-type property in both the Measured and Configured selections and reports
		/// a conflict when the Measured list is null or the two values differ.
		/// </summary>
		public bool HasConflictingCardTypes()
		{
			MethodResult result;
			List<PropertyIdentifier> identifiers = new List<PropertyIdentifier>() { new PropertyIdentifier("IfcMgrCardType") };
			List<PropertyData> configCardType = this.GetElementManager().GetPropertyValues(this.Address, identifiers, Selection.Measured, new Cookie(), out result);
			List<PropertyData> detectedCardType = this.GetElementManager().GetPropertyValues(this.Address, identifiers, Selection.Configured, new Cookie(), out result);

			return ((configCardType == null) || (!configCardType[0].GetValue().Equals(detectedCardType[0].GetValue())));
		}

		/// <summary>
		/// True only when the read succeeded and the measured connection state is CONFLICTCARD; a
		/// failed read counts as no conflict.
		/// </summary>
		public bool HasConflictingDetectedCardTypes()
		{
			MethodResult result;
			List<PropertyIdentifier> identifiers = new List<PropertyIdentifier>() { new PropertyIdentifier("ConnectionState") };
			List<PropertyData> detectedConnectionState = this.GetElementManager().GetPropertyValues(this.Address, identifiers, Selection.Measured, new Cookie(), out result);

			return (result.Success && (ConnectionState.Values)detectedConnectionState[0].GetValue() == ConnectionState.Values.CONFLICTCARD);
		}

		/// <summary>
		/// The slot number is the element's Id.
		/// </summary>
		public int SlotNumber
		{
			get
			{
				return Id;
			}
		}
		
		#region Service

		/// <summary>
		/// Every port selection is accepted unless a subclass overrides this.
		/// </summary>
		public virtual bool IsValidPortSelection(IService service, ref MethodResult result)
		{
			return true;
		}

		#endregion service

		public virtual bool HasBackendPorts
		{
			get { return false; }
		}

        public bool IsMeasured => this.Node.IsMeasured;
        public virtual ICard GetExtensionParentCard()
        {
            return null;
        }
        public virtual ICard GetExtensionChildCard()
        {
            return null;
        }
	}
}
