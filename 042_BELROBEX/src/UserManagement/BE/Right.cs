/*
 * Serializable access right that pairs an Address with a RightState.
 */
using System.Runtime.Serialization;
using BELROBEX.Common;

namespace BELROBEX.UserManagement.BE
{
    [DataContract]
   public class Right 
    {
        [DataMember]
        private Address rightAddress;

        [DataMember]
        private RightState rightState;

        /// <summary>
        /// Protected, so outside code creates instances through CreateRight, which fills both
        /// fields through an object initializer; derived classes can still call it.
        /// </summary>
        protected Right() {}

        public static Right CreateRight(Address address, RightState rightState)
        {
            return new Right () { rightAddress = address, rightState = rightState};
        }

        public Address RightAddress
        {
            get { return rightAddress; }
            set { rightAddress = value; }
        }

        public RightState RightState
        {
            get { return rightState; }
            set { rightState = value; }
        }
    }
}
