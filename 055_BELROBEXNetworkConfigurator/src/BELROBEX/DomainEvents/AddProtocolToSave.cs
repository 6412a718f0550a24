using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.DomaineventInterfaces;

namespace BELROBEX.DomainEvents
{
    /// <summary>
    /// This class is an transparent encapsulation of the types specified
    /// in DomainEvents.Outbound Interfaces for adding a protocol to save.
    /// 
    /// This is done to avoid cyclic references and namespace trouble.
    /// </summary>
    public class AddProtocolToSave : IAddProtocolToSave
    {	
    	/// <summary>
    	/// This is a plain carrier for the address of the protocol to be saved. The handler behind
    	/// IAddProtocolToSave decides what is done with it.
    	/// </summary>
    	public AddProtocolToSave(Address protocol)
		{
			ProtocolAddress = protocol;
		}

        public Address ProtocolAddress { get; set; }
    }
}
