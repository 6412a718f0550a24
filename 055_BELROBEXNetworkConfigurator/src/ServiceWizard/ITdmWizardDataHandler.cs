using System.Collections.Generic;

using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.NetworkConfigurator.ServiceWizard
{
  /// <summary>
  /// TDM service wizard data: serial interface settings, timeslot selection per port, bundle number
  /// and hitless switching.
  /// </summary>
  public interface ITdmWizardDataHandler : IServiceWizardDataHandler, ITdmServiceData
  {
    #region Properties

    #region Serial async stuff

    /// <summary>
    /// Serial card interface.
    /// </summary>
    TdmDefines.SerialAsyncInterface SerialAsyncInterface { get; set; }

    /// <summary>
    /// Serial card interface.
    /// </summary>
    TdmDefines.SerialSyncInterface SerialSyncInterface { get; set; }

    /// <summary>
    /// Set when the automatic serial settings are overridden by manual values.
    /// </summary>
    bool Overruled { get; set; }
    
    int Baudrate { get; set; } 

    bool FullMode { get; set; }
    #endregion

    #region Hitless switching

    /// <summary>
    /// Set by commands
    /// </summary>
    void EnableHitlessSwitching(Address secondaryConnection);

    /// <summary>
    /// The VLAN ID the service will use
    /// </summary>
    int UsedVlanId { get; set; }

    /// <summary>
    /// The VLAN id used on the hitless switching connection
    /// </summary>
    int UsedVlanIdForHitlessSwitching { get; set; }
    #endregion

    #endregion

    /// <summary>
    /// Is the port a short haul link?
    /// </summary>
    /// <param name="port"></param>
    /// <returns></returns>
    bool? IsShortHaulLink(Address port);

    /// <summary>
    /// Sets/unsets the short haul link property for the port
    /// </summary>
    /// <param name="port"></param>
    /// <param name="newValue"></param>
    void SetShortHaulLink(Address port, bool newValue);

    /// <summary>
    /// List of all available timeslots per port
    /// </summary>
    Dictionary<Address, List<int>> AvailableTimeslotsPerPort { get; set; }

    /// <summary>
    /// List of selected timeslots per port
    /// </summary>
    Dictionary<Address, List<int>> SelectedTimeslotsPerPort { get; set; }

    /// <summary>
    /// Marks the given timeslot on the given source port as selected
    /// Has no sideffects. is used by get/set accessor in the TDM gui
    /// </summary>
    /// <param name="portAddress"></param>
    /// <param name="timeslot"></param>
    void SelectTimeslot(Address portAddress, int timeslot);

    /// <summary>
    /// Marks the given timeslot on the given source port as unselected
    /// Has no sideffects. is used by get/set accessor in the TDM gui
    /// </summary>
    /// <param name="portAddress"></param>
    /// <param name="timeslot"></param>
    void UnselectTimeslot(Address portAddress, int timeslot);

    /// <summary>
    /// Marks the input port for automatic timeslot assignment if mark = true
    /// Removes the mark if mark = false
    /// </summary>
    /// <param name="address"></param>
    /// <param name="mark"></param>
    void MarkPortForAutoTimeslots(Address address, bool mark);

    /// <summary>
    /// The bundle number to use on the service
    /// </summary>
    int BundleNumber { get; set; }

    #region hitless switching

    /// <summary>
    /// Information about already used HS buffers per card segment
    /// </summary>
    List<int> UsedHitlessSwitchingBuffersPerCard { get; set; }

    #endregion

    /// <summary>
    /// The number of automatically (port) allocated time slots
    /// </summary>
    int NumberOfAutoTimeSlots { get; set; }

    /// <summary>
    /// Defines if the application of checks to hitless switch configuration should be enforced
    /// True - checks are enabled (default)
    /// False - checks are disabled
    /// </summary>
    bool HitlessChecksEnabled { get; set; }
  }
}
