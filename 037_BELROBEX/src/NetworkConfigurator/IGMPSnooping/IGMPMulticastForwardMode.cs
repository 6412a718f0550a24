using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.PropertyContainer;
using BELROBEX.NetworkConfigurator.Protocol;


namespace BELROBEX.NetworkConfigurator.IGMPSnooping
{
    /// <summary>
    /// IGMPMulticastForwardModeProperty class
    /// </summary>
    public class IGMPMulticastForwardModeProperty : NCPropertyImplementation<int>
    {
        #region Enumerations (1)

        /// <summary>
        /// Multicast forward mode values enumeration.
        /// </summary>
        public enum Values
        {
            /// <summary>
            /// IP Based
            /// </summary>
            IPBased = 1,

            /// <summary>
            /// Mac Based
            /// </summary>
            MacBased = 2,

            /// <summary>
            /// IGMP v2 proxy (the mode PIM interfaces conflict with)
            /// </summary>
            IGMPSNOOP_V2_PROXY = 3,
        }

        #endregion

        #region Methods (1)

        // Public Methods (1) 

        /// <summary>
        /// Value to set when no value is provided.
        /// </summary>
        /// <returns></returns>
        public override int GetDefaultValue()
        {
            // Properties without an explicit value are IP-based, so classic snooping protocols are
            // kept.
            return (int)Values.IPBased;
        }
        #endregion
    }

    /// <summary>
    /// Class representing igmp multicast forward mode.
    /// </summary>
    public class IGMPMulticastForwardMode : GenericNCProperty<int>
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="IGMPMulticastForwardMode" /> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        public IGMPMulticastForwardMode(IGMPSnoopingType parent)
            : base(parent, new IGMPMulticastForwardModeProperty())
        {

        }
        #endregion

        #region Methods

        /// <summary>
        /// Sets data for a property.
        /// </summary>
        /// <param name="data">Data to set.</param>
        /// <param name="setTo">Set to.</param>
        /// <param name="result">Method result.</param>
        /// <param name="forced">Forced</param>
        /// <returns>Returns true if the property value was changed otherwise returns false</returns>
        public override bool SetPropertyData(PropertyData data, SetTo setTo, ref MethodResult result, bool forced = false)
        {
            // Switching to MAC-based forwarding first raises an event so that handlers can veto
            // the change through result. Then, if the value really changed, every classic IGMP
            // snooping protocol under the parent is deleted. Any successful change removes them,
            // not only a change to MAC-based.
            var retVal = false;
            var vlandata = data as GenericPropertyData<int>;
            // Only a change to MacBased raises the event; IP-based values and data of another type
            // skip it.
            if (vlandata != null && vlandata.Value == (int)IGMPMulticastForwardModeProperty.Values.MacBased)
            {
                // The event gets the same MethodResult instance, so errors a handler adds are seen
                // by the Success check below.
                BELROBEX.Common.DomainEvents.Raise<ChangeIGMPSnoopingForwardMode>(new ChangeIGMPSnoopingForwardMode() { Result = result });


            }
            // A failed result, whether from the event handlers or passed in, blocks the value from
            // being stored.
            if (result.Success)
            {
                retVal = base.SetPropertyData(data, setTo, ref result, forced);
                // The base method returns false when the value is unchanged, so setting the same
                // mode again deletes nothing.
                if (retVal)
                {
                    var igmpsParent = Parent as IGMPSnoopingType;

                    if (igmpsParent != null)
                    {
                        // Gets the classic snooping protocols that can no longer coexist with the
                        // new forwarding mode.
                        var igmps_classic = igmpsParent.FindProtocols<IIgmpSnoopingProtocol>(IGMPSnooping.ProtocolTypeName);
                        foreach (var igmpsp in igmps_classic)
                        {
                            var nc = igmpsParent.NetworkConfigurator as Interface.INetworkConfigurator;
                            if (nc != null)
                            {
                                // Deletion errors build up in the same result, but retVal stays
                                // true because the value is already stored.
                                nc.DeleteProtocol(igmpsp as NCProtocol, ref result);
                            }
                        }
                    }
                }
            }
            return retVal;
        }
        #endregion
    }
}
