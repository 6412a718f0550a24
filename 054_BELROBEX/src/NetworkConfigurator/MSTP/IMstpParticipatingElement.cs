using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.NetworkConfigurator.PropertyContainer;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.NetworkConfigurator.MSTP
{
    /// <summary>
    /// Interface functions of MSTP network elements which also export services
    /// </summary>
    public interface IMstpParticipatingElement : IElementNc, INCPropertyContainer   
    {
        /// <summary>
        /// get participating elements in mstp wizard
        /// </summary>
        /// <param name="service"></param>
        /// <param name="instancesInSameRegion"></param>
        /// <param name="instancesOutsideOfRegion"></param>
        /// <returns></returns>
        List<MstpServiceElement> GetMstpParticipatingElements(IService service, List<MSTP> instancesInSameRegion , List<MSTP> instancesOutsideOfRegion);
    }
}
