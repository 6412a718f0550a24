/*
 * Event kinds: user add, delete, modify, logoff, keep-alive and switchover.
 */
namespace BELROBEX.EvveLia
{
	public enum UmEventType { UserAdded, UserDeleted, UserModified, UserLogoff, KeepAlive, Switchover }
}
