/*
 * Extends the wizard info contract for mini apps: it holds a graph view model, retrieves plain,
 * type or monitoring graphs into one, lays it out, and builds monitoring, property and action
 * controls.
 */
using System;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;
using System.Collections.Generic;

namespace BELROBEX.EvveLia
{
    public interface IWizardToMiniAppInfo : IWizardInfo
    {
        IMyGraphBase GraphBaseVM { get; set; }
        bool AddExtraLabels { get; set; }

        void RetrieveGraph(IMyGraphBase graphBaseVm, WCFWizardData wizardData);
        void RetrieveTypeGraph(IMyGraphBase graphBaseVm);
        void RetrieveMonitoringGraph(IMyGraphBase graphBaseVm, WCFWizardData wizardData, MonitoringData monitoringData);
        void LayoutGraph();
        IElementMonitor GetMonitoringControl(MonitoringData data, IElement element);
        BaseControl GetPropertiesControl(WCFWizardData data);
        BaseControl GetActionControl(IElement element);
        /// <summary>
        /// Answers through an out parameter, so every implementation must assign allowed before
        /// returning.
        /// </summary>
        void GetActionControlAllowed(IElement element, out Boolean allowed);
        Dictionary<Port, NetworkNodeTag> RetrievePortInfo(IElement serviceElement, Boolean addInfo = false);
    }
}
