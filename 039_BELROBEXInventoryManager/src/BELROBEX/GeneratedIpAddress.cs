using System;
using BELROBEX.Common;

namespace BELROBEX
{
    namespace InventoryManager
    {
        /// <summary>
        /// Represents an ip address according to generated ip address scheme 3.0
        /// </summary>
        public class GeneratedIpAddress
        {
            /// <summary>
            /// Layout of the 32 bits: 8 bits /8 part, 4 user-defined, 14 node id, 4 WAN id and 2
            /// mini subnet.
            /// </summary>
            private byte slash8Part;
            private byte userDefined;
            private int nodeId;
            private byte wanId;
            private byte miniSubnet;

            /// <summary>
            /// Gets the wanId
            /// </summary>
            public byte WanID
            {
                get { return wanId; }
            }

            /// <summary>
            /// Gets the user defined part of the ip address
            /// </summary>
            public byte UserDefined
            {
                get { return userDefined; }
            }

            /// <summary>
            /// Gets the 10 part of ip address
            /// </summary>
            public byte Slash8Part
            {
                get { return slash8Part; }
            }

            /// <summary>
            /// Default constructor
            /// </summary>
            public GeneratedIpAddress()
            {
            }

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="slash8Part"> The first part of the generated ip address</param>
            /// <param name="userDefined"> The user defined part of the generated ip address</param>
            public GeneratedIpAddress(byte slash8Part, byte userDefined)
            {
                this.slash8Part = slash8Part;
                this.userDefined = userDefined;
            }

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="stringRepresentation">A string with the ip address represented in binary representation
            /// if input string is not in this format constructor will do nothing</param>
            public GeneratedIpAddress(string stringRepresentation)
            {
                // Each character must be '0' or '1', otherwise Convert.ToByte throws. Any other
                // length leaves all fields zero.
                if (stringRepresentation != null && stringRepresentation.Length == 32)
                {
                    slash8Part = Convert.ToByte(stringRepresentation.Substring(0, 8), 2);
                    userDefined = Convert.ToByte(stringRepresentation.Substring(8, 4), 2);
                    // 14 bits allow node ids 0..16383.
                    nodeId = Convert.ToInt32(stringRepresentation.Substring(12, 14), 2);
                    wanId = Convert.ToByte(stringRepresentation.Substring(26, 4), 2);
                    miniSubnet = Convert.ToByte(stringRepresentation.Substring(30, 2), 2);
                }
            }

            /// <summary>
            /// Validate the ip address. The validation will fail if:
            /// i)   It does not match generated ip address scheme 3.0
            /// </summary>
            /// <param name="result"> Possible error codes will be put in this</param>
            public void Validate(ref MethodResult result)
            {
                if (slash8Part != 10)
                {
                    result.AddErrorCode(new IMMethodResult(IMErrorCode.illegalIpAddress));
                }

                // Only mini subnets 1 and 2 are valid. 0 and 3 are rejected.
                if (miniSubnet != 1 && miniSubnet != 2)
                {
                    result.AddErrorCode(new IMMethodResult(IMErrorCode.illegalIpAddress));
                }
            }

            /// <summary>
            /// Validate the ip address. The validation will fail if:
            /// i)   It does not match generated ip address scheme 3.0
            /// ii)  It does not match localNodeId
            /// </summary>
            /// <param name="localNodeId">Node id to check against the ip address</param>
            /// <param name="result"> Possible error codes will be put in this</param>
            public void Validate(int localNodeId, ref MethodResult result)
            {
                if (slash8Part != 10)
                {
                    result.AddErrorCode(new IMMethodResult(IMErrorCode.illegalIpAddress));
                }

                if (this.nodeId != localNodeId)
                {
                    result.AddErrorCode(new IMMethodResult(IMErrorCode.illegalIpAddress));
                }

                if (miniSubnet != 1 && miniSubnet != 2)
                {
                    result.AddErrorCode(new IMMethodResult(IMErrorCode.illegalIpAddress));
                }
            }

            /// <summary>
            /// Validate the ip address. The validation will fail if:
            /// i)   It does not match generated ip address scheme 3.0
            /// ii)  It does not match either localNodeId or neighbourNodeId
            /// iii) It does not match subnetRange
            /// </summary>
            /// <param name="localNodeId">Node id to check against the ip address</param>
            /// <param name="neighbourNodeId">Node id to check against the ip address</param>
            /// <param name="subnetRange">Subnet range id to check against the ip address</param>
            /// <param name="result"> Possible error codes will be put in this</param>
            public void Validate(int localNodeId, int neighbourNodeId, byte subnetRange, ref MethodResult result)
            {
                if (slash8Part != 10)
                {
                    result.AddErrorCode(new IMMethodResult(IMErrorCode.illegalIpAddress));
                }

                if (nodeId != localNodeId && nodeId != neighbourNodeId)
                {
                    result.AddErrorCode(new IMMethodResult(IMErrorCode.illegalIpAddress));
                }

                if (this.userDefined != subnetRange)
                {
                    result.AddErrorCode(new IMMethodResult(IMErrorCode.illegalIpAddress));
                }

                if (miniSubnet != 1 && miniSubnet != 2)
                {
                    result.AddErrorCode(new IMMethodResult(IMErrorCode.illegalIpAddress));
                }
            }

            /// <summary>
            /// Validate the ip address. The validation will fail if:
            /// i)    It does not have same 10 part
            /// ii)   It does not have same user defined part
            /// iii)  It does not have same node id part
            /// iv)   It does not have same wan id
            /// v)    It does not have a different mini subnet 
            /// </summary>
            /// <param name="counterPartIpAddress">Counterpart's ip address</param>
            /// <param name="result"> Possible error codes will be put in this</param>
            public void Validate(GeneratedIpAddress counterPartIpAddress, ref MethodResult result)
            {
                // Throws if counterPartIpAddress is null.
                if (this.slash8Part != counterPartIpAddress.slash8Part)
                {
                    result.AddErrorCode(new IMMethodResult(IMErrorCode.ipAddressMismatch));
                }

                if (this.userDefined != counterPartIpAddress.userDefined)
                {
                    result.AddErrorCode(new IMMethodResult(IMErrorCode.ipAddressMismatch));
                }

                if (this.nodeId != counterPartIpAddress.nodeId)
                {
                    result.AddErrorCode(new IMMethodResult(IMErrorCode.ipAddressMismatch));
                }

                if (this.wanId != counterPartIpAddress.wanId)
                {
                    result.AddErrorCode(new IMMethodResult(IMErrorCode.ipAddressMismatch));
                }

                // The two ends of a link must use opposite mini subnets, one using 1 and the other
                // using 2. Both using 1, or both using 2, fails the check.
                if ((this.miniSubnet != 1 || counterPartIpAddress.miniSubnet != 2)
                    && (this.miniSubnet != 2 || counterPartIpAddress.miniSubnet != 1))
                {
                    result.AddErrorCode(new IMMethodResult(IMErrorCode.ipAddressMismatch));
                }
            }

            /// <summary>
            /// Return a readable string of the ip address e.g 10.123.123.123
            /// </summary>
            /// <returns></returns>
            public string ToReadableString()
            {
                // Regroups the 8/4/14/4/2 bit fields into octets. For example 10, 1, node 5, WAN
                // 2, mini subnet 1 gives 10.16.0.41.
                string binaryRepresentation = this.ToString();

                byte first = Convert.ToByte(binaryRepresentation.Substring(0, 8), 2);
                byte second = Convert.ToByte(binaryRepresentation.Substring(8, 8), 2);
                byte third = Convert.ToByte(binaryRepresentation.Substring(16, 8), 2);
                byte fourth = Convert.ToByte(binaryRepresentation.Substring(24, 8), 2);

                return first.ToString() + "." + second + "." + third + "." + fourth;
            }

            public override string ToString()
            {
                // Fields wider than their bit slot are not truncated, so the string can exceed 32
                // characters and misalign the octets.
                return Convert.ToString(slash8Part, 2).PadLeft(8, '0') +
                        Convert.ToString(userDefined, 2).PadLeft(4, '0') +
                        Convert.ToString(nodeId, 2).PadLeft(14, '0') +
                        Convert.ToString(wanId, 2).PadLeft(4, '0') +
                        Convert.ToString(miniSubnet, 2).PadLeft(2, '0');
            }

            public override bool Equals(object obj)
            {
                GeneratedIpAddress other = obj as GeneratedIpAddress;
                if (other != null && this.slash8Part.Equals(other.slash8Part)
                    && this.userDefined.Equals(other.userDefined)
                    && this.nodeId.Equals(other.nodeId)
                    && this.wanId.Equals(other.wanId)
                    && this.miniSubnet.Equals(other.miniSubnet))
                {
                    return true;
                }

                return false;
            }

            public override int GetHashCode()
            {
                // The fields are summed, so addresses with permuted field values collide. Equal
                // addresses still hash equal.
                return this.slash8Part.GetHashCode() + this.userDefined.GetHashCode() +
                this.nodeId.GetHashCode() + this.wanId.GetHashCode() + this.miniSubnet.GetHashCode();
            }
        }
    }
}
