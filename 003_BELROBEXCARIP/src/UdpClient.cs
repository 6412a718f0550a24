/*
 * Wraps a System.Net.Sockets.UdpClient and forwards each IUdpClient call to it unchanged.
 */
using System.Net;
using System.Net.Sockets;

namespace BELROBEX.CARIP
{
    public class UdpClient: IUdpClient
    {
        /// <summary>
        /// The full type name is needed because this class's own name hides the socket type inside
        /// the namespace.
        /// </summary>
        private readonly System.Net.Sockets.UdpClient client;

        public UdpClient()
        {
            client = new System.Net.Sockets.UdpClient();
        }

        /// <summary>
        /// Binds the socket to the given local port.
        /// </summary>
        public UdpClient(int port)
        {
            client = new System.Net.Sockets.UdpClient(port);
        }

        public void SetReceiveTimeout(int timeout)
        {
            // The timeout is in milliseconds; 0 means wait with no limit.
            client.Client.ReceiveTimeout = timeout;
        }

        public void Send(byte[] dataBytes, int nBytes, IPEndPoint sourceEndpoint)
        {
            // The endpoint is the datagram's destination.
            client.Send(dataBytes, nBytes, sourceEndpoint); 
        }

        public byte[] Receive(ref IPEndPoint receivingEndpoint)
        {
            // Blocks until a datagram arrives, throwing SocketException once the timeout passes;
            // on return the endpoint holds the sender's address.
            return client.Receive(ref receivingEndpoint);
        }

        public void Close()
        {
            client.Close();
        }
    }
}
