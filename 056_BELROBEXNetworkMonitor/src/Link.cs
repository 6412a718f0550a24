/*
 * Represents a link between two ports, with an alarm state property derived from the port states
 * and storage in the configuration database. The address combines both endpoint addresses with
 * DbId and the component id given at construction, so it changes once Serialize records the
 * database id. UpdateLinkState has to be called after endpoint states change for the alarm state
 * to follow. Unserialize deletes the row whose id a previous Serialize stored in DbId.
 */
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.ElementManager;
using BELROBEX.IocContainer;
using BELROBEX.Links;

namespace BELROBEX.NetworkMonitor
{
    public class Link : ILink
    {
        public void Dispose()
        {

        }

        /// <summary>
        /// This component id goes only into the address. Serialize takes its component id from
        /// serializationInfo instead.
        /// </summary>
        int componentId;

        public Link(IPort firstEndPoint, IPort secondEndPoint, string linkType, int componentId)
        {
            FirstEndPoint = firstEndPoint;
            SecondEndPoint = secondEndPoint;
            this.componentId = componentId;
            LinkType = linkType;
            // Registers the alarm state property, which UpdateLinkState later fetches by name and
            // writes without checking for null.
            AddProperty(new Information<int>(this, new AlarmStateProperty(), new AlarmStatePropertyValueNM<int>()));
        }

        public IPort FirstEndPoint { get; set; }
        public IPort SecondEndPoint { get; set; }
        public string LinkType { get; set; }
        public int DbId { get; set; }

        public Address ElementAddress { get { return new LinkAddress(FirstEndPoint.ElementAddress, SecondEndPoint.ElementAddress, DbId, componentId); } }

        public INMStateNotificationHandler StateNotificationHandler
        { 
            get { return IoContainer.Container.GetInstanceOfTypeByName<INMStateNotificationHandler>("LinkStateChanges"); }
        }

        public void UpdateLinkState()
        {
            var alarmState = GetProperty(typeof(AlarmStateProperty).Name) as Information<int>;
            // Stores the higher of the two endpoint states, taking the first endpoint's value on a
            // tie.
            alarmState.Value = (int)(FirstEndPoint.EndPointState >= SecondEndPoint.EndPointState ? FirstEndPoint.EndPointState : SecondEndPoint.EndPointState);
        }
        public LinkData LinkData
        {
            get
            {
                // Built fresh on each read from the current address and link type.
                return new LinkData
                {
                    LinkAddress = ElementAddress as LinkAddress,
                    LinkType = LinkType,
                    LinkName = ""
                };
            }
        }

        public void Serialize(IConfigDbAccess database, int transactionId, ref MethodResult result, params object[] serializationInfo)
        {
            var linkComponentId = -1;
                // The component id is taken only when exactly one item is passed, and -1
                // otherwise. The item is unboxed as int, so a value of another type throws
                // InvalidCastException.
                if (serializationInfo.Length == 1) linkComponentId = (int)serializationInfo[0];

                var link = new Belrobex_Link
                {
                    Lnk_Belrobex_NetworkElements_Endpoint1 = FirstEndPoint.DatabaseId,
                    Lnk_Belrobex_NetworkElements_Endpoint2 = SecondEndPoint.DatabaseId,
                    Link_LinkType = LinkType,
                    Lnk_Belrobex_Components = linkComponentId
                };

                // The id returned by InsertLink becomes DbId, which also changes ElementAddress.
                DbId = (int)database.InsertLink(transactionId, link, ref result);
        }
        public void Deserialize(IConfigDbAccess database, ref MethodResult result, params object[] deserializationInfo)
        {
                // Always throws, so links are only inserted and deleted through this class.
                throw new System.NotSupportedException();
        }
        public void Unserialize(IConfigDbAccess database, int transactionId, ref MethodResult result)
        {
            // Deletes the row by DbId within the given transaction, with errors reported through
            // result.
            database.DeleteLink(transactionId, DbId, ref result);

        }


        /// <summary>
        /// Stores the link's properties. Every property method below forwards to it.
        /// </summary>
        private IPropertyContainer propertyContainerImpl = new PropertyContainer();

        public List<IProperty> Properties
        {
            get { return propertyContainerImpl.Properties; }
        }

        public void AddProperty(IProperty property)
        {
            propertyContainerImpl.AddProperty(property);
        }

        public IProperty GetProperty(string propertyName)
        {
            return propertyContainerImpl.GetProperty(propertyName);
        }

        public IProperty GetProperty(string propertyName, ref MethodResult result)
        {
            return propertyContainerImpl.GetProperty(propertyName, ref result);
        }

        public IProperty GetProperty(PropertyIdentifier propertyIdentifier, ref MethodResult result)
        {
            return propertyContainerImpl.GetProperty(propertyIdentifier, ref result);
        }

        public NullableValue<T> GetPropertyValue<T>(string propertyName, Selection selection)
        {
            return propertyContainerImpl.GetPropertyValue<T>(propertyName, selection);
        }

        public bool SetPropertyValue(PropertyData data, SetTo setTo, ref MethodResult result)
        {
            return propertyContainerImpl.SetPropertyValue(data, setTo, ref result);
        }

        public List<string> GetPropertyNames()
        {
            return propertyContainerImpl.GetPropertyNames();
        }

        public void CompletePropertyIdentifier(ref PropertyIdentifier propertyIdentifier)
        {
            propertyContainerImpl.CompletePropertyIdentifier(ref propertyIdentifier);
        }
    }
}
