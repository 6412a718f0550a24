/*
 * Base class for callback payloads sent to a network monitor client; subclasses implement
 * DoCallback, and DeepCopy returns this instance.
 */
using BELROBEX.Common;

namespace BELROBEX
{
    public abstract class CallbackDataNM : ICallbackData<IWCFNetworkMonitorCallback>
    {
        public abstract void DoCallback(IWCFNetworkMonitorCallback client);

        public virtual void Clear() { }

        public ICallbackData<IWCFNetworkMonitorCallback> DeepCopy(bool clearData = false)
        {
            return this;
        }
    }
}
