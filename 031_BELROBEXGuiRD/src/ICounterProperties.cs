/*
 * Describes counter support for an element. It covers the config button's tooltip, icon and tag,
 * and a config part and monitor parts built by CreateConfigAndMonitorControl. It also has calls to
 * clear or refresh counters and to follow added, deleted, updated or renamed child elements.
 */
using System.Collections.Generic;
using BELROBEX.Common;

namespace BELROBEX.GuiRD
{
    public interface ICounterProperties
    {
        string ToolTipConfigButton { get; }
        string IconConfigButton { get; }
        Address TagConfigButton { get; }
        BaseControl ConfigPart { get; }
        List<BaseControl> MonitorPart { get; }
        bool CanClearCounters { get; }

        /// <summary>
        /// The mode picks one of the two CounterControlMode values: Monitor or
        /// SnmpNorthboundConfig.
        /// </summary>
        void CreateConfigAndMonitorControl(CounterControlMode mode);
        void ClearCounters();
        void RefreshCounters();
        void AddElement(IElement parentElement, IElement childElement);
        List<string> GetCounterDefs();
        void DeleteElement(IElement parentElement, IElement childElement);
        void UpdateElement(IElement parentElement, IElement childElement);
        void ElementNameChanged(IElement parentElement, IElement childElement);
        void MiniAppClosed();
    }
}
