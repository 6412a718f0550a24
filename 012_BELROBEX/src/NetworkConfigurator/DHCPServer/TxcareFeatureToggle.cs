namespace BELROBEX.NetworkConfigurator.DHCPServer
{
    #region << Using >>
    using System;
    using System.ComponentModel;
    using BELROBEX.Common;
    using System.Runtime.Serialization;
    using BELROBEX.TxcareFeatureToggles;

    #endregion

    /// <summary>
    /// Feature DHCP server
    /// </summary>
    public class FeatureDHCPServer : TxcareFeatureToggle
    {
        /// <summary>
        /// Gets a value if toggle is enabled by default
        /// </summary>
        protected override bool EnabledByDefault => false;
    }

    /// <summary>
    /// Structure for managing a DHCP option
    /// </summary>
    [DataContract(Namespace = "BELROBEX")]
    public class DHCPOption
    {
        #region << Options >>
        /// <summary>
        /// Types for DHCP Option value
        /// </summary>
        [DataContract]
        public enum DhcpOptionsType
        {
            /// <summary>
            /// The member names are part of the data contract and of the text that ToString writes
            /// and FromString reads back. They also form the translation keys "DhcpOptionType" +
            /// name, so renaming one changes all three.
            /// </summary>
            [EnumMember]
            ip = 0,
            [EnumMember]
            hex,
            [EnumMember]
            ascii
        }
        #endregion

        #region << Constructors >>
        /// <summary>
        /// Create a new DHCP option
        /// </summary>
        /// <param name="iIPPool">Pool to which the option belongs</param>
        /// <param name="iNumber">Option number</param>
        /// <param name="iValue">Option value</param>
        /// <param name="iType">Option type</param>
        public DHCPOption(string iIPPool, string iNumber, string iValue, DhcpOptionsType iType)
        {
            IPPool = iIPPool;
            Number = iNumber;
            Value = iValue;
            Type = iType;
        }

        /// <summary>
        /// Create an empty DHCP option
        /// </summary>
        public DHCPOption()
        {
            // Empty strings rather than null, so Equals, the hash code and IsValidForPool can test
            // these fields. FromString starts from these defaults.
            IPPool = string.Empty;
            Number = string.Empty;
            Value = string.Empty;
            Type = DhcpOptionsType.ip;
        }
        #endregion

        #region << Properties >>

        /// <summary>
        /// Option number
        /// </summary>
        [DataMember]
        public string Number { get; set; }

        /// <summary>
        /// Option value
        /// </summary>
        [DataMember]
        public string Value { get; set; }

        /// <summary>
        /// Option Type
        /// </summary>
        [DataMember]
        public DhcpOptionsType Type { get; set; }

        /// <summary>
        /// IP Option DHCP Pool
        /// </summary>
        [DataMember]
        public string IPPool { get; set; }
        #endregion

        #region Methods

        /// <summary>
        /// Check if objects are equals
        /// </summary>
        /// <param name="obj">Given object</param>
        /// <returns>True if equeals</returns>
        public override bool Equals(object obj)
        {
            DHCPOption otherObject = obj as DHCPOption;
            if (otherObject == null)
            {
                return false;
            }

            // All four fields take part, as in GetHashCode, so equal options hash alike.
            if (Number.Equals(otherObject.Number) && Type.Equals(otherObject.Type) && Value.Equals(otherObject.Value) && IPPool.Equals(otherObject.IPPool))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Check if 2 objects are equal
        /// </summary>
        /// <param name="other">Object to compare</param>
        /// <returns>True if equal</returns>
        protected bool Equals(DHCPOption other)
        {
            // Same comparison as the public overload, but string.Equals treats two null fields as
            // equal. other must not be null.
            return string.Equals(Number, other.Number) && string.Equals(Value, other.Value) && Type == other.Type && string.Equals(IPPool, other.IPPool);
        }

        /// <summary>
        /// Get hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // unchecked lets the multiply wrap on overflow instead of throwing in a checked build.
            // 397 is an odd prime that spreads each field's bits before the XOR.
            unchecked
            {
                int hashCode = Number != null ? Number.GetHashCode() : 0;
                hashCode = (hashCode * 397) ^ (Value != null ? Value.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (int)Type;
                hashCode = (hashCode * 397) ^ (IPPool != null ? IPPool.GetHashCode() : 0);
                return hashCode;
            }
        }

        /// <summary>
        /// Gets the object with same option number
        /// </summary>
        /// <param name="options">List of all options</param>
        /// <returns>Same option</returns>
        public DHCPOption GetSameOptionFromList(System.Collections.Generic.List<DHCPOption> options)
        {
            foreach (var op in options)
            {
                // Matches on Number alone; pool, type and value are ignored and the first match
                // wins. Returns null when no option has this number.
                if (op.Number.Equals(Number))
                {
                    return op;
                }
            }

            return null;
        }

        /// <summary>
        /// Get object as string
        /// </summary>
        /// <returns>Object</returns>
        public override string ToString()
        {
            string result = string.Empty;
            foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(this))
            {
                if (property.PropertyType == typeof(bool) || property.PropertyType == typeof(int) || property.PropertyType == typeof(string) || property.PropertyType == typeof(DhcpOptionsType))
                {
                    result += property.Name + "=" + property.GetValue(this) + "|";
                }
            }

            return result;
        }

        /// <summary>
        /// Update properties with string values
        /// </summary>
        /// <param name="input">String to parse</param>
        /// <returns>Object with updated values</returns>
        public static DHCPOption FromString(string input)
        {
            // Starts from the empty defaults, so a key absent from the input leaves its property
            // empty, or ip for Type.
            DHCPOption currentDhcpOption = new DHCPOption();
            foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(currentDhcpOption))
            {
                Type type = property.PropertyType;
                if (type == typeof(bool) || type == typeof(int) || type == typeof(string) || type == typeof(DhcpOptionsType))
                {
                    string compareValue = property.Name + "=";
                    if (input.Contains(compareValue))
                    {
                        // LastIndexOf makes the last occurrence of a key win. The value runs to
                        // the next '|', so a value that holds '|' is cut there.
                        int startIndex = input.LastIndexOf(compareValue) + compareValue.Length;
                        int stopIndex = input.IndexOf('|', startIndex);
                        // Without a closing '|' the property keeps its default.
                        if (startIndex != -1 && stopIndex != -1)
                        {
                            if (type == typeof(bool))
                            {
                                property.SetValue(currentDhcpOption, Convert.ToBoolean(input.Substring(startIndex, stopIndex - startIndex)));
                            }
                            else if (type == typeof(int))
                            {
                                property.SetValue(currentDhcpOption, Convert.ToInt32(input.Substring(startIndex, stopIndex - startIndex)));
                            }
                            else if (property.PropertyType == typeof(DhcpOptionsType))
                            {
                                // Case-insensitive; a name that matches no member makes Enum.Parse
                                // throw.
                                property.SetValue(currentDhcpOption, (DhcpOptionsType)Enum.Parse(typeof(DhcpOptionsType), input.Substring(startIndex, stopIndex - startIndex), true));
                            }
                            else
                            {
                                property.SetValue(currentDhcpOption, input.Substring(startIndex, stopIndex - startIndex));
                            }
                        }
                    }
                }
            }

            return currentDhcpOption;
        }

        /// <summary>
        /// Verify if this dhcp option is compatible with given pool ip
        /// </summary>
        /// <param name="dhcpPool">Dhcp pool to compare with</param>
        /// <param name="result">Operation result</param>
        public void IsValidForPool(DHCPPool dhcpPool, out MethodResult result)
        {
            result = MethodResult.OK;
            // Checks run in order and stop at the first failure, so result carries at most one of
            // these option codes.
            if (Number == string.Empty)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.DHCPServerOptionNumberCanNotBeEmpty));
                return;
            }

            // Number must be decimal text in the range 1 to 255 inclusive; anything else adds the
            // out-of-range code.
            int number;
            if (!int.TryParse(Number, out number) || number < 1 || number > 255)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.DHCPServerOptionInvalidNumber, 1, 255));
                return;
            }

            if (Value == string.Empty)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.DHCPServerOptionValueCanNotBeEmpty));
                return;
            }

            if (Type == DhcpOptionsType.ip)
            {
                // FromStringNoSuffix records its own failure in result. The option code with the
                // value is added next to it.
                IPAddressHelper.FromStringNoSuffix(Value, ref result);
                if (!result.Success)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.DHCPServerOptionValueShouldBeIpAddress, Value));
                    return;
                }
            }

            // The limit counts characters of the text: 256 characters pass and 257 fail.
            if (Type == DhcpOptionsType.hex && Value.Length > 256)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.DHCPServerOptionValueLengthExceeded, 256));
                return;
            }
        }
        #endregion
    }

    /// <summary>
    /// Structure for managing a DHCP excluded range
    /// </summary>
    [DataContract(Namespace = "BELROBEX")]
    public class DHCPExcludedRange
    {
        #region << Constructors >>
        /// <summary>
        /// Create a new DHCP excluded range
        /// </summary>
        /// <param name="iIPPool">Pool to which the excluded range belongs</param>
        /// <param name="iStartIPAddress">Excluded range start IP address</param>
        /// <param name="iEndIPAddress">Excluded range end IP address</param>
        public DHCPExcludedRange(string iIPPool, string iStartIPAddress, string iEndIPAddress)
        {
            IPPool = iIPPool;
            StartIPAddress = iStartIPAddress.Split('/')[0];
            EndIPAddress = iEndIPAddress.Split('/')[0];
        }

        /// <summary>
        /// Create a new empty DHCP excluded range
        /// </summary>
        public DHCPExcludedRange()
        {
            IPPool = string.Empty;
            StartIPAddress = string.Empty;
            EndIPAddress = string.Empty;
        }
        #endregion

        #region << Properties >>

        /// <summary>
        /// Excluded range start IP address
        /// </summary>
        [DataMember]
        public string StartIPAddress { get; set; }

        /// <summary>
        /// Excluded range end IP address
        /// </summary>
        [DataMember]
        public string EndIPAddress { get; set; }

        /// <summary>
        /// Excluded range IP pool
        /// </summary>
        [DataMember]
        public string IPPool { get; set; }
        #endregion

        #region Methods

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // Identity is the start address alone, as in Equals. Two ranges with the same start
            // but a different end or pool are equal and share a hash.
            return StartIPAddress.GetHashCode();
        }

        /// <summary>
        /// Check if objects are equals
        /// </summary>
        /// <param name="obj">Given object</param>
        /// <returns>True if equeals</returns>
        public override bool Equals(object obj)
        {
            DHCPExcludedRange otherObject = obj as DHCPExcludedRange;
            if (otherObject == null)
            {
                return false;
            }

            return StartIPAddress.Equals(otherObject.StartIPAddress);
        }

        /// <summary>
        /// Gets same object from list
        /// </summary>
        /// <param name="excludedRanges">List of all exclude ranges</param>
        /// <returns>Same object</returns>
        public DHCPExcludedRange GetSameRangeFromList(System.Collections.Generic.List<DHCPExcludedRange> excludedRanges)
        {
            foreach (var range in excludedRanges)
            {
                // Matches on the start address only, like Equals, and returns null when none
                // matches.
                if (range.StartIPAddress.Equals(StartIPAddress))
                {
                    return range;
                }
            }

            return null;
        }

        /// <summary>
        /// Get this object in string format
        /// </summary>
        /// <returns>This object</returns>
        public override string ToString()
        {
            string result = string.Empty;
            foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(this))
            {
                if (property.PropertyType == typeof(bool) || property.PropertyType == typeof(int) || property.PropertyType == typeof(string))
                {
                    // Same "Name=Value|" format as DHCPOption, read back by FromString.
                    // GetValue(this).ToString() needs every listed property to be non-null.
                    result += property.Name.ToString() + "=" + property.GetValue(this).ToString() + "|";
                }
            }

            return result;
        }

        /// <summary>
        /// Update object description
        /// </summary>
        /// <param name="input">String to parse</param>
        /// <returns>Object with updated description</returns>
        public static DHCPExcludedRange FromString(string input)
        {
            DHCPExcludedRange currentDhcpRange = new DHCPExcludedRange();
            foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(currentDhcpRange))
            {
                Type type = property.PropertyType;
                if (type == typeof(bool) || type == typeof(int) || type == typeof(string))
                {
                    string compareValue = property.Name.ToString() + "=";
                    if (input.Contains(compareValue))
                    {
                        // Same parsing rules as DHCPOption.FromString: the last key wins, a value
                        // ends at the next '|', and missing keys stay empty.
                        int startIndex = input.LastIndexOf(compareValue) + compareValue.Length;
                        int stopIndex = input.IndexOf('|', startIndex);
                        if (startIndex != -1 && stopIndex != -1)
                        {
                            if (type == typeof(bool))
                            {
                                property.SetValue(currentDhcpRange, Convert.ToBoolean(input.Substring(startIndex, stopIndex - startIndex)));
                            }
                            else if (type == typeof(int))
                            {
                                property.SetValue(currentDhcpRange, Convert.ToInt32(input.Substring(startIndex, stopIndex - startIndex)));
                            }
                            else
                            {
                                property.SetValue(currentDhcpRange, input.Substring(startIndex, stopIndex - startIndex));
                            }
                        }
                    }
                }
            }

            return currentDhcpRange;
        }

        /// <summary>
        /// Verify if exclude ip addresses are compatible with given pool ip
        /// </summary>
        /// <param name="dhcpPool">Dhcp pool</param>
        /// <param name="result">Operation result</param>
        public void IsValidForPool(DHCPPool dhcpPool, out MethodResult result)
        {
            result = MethodResult.OK;
            // Each address is checked for presence, then parsed, before the pool bounds use it.
            // Broadcast addresses are rejected with the not-an-IP codes.
            if (StringExtensions.IsEmptyIPAddress(StartIPAddress))
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.DHCPServerExcluderangeStartIPAddressCanNotBeEmpty));
                return;
            }

            IPAddressHelper startIPAddress = IPAddressHelper.FromStringNoSuffix(StartIPAddress, ref result);
            if (!result.Success || (startIPAddress != null && startIPAddress.IsBroadcastAdress))
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.DHCPServerInvalidExcluderangeStartIPAddress, StartIPAddress));
                return;
            }

            if (StringExtensions.IsEmptyIPAddress(EndIPAddress))
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.DHCPServerExcluderangeEndIPAddressCanNotBeEmpty));
                return;
            }

            IPAddressHelper endIPAddress = IPAddressHelper.FromStringNoSuffix(EndIPAddress, ref result);
            if (!result.Success || (endIPAddress != null && endIPAddress.IsBroadcastAdress))
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.DHCPServerInvalidExcluderangeEndIPAddress, EndIPAddress));
                return;
            }

            // The pool start is parsed with its own suffix, and the end address is given that same
            // suffix. Both bounds are then read with one prefix length.
            IPAddressHelper poolStartIP = IPAddressHelper.FromString(dhcpPool.StartIPAddress, ref result);
            IPAddressHelper poolEndIP = IPAddressHelper.FromString(string.Format("{0}/{1}", dhcpPool.EndIPAddress, poolStartIP.Suffix), ref result);

            // inside dhcp pool
            if (startIPAddress.IsSmallerIp(poolStartIP.IP) || (!startIPAddress.IsSmallerIp(poolEndIP.IP) && !startIPAddress.IP.Equals(poolEndIP.IP)))
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.DHCPServerExcluderangeStartIPAddressNotInPoolNetwork));
                return;
            }

            // Same inclusive bounds as for the start address, reported with the end-address code.
            if (endIPAddress.IsSmallerIp(poolStartIP.IP) || (!endIPAddress.IsSmallerIp(poolEndIP.IP) && !endIPAddress.IP.Equals(poolEndIP.IP)))
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.DHCPServerExcluderangeEndIPAddressNotInPoolNetwork));
                return;
            }
        }
        #endregion
    }
}
