/*
 * Abstract base that adds the OspfsInGraph list and the graph, legend and configuration hooks of
 * IOspfWizardToMiniAppInfo to ProtocolWizardToMiniAppInfo. Every hook is an empty virtual method,
 * and GetPropertiesControlOnAtonomousLevel returns null unless a subclass overrides it.
 */
using GalaSoft.MvvmLight.Command;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace BELROBEX.EvveLia
{
    public abstract class OspfWizardToMiniAppInfo : ProtocolWizardToMiniAppInfo, IOspfWizardToMiniAppInfo
    {
        #region IOspfWizardToMiniAppInfo
        public virtual List<Protocol> OspfsInGraph { get; set; }



        public virtual void InitGraph(IMyGraphBase graphBase)
        {

        }

        public virtual void AddLegend()
        {

        }

        public virtual void AddConfigProperties()
        {

        }

        public virtual BaseControl GetPropertiesControlOnAtonomousLevel(List<Protocol> ospfs)
        {
            return null;
        }
        #endregion
    }
}
