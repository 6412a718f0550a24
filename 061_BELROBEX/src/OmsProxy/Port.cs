/*
 * Represents a port element that can be attached to a link and stored in the configuration
 * database. Writes to LinkState are routed to the link, and Serialize inserts the port record and,
 * when the port has no id, gives it its database id.
 */
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.ElementManager;
using BELROBEX.IocContainer;
using System;

namespace BELROBEX.OmsProxy
{
    public class Port : Element, IPort
    {
        public Port(int componentId, NetworkElementData data, INetworkElement parent)
            : base(componentId, data, parent)
        {
        }

        public ILink Link { get; set; }

        /// <summary>
        /// Write-only, and ignored while no link is attached. An "ETS Link" keeps the value on this
        /// port and has the link recompute its state; any other link takes the value directly.
        /// </summary>
        public AlarmStateProperty.Values LinkState
        {
            set
            {
                if (Link != null)
                {
                    if (Link.LinkType == "ETS Link")
                    {
                        PortLinkState = value;
                        Link.UpdateLinkState();
                    }
                    else
                    {
                        Link.LinkState = value;
                    }
                }
            }
        }
        public AlarmStateProperty.Values PortLinkState { get; private set; }

        public override void Serialize(IConfigDbAccess database, int transactionId, ref MethodResult result, params object[] serializationInfo)
        {
            int databaseIdParent = Parent.DatabaseId;
            Belrobex_Networkelement networkelement = new Belrobex_Networkelement
            {
                NetworkElement_Number = Number,
                NetworkElement_Name = this.Name,
                NetworkElement_XtranId = Id,
                Lnk_Belrobex_NetworkElements = databaseIdParent == -1 ? null : (int?)databaseIdParent,
                Lnk_Belrobex_Components = ComponentId
            };
            this.DatabaseId = database.InsertNetworkElement(transactionId, networkelement, Type, ref result);

            // An Id of -1 is replaced by the new database id in both the record and the element:
            // an insert returning 57 sets NetworkElement_XtranId and Id to 57.
            if (Id == -1)
            {
                networkelement.NetworkElement_XtranId = DatabaseId;
                database.UpdateNetworkElement(transactionId, networkelement, ref result);
                Id = DatabaseId;
            }
        }
    }
}
