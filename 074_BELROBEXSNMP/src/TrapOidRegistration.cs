using System;
using BELROBEX.Common;
using BELROBEX.Common.Util;

namespace BELROBEX.SNMP
{
    /// <summary>
    /// A property that a trap can update: the notification server hands it the trap's value and
    /// the sub-index that followed the registered OID.
    /// </summary>
    public interface ITrapProperty
    {
        void UpdateSnmpValue(Object value, String index);
    }

    /// <summary>
    /// An element whose trap OIDs the notification server maps to its properties.
    /// </summary>
    public interface ITrapOidRegistrationOwner : IAddressedElement
    {
        TrapOidRegistration TrapOidRegistration { get; }
    }

    /// <summary>
    /// The trap OIDs of one element and the properties each one updates. The notification server
    /// keeps a reference to OidToProperty, so later registrations are seen there.
    /// </summary>
    public class TrapOidRegistration
    {
        public ThreadsafeDictionary<String, ThreadsafeList<ITrapProperty>> OidToProperty { get; } = new ThreadsafeDictionary<String, ThreadsafeList<ITrapProperty>>();

        public void RegisterOidPropertyTranslation(String oid, ITrapProperty property)
        {
            lock (OidToProperty)
            {
                ThreadsafeList<ITrapProperty> properties;
                if (!OidToProperty.TryGetValue(oid, out properties))
                {
                    properties = new ThreadsafeList<ITrapProperty>();
                    OidToProperty[oid] = properties;
                }
                if (!properties.Contains(property))
                    properties.Add(property);
            }
        }

        public void UnregisterOidPropertyTranslation(String oid, ITrapProperty property)
        {
            lock (OidToProperty)
            {
                ThreadsafeList<ITrapProperty> properties;
                if (OidToProperty.TryGetValue(oid, out properties))
                {
                    properties.Remove(property);
                    if (properties.Count == 0)
                        OidToProperty.Remove(oid);
                }
            }
        }
    }
}
