/*
 * Holds the OSPF settings of one interface inside a VRF: IP address, retransmit and transmit-delay
 * timers, priority, hello and dead intervals, cost, authentication with either a plain key or a
 * message-digest key, the passive flag and the interface type. The constructors give the same
 * defaults; callers then adjust them and run Validate, which appends an error to the shared
 * MethodResult for each bad value instead of throwing. The two key properties exclude each other:
 * a non-empty value in one empties the other. Equals and GetHashCode cover every setting except
 * OwnerAddress.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Wizard;
using System;
using System.Runtime.Serialization;

namespace BELROBEX.NetworkConfigurator.OSPF
{
    [Serializable]
    [DataContract]
    public class VrfInterfaceDetail
    {
        #region Private variables

        /// <summary>
        /// Upper bounds for Validate: Priority must fit in 0..255, and HelloInterval and Cost in
        /// 1..65535.
        /// </summary>
        private const int Max8BitValue = 255;
        private const int Max16BitValue = 65535;

        /// <summary>
        /// Backing fields serialized directly because AuthenticationKey and MessageDigestKey are
        /// not data members. Deserialization therefore restores both as stored, without the setters
        /// emptying one of them.
        /// </summary>
        [DataMember]
        private string authenticationKeyValue;
        [DataMember]
        private string messageDigestKeyValue;
        #endregion

        #region Constructors

        public VrfInterfaceDetail(Address vrfAddress, Address interfaceAddress)
        {
            this.VrfAddress = vrfAddress;
            this.InterfaceAddress = interfaceAddress;
            this.SetDefaults();
        }

        /// <summary>
        /// The only constructor that sets OwnerAddress, which has a private setter; every other
        /// constructor leaves it null.
        /// </summary>
        public VrfInterfaceDetail(Address vrfAddress, Address interfaceAddress, Address ownerAddress)
        {
            this.VrfAddress = vrfAddress;
            this.InterfaceAddress = interfaceAddress;
            this.OwnerAddress = ownerAddress;
            this.SetDefaults();
        }

        /// <summary>
        /// Shared defaults are retransmit 5, transmit delay 1, priority 1, hello 10, dead 40 and
        /// cost 10, with authentication on, both keys and IpAddress empty, not passive and
        /// broadcast type. These values all pass the numeric checks in Validate. The keys are set
        /// to empty in turn, so neither setter clears the other.
        /// </summary>
        private void SetDefaults()
        {
            this.IpAddress = "";
            this.RetransmitInterval = 5;
            this.TransmitDelay = 1;
            this.Priority = 1;
            this.HelloInterval = 10;
            this.DeadInterval = 40;
            this.Cost = 10;
            this.Authentication = true;
            this.AuthenticationKey = "";
            this.MessageDigestKey = "";
            this.Passive = false;
            this.InterfaceType = OSPFInterfaceType.Broadcast;
        }

        /// <summary>
        /// create instance of class with specified vrf and interface ID
        /// </summary>
        public VrfInterfaceDetail(Address vrfAddress, Address interfaceAddress, string ipAddress)
        {
            // Same defaults as SetDefaults, except that IpAddress comes from the caller.
            this.VrfAddress = vrfAddress;
            this.InterfaceAddress = interfaceAddress;
            this.IpAddress = ipAddress;
            this.RetransmitInterval = 5;
            this.TransmitDelay = 1;
            this.Priority = 1;
            this.HelloInterval = 10;
            this.DeadInterval = 40;
            this.Cost = 10;
            this.Authentication = true;
            this.AuthenticationKey = "";
            this.MessageDigestKey = "";
            this.Passive = false;
            this.InterfaceType = OSPFInterfaceType.Broadcast;
        }

        /// <summary>
        /// Copies each argument as given, with no range checks. AuthenticationKey is assigned
        /// before MessageDigestKey, so if both arguments are non-empty the digest-key setter
        /// empties the plain key and only the message-digest key remains.
        /// </summary>
        public VrfInterfaceDetail(string ipAddress, Address vrfAddress, Address interfaceAddress, int retransmitInterval, int transmitDelay,
            int priority, int helloInterval, int deadInterval, int cost, bool authentication, string authenticationKey,
            string messageDigestKey, bool passive, OSPFInterfaceType interfaceType)
        {
            this.IpAddress = ipAddress;
            this.VrfAddress = vrfAddress;
            this.InterfaceAddress = interfaceAddress;
            this.RetransmitInterval = retransmitInterval;
            this.TransmitDelay = transmitDelay;
            this.Priority = priority;
            this.HelloInterval = helloInterval;
            this.DeadInterval = deadInterval;
            this.Cost = cost;
            this.Authentication = authentication;
            this.AuthenticationKey = authenticationKey;
            this.MessageDigestKey = messageDigestKey;
            this.Passive = passive;
            this.InterfaceType = interfaceType;
        }

        /// <summary>
        /// Leaves all three addresses null. VrfAddress and InterfaceAddress must be set before
        /// GetHashCode or Equals is called, since both call methods on them.
        /// </summary>
        public VrfInterfaceDetail()
        {
            this.IpAddress = "";
            this.RetransmitInterval = 5;
            this.TransmitDelay = 1;
            this.Priority = 1;
            this.HelloInterval = 10;
            this.DeadInterval = 40;
            this.Cost = 10;
            this.Authentication = true;
            this.AuthenticationKey = "";
            this.MessageDigestKey = "";
            this.Passive = false;
            this.InterfaceType = OSPFInterfaceType.Broadcast;
        }
        #endregion
        #region Public members
        [DataMember]
        public string IpAddress { get; set; }
        [DataMember]
        public Address VrfAddress { get; set; }
        [DataMember]
        public Address OwnerAddress { get; private set; }
        [DataMember]
        public Address InterfaceAddress { get; set; }
        [DataMember]
        public int RetransmitInterval { get; set; }
        [DataMember]
        public int TransmitDelay { get; set; }
        [DataMember]
        public int Priority { get; set; }
        [DataMember]
        public int HelloInterval { get; set; }
        [DataMember]
        public int DeadInterval { get; set; }
        [DataMember]
        public int Cost { get; set; }
        [DataMember]
        public bool Authentication { get; set; }

        /// <summary>
        /// OSPF Interface Type
        /// </summary>
        [DataMember]
        public OSPFInterfaceType InterfaceType { get; set; }

        public string AuthenticationKey
        {
            get
            {
                return this.authenticationKeyValue;
            }
            set
            {
                this.authenticationKeyValue = value;
                // Any value other than the empty string, null included, empties MessageDigestKey.
                // That assignment passes the empty string, so the other setter does not clear back
                // and the two setters never loop.
                if (value != "")
                    this.MessageDigestKey = "";
            }
        }

        public string MessageDigestKey
        {
            get
            {
                return this.messageDigestKeyValue;
            }
            set
            {
                this.messageDigestKeyValue = value;
                // Mirror of AuthenticationKey: a non-empty or null digest key empties the plain
                // key. For example, setting "abc" here while AuthenticationKey is "xyz" leaves
                // AuthenticationKey empty.
                if (value != "")
                    this.AuthenticationKey = "";
            }
        }

        [DataMember]
        public bool Passive { get; set; }
        #endregion

        #region Public functions
        /// <summary>
        /// Adds the hash codes of the settings Equals compares, so equal objects get equal sums,
        /// and OwnerAddress is left out of both. Every reference-typed member used here must be
        /// non-null.
        /// </summary>
        public override int GetHashCode()
        {
            return VrfAddress.GetHashCode() + InterfaceAddress.GetHashCode() + IpAddress.GetHashCode() + RetransmitInterval.GetHashCode() +
                TransmitDelay.GetHashCode() + Priority.GetHashCode() + HelloInterval.GetHashCode() + DeadInterval.GetHashCode() +
                Cost.GetHashCode() + Authentication.GetHashCode() + AuthenticationKey.GetHashCode() + MessageDigestKey.GetHashCode()
                + Passive.GetHashCode() + InterfaceType.GetHashCode();
        }

        public override string ToString()
        {
            
            // Joins every compared setting with '|', including both keys as plain text.
            return VrfAddress + "|" + InterfaceAddress + "|" + IpAddress + "|" + RetransmitInterval.ToString() + "|" + 
                TransmitDelay.ToString() +"|" + Priority.ToString() + "|" + HelloInterval.ToString() + "|" +
                DeadInterval.ToString() + "|" + Cost.ToString() + "|" + Authentication.ToString() + "|" + AuthenticationKey + "|" +
                MessageDigestKey + "|" + Passive.ToString() + "|" + InterfaceType.ToString(); 
        }

        /// <summary>
        /// Requires this object's two addresses, IpAddress and both keys to be non-null. The nested
        /// checks return false at the first differing setting and reach the InterfaceType
        /// comparison only when all the others match.
        /// </summary>
        public override bool Equals(object obj)
        {
            VrfInterfaceDetail vrfInterfaceEquality = obj as VrfInterfaceDetail;
            if (vrfInterfaceEquality == null)
                return false;
            else
            {
                if (this.VrfAddress.Equals(vrfInterfaceEquality.VrfAddress) && this.InterfaceAddress.Equals(vrfInterfaceEquality.InterfaceAddress)
                    && this.IpAddress.Equals(vrfInterfaceEquality.IpAddress))
                {
                    if (this.RetransmitInterval.Equals(vrfInterfaceEquality.RetransmitInterval))
                    {
                        if (this.TransmitDelay.Equals(vrfInterfaceEquality.TransmitDelay))
                        {
                            if (this.Priority.Equals(vrfInterfaceEquality.Priority))
                            {
                                if (this.HelloInterval.Equals(vrfInterfaceEquality.HelloInterval))
                                {
                                    if (this.DeadInterval.Equals(vrfInterfaceEquality.DeadInterval))
                                    {
                                        if (this.Cost.Equals(vrfInterfaceEquality.Cost))
                                        {
                                            if (this.Authentication.Equals(vrfInterfaceEquality.Authentication) && this.AuthenticationKey.Equals(vrfInterfaceEquality.AuthenticationKey) 
                                                && this.MessageDigestKey.Equals(vrfInterfaceEquality.MessageDigestKey))
                                            {
                                                if (this.Passive.Equals(vrfInterfaceEquality.Passive))
                                                    return this.InterfaceType.Equals(vrfInterfaceEquality.InterfaceType);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                return false;

            }
        }

        /// <summary>
        /// Checks for authentication key length and not containing specific chars
        /// </summary>
        /// <param name="authenticationKey"></param>
        /// <param name="result"></param>
        public static void CheckAuthenticationTextOrMD5(string authenticationKey, ref MethodResult result)
        {
            // Eight characters pass and nine fail. Both checks always run, so a ten-character key
            // that also fails the alphanumeric test adds two errors. The key must be non-null.
            if (authenticationKey.Length > 8)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.OSPFAuthenticationMaxLength, authenticationKey));
            }
                

            if(!authenticationKey.IsAlphanumericOnly())
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.OSPFAuthenticationAlphanumericOnly, authenticationKey));
            }
        }

        /// <summary>
        /// Validate Area and VRF Interface Parameters
        /// </summary>
        /// <param name="result"></param>
        public void Validate(ref MethodResult result)
        {
            // Each check is independent and only appends, so one call can report several errors.
            // For example, Priority 300 with Cost 0 adds an invalid-priority error and an
            // invalid-cost error.
            if (this.HelloInterval < 1 || this.HelloInterval > Max16BitValue)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.OSPFInvalidHelloInterval, HelloInterval));
            }

            if (this.Priority < 0 || this.Priority > Max8BitValue)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.OSPFInvalidPriority, this.Priority));
            }

            // Since no int exceeds int.MaxValue, this accepts any non-negative dead interval.
            if (this.DeadInterval < 0 || this.DeadInterval > int.MaxValue)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.OSPFInvalidDeadInterval, this.DeadInterval));
            }

            // Transmit delay and retransmit interval share the range 0..3600.
            if (this.TransmitDelay < 0 || this.TransmitDelay > 3600)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.OSPFInvalidTransmitDelay, this.TransmitDelay));
            }

            if (this.RetransmitInterval < 0 || this.RetransmitInterval > 3600)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.OSPFInvalidRetransmitInterval, this.RetransmitInterval));
            }

            if (this.Cost < 1 || this.Cost > Max16BitValue)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.OSPFInvalidCost, this.Cost));
            }

            // Both keys are checked even when one is empty, as it is after the other key has been
            // set.
            VrfInterfaceDetail.CheckAuthenticationTextOrMD5(AuthenticationKey, ref result);
            VrfInterfaceDetail.CheckAuthenticationTextOrMD5(MessageDigestKey, ref result);
        }
        #endregion
    }
}
