/*
 * Narrow UDP contract for sending, receiving with a timeout and closing, which callers use in
 * place of a concrete socket.
 */
using System.Net;
using System.Net.Sockets;

namespace BELROBEX.CARIP
{
    public interface IUdpClient
    {
        void SetReceiveTimeout(int timeout);

        void Send(byte[] dataBytes, int nBytes, IPEndPoint sourceEndpoint);

        byte[] Receive(ref IPEndPoint receivingEndpoint);

        void Close();
    }
}
