// Stand-in for the FP.Radius RADIUS client: RadiusClient (Authenticate, Ping, SendAndReceivePacket),
// RadiusPacket and RadiusCode, as 100's RadiusAuthenticationProvider uses them. Requests go to the server
// over UDP; a reply is taken only when its Response Authenticator matches the request and the shared secret.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace FP.Radius
{
    /// <summary>RADIUS packet codes (RFC 2865, RFC 5997, and the IANA list).</summary>
    public enum RadiusCode : byte
    {
        ACCESS_REQUEST = 1,
        ACCESS_ACCEPT = 2,
        ACCESS_REJECT = 3,
        PASSWORD_REJECT = 9,
        ACCESS_CHALLENGE = 11,
        STATUS_SERVER = 12
    }

    public class RadiusPacket
    {
        private readonly List<KeyValuePair<byte, byte[]>> attributes = new List<KeyValuePair<byte, byte[]>>();

        public RadiusPacket(RadiusCode packetType, byte identifier, byte[] authenticator)
        {
            PacketType = packetType;
            Identifier = identifier;
            Authenticator = authenticator;
        }

        public RadiusCode PacketType { get; private set; }

        public byte Identifier { get; private set; }

        public byte[] Authenticator { get; private set; }

        public void SetAttribute(byte type, byte[] value)
        {
            attributes.Add(new KeyValuePair<byte, byte[]>(type, value));
        }

        /// <summary>Code, identifier, length, authenticator, then each attribute as type, length, value.</summary>
        public byte[] GetBytes()
        {
            var bytes = new List<byte> { (byte)PacketType, Identifier, 0, 0 };
            bytes.AddRange(Authenticator);
            foreach (var attribute in attributes)
            {
                bytes.Add(attribute.Key);
                bytes.Add((byte)(attribute.Value.Length + 2));
                bytes.AddRange(attribute.Value);
            }
            bytes[2] = (byte)(bytes.Count >> 8);
            bytes[3] = (byte)bytes.Count;
            return bytes.ToArray();
        }
    }

    public class RadiusClient
    {
        private const byte UserNameAttribute = 1;
        private const byte UserPasswordAttribute = 2;
        private const byte MessageAuthenticatorAttribute = 80;

        private static readonly RandomNumberGenerator Random = RandomNumberGenerator.Create();
        private readonly string hostName;
        private readonly byte[] sharedSecret;
        private readonly int socketTimeout;
        private readonly int port;

        public RadiusClient(string hostName, string sharedSecret, int socketTimeout = 3000, uint port = 1812)
        {
            this.hostName = hostName;
            this.sharedSecret = Encoding.UTF8.GetBytes(sharedSecret);
            this.socketTimeout = socketTimeout;
            this.port = (int)port;
        }

        /// <summary>An Access-Request for the user, with the password hidden as RFC 2865 section 5.2 says.</summary>
        public RadiusPacket Authenticate(string userName, string password)
        {
            var packet = new RadiusPacket(RadiusCode.ACCESS_REQUEST, NewIdentifier(), RandomBytes(16));
            packet.SetAttribute(UserNameAttribute, Encoding.UTF8.GetBytes(userName));
            byte[] plain = Encoding.UTF8.GetBytes(password);
            byte[] hidden = new byte[Math.Max(16, (plain.Length + 15) / 16 * 16)];
            Array.Copy(plain, hidden, plain.Length);
            byte[] previous = packet.Authenticator;
            using (var md5 = MD5.Create())
            {
                for (int block = 0; block < hidden.Length; block += 16)
                {
                    byte[] mask = md5.ComputeHash(sharedSecret.Concat(previous).ToArray());
                    for (int i = 0; i < 16; i++)
                    {
                        hidden[block + i] ^= mask[i];
                    }
                    previous = hidden.Skip(block).Take(16).ToArray();
                }
            }
            packet.SetAttribute(UserPasswordAttribute, hidden);
            return packet;
        }

        /// <summary>Sends a Status-Server request (RFC 5997); the server's answer, or null when none came.</summary>
        public Task<RadiusPacket> Ping()
        {
            var packet = new RadiusPacket(RadiusCode.STATUS_SERVER, NewIdentifier(), RandomBytes(16));
            packet.SetAttribute(MessageAuthenticatorAttribute, new byte[16]);
            byte[] bytes = packet.GetBytes();
            byte[] signature;
            using (var hmac = new HMACMD5(sharedSecret))
            {
                signature = hmac.ComputeHash(bytes);
            }
            packet = new RadiusPacket(RadiusCode.STATUS_SERVER, packet.Identifier, packet.Authenticator);
            packet.SetAttribute(MessageAuthenticatorAttribute, signature);
            return SendAndReceivePacket(packet);
        }

        /// <summary>
        /// Sends the request and waits up to the socket timeout for the matching reply; null when no reply
        /// (or none with the right identifier and Response Authenticator) came in time.
        /// </summary>
        public async Task<RadiusPacket> SendAndReceivePacket(RadiusPacket request)
        {
            byte[] bytes = request.GetBytes();
            using (var udp = new UdpClient(hostName, port))
            {
                await udp.SendAsync(bytes, bytes.Length).ConfigureAwait(false);
                DateTime deadline = DateTime.UtcNow.AddMilliseconds(socketTimeout);
                while (true)
                {
                    Task<UdpReceiveResult> receive = udp.ReceiveAsync();
                    TimeSpan left = deadline - DateTime.UtcNow;
                    if (left <= TimeSpan.Zero || await Task.WhenAny(receive, Task.Delay(left)).ConfigureAwait(false) != receive)
                    {
                        return null;
                    }
                    byte[] reply = receive.Result.Buffer;
                    if (reply.Length >= 20 && reply[1] == request.Identifier && IsAuthentic(reply, request.Authenticator))
                    {
                        return new RadiusPacket((RadiusCode)reply[0], reply[1], reply.Skip(4).Take(16).ToArray());
                    }
                }
            }
        }

        /// <summary>Response Authenticator = MD5(code, identifier, length, request authenticator, attributes, secret).</summary>
        private bool IsAuthentic(byte[] reply, byte[] requestAuthenticator)
        {
            int length = (reply[2] << 8) | reply[3];
            if (length < 20 || length > reply.Length)
            {
                return false;
            }
            byte[] data = reply.Take(4).Concat(requestAuthenticator).Concat(reply.Skip(20).Take(length - 20)).Concat(sharedSecret).ToArray();
            using (var md5 = MD5.Create())
            {
                return md5.ComputeHash(data).SequenceEqual(reply.Skip(4).Take(16));
            }
        }

        private static byte NewIdentifier()
        {
            return RandomBytes(1)[0];
        }

        private static byte[] RandomBytes(int count)
        {
            var bytes = new byte[count];
            Random.GetBytes(bytes);
            return bytes;
        }
    }
}
