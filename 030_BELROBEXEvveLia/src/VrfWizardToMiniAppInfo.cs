/*
 * Abstract base adding the IVrfWizardToMiniAppInfo members to the protocol base.
 * RetrieveVrfBaseGraph is an empty virtual hook and LayoutOnRetrieveGraph defaults to true.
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
    public abstract class VrfWizardToMiniAppInfo : ProtocolWizardToMiniAppInfo, IVrfWizardToMiniAppInfo
    {
        #region IVrfWizardToMiniAppInfo

        public virtual void RetrieveVrfBaseGraph(IMyGraphBase graphBaseVm, List<Address> routers)
        {

        }

        public virtual bool LayoutOnRetrieveGraph { get; set; } = true;
        #endregion
    }
}
