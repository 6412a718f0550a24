// Stand-in for Dart PowerSNMP (Dart.Snmp): the BER (ASN.1 basic encoding rules) reader and writer
// under the SNMP messages, values and object identifiers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Dart.Snmp
{
    internal static class Ber
    {
        public const byte Integer = 0x02, OctetString = 0x04, Null = 0x05, ObjectId = 0x06, Sequence = 0x30;

        /// <summary>Tag, length (short or long form) and content.</summary>
        public static byte[] Tlv(byte tag, byte[] content)
        {
            var buffer = new MemoryStream();
            buffer.WriteByte(tag);
            if (content.Length < 0x80)
            {
                buffer.WriteByte((byte)content.Length);
            }
            else
            {
                byte[] length = BitConverter.GetBytes(content.Length).Reverse().SkipWhile(b => b == 0).ToArray();
                buffer.WriteByte((byte)(0x80 | length.Length));
                buffer.Write(length, 0, length.Length);
            }
            buffer.Write(content, 0, content.Length);
            return buffer.ToArray();
        }

        public static byte[] Tlv(byte tag, params byte[][] parts)
        {
            return Tlv(tag, parts.SelectMany(p => p).ToArray());
        }

        /// <summary>Two's complement, big-endian, in the fewest octets.</summary>
        public static byte[] Signed(long value)
        {
            var bytes = new List<byte>(BitConverter.GetBytes(value).Reverse());
            while (bytes.Count > 1 && ((bytes[0] == 0x00 && bytes[1] < 0x80) || (bytes[0] == 0xFF && bytes[1] >= 0x80)))
            {
                bytes.RemoveAt(0);
            }
            return bytes.ToArray();
        }

        /// <summary>Unsigned values get a leading zero octet when their top bit is set.</summary>
        public static byte[] Unsigned(ulong value)
        {
            var bytes = new List<byte>(BitConverter.GetBytes(value).Reverse().SkipWhile(b => b == 0));
            if (bytes.Count == 0 || bytes[0] >= 0x80)
            {
                bytes.Insert(0, 0);
            }
            return bytes.ToArray();
        }

        public static long ReadSigned(byte[] content)
        {
            if (content.Length == 0 || content.Length > 8)
            {
                throw new InvalidDataException("Invalid integer length " + content.Length);
            }
            long value = (content[0] & 0x80) != 0 ? -1 : 0;
            foreach (byte b in content)
            {
                value = (value << 8) | b;
            }
            return value;
        }

        public static ulong ReadUnsigned(byte[] content)
        {
            if (content.Length == 0 || content.Length > 9 || (content.Length == 9 && content[0] != 0))
            {
                throw new InvalidDataException("Invalid unsigned length " + content.Length);
            }
            ulong value = 0;
            foreach (byte b in content)
            {
                value = (value << 8) | b;
            }
            return value;
        }

        /// <summary>"1.3.6.1" gives 2B 06 01: the first two arcs share one octet, the rest are base 128.</summary>
        public static byte[] Oid(string oid)
        {
            uint[] arcs = ParseOid(oid);
            if (arcs.Length < 2 || arcs[0] > 2 || (arcs[0] < 2 && arcs[1] >= 40))
            {
                throw new FormatException("Invalid object identifier '" + oid + "'");
            }
            var bytes = new List<byte>();
            AddArc(bytes, arcs[0] * 40 + arcs[1]);
            for (int i = 2; i < arcs.Length; i++)
            {
                AddArc(bytes, arcs[i]);
            }
            return bytes.ToArray();
        }

        private static void AddArc(List<byte> bytes, uint arc)
        {
            var groups = new Stack<byte>();
            groups.Push((byte)(arc & 0x7F));
            while ((arc >>= 7) != 0)
            {
                groups.Push((byte)(0x80 | (arc & 0x7F)));
            }
            bytes.AddRange(groups);
        }

        public static string ReadOid(byte[] content)
        {
            var arcs = new List<ulong>();
            ulong arc = 0;
            foreach (byte b in content)
            {
                arc = (arc << 7) | (uint)(b & 0x7F);
                if ((b & 0x80) == 0)
                {
                    if (arcs.Count == 0)
                    {
                        arcs.Add(arc < 80 ? arc / 40 : 2);
                        arcs.Add(arc < 80 ? arc % 40 : arc - 80);
                    }
                    else
                    {
                        arcs.Add(arc);
                    }
                    arc = 0;
                }
            }
            return string.Join(".", arcs);
        }

        public static uint[] ParseOid(string oid)
        {
            return oid.Trim().TrimStart('.').Split('.').Select(uint.Parse).ToArray();
        }

        /// <summary>Orders object identifiers arc by arc, as getnext walks them.</summary>
        public static int CompareOids(string a, string b)
        {
            uint[] x = ParseOid(a), y = ParseOid(b);
            for (int i = 0; i < Math.Min(x.Length, y.Length); i++)
            {
                if (x[i] != y[i])
                {
                    return x[i].CompareTo(y[i]);
                }
            }
            return x.Length.CompareTo(y.Length);
        }
    }

    /// <summary>Reads one TLV after another from a buffer.</summary>
    internal class BerReader
    {
        private readonly byte[] data;
        private int position;
        private readonly int end;

        public BerReader(byte[] data) : this(data, 0, data.Length)
        {
        }

        private BerReader(byte[] data, int start, int end)
        {
            this.data = data;
            position = start;
            this.end = end;
        }

        public bool HasMore => position < end;

        public byte PeekTag()
        {
            if (!HasMore)
            {
                throw new InvalidDataException("Unexpected end of message");
            }
            return data[position];
        }

        public byte[] Read(out byte tag)
        {
            int start, length;
            tag = Header(out start, out length);
            var content = new byte[length];
            Array.Copy(data, start, content, 0, length);
            return content;
        }

        public byte[] Read(byte expectedTag)
        {
            byte tag;
            byte[] content = Read(out tag);
            if (tag != expectedTag)
            {
                throw new InvalidDataException($"Expected tag 0x{expectedTag:X2}, found 0x{tag:X2}");
            }
            return content;
        }

        /// <summary>A reader over the content of the next constructed element.</summary>
        public BerReader ReadConstructed(out byte tag)
        {
            int start, length;
            tag = Header(out start, out length);
            return new BerReader(data, start, start + length);
        }

        public BerReader ReadSequence()
        {
            byte tag;
            BerReader reader = ReadConstructed(out tag);
            if (tag != Ber.Sequence)
            {
                throw new InvalidDataException($"Expected a sequence, found 0x{tag:X2}");
            }
            return reader;
        }

        public long ReadInteger()
        {
            return Ber.ReadSigned(Read(Ber.Integer));
        }

        private byte Header(out int start, out int length)
        {
            byte tag = PeekTag();
            int p = position + 1;
            if (p >= end)
            {
                throw new InvalidDataException("Truncated length");
            }
            int first = data[p++];
            if (first < 0x80)
            {
                length = first;
            }
            else
            {
                int count = first & 0x7F;
                if (count == 0 || count > 4 || p + count > end)
                {
                    throw new InvalidDataException("Unsupported length form");
                }
                length = 0;
                for (int i = 0; i < count; i++)
                {
                    length = (length << 8) | data[p++];
                }
            }
            if (length < 0 || p + length > end)
            {
                throw new InvalidDataException("Length runs past the end of the message");
            }
            start = p;
            position = p + length;
            return tag;
        }
    }
}
