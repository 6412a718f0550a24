/*
 * Declares a pseudowire as a property container tied to one service and the LSP it uses, with end
 * nodes, end ports, local and remote labels, per-end ids and names. Label setters report through a
 * ref MethodResult, and per-node loading returns CreatePseudowireData while unloading returns a
 * Scenario. The QoS members hold forward and reverse bandwidth profiles for policer and shaper,
 * each in a plain and a protected form. A cached-bandwidth mode is entered by
 * UseCachedBandwidthProperties and left by StopUsingCachedBandwidthProperties.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.NetworkConfigurator.PropertyContainer;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Port;


namespace BELROBEX.NetworkConfigurator.Connection.Xtran
{
    /// <summary>
    /// One IPseudoWire instance per node.
    /// </summary>
    public interface IPseudoWire : INCPropertyContainer
    {
        /// <summary>
        /// Each end has a node and a port here, plus matching AcID, PwIndex and VfiID members
        /// further down.
        /// </summary>
        INode SourceNode { get; }
        IFrontPort FromPort { get; set; }
        INode DestinationNode { get; }
        IFrontPort ToPort { get; set; }
        List<IFrontPort> PortList { get; }
        ILSP UsedLSP { get; }
        IService Service { get; }

        void UnreserveLabels();

        int PseudowireID { get;}
        /// <summary>
        /// Labels can be set in two ways: through these plain setters, or through SetLocalLabel and
        /// SetRemoteLabel below, which also report the outcome in a MethodResult.
        /// </summary>
        int LocalLabel { get; set; }
        int RemoteLabel { get; set; }

        int SourceAcID { get; }
        int DestinationAcID { get; }
        int SourcePwIndex { get; }
        int DestinationPwIndex { get; }
        int SourceVfiID { get; }
        int DestinationVfiID { get; }

        string PwName { get; }
        string MeasuredName { get; }

        Address Address { get; }

        void SetLocalLabel(int newLocalLabel, ref MethodResult result);
        void SetRemoteLabel(int newRemoteLabel, ref MethodResult result);

        /// <summary>
        /// Loading and unloading are not symmetric: loading returns CreatePseudowireData and takes
        /// no MethodResult, while unloading returns a Scenario and reports through result.
        /// </summary>
        CreatePseudowireData LoadToNode(INode node);

        Scenario UnloadFromNode(INode node, ref MethodResult result);

        /// <summary>
        /// Acts on one node and a given set of its ports, returning a Scenario rather than applying
        /// anything directly through this call.
        /// </summary>
        Scenario SetPortsNotInService(INode node, IEnumerable<INCPort> ports);

        Int32 ServicePacketSize { get; }

        #region QoS

        /// <summary>
        /// Takes one profile for all parameters, while CompleteAllBandwidthParameters takes no
        /// input at all.
        /// </summary>
        void SetAllBandwidthParameters(BandwidthProfile bandwidthProfile);

        void CompleteAllBandwidthParameters();

        #region Supported Service

        /// <summary>
        /// Policer setters take a servicePriority and shaper setters do not; all four setters take
        /// a forward and a reverse profile and a ref MethodResult.
        /// </summary>
        void SetPolicerGrossBandwidthParameters(BandwidthProfile forwardBandwidthProfile, BandwidthProfile reverseBandwidthProfile, int servicePriority, ref MethodResult result);
        BandwidthProfile ForwardPolicerGrossBandwidthProfile { get; }
        BandwidthProfile ReversePolicerGrossBandwidthProfile { get; }
        #endregion
        #region Service Protection

        void SetShaperGrossBandwidthParameters(BandwidthProfile forwardBandwidthProfile, BandwidthProfile reverseBandwidthProfile, ref MethodResult result);
        BandwidthProfile ForwardShaperGrossBandwidthProfile { get; }
        BandwidthProfile ReverseShaperGrossBandwidthProfile { get; }

        void SetProtectedPolicerGrossBandwidthParameters(BandwidthProfile forwardBandwidthProfile, BandwidthProfile reverseBandwidthProfile, int servicePriority, ref MethodResult result);
        BandwidthProfile ForwardProtectedPolicerGrossBandwidthProfile { get; }
        BandwidthProfile ReverseProtectedPolicerGrossBandwidthProfile { get; }

        /// <summary>
        /// Named without Gross, unlike its two getters ForwardProtectedShaperGrossBandwidthProfile
        /// and ReverseProtectedShaperGrossBandwidthProfile.
        /// </summary>
        void SetProtectedShaperBandwidthParameters(BandwidthProfile forwardBandwidthProfile,BandwidthProfile reverseBandwidthProfile, ref MethodResult result);
        BandwidthProfile ForwardProtectedShaperGrossBandwidthProfile { get; }
        BandwidthProfile ReverseProtectedShaperGrossBandwidthProfile { get; }
        #endregion

        Boolean CachedBwLargerThanConfiguredBw { get; }

        #endregion

        NCDefinitions.TopologyTypes ConnectionTopologyType { get; }
        int ServiceId { get; }

        Guid Guid { get; }

        /// <summary>
        /// Both take a port and an LSP as arguments, even though UsedLSP already exposes a single
        /// LSP for this pseudowire.
        /// </summary>
        BandwidthProfile GetPolicerBandwidthInPort(IFrontPort port, ILSP lsp);
        BandwidthProfile GetShaperBandwidthInPort(IFrontPort port, ILSP lsp);
       
        /// <summary>
        /// The three flags span the same forward/reverse, policer/shaper and protected/plain axes
        /// as the eight profile properties above.
        /// </summary>
        BandwidthProfile GetBandwidthProfile(Boolean forward, Boolean policer, Boolean protection);

        /// <summary>
        /// Two overloads: one takes a configured bandwidth profile, and the other takes only the
        /// port.
        /// </summary>
        WanPolicerConfigurationData GetWanPolicerConfigurationData(IFrontPort wanPort, BandwidthProfile confBw);
        WanPolicerConfigurationData GetWanPolicerConfigurationData(IFrontPort port);

        //For Ring Aware QoS 
        void UseCachedBandwidthProperties();
        /// <summary>
        /// commit is the only input when leaving the cached-bandwidth mode started by
        /// UseCachedBandwidthProperties.
        /// </summary>
        void StopUsingCachedBandwidthProperties(Boolean commit);
    }

    #region IPseudowireDataHandler
    /// <summary>
    /// This interface contains pseudowire properties reading and writing.
    /// </summary>
    public interface IPseudowireDataHandler
    {
        /// <summary>
        /// Each element has one to three pseudowire properties
        /// During the initialization of an store-loading based XtranConnection,
        /// all the pseudowire properties are read and then mapping into different pseudowire object,
        /// then appended to the XtranConnection.
        /// </summary>
        void AddPseudoWire(IConnectionCapableElement element,
            string rowIndex, Address nodeAddress, string pseudoWireId);
    }
    #endregion
}
