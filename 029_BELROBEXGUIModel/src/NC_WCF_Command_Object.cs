/*
 * Carries one configuration manager change, either element and child addresses with property data
 * or link data, depending on which constructor built it; only Cookie can change afterwards.
 */
using BELROBEX.Common;
using BELROBEX.Common.Model;

namespace BELROBEX.GUIModel
{
    /// <summary>
    ///     Command Object used to transport configuration manager events from the configuration manager listeners to the event
    ///     queue of the GUI model.
    /// </summary>
    public class NC_WCF_Command_Object
    {
        /// <summary>
        /// Used for element events: parentAddress is stored as ElementAddress and LinkData is left
        /// null.
        /// </summary>
        public NC_WCF_Command_Object(NcEventType evttype, Address parentAddress, Address childAddress,
                                     PropertyData prop, NetworkElementData parentData)
        {
            Eventtype = evttype;
            ElementAddress = parentAddress;
            ChildAddress = childAddress;
            PropData = prop;
            LinkData = null;
        }

        /// <summary>
        /// Used for link events: all address and property fields are null, so consumers must check
        /// Eventtype or LinkData before reading them.
        /// </summary>
        public NC_WCF_Command_Object(NcEventType evttype, Links.LinkData linkdata)
        {
            Eventtype = evttype;
            ElementAddress = null;
            ChildAddress = null;
            PropData = null;
            LinkData = linkdata;
        }

        public NcEventType Eventtype { get; private set; }

        public Address ElementAddress { get; private set; }

        public Address ChildAddress { get; private set; }

        public PropertyData PropData { get; private set; }

        public Links.LinkData LinkData { get; private set; }

        /// <summary>
        /// Neither constructor sets it, so it is null until a caller assigns one.
        /// </summary>
        public Cookie Cookie { get; set; }
    }
}
