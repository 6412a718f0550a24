using System.Collections.Generic;
using System.ComponentModel;
using BELROBEX.Common;
using BELROBEX.GuiRD;

namespace BELROBEX.GUIModel
{
    /// <summary>
    /// Writes changed property values of one element of the network configurator in one call. The
    /// call runs in the background and its outcome is only logged.
    /// </summary>
    public class BWSetPropertyValue : BackgroundWorker
    {
        private readonly IElement element;
        private readonly List<PropertyData> data;
        private readonly Cookie cookie;
        private MethodResult result;

        public BWSetPropertyValue(IElement element, List<PropertyData> data, Cookie cookie)
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "BWSetPropertyValue for element {0}", element.ElementAddress);
            this.element = element;
            this.data = data;
            this.cookie = cookie;
        }

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            Statics.ItsIModel.IWCF_NC.SetPropertyValue(element.ElementAddress, data, cookie, out result);
        }

        protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "BWSetPropertyValue complete for element {0}", element.ElementAddress);
            if (result != null && !result.Success && result.ErrorCodes.Count > 0)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "BWSetPropertyValue action failed for element {0}: {1}", element.ElementAddress, result.ErrorCodes[0].ErrorText);
            }
        }
    }
}
