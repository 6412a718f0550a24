/*
 * Defines the record for network-monitor events: an NmEventType, the monitor id, and whichever
 * payload that event carries. Each constructor sets the event type and id, then fills one payload
 * field chosen by the overload, in every overload but the LinkData one together with
 * CallbackAddress. All other fields keep their default values, so a consumer must read only the
 * field that matches Eventtype.
 */
using System.Collections.Generic;
using BELROBEX.IWCF;
using BELROBEX.Links;
using BELROBEX.GUIModel;
using BELROBEX.Common;
using BELROBEX.IocContainer;

namespace BELROBEX.GUIModel
{
    public class NM_WCF_Command_Object
    {
        public NmEventType Eventtype { get; set; }
        public Address CallbackAddress { get; set; }
        public int NetworkMonitorId { get; set; }
        public AlarmSeverity AlarmSeverity { get; set; }
        /// <summary>
        /// PropData has a private setter, so it can be filled only through the PropertyData
        /// constructor, while every other payload can be overwritten by any code.
        /// </summary>
        public PropertyData PropData { get; private set; }
        public MeasurementSummary MeasurementSummary { get; set; }
        public ResultSummary ResultSummary { get; set; }
        public ResultDetails ResultDetails { get; set; }
        public GroupData GroupData { get; set; }
        public Address OldAddress { get; set; }
        public List<Address> ChildAddresses { get; set; }
        public LinkData LinkData { get; set; }

        /// <summary>
        /// Which overload runs depends on the static type of the argument after the id and address,
        /// so the caller's argument type decides which payload field is filled.
        /// </summary>
        public NM_WCF_Command_Object(NmEventType nmEventType, int nmId, Address elementAddress,
            AlarmSeverity alarmSeverity)
        {
            Eventtype = nmEventType;
            NetworkMonitorId = nmId;
            CallbackAddress = elementAddress;
            AlarmSeverity = alarmSeverity;
        } 

        /// <summary>
        /// Carries no payload beyond the address; AlarmSeverity and every payload field keep their
        /// defaults.
        /// </summary>
        public NM_WCF_Command_Object(NmEventType nmEventType, int nmId,
                Address elementAddress)
        {
            Eventtype = nmEventType;
            NetworkMonitorId = nmId;
            CallbackAddress = elementAddress;
        }

        /// <summary>
        /// The only overload without an element address: CallbackAddress is left unset and LinkData
        /// alone identifies the subject.
        /// </summary>
        public NM_WCF_Command_Object(NmEventType nmEventType, int nmId,
            LinkData linkData)
        {
            Eventtype = nmEventType;
            NetworkMonitorId = nmId;
            LinkData = linkData;
        }

        public NM_WCF_Command_Object(NmEventType nmEventType, int nmId,
                Address elementAddress,
                MeasurementSummary summary)
        {
            Eventtype = nmEventType;
            NetworkMonitorId = nmId;
            CallbackAddress = elementAddress;
            MeasurementSummary = summary;
        }

        public NM_WCF_Command_Object(NmEventType nmEventType, int nmId,
                Address elementAddress,
                ResultSummary summary)
        {
            Eventtype = nmEventType;
            NetworkMonitorId = nmId;
            CallbackAddress = elementAddress;
            ResultSummary = summary;
        }

        public NM_WCF_Command_Object(NmEventType nmEventType, int nmId,
                Address elementAddress,
                ResultDetails details)
        {
            Eventtype = nmEventType;
            NetworkMonitorId = nmId;
            CallbackAddress = elementAddress;
            ResultDetails = details;
        }

        public NM_WCF_Command_Object(NmEventType nmEventType, int nmId,
                Address elementAddress,
                GroupData groupData)
        {
            Eventtype = nmEventType;
            NetworkMonitorId = nmId;
            CallbackAddress = elementAddress;
            GroupData = groupData;
        }

        /// <summary>
        /// Two addresses are kept, CallbackAddress from elementAddress and OldAddress from
        /// oldAddress; passing them swapped still compiles but reverses their meaning.
        /// </summary>
        public NM_WCF_Command_Object(NmEventType nmEventType, int nmId,
                Address elementAddress,
                Address oldAddress)
        {
            Eventtype = nmEventType;
            NetworkMonitorId = nmId;
            CallbackAddress = elementAddress;
            OldAddress = oldAddress;
        }

        /// <summary>
        /// The list reference is stored as passed, so later changes the caller makes to it show
        /// through ChildAddresses.
        /// </summary>
        public NM_WCF_Command_Object(NmEventType nmEventType, int nmId,
                Address elementAddress,
                List<Address> childAddresses)
        {
            Eventtype = nmEventType;
            NetworkMonitorId = nmId;
            CallbackAddress = elementAddress;
            ChildAddresses = childAddresses;
        }

        public NM_WCF_Command_Object(NmEventType nmEventType, int nmId,
                Address elementAddress,
                PropertyData propertyData)
        {
            Eventtype = nmEventType;
            NetworkMonitorId = nmId;
            CallbackAddress = elementAddress;
            PropData = propertyData;
        }

    }
}
