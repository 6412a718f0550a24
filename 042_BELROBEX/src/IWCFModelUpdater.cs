namespace BELROBEX
{
    /// <summary>
    /// The client needs to implement this interface
    /// </summary>
    public interface IWCFModelUpdater
    {
        /// <summary>
        /// This is a plain interface with no WCF attributes, so its members are used only in
        /// process.
        /// </summary>
        void Dispose();

        /// <summary>
        /// Queues synchronisation data for later processing instead of applying it right away.
        /// </summary>
        void EnqueueProtected(CallbackDataModelSynchronisation data);
    }
}
