/*
 * Gives a base for wizard-to-mini-app info objects whose graph-building and layout hooks do
 * nothing and whose control and port queries return placeholders: an empty label, an empty
 * dictionary or not allowed. Subclasses override only what they support. Disposal drops the graph
 * view-model reference.
 */
using System;
using System.Collections.Generic;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;

namespace BELROBEX.EvveLia
{
    public abstract class WizardToMiniAppInfo : IWizardToMiniAppInfo
    {
        public virtual IMyGraphBase GraphBaseVM { get; set; }

        public virtual bool AddExtraLabels { get; set; }

        protected bool IsDisposed { get; private set; }

        protected virtual void Dispose(bool disposing)
        {
            // The graph reference is cleared only by the first Dispose call made with disposing
            // true.
            if (!IsDisposed & disposing)
            {
                GraphBaseVM = null;
            }
            // This is set even when disposing is false, so a later Dispose() no longer clears the
            // graph reference.
            IsDisposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
            // This stops any finalizer from running after explicit disposal.
            GC.SuppressFinalize(this);
        }

        public virtual void RetrieveGraph(IMyGraphBase graphBaseVm, WCFWizardData wizardData)
        {
        }

        public virtual void RetrieveTypeGraph(IMyGraphBase graphBaseVm)
        {
        }

        public virtual void RetrieveMonitoringGraph(IMyGraphBase graphBaseVm, WCFWizardData wizardData, MonitoringData monitoringData)
        {
        }

        public virtual void LayoutGraph()
        {
        }

        public virtual IElementMonitor GetMonitoringControl(MonitoringData data, IElement element)
        {
            return new NotImplemented();
        }

        public virtual BaseControl GetPropertiesControl(WCFWizardData data)
        {
            return new LabelControlViewModel("");
        }

        public virtual BaseControl GetActionControl(IElement element)
        {
            return new LabelControlViewModel("");

        }

        public virtual void GetActionControlAllowed(IElement element, out bool allowed)
        {
            // The base answer is always not allowed.
            allowed = false;
        }


        public virtual Dictionary<Port, NetworkNodeTag> RetrievePortInfo(IElement serviceElement, bool addInfo = false)
        {
            // addInfo is ignored here, and each call returns a new empty dictionary.
            return new Dictionary<Port, NetworkNodeTag>();
        }
    }
}
