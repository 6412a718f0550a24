using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.ConfigurationDatabaseAccess;

namespace BELROBEX.NetworkConfigurator.Service
{
    /// <summary>
    /// TDM service joining VLAN data with the values TdmHelper reads.
    /// </summary>
    public interface ITdmService : IVlanService, ITdmServiceData, ITdmServiceHelperData
    {
        BELROBEX.NetworkConfigurator.Connection.Xtran.IXtranConnection PrimaryConnection { get; }
        BELROBEX.NetworkConfigurator.Connection.Xtran.IXtranConnection SecondaryConnection { get; }
        int SecondaryVlan { get; }
        /// <summary>
        /// Reports validation outcomes through the result passed by reference.
        /// </summary>
        void SetUsedTimeslots(INCPort port, List<int> usedTimeslots, ref MethodResult result);
        List<int> GetUsedTimeslots(INCPort port);
        /// <summary>
        /// Per-port timeslot lists used by the service.
        /// </summary>
        Dictionary<INCPort, List<int>> UsedTimeslots { get; }
        int BundleNumber { get; set; } //cached bundle number, will be only set during add service wizard, not at start

        /// <summary>
        /// The validate flag lets callers skip the range checks.
        /// </summary>
        void SetNumberOfFramesPerPacket(int newValue, bool validate, ref MethodResult result);
        void SetNetworkJitter(int newValue, ref MethodResult result);
        void SetPllTrackingBuffer(int newValue, ref MethodResult result);
        bool IsShortHaulLink(INCPort port);
        void SetShortHaulLink(INCPort port, bool newValue);

        //methods returning the end points of a link

        /// <summary>
        /// Returns the TdmServiceTermination when a service is loaded on a port.
        /// </summary>
        /// <param name="port">the service port.</param>
        /// <returns></returns>
        TdmServiceTermination GetServiceTermination(ITdmServicePort port);
    }
}
