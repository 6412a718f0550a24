/*
 * Elements that expose the row indexes of their SysCpuStatus table as integers.
 */
using BELROBEX.Common;
using BELROBEX.Common.Model;
using System.Collections.Generic;
using BELROBEX.GuiRD;

namespace BELROBEX.GUIModel
{
    public interface IHealthMonitorEnabledElement
    {
        List<int> SysCpuStatusTableRowIndexes { get; }
    }
}
