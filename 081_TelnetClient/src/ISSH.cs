/*
 * Declares the session operations callers use: connect, send text or a byte range, check for and
 * receive data, disconnect, dispose, and read the connection state.
 */
namespace TelnetClient
{
    using WeOnlyDo.Client.SSH;

    public interface ISSH
    {
        void Send(string data);
        void Send(byte[] data, int offset, int length);
        string Receive();
        void Disconnect();
        void Connect();
        void Dispose();
        bool DataReady();

        States State
        {
            get;
        }
    }
}
