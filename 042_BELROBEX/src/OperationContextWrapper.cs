using System.Collections.Concurrent;
using System.ServiceModel;

namespace BELROBEX
{
    /// <summary>
    /// This class encapsulates access to the OperationContext that needs to be encapsulateded so it can be changed to be model only
    /// All access to OperationContext in original substation code results in NullPointerException and only partially static
    /// All access to this class will result in the correct behavior of this class
    /// </summary>
    public class OperationContextWrapper
    {
        /// <summary>
        /// Gets or sets the cached channel for this component.
        /// </summary>
        /// <value>The cached channel.</value>
        public static object CachedChannel { get; set; }

        /// <summary>
        /// The callback channel of each session. Mono hands out a new callback proxy on every call of a
        /// session, where .NET gives one a session, and the callers find their clients again by comparing
        /// these channels (a client pinged as IWCFElementManagerCallback subscribes as
        /// IWCFModelSynchronisationCallback); so the first one of a session is kept, whatever type it is asked as.
        /// </summary>
        private static readonly ConcurrentDictionary<string, object> sessionChannels = new ConcurrentDictionary<string, object>();

        /// <summary>
        /// Use this method to access callback channel. DO NOT use OperationContext.Current.GetCurrentCallbackChannel()
        /// instead because OperationContext is not functional in model only environment.
        /// </summary>
        /// <typeparam name="T">Callback type, e.g. IWCFNetworkConfiguratorCallback</typeparam>
        /// <returns>A requested callback object allowing client to callback the server. If the server does not support
        /// callbacks, a default(T) value is returned.
        /// </returns>
        public static T GetCurrentCallbackChannel<T>()
        {
            // When a WCF operation is in progress, the callback channel of the current caller
            // takes precedence over the cached one.
            if (OperationContext.Current != null)
            {
                string sessionId = OperationContext.Current.SessionId;
                if (sessionId == null)
                {
                    return OperationContext.Current.GetCallbackChannel<T>();
                }
                return (T)sessionChannels.GetOrAdd(sessionId, key => OperationContext.Current.GetCallbackChannel<object>());
            }
            // The is check returns false for null or for a channel of another type, so no invalid
            // cast can happen.
            if (CachedChannel is T)
            {
                return (T)CachedChannel;
            }
            // Outside a WCF call with no matching cached channel, the result is null for reference
            // types, and callers must handle that.
            return default(T);
        }
    }
}
