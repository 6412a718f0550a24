/*
 * Base for report-server callback data: subclasses supply DoCallback, Clear does nothing, and
 * DeepCopy returns this same instance and ignores clearData.
 */
using BELROBEX.Common;

namespace BELROBEX
{
    public abstract class CallbackDataReportServer : ICallbackData<IWCFReportServerCallback>
    {
        public abstract void DoCallback(IWCFReportServerCallback client);

        public virtual void Clear()
        {
        }

        public ICallbackData<IWCFReportServerCallback> DeepCopy(bool clearData = false)
        {
            return this;
        }
    }
}
