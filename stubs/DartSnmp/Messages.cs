// Stand-in for Dart PowerSNMP (Dart.Snmp): variables, security settings and the SNMP messages with their
// v1/v2c encoding (RFC 1157, RFC 3416). Version 3 messages are not supported.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Dart.Snmp.SimpleType;

namespace Dart.Snmp
{
    public enum SnmpVersion
    {
        Ver1 = 0,
        Ver2c = 1,
        Ver2 = Ver2c,
        Ver3 = 3,
        V3 = Ver3
    }

    /// <summary>The error-status of a response (RFC 3416).</summary>
    public enum ErrorStatus
    {
        NoError = 0, TooBig, NoSuchName, BadValue, ReadOnly, GenErr, NoAccess, WrongType, WrongLength, WrongEncoding,
        WrongValue, NoCreation, InconsistentValue, ResourceUnavailable, CommitFailed, UndoFailed, AuthorizationError,
        NotWritable, InconsistentName
    }

    /// <summary>The report a v3 agent sends instead of a response; v1/v2c responses never carry one.</summary>
    public enum ReportType
    {
        None
    }

    public enum AuthenticationProtocol
    {
        None = 0,
        Md5,
        Sha1
    }

    public enum PrivacyProtocol
    {
        None = 0,
        Des,
        TripleDes,
        Aes128,
        Aes192,
        Aes256
    }

    /// <summary>A v3 (USM) user: kept and compared, never used on the wire by this stand-in.</summary>
    public class User
    {
        public User()
        {
            EngineId = new byte[0];
        }

        public User(string name, string authenticationPassword, AuthenticationProtocol authenticationProtocol,
            string privacyPassword, PrivacyProtocol privacyProtocol)
            : this(new byte[0], name, authenticationPassword, authenticationProtocol, privacyPassword, privacyProtocol)
        {
        }

        public User(byte[] engineId, string name, string authenticationPassword, AuthenticationProtocol authenticationProtocol,
            string privacyPassword, PrivacyProtocol privacyProtocol)
        {
            EngineId = engineId ?? new byte[0];
            Name = name;
            AuthenticationPassword = authenticationPassword;
            AuthenticationProtocol = authenticationProtocol;
            PrivacyPassword = privacyPassword;
            PrivacyProtocol = privacyProtocol;
        }

        public byte[] EngineId { get; set; }
        public string Name { get; set; }
        public string AuthenticationPassword { get; set; }
        public AuthenticationProtocol AuthenticationProtocol { get; set; }
        public string PrivacyPassword { get; set; }
        public PrivacyProtocol PrivacyProtocol { get; set; }
    }

    /// <summary>The v3 part of a message: user, context and report.</summary>
    public class MessageSecurity
    {
        public User User { get; set; } = new User();
        public byte[] ContextName { get; set; } = new byte[0];
        public ReportType ReportFlag { get; set; }
    }

    /// <summary>One variable binding: an instance OID and its value.</summary>
    public class Variable
    {
        public Variable(string id) : this(id, new Null())
        {
        }

        public Variable(string id, SimpleTaggedType value)
        {
            Id = id.Trim().TrimStart('.');
            Value = value;
        }

        /// <summary>A scalar instance of the node (its OID plus ".0"), typed as the node's syntax.</summary>
        public Variable(MibNode node, string value) : this(node.GetIid(), SimpleTaggedType.Parse(node.ValueType, value))
        {
        }

        /// <summary>The table cell of the node's column at the given row index.</summary>
        public Variable(MibNode node, string value, string index) : this(node.Oid + "." + index, SimpleTaggedType.Parse(node.ValueType, value))
        {
        }

        public string Id { get; }
        public SimpleTaggedType Value { get; set; }

        public override string ToString()
        {
            return Id + "=" + Value;
        }
    }

    /// <summary>
    /// Variables in the order they were added; the string indexer finds one by its Id (null when none has
    /// it) and replaces or adds on set. The agent walks them in OID order.
    /// </summary>
    public class VariableList : IEnumerable<Variable>
    {
        private readonly List<Variable> items = new List<Variable>();
        private Variable[] sorted;

        public int Count => items.Count;

        public Variable this[int index] => items[index];

        public Variable this[string id]
        {
            get { return items.FirstOrDefault(v => v.Id == id); }
            set
            {
                int index = items.FindIndex(v => v.Id == id);
                if (index < 0)
                {
                    items.Add(value);
                }
                else
                {
                    items[index] = value;
                }
                sorted = null;
            }
        }

        public void Add(Variable variable)
        {
            items.Add(variable);
            sorted = null;
        }

        public bool Remove(string id)
        {
            sorted = null;
            return items.RemoveAll(v => v.Id == id) > 0;
        }

        public void Clear()
        {
            items.Clear();
            sorted = null;
        }

        public bool ContainsKey(string id)
        {
            return items.Any(v => v.Id == id);
        }

        /// <summary>The first variable whose OID follows the given one, or null.</summary>
        internal Variable Next(string id)
        {
            if (sorted == null)
            {
                var list = items.ToList();
                list.Sort((a, b) => Ber.CompareOids(a.Id, b.Id));
                sorted = list.ToArray();
            }
            int low = 0, high = sorted.Length;
            while (low < high)
            {
                int middle = (low + high) / 2;
                if (Ber.CompareOids(sorted[middle].Id, id) <= 0)
                {
                    low = middle + 1;
                }
                else
                {
                    high = middle;
                }
            }
            return low < sorted.Length ? sorted[low] : null;
        }

        public IEnumerator<Variable> GetEnumerator() => items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public abstract class MessageBase
    {
        private static int lastId = new Random().Next(1, 0x10000);

        public SnmpVersion Version { get; set; } = SnmpVersion.Ver2c;
        public string Community { get; set; } = "public";
        public int Id { get; set; }
        public VariableList Variables { get; } = new VariableList();
        public MessageSecurity Security { get; set; } = new MessageSecurity();

        /// <summary>Where a received message came from.</summary>
        public IPEndPoint Origin { get; internal set; }

        internal static int NextId()
        {
            return Interlocked.Increment(ref lastId) & 0x7FFFFFFF;
        }

        internal abstract byte PduTag { get; }

        internal virtual byte[] EncodePdu()
        {
            return Ber.Tlv(PduTag, Ber.Tlv(Ber.Integer, Ber.Signed(Id)), Ber.Tlv(Ber.Integer, Ber.Signed(FirstIntegerAfterId)),
                Ber.Tlv(Ber.Integer, Ber.Signed(SecondIntegerAfterId)), EncodeVariables(Variables));
        }

        /// <summary>error-status and error-index, or non-repeaters and max-repetitions for getbulk.</summary>
        internal virtual int FirstIntegerAfterId { get { return 0; } set { } }
        internal virtual int SecondIntegerAfterId { get { return 0; } set { } }

        internal static byte[] EncodeVariables(IEnumerable<Variable> variables)
        {
            return Ber.Tlv(Ber.Sequence, variables.Select(v => Ber.Tlv(Ber.Sequence, Ber.Tlv(Ber.ObjectId, Ber.Oid(v.Id)), v.Value.Encode())).ToArray());
        }

        public byte[] Encode()
        {
            if (Version == SnmpVersion.Ver3)
            {
                throw new NotSupportedException("SNMPv3 (USM) is not supported by the Dart.Snmp stand-in; use v1 or v2c.");
            }
            if (Version == SnmpVersion.Ver1 && (this is GetBulkMessage || this is Trap2Message))
            {
                throw new NotSupportedException(GetType().Name + " does not exist in SNMPv1.");
            }
            return Ber.Tlv(Ber.Sequence, Ber.Tlv(Ber.Integer, Ber.Signed((int)Version)),
                Ber.Tlv(Ber.OctetString, System.Text.Encoding.UTF8.GetBytes(Community ?? string.Empty)), EncodePdu());
        }

        /// <summary>Decodes a v1/v2c message; throws on malformed data and on version 3.</summary>
        public static MessageBase Decode(byte[] data)
        {
            BerReader message = new BerReader(data).ReadSequence();
            long version = message.ReadInteger();
            if (version == 3)
            {
                throw new NotSupportedException("SNMPv3 (USM) is not supported by the Dart.Snmp stand-in.");
            }
            if (version != 0 && version != 1)
            {
                throw new InvalidDataException("Unknown SNMP version " + version);
            }
            string community = System.Text.Encoding.UTF8.GetString(message.Read(Ber.OctetString));
            byte tag;
            BerReader pdu = message.ReadConstructed(out tag);
            MessageBase result;
            switch (tag)
            {
                case 0xA0: result = new GetMessage(); break;
                case 0xA1: result = new GetNextMessage(); break;
                case 0xA2: result = new ResponseMessage(); break;
                case 0xA3: result = new SetMessage(); break;
                case 0xA4: result = Trap1Message.DecodePdu(pdu); break;
                case 0xA5: result = new GetBulkMessage(); break;
                case 0xA6: result = new InformMessage(); break;
                case 0xA7: result = new Trap2Message(); break;
                case 0xA8: result = new ReportMessage(); break;
                default: throw new InvalidDataException($"Unknown PDU tag 0x{tag:X2}");
            }
            result.Version = (SnmpVersion)version;
            result.Community = community;
            if (!(result is Trap1Message))
            {
                result.Id = (int)pdu.ReadInteger();
                result.FirstIntegerAfterId = (int)pdu.ReadInteger();
                result.SecondIntegerAfterId = (int)pdu.ReadInteger();
                DecodeVariables(pdu.ReadSequence(), result.Variables);
            }
            (result as Trap2Message)?.TakeHeaderVariables();
            return result;
        }

        internal static void DecodeVariables(BerReader list, VariableList variables)
        {
            while (list.HasMore)
            {
                BerReader binding = list.ReadSequence();
                string id = Ber.ReadOid(binding.Read(Ber.ObjectId));
                byte tag;
                byte[] content = binding.Read(out tag);
                variables.Add(new Variable(id, SimpleTaggedType.Decode(tag, content)));
            }
        }
    }

    public abstract class StandardMessage : MessageBase
    {
    }

    public abstract class RequestMessage : StandardMessage
    {
    }

    public class GetMessage : RequestMessage
    {
        internal override byte PduTag => 0xA0;
    }

    public class GetNextMessage : RequestMessage
    {
        internal override byte PduTag => 0xA1;
    }

    public class SetMessage : RequestMessage
    {
        internal override byte PduTag => 0xA3;
    }

    public class GetBulkMessage : RequestMessage
    {
        internal override byte PduTag => 0xA5;
        public int NonRepeaters { get; set; }
        public int Repetitions { get; set; }
        internal override int FirstIntegerAfterId { get { return NonRepeaters; } set { NonRepeaters = value; } }
        internal override int SecondIntegerAfterId { get { return Repetitions; } set { Repetitions = value; } }
    }

    public class ResponseMessage : StandardMessage
    {
        internal override byte PduTag => 0xA2;
        public ErrorStatus ErrorStatus { get; set; }
        public int ErrorIndex { get; set; }
        internal override int FirstIntegerAfterId { get { return (int)ErrorStatus; } set { ErrorStatus = (ErrorStatus)value; } }
        internal override int SecondIntegerAfterId { get { return ErrorIndex; } set { ErrorIndex = value; } }
    }

    public class ReportMessage : ResponseMessage
    {
        internal override byte PduTag => 0xA8;
    }

    /// <summary>
    /// A v2c trap. On the wire its first two variables are sysUpTime.0 and snmpTrapOID.0; here they are
    /// SysUpTime and Oid, and Variables holds the rest.
    /// </summary>
    public class Trap2Message : StandardMessage
    {
        internal const string SysUpTimeOid = "1.3.6.1.2.1.1.3.0";
        internal const string TrapOidOid = "1.3.6.1.6.3.1.1.4.1.0";

        internal Trap2Message()
        {
        }

        public Trap2Message(string oid, string description, long sysUpTime)
        {
            Oid = oid;
            Description = description;
            SysUpTime = sysUpTime;
        }

        internal override byte PduTag => 0xA7;
        public string Oid { get; set; }
        public string Description { get; set; }
        public long SysUpTime { get; set; }

        internal override byte[] EncodePdu()
        {
            if (Id == 0)
            {
                Id = NextId();
            }
            var all = new[] { new Variable(SysUpTimeOid, new TimeTicks(SysUpTime)), new Variable(TrapOidOid, new Id(Oid)) }.Concat(Variables);
            return Ber.Tlv(PduTag, Ber.Tlv(Ber.Integer, Ber.Signed(Id)), Ber.Tlv(Ber.Integer, Ber.Signed(0)),
                Ber.Tlv(Ber.Integer, Ber.Signed(0)), EncodeVariables(all));
        }

        internal void TakeHeaderVariables()
        {
            Variable upTime = Variables[SysUpTimeOid], trapOid = Variables[TrapOidOid];
            if (upTime != null && trapOid != null)
            {
                SysUpTime = ((TimeTicks)upTime.Value).Value;
                Oid = trapOid.Value.ToString();
                Variables.Remove(SysUpTimeOid);
                Variables.Remove(TrapOidOid);
            }
        }
    }

    /// <summary>An acknowledged notification; the receiving manager answers it with a response.</summary>
    public class InformMessage : Trap2Message
    {
        internal override byte PduTag => 0xA6;
    }

    /// <summary>A v1 trap (RFC 1157): enterprise, agent address, generic and specific trap, time stamp.</summary>
    public class Trap1Message : MessageBase
    {
        internal override byte PduTag => 0xA4;
        public string Enterprise { get; set; } = "0.0";
        public string AgentAddress { get; set; } = "0.0.0.0";
        public int GenericTrap { get; set; }
        public int SpecificTrap { get; set; }
        public long TimeStamp { get; set; }

        internal override byte[] EncodePdu()
        {
            return Ber.Tlv(PduTag, Ber.Tlv(Ber.ObjectId, Ber.Oid(Enterprise)), new IpAddress(AgentAddress).Encode(),
                Ber.Tlv(Ber.Integer, Ber.Signed(GenericTrap)), Ber.Tlv(Ber.Integer, Ber.Signed(SpecificTrap)),
                new TimeTicks(TimeStamp).Encode(), EncodeVariables(Variables));
        }

        internal static Trap1Message DecodePdu(BerReader pdu)
        {
            var trap = new Trap1Message { Enterprise = Ber.ReadOid(pdu.Read(Ber.ObjectId)) };
            trap.AgentAddress = new System.Net.IPAddress(pdu.Read(0x40)).ToString();
            trap.GenericTrap = (int)pdu.ReadInteger();
            trap.SpecificTrap = (int)pdu.ReadInteger();
            trap.TimeStamp = (long)Ber.ReadUnsigned(pdu.Read(0x43));
            DecodeVariables(pdu.ReadSequence(), trap.Variables);
            return trap;
        }
    }
}
