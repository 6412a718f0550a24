using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using System.Collections.Generic;

namespace BELROBEX.NetworkConfigurator.SyncE
{
    /// <summary>
    /// Represents a node that supports SynchE
    /// </summary>
    public interface ISyncENode : INode
    {
        /// <summary>
        /// Indicates if the current node is SyncE Valid
        /// </summary>
        bool IsValidSyncENode { get; }

        /// <summary>
        /// Gets AP_SYNCESLOTNUMBER fully qualified identifier
        /// </summary>
        FullPropertyIdentifier SyncESlotNumberPropertyIdentifier { get; }

        /// <summary>
        /// Gets AP_SYNCEPORTNUMBER fully qualified identifier
        /// </summary>
        FullPropertyIdentifier SyncEPortNumberPropertyIdentifier { get; }

        /// <summary>
        /// Gets AP_SYNCECLOCKPRIORITY fully qualified identifier
        /// </summary>
        FullPropertyIdentifier SyncEClockPriorityPropertyIdentifier { get; }

        /// <summary>
        /// Gets AP_SYNCEPROVISIONEDQL fully qualified identifier
        /// </summary>
        FullPropertyIdentifier SyncEProvisionedQLPropertyIdentifier { get; }

        /// <summary>
        /// Gets AP_SYNCELOCKOUT fully qualified identifier
        /// </summary>
        FullPropertyIdentifier SyncELockoutPropertyIdentifier { get; }

        /// <summary>
        /// Gets AP_SYNCESSMENABLED fully qualified identifier
        /// </summary>
        FullPropertyIdentifier SyncESsmEnabledPropertyIdentifier { get; }

        /// <summary>
        /// Gets AP_SYNCEUSESPDUPROPERTY fully qualified identifier
        /// </summary>
        FullPropertyIdentifier SyncEUsesPduPropertyIdentifier { get; }

        /// <summary>
        /// Gets AP_SYNCESWITCHREQUEST fully qualified identifier
        /// </summary>
        FullPropertyIdentifier SyncESwitchRequestPropertyIdentifier { get; }

        /// <summary>
        /// Gets AP_SYNCECLEARWTR fully qualified identifier
        /// </summary>
        FullPropertyIdentifier SyncEClearWTRPropertyIdentifier { get; }

        /// <summary>
        /// Gets AP_SYNCESSMPBMP fully qualified identifier
        /// </summary>
        FullPropertyIdentifier SyncESsmPbmpPropertyIdentifier { get; }

        /// <summary>
        /// Gets AP_SYNCESSMPBMPDATABASE fully qualified identifier
        /// </summary>
        FullPropertyIdentifier SyncESsmPbmpDatabasePropertyIdentifier { get; }

        /// <summary>
        /// Gets AP_SYNCETIMINGMODE fully qualified identifier
        /// </summary>
        FullPropertyIdentifier SynceTimingModePropertyIdentifier { get; }

        /// <summary>
        /// Gets AP_SYNCEQLENABLE fully qualified identifier
        /// </summary>
        FullPropertyIdentifier SynceQLEnablePropertyIdentifier { get; }

        /// <summary>
        /// Gets AP_SYNCEEECMODE fully qualified identifier
        /// </summary>
        FullPropertyIdentifier SynceEecModePropertyIdentifier { get; }

        /// <summary>
        /// Gets AP_SYNCECOMMIT fully qualified identifier
        /// </summary>
        FullPropertyIdentifier SynceCommitPropertyIdentifier { get; }

        /// <summary>
        /// Sets the RowIndex property.
        /// RowIndex is a value identifying which row in the SynceTable a cell from a table belongs to.
        /// </summary>
        /// <value>
        /// The value of the row index.
        /// </value>
        string RowIndex { set; }

        /// <summary>
        /// Converts a bitmap property into a dictionary of addresses mapped to a boolean value to represent port state.
        /// </summary>
        /// <param name="propertyData"></param>
        /// <returns></returns>
        Dictionary<Address, bool> ConvertFromBitmapProperty(PropertyData propertyData);

        /// <summary>
        /// Converts a dictionary of addressed and its enabled states into PropertyData to represent port bitmap.
        /// </summary>
        /// <param name="portSettings"></param>
        /// <returns></returns>
        PropertyData ConvertToBitmapProperty(Dictionary<Address, bool> portSettings);

        /// <summary>
        /// Converts a dictionary of addressed and its enabled states into PropertyData to represent port bitmap.
        /// </summary>
        /// <param name="portSettings"></param>
        /// <returns></returns>
        PropertyData ConvertToDatabaseBitmapProperty(Dictionary<Address, bool> portSettings);

    }
}
