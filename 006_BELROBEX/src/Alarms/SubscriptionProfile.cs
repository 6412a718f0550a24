/*
 * Describes which alarm changes a subscriber wants, as a serializable value that can only be built
 * through static factory methods. Each factory sets the subscription kind, and SpecificTypeAlarms
 * also records the alarm type to match. The two private fields are the serialized data members,
 * and read-only properties expose them.
 */
using BELROBEX.Common;
using System;
using System.Runtime.Serialization;

namespace BELROBEX.Alarms
{
    [DataContract]
    public class SubscriptionProfile
    {
        public enum AlarmSubscriptionType
        {
            [EnumMember]
            AllChanges,
            [EnumMember]
            OnlyMyAlarms,
            [EnumMember]
            AlarmType,
            [EnumMember]
            TileNotifications,
        };

        /// <summary>
        /// Private, so profiles can only come from the factories below; the default kind is
        /// AllChanges.
        /// </summary>
        private SubscriptionProfile()
        {
            this.type = AlarmSubscriptionType.AllChanges;
        }

        public static SubscriptionProfile AllChanges()
        {
            return new SubscriptionProfile()
            {
                type = AlarmSubscriptionType.AllChanges
            };
        }

        public static SubscriptionProfile OnlyMyAlarms()
        {
            return new SubscriptionProfile()
            {
                type = AlarmSubscriptionType.OnlyMyAlarms
            };
        }

        public static SubscriptionProfile SpecificTypeAlarms(AlarmType type)
        {
            return new SubscriptionProfile()
            {
                type = AlarmSubscriptionType.AlarmType,
                alarmType = type
            };
        }

        public static SubscriptionProfile TileNotifications()
        {
            return new SubscriptionProfile()
            {
                type = AlarmSubscriptionType.TileNotifications
            };
        }


        [DataMember]
        private AlarmSubscriptionType type;
        /// <summary>
        /// Only SpecificTypeAlarms sets it; for every other kind it keeps the enum's default value,
        /// so read Type only when SubscriptionType is AlarmType.
        /// </summary>
        [DataMember]
        private AlarmType alarmType;

        public AlarmSubscriptionType SubscriptionType
        {
            get { return this.type; }
        }

        public AlarmType Type
        {
            get { return this.alarmType; }
        }




    }
}
