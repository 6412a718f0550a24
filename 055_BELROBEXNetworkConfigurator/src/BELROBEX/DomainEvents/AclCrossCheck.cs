using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator;

namespace BELROBEX.DomainEvents
{
	/// <summary>
	/// Domain event used to check if the IPv6 ACL can be added because the IPv6 protocol is enabled on this port
	/// </summary>
	public class AclCrossCheck : IDomainEvent
	{
		/// <summary>
		/// The port.
		/// </summary>
		public INCPort Port { get; set; }

		/// <summary>
		/// The Service.
		/// </summary>
		public IService Service { get; set; }

		/// <summary>
		/// The first enabled acl protocol, (can be null)
		/// </summary>
		public INCProtocol EnabledAclProtocol { get; set; }

		/// <summary>
		/// EnabledAclProtocol starts as null and is filled by a handler with the first enabled ACL
		/// protocol. If it is still null afterwards, no handler reported one.
		/// </summary>
		public AclCrossCheck(INCPort port,IService service)
		{
            Port = port;
            Service = service;
            // The null assignment states the starting answer outright, even though a new property
            // would already be null.
            EnabledAclProtocol = null;

		}
	}
}
