using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.GuiRD;

namespace BELROBEX.GUIModel
{
    /// <summary>
    /// Writes changed property values of one element through its element manager (or the inventory
    /// manager for its elements) in one batch. The call runs in the background and its outcome is
    /// only logged.
    /// </summary>
    public class BWSetPropertyValues : BackgroundWorker
    {
        private readonly IElement element;
        private readonly Dictionary<PropertyData, SetTo> data;
        private readonly bool saveSnmpAgent;
        private readonly Cookie cookie;
        private List<MethodResult> results = new List<MethodResult>();

        public BWSetPropertyValues(IElement element, Dictionary<PropertyData, SetTo> data, bool saveSnmpAgent, Cookie cookie)
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "BWSetPropertyValues for element {0}", element.ElementAddress);
            this.element = element;
            this.data = data;
            this.saveSnmpAgent = saveSnmpAgent;
            this.cookie = cookie;
        }

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            if (element.NdacServerId == EnumNdacServerId.eNdacInventoryManager)
            {
                Statics.IWCF_IM.SetPropertyValues(element.ElementAddress, data, cookie, out results);
                return;
            }

            IEM_WCF_Client emInterface = Statics.ItsIModel.GetElementManagerWCF(element.ElementManagerId);
            if (emInterface != null)
            {
                emInterface.SetPropertyValues(element.ElementAddress, data, saveSnmpAgent, cookie, out results);
            }
        }

        protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "BWSetPropertyValues complete for element {0}", element.ElementAddress);
            foreach (MethodResult result in (results ?? new List<MethodResult>()).Where(r => r != null && !r.Success && r.ErrorCodes.Count > 0))
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "BWSetPropertyValues action failed for element {0}: {1}", element.ElementAddress, result.ErrorCodes[0].ErrorText);
            }
        }
    }
}
