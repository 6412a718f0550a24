using System;
using System.Collections.Generic;
using BELROBEX.Common;

namespace BELROBEX.NetworkConfigurator.PIM
{
    /// <summary>
    /// This class represents the data that makes up a PIM Rv-Point.
    /// Instances of this class can be serialized by the framework.
    /// </summary>
    [Serializable]
    public class PIMRvPoint
    {
        private Address vrfAddress;
        private Address interfaceAddress;
        private string ipAddress;
        private int priority;
        private List<string> ranges;

        public PIMRvPoint()
        {
            ipAddress = "";
            // 192 is also the value the Priority setter uses when given 0.
            priority = 192;
            ranges = new List<string>();
        }

        public PIMRvPoint(Address vrfAddress, Address interfaceAddress)
        {
            this.vrfAddress = vrfAddress;
            this.interfaceAddress = interfaceAddress;
            ipAddress = "";
            priority = 192;
            ranges = new List<string>();
        }

        public PIMRvPoint(Address vrfAddress, Address interfaceAddress, string ipAddress, int priority, List<string> ranges)
        {
            this.vrfAddress = vrfAddress;
            this.interfaceAddress = interfaceAddress;
            this.ipAddress = ipAddress;
            // Assigns the field directly and skips the setter, so a priority of 0 stays 0 here and
            // is later reported by Validate.
            this.priority = priority;
            // Keeps the caller's list instance. The list must not be null, because Validate and
            // HasSameContent read Ranges.Count.
            this.ranges = ranges;
        }

        public Address VrfAddress
        {
            get { return vrfAddress; }
            set { vrfAddress = value; }
        }

        public Address InterfaceAddress
        {
            get { return interfaceAddress; }
            set { interfaceAddress = value; }
        }

        public string IpAddress
        {
            get { return ipAddress; }
            set { ipAddress = value; }
        }

        public int Priority
        {
            get { return priority; }
            set
            {
                // Only 0 is read as unset. Negative values and values above 255 are kept as given
                // and reported by Validate.
                if (value == 0)
                {
                    value = 192;
                }
                priority = value;
            }
        }

        public List<string> Ranges
        {
            get { return ranges; }
            set { ranges = value; }

        }

        /// <summary>
        /// Compares priority and ranges only. Addresses and IpAddress are ignored, and a null
        /// argument throws.
        /// </summary>
        public bool HasSameContent(PIMRvPoint pimRvPoint)
        {
            return Priority.Equals(pimRvPoint.Priority)
                && Ranges.IsEqualCollection(pimRvPoint.Ranges);
        }

        /// <summary>
        /// Validates the current Rv-Poing and adds error codes to the MethodResult if
        /// the data is invalid.
        /// UI validation is expected to handle all validation.
        /// </summary>
        /// <param name="result">MethodResult that will contain error codes if the data is invalid.</param>
        public void Validate(ref MethodResult result)
        {
            // A priority of 256 adds one error with the interface, "256", "1" and "255".
            if (Priority < 1 ||
                Priority > 255)
            {
                // Invalid priority: #1 on interface #2. Valid range is #3 to #4.
                result.AddErrorCode(new NCMethodResult(NCErrorCode.PIMRvPointPriorityIsNotValid,
                    InterfaceAddress.ToString(),
                    Priority.ToString(),
                    1.ToString(),
                    255.ToString()));
            }

            // The checks do not stop at the first error. With 21 invalid ranges, Validate adds the
            // count error plus one error per range, 22 in all.
            if (Ranges.Count == 0)
            {
                // No Multicast Ranges are configured on Rv-Point on interface #1.
                result.AddErrorCode(new NCMethodResult(NCErrorCode.PIMRvPointNoRangesEntered,
                    InterfaceAddress.ToString()));
            }

            // Validate the number of multicast ranges
            if (Ranges.Count > 20)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.PIMRvPointNumberOfAllowedRangesExceeded,
                    InterfaceAddress.ToString(),
                    20.ToString(),
                    Ranges.Count.ToString()));
            }

            // Validate the multicast ranges
            foreach (string range in Ranges)
            {
                // Each range gets a fresh result, so an error from one range does not mark the
                // next one as failed.
                MethodResult rangeResult = new MethodResult();
                if (IPAddressHelper.FromStringMulticastAddress(range, ref rangeResult) == null ||
                    !rangeResult.Success)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.PIMRvPointRangeHasNoValidIPAddress,
                        InterfaceAddress.ToString(),
                        range));
                }
            }
        }
    }
}
