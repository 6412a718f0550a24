using System.Collections.Generic;
using BELROBEX.Common;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// What the VRF wizard hands on to a mini app.
    /// </summary>
    public interface IVrfWizardToMiniAppInfo : IProtocolWizardToMiniAppInfo
    {
        void RetrieveVrfBaseGraph(IMyGraphBase graphBaseVm, List<Address> routers);

        bool LayoutOnRetrieveGraph { get; set; }
    }
}
