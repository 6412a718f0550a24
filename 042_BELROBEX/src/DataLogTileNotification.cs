namespace BELROBEX
{
    /// <summary>
    /// Tells clients how many events the tile should show.
    /// </summary>
    public class DataLogTileNotification : CallbackDataLogServer
    {
        /// <summary>
        /// Public and settable, so the count can be changed after construction and before the
        /// callback runs.
        /// </summary>
        public int AmountOfEvents { get; set; }

        /// <summary>
        /// constructor for the data of tile notification
        /// </summary>
        /// <param name="amountOfEvents">the mount of events to display</param>
        public DataLogTileNotification(int amountOfEvents)
        {
            AmountOfEvents = amountOfEvents;
        }

        /// <summary>
        /// perform the callback
        /// </summary>
        /// <param name="client">the client to inform</param>
        public override void DoCallback(IWCFLogServerCallback client)
        {
            client.TileNotification(AmountOfEvents);
        }
    }
}
