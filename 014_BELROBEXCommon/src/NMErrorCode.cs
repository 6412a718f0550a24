/*
 * Enumerates the network monitor error codes, which cover measurements, services, connections,
 * groups, links and protocols. Members are numbered implicitly from unknownException = 1. The
 * attribute ties the enum to a translation context and a CSV save file.
 */
using BELROBEX.Common.Resources;

namespace BELROBEX.Common
{
    [TranslationEnum(TranslationContext = "ErrorCodes.NMErrorCode", TranslationSaveFile = "ErrorCodesNMErrorCode.csv")]
    public enum NMErrorCode
    {
        /// <summary>
        /// Numbering starts at 1, so an unset NMErrorCode (value 0) matches no named member. Each
        /// later member takes the previous value plus one.
        /// </summary>
        unknownException = 1,
        /// <summary>
        /// Values depend on position. Inserting or reordering a member renumbers every member after
        /// it, which matters wherever these numbers are stored or exchanged.
        /// </summary>
        insufficientRights,
        networkMonitorNotFullyStarted,
        invalidElement,
        createServiceFailed,
        serviceNotFound,
        connectionNotFound,
        createMeasurementFailed,
        measurementAlreadyExists,
        measurementDoesNotExist,
        createResultFailed,
        resultDoesNotExist,
        noActiveControllerCard,
        measurementRunning,
        cannotStartMeasurement,
        goToRunningFailed,
        goToIdleFailed,
        goToConnectionLostFailed,
        goToInvalidFailed,
        measurementStillPresentInNode,
        networkMonitorNotFullyDeserialized,
        deleteServiceFailedDeteleLinkedMeasurementsFirst,
        minMaxCheck,
        measurementOnMultiplePseudowiresNotUsefull,
        cannotRunInvalidatedMeasurement,
        deleteConnectionFailedDeteleLinkedMeasurementsFirst,
        maxMeasurementsPerNodeReached,
        groupHierarchyAlreadyContainsElement,
        addingElementToGroupCausesCyclicalAssociation,
        maxNumberGroupsReached,
        maxNumberGroupDescendantsReached,
        maxGroupDepthReached,
        groupNameAlreadyExists,
        groupNameInvalid,
        groupNameTooLong,
        unknownGroup,
        invalidGroupElementAddress,
        noGroupElementProviderSet,
        invalidLinkAddress,
        unknownLink,
        protocolNotFound,
        createProtocolFailed,
        /// <summary>
        /// Counting down from unknownException = 1, this last member gets 43. New codes appended
        /// after it leave existing values unchanged.
        /// </summary>
        ALM_UnsuccessfulRequestToNetworkNode
    }
}
