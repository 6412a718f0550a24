/*
 * Declares the serializable base for monitoring data and a generic handler that wraps one instance
 * of it. Also holds NC-related enumerations and a helper that records an unavailable MPLS label in
 * a MethodResult.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using BELROBEX.Common;
using BELROBEX.Common.Util;

namespace BELROBEX
{
    /// <summary>
    /// KnownType names the static method below, so DataContractSerializer asks it for the subtypes
    /// it may meet in place of MonitoringData. A subclass the scan does not return cannot be read
    /// through a MonitoringData member.
    /// </summary>
    [DataContractAttribute(Namespace = "BELROBEX")]
    [KnownType("GetKnownTypes")]
    public abstract class MonitoringData
    {
        protected MonitoringData()
        {
        }

        public static Type[] GetKnownTypes()
        {
            return AssemblyScanner.GetAllDerivedTypesFrom(typeof (MonitoringData), true);
        }
    }

    public abstract class MonitoringDataHandler<TMonitoringData> where TMonitoringData : MonitoringData
    {
        protected MonitoringDataHandler(TMonitoringData data)
        {
            Data = data;
        }

        /// <summary>
        /// Set once in the constructor, and the private setter keeps subclasses from swapping the
        /// wrapped object.
        /// </summary>
        protected TMonitoringData Data { get; private set; }
    }

    /// <summary>
    /// Defines enums for service and NC types.
    /// </summary>    
    [DataContractAttribute]
    public class NCDefinitions
    {
        public enum ConnectionTypes
        {
            ExternalLan = 0,
            SLan = 1,
            Pseudowire = 2,
            AccessExternalLan = 3,
            Radio = 4,
            //End of List
        }

        /// <summary>
        /// Only this enum carries EnumMember attributes, so its values are serialized by name.
        /// </summary>
        [DataContractAttribute]
        public enum PathProtectionType
        {
            [EnumMember] None = 0,
            [EnumMember] OnePlusOne = 1,
            [EnumMember] OneColonOne = 2
        } ;

        public enum TopologyTypes
        {
            Point2Point = 0,
            Ring = 1,
            Mesh = 2,
            SubRing = 3,
            None = 4,
            // Kinds the connection wizard's pages test for (its node and protection pages)
            LinkAggregation = 5,
            RingReconfiguration = 6,
            SinglePathLag = 7,
            //End of List
        }


        /// <summary>
        /// Adds an mplsLabelNotAvailable error unless the result already holds a
        /// NetworkConfiguration error with that code whose first parameter is the label's text.
        /// Example: two calls with label 17 leave one such error, and a later call with 18 adds a
        /// second.
        /// </summary>
        public static void AddLabelUnavailable(MethodResult result, int label)
        {
            bool isEcAlreadyThere = false;
            foreach (ErrorCode ec in result.ErrorCodes)
            {
                if (ec.Domain == ErrorCode.ErrorDomain.NetworkConfiguration && ec.SimpleCode == (int) NCErrorCode.mplsLabelNotAvailable &&
                    (ec.Parameters.First() == label.ToString()))

                {
                    isEcAlreadyThere = true;
                }
            }
            if (!isEcAlreadyThere)
            {
                result.AddErrorCode(new NCMethodResult( NCErrorCode.mplsLabelNotAvailable, label));
            }
        }
    }
}
