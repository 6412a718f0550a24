// Stand-in for Dart PowerSNMP (Dart.Snmp): the SNMP value types (SMIv2 simple and application types and
// the v2c exception values) with their BER encoding.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Dart.Snmp.SimpleType;

namespace Dart.Snmp
{
    /// <summary>A value carried in a variable binding.</summary>
    public abstract class SimpleTaggedType
    {
        internal abstract byte Tag { get; }

        internal abstract byte[] Content();

        internal byte[] Encode()
        {
            return Ber.Tlv(Tag, Content());
        }

        internal static SimpleTaggedType Decode(byte tag, byte[] content)
        {
            switch (tag)
            {
                case Ber.Integer: return new Integer((int)Ber.ReadSigned(content));
                case Ber.OctetString: return new OctetString(content);
                case Ber.Null: return new Null();
                case Ber.ObjectId: return new Id(Ber.ReadOid(content));
                case 0x40: return new IpAddress(new IPAddress(content).ToString());
                case 0x41: return new Counter32((uint)Ber.ReadUnsigned(content));
                case 0x42: return new Gauge((uint)Ber.ReadUnsigned(content));
                case 0x43: return new TimeTicks((uint)Ber.ReadUnsigned(content));
                case 0x46: return new Counter64(Ber.ReadUnsigned(content));
                case 0x80: return new NoSuchObject();
                case 0x81: return new NoSuchInstance();
                case 0x82: return new EndOfMibView();
                default: throw new InvalidDataException($"Unsupported value tag 0x{tag:X2}");
            }
        }

        /// <summary>Builds a value of the given type from its text, as an agent's MIB node types it.</summary>
        internal static SimpleTaggedType Parse(Type type, string text)
        {
            if (type == typeof(Integer)) return new Integer(int.Parse(text));
            if (type == typeof(Gauge)) return new Gauge(uint.Parse(text));
            if (type == typeof(Counter32)) return new Counter32(uint.Parse(text));
            if (type == typeof(Counter64)) return new Counter64(ulong.Parse(text));
            if (type == typeof(TimeTicks)) return new TimeTicks(long.Parse(text));
            if (type == typeof(IpAddress)) return new IpAddress(text);
            if (type == typeof(Id)) return new Id(text);
            return new OctetString(text ?? string.Empty);
        }
    }
}

namespace Dart.Snmp.SimpleType
{
    public class Integer : SimpleTaggedType
    {
        public Integer(int value) { Value = value; }
        public int Value { get; set; }
        internal override byte Tag => Ber.Integer;
        internal override byte[] Content() => Ber.Signed(Value);
        public override string ToString() => Value.ToString();
    }

    /// <summary>Gauge32 (also Unsigned32).</summary>
    public class Gauge : SimpleTaggedType
    {
        public Gauge(uint value) { Value = value; }
        public uint Value { get; set; }
        internal override byte Tag => 0x42;
        internal override byte[] Content() => Ber.Unsigned(Value);
        public override string ToString() => Value.ToString();
    }

    public class Counter32 : SimpleTaggedType
    {
        public Counter32(uint value) { Value = value; }
        public uint Value { get; set; }
        internal override byte Tag => 0x41;
        internal override byte[] Content() => Ber.Unsigned(Value);
        public override string ToString() => Value.ToString();
    }

    public class Counter64 : SimpleTaggedType
    {
        public Counter64(ulong value) { Value = value; }
        public ulong Value { get; set; }
        internal override byte Tag => 0x46;
        internal override byte[] Content() => Ber.Unsigned(Value);
        public override string ToString() => Value.ToString();
    }

    /// <summary>Hundredths of a second.</summary>
    public class TimeTicks : SimpleTaggedType
    {
        public TimeTicks(long value) { Value = (uint)value; }
        public uint Value { get; set; }
        internal override byte Tag => 0x43;
        internal override byte[] Content() => Ber.Unsigned(Value);
        public override string ToString() => Value.ToString();
    }

    /// <summary>Octets; text is carried as UTF-8.</summary>
    public class OctetString : SimpleTaggedType
    {
        public OctetString(string value) { Value = Encoding.UTF8.GetBytes(value); }
        public OctetString(byte[] value) { Value = value; }
        public byte[] Value { get; set; }
        internal override byte Tag => Ber.OctetString;
        internal override byte[] Content() => Value;
        public override string ToString() => Encoding.UTF8.GetString(Value);
    }

    public class IpAddress : SimpleTaggedType
    {
        public IpAddress(string value) { Value = IPAddress.Parse(value).GetAddressBytes(); }
        public byte[] Value { get; set; }
        internal override byte Tag => 0x40;
        internal override byte[] Content() => Value;
        public override string ToString() => string.Join(".", Value);
    }

    /// <summary>An object identifier value.</summary>
    public class Id : SimpleTaggedType
    {
        public Id(string value) { Value = value.Trim().TrimStart('.'); Ber.Oid(Value); }
        public string Value { get; set; }
        internal override byte Tag => Ber.ObjectId;
        internal override byte[] Content() => Ber.Oid(Value);
        public override string ToString() => Value;
    }

    public class Null : SimpleTaggedType
    {
        internal override byte Tag => Ber.Null;
        internal override byte[] Content() => new byte[0];
        public override string ToString() => "Null";
    }

    public class NoSuchObject : Null
    {
        internal override byte Tag => 0x80;
        public override string ToString() => "NoSuchObject";
    }

    public class NoSuchInstance : Null
    {
        internal override byte Tag => 0x81;
        public override string ToString() => "NoSuchInstance";
    }

    public class EndOfMibView : Null
    {
        internal override byte Tag => 0x82;
        public override string ToString() => "EndOfMibView";
    }
}
