namespace BELROBEX
{
    /// <summary>
    /// Callback data interface that needs the data type inside
    /// this interface for the boundation with the client callback.
    /// </summary>
    public abstract class CallbackDataLogServer : ICallbackData<IWCFLogServerCallback>
    {

        /// <summary>
        /// Performs the callback on the client.
        /// </summary>
        /// <param name="client">The client to act upon.</param>
        public abstract void DoCallback(IWCFLogServerCallback client);

        /// <summary>
        /// Does nothing.
        /// </summary>
        public virtual void Clear()
        {
            // Nothing to do
        }

        /// <summary>
        /// Does nothing.
        /// </summary>
        /// <param name="clearData">Not used.</param>
        /// <returns>This instance.</returns>
        public ICallbackData<IWCFLogServerCallback> DeepCopy(bool clearData=false)
        {
            // No copy is made; the instance itself is returned, so callers share it, and clearData
            // has no effect.
            return this;
        }
    }
}
