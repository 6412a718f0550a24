using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.Common.Extensions;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.DomainEvents;
using BELROBEX.IocContainer;
using static BELROBEX.NCDefinitions;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Connection;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using static BELROBEX.NetworkConfigurator.Layer2.ExternalLan;
using BELROBEX.NetworkConfigurator.PropertyContainer;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.NetworkMonitor;
using BELROBEX.XtranMacTable.NetworkConfigurator.Service;
using IConnection = BELROBEX.NetworkConfigurator.Connection.IConnection;

namespace BELROBEX.NetworkConfigurator.Service
{
  /// <summary>
  /// Represents a CircuitEmulation (e.g. CESOP) service.
  /// </summary>
  public class CircuitEmulation : VlanService, ITdmService, IMacLimitEnabledService, IDomainEventHandler<LinkEndpointCheckDomainEvent>
  {

    #region Private Classes

    #region Properties
    
    private class TdmTypeProperty : NCPropertyImplementation<int>
    {
      public override int GetDefaultValue()
      {
        return (int)TdmDefines.TdmType.Satop;
      }
    }
    
    private class TdmProtocolProperty : NCPropertyImplementation<int>
    {
      public override int GetDefaultValue()
      {
        return (int)TdmDefines.TdmProtocol.Unknown;
      }
    }

    private class SerialSyncTypeProperty : NCPropertyImplementation<int>
    {
      public override int GetDefaultValue()
      {
        return (int)TdmDefines.SerialSyncType.Async;
      }
    }
    
    private class OpticalLowSpeedFm0ModeProperty : NCPropertyImplementation<int>
    {
      public override int GetDefaultValue()
      {
        return (int)OpticalLowSpeedSerialDefines.OLSFm0Mode.Disabled;
      }
    }

    private class SerialAsyncInterfaceProperty : NCPropertyImplementation<int>
    {
      public override int GetDefaultValue()
      {
        return (int)TdmDefines.SerialAsyncInterface.RS232;
      }
    }

    private class SerialSyncInterfaceProperty : NCPropertyImplementation<int>
    {
      public override int GetDefaultValue()
      {
        return (int)TdmDefines.SerialSyncInterface.RS422;
      }
    }

    private class BaudrateProperty : NCPropertyImplementation<int>
    {
      public override int GetDefaultValue()
      {
        return 0;
      }

    }

    private class FullModeProperty : NCPropertyImplementation<bool>
    {
      public override bool GetDefaultValue()
      {
        return false;
      }
    }

    private class DifferentialClockingProperty : NCPropertyImplementation<bool>
    {
      public override bool GetDefaultValue()
      {
        return false;
      }
    }

    private class HitlessSwitchingProperty : NCPropertyImplementation<bool>
    {
      public override bool GetDefaultValue()
      {
        return false;
      }
    }

    private class SinglePathProperty : NCPropertyImplementation<bool>
    {
      public override bool GetDefaultValue()
      {
        return false;
      }
    }

    private class InterruptAllowedProperty : NCPropertyImplementation<bool>
    {
      public override bool GetDefaultValue()
      {
        return false;
      }
    }

    private class SecondaryHitlessSwitchingPathIdProperty : NCPropertyImplementation<string>
    {
      public override string GetDefaultValue()
      {
        return string.Empty;
      }
    }

    private class SecondaryVlanIdProperty : NCPropertyImplementation<int>
    {
      public override int GetDefaultValue()
      {
        return -1;
      }
    }

    private class UsedTimeslotsProperty : NCPropertyImplementation<string>
    {
      public override string GetDefaultValue()
      {
        return "";
      }
    }

    private class BundleNumberProperty : NCPropertyImplementation<int>
    {
      public override int GetDefaultValue()
      {
        return -1;
      }
    }

    private class NumberOfFramesPerPacketProperty : NCPropertyImplementation<int>
    {
      public override int GetDefaultValue()
      {
        return DEFAULT_NUMBER_OF_FRAMES_PER_PACKET;
      }

      public override int GetMinimum()
      {
        return 1;
      }

      public override int GetMaximum()
      {
        return 64;
      }
    }

    private class NetworkJitterProperty : NCPropertyImplementation<int>
    {
      public override int GetDefaultValue()
      {
        return DEFAULT_NETWORK_JITTER;
      }

      public override int GetMinimum()
      {
        return 0;
      }

      public override int GetMaximum()
      {
        return 512000;
      }
    }

    private class PllTrackingBufferProperty : NCPropertyImplementation<int>
    {
      public override int GetDefaultValue()
      {
        return DEFAULT_PLL_TRACKING_BUFFER_SATOP;
      }

      public override int GetMinimum()
      {
        return 0;
      }

      public override int GetMaximum()
      {
        return 512000;
      }
    }

    private class ShortHaulLinkProperty : NCPropertyImplementation<bool>
    {
      public override bool GetDefaultValue()
      {
        return false;
      }
    }

    private class HitlessSwitchingPathDelayDifferenceProperty : NCPropertyImplementation<int>
    {
      public override int GetDefaultValue()
      {
        return 0;
      }
    }

    private class NumberOfBuffersForHitlessSwitchingProperty : NCPropertyImplementation<int>
    {
      public override int GetDefaultValue()
      {
        return 0;
      }
    }

    private class HitlessSwitchingTimeoutProperty : NCPropertyImplementation<int>
    {
      public override int GetDefaultValue()
      {
        return 0;
      }
    }

    #endregion Properties

    #endregion Private Classes
    
    #region Constants

    public const int BUNDLE_ID_MIN = 49152;
    public const int BUNDLE_ID_MAX = 65535;
    public const bool DEFAULT_SHORT_HAUL_LINK = false;

    #endregion Constants

    #region Backing Fields

    IndexRange bundleNumbers = null;

    #endregion Backing Fields

    #region Private Helpers

    /// <summary>
    /// A new helper is created on each access, so it always reflects the current property values.
    /// </summary>
    private TdmHelper TdmHelper { get { return new TdmHelper(this); } }

    #endregion Private Helpers

    #region Properties

    /// <summary>
    /// Gets/Sets whether the calculated hitless switching timeout is overruled by the configured one.
    /// </summary>
    public bool Overruled { get; set; }

    /// <summary>
    /// Gets/Sets the TDM Type service attribute (Satop / Cesop).
    /// </summary>
    public TdmDefines.TdmType TdmType
    {
      get { return (TdmDefines.TdmType)GetPropertyValue<TdmTypeProperty, int>(); }
      set { SetPropertyValue<TdmTypeProperty, int>((int)value); }
    }

    /// <summary>
    /// Gets/Sets the TDM Protocol type (T1E1 or E1.IF).
    /// </summary>
    public TdmDefines.TdmProtocol TdmProtocol
    {
      get { return (TdmDefines.TdmProtocol)GetPropertyValue<TdmProtocolProperty, int>(); }
      set { SetPropertyValue<TdmProtocolProperty, int>((int)value); }
    }

    /// <summary>
    /// Gets/Sets the Serial Sync Type (Sync/Async/Optical OptionalLowSpeed).
    /// </summary>
    public TdmDefines.SerialSyncType SerialSyncType
    {
      get { return (TdmDefines.SerialSyncType)GetPropertyValue<SerialSyncTypeProperty, int>(); }
      set { SetPropertyValue<SerialSyncTypeProperty, int>((int)value); }
    }

    /// <summary>
    /// Gets/Sets the Serial Sync over OpticalLowSpeed FM0 Mode.
    /// </summary>
    public OpticalLowSpeedSerialDefines.OLSFm0Mode OpticalLowSpeedFm0Mode
    {
      get { return (OpticalLowSpeedSerialDefines.OLSFm0Mode)GetPropertyValue<OpticalLowSpeedFm0ModeProperty, int>(); }
      set { SetPropertyValue<OpticalLowSpeedFm0ModeProperty, int>((int)value); }
    }

    /// <summary>
    /// Gets/Sets the Serial Asynchronpus Interface (V.24/V.28 or X.24).
    /// </summary>
    public TdmDefines.SerialAsyncInterface SerialAsyncInterface
    {
      get { return (TdmDefines.SerialAsyncInterface)GetPropertyValue<SerialAsyncInterfaceProperty, int>(); }
      set { SetPropertyValue<SerialAsyncInterfaceProperty, int>((int)value); }
    }

    /// <summary>
    /// Gets/Sets the Serial Synchronous Interface (IRS422/EIA485/IEEE1588 Master/IEEE1588 Slave).
    /// </summary>
    public TdmDefines.SerialSyncInterface SerialSyncInterface
    {
      get { return (TdmDefines.SerialSyncInterface)GetPropertyValue<SerialSyncInterfaceProperty, int>(); }
      set { SetPropertyValue<SerialSyncInterfaceProperty, int>((int)value); }
    }

    /// <summary>
    /// Gets/Sets the Serial Synchronous Interface Baudrate.
    /// </summary>
    public int Baudrate
    {
      get { return GetPropertyValue<BaudrateProperty, int>(); }
      set { SetPropertyValue<BaudrateProperty, int>(value); }
    }

    /// <summary>
    /// Gets/Sets the Full Mode setting for Serial Synchronous Interface.
    /// </summary>
    public bool FullMode
    {
      get { return GetPropertyValue<FullModeProperty, bool>(); }
      set { SetPropertyValue<FullModeProperty, bool>(value); }
    }

    /// <summary>
    /// Gets/Sets the Differential Clocking service attribute.
    /// </summary>
    public bool DifferentialClocking
    {
      get { return GetPropertyValue<DifferentialClockingProperty, bool>(); }
      // Changing differential clocking also refreshes the service GUID. No GUID update is done
      // when the value is unchanged.
      set { if (SetPropertyValue<DifferentialClockingProperty, bool>(value)) UpdateServiceGuid(); }
    }

    /// <summary>
    /// Gets/Sets the Hitless Switching service attribute.
    /// </summary>
    public bool HitlessSwitching
    {
      get { return GetPropertyValue<HitlessSwitchingProperty, bool>(); }
      set { SetPropertyValue<HitlessSwitchingProperty, bool>(value); }
    }

    /// <summary>
    /// Gets/Sets the StopTimeoutAndSwitchToPrimaryPath service attribute.
    /// </summary>
    public bool SinglePath
    {
      get { return GetPropertyValue<SinglePathProperty, bool>(); }
      set { SetPropertyValue<SinglePathProperty, bool>(value); }
    }

    /// <summary>
    /// Gets/Sets the NoRestartOnFail service attribute.
    /// </summary>
    public bool InterruptAllowed
    {
      get { return GetPropertyValue<InterruptAllowedProperty, bool>(); }
      set { SetPropertyValue<InterruptAllowedProperty, bool>(value); }
    }
 
    /// <summary>
    /// Gets/Sets the service attribute HitlessSwitchingPathDelayDifference.
    /// </summary>
    public int HitlessSwitchingPathDelayDifference
    {
        get { return GetPropertyValue<HitlessSwitchingPathDelayDifferenceProperty, int>(); }
        set { SetPropertyValue<HitlessSwitchingPathDelayDifferenceProperty, int>(value); }
    }

    /// <summary>
    /// Gets/Sets the service attribute HitlessSwitchingTimeout.
    /// </summary>
    public int HitlessSwitchingTimeout
    {
        get { return GetPropertyValue<HitlessSwitchingTimeoutProperty, int>(); }
        set { SetPropertyValue<HitlessSwitchingTimeoutProperty, int>(value); }
    }

    /// <summary>
    /// Gets/Sets the service attribute NumberOfPacketsForHitlessSwitching.
    /// </summary>
    public int NumberOfBuffersForHitlessSwitching
    {
        get { return GetPropertyValue<NumberOfBuffersForHitlessSwitchingProperty, int>(); }
        set { SetPropertyValue<NumberOfBuffersForHitlessSwitchingProperty, int>(value); }
    }

    /// <summary>
    /// Gets the hitless switching timeout for the given card type.
    /// </summary>
    public int HitlessSwitchingTimeout2(TdmDefines.CardType type)
    {
      // When Overruled is set, the configured timeout is used. Otherwise the helper computes it
      // for the card type.
      return Overruled ? HitlessSwitchingTimeout : TdmHelper.HitlessSwitchingTimeout(type);
    }

    /// <summary>
    /// Gets the JitterBufferSize parameter
    /// </summary>
    /// <param name="type">Type of Card on which service is configured</param>
    public int JitterBufferSize(TdmDefines.CardType type)
    {
      return TdmHelper.JitterBufferSize(type);
    }

    /// <summary>
    /// Gets the JitterBufferInitialLevel parameter
    /// </summary>
    /// <param name="type">Type of Card on which service is configured</param>
    public int JitterBufferInitialLevel(TdmDefines.CardType type)
    {
      return TdmHelper.JitterBufferInitialLevel(type);
    }

    /// <summary>
    /// Check buffer constraints of different cards for hitless switching
    /// </summary>
    public void CheckHitlessSwitchingParameters(ref MethodResult result)
    {
      foreach (var port in InsertedPorts.OfType<ITdmServicePort>())
      {
          // The demand starts with this service's own buffers and adds those of every other
          // hitless service on the same card. One error is added per port whose card limit is
          // exceeded.
          int bufferDemand = NumberOfBuffersForHitlessSwitching;
          foreach (var tdmService in port.GetAllConfiguredServicesOnCard<ITdmService>())
          {
              // Services without hitless switching are left out because they take no hitless
              // buffers.
              if (tdmService != this && tdmService.HitlessSwitching)
              {
                  bufferDemand += tdmService.NumberOfBuffersForHitlessSwitching;
              }
          }
          if (bufferDemand > (port.Card as ITdmServiceCard).MaxHitlessSwitchingBuffers)
          {
              result.AddErrorCode(new NCMethodResult(NCErrorCode.circuitEmulationTooManyHitlessSwitchingBuffersConfiguredOnCard, bufferDemand, ((BELROBEX.Common.Model.INetworkElement) port.Parent).GetElementAddress(), (port.Card as ITdmServiceCard).MaxHitlessSwitchingBuffers));
          }
      }
    }

    /// <summary>
    /// Gets how many of the four CESOP ServiceCard(Large)Types are used by this service (SmallCards only/LargeCards only/Both/None)
    /// </summary>
    public TdmDefines.ServiceCardTypes ServiceCardTypes
    {
      get
      {
        // Only T1E1 has both a small and a large card variant. Other protocols map to the UseNone
        // values, which the jitter check above reads by card mix.
        if (TdmProtocol == TdmDefines.TdmProtocol.T1E1) //Has both small and large version
        {
          // All() is true for an empty port list, so a service with no ports counts as small cards
          // only.
          if (InsertedPorts.All(p => !(p.Card is ILargeTdmServiceCard))) //No port on large version
            return TdmDefines.ServiceCardTypes.UseSmallCardsOnly;
          else if (InsertedPorts.All(p => (p.Card is ILargeTdmServiceCard))) //All on large version
            return TdmDefines.ServiceCardTypes.UseLargeCardsOnly;
          else //Ports on both small and large version
            return TdmDefines.ServiceCardTypes.MixedCardTypes;
        }
        else
        {
          if (InsertedPorts.All(p => !(p.Card is ILargeTdmServiceCard))) //No port on large version
            return TdmDefines.ServiceCardTypes.UseNoneButSmallCardsAvailable;
          else if (InsertedPorts.All(p => (p.Card is ILargeTdmServiceCard))) //All on large version
            return TdmDefines.ServiceCardTypes.UseNoneButBigCardsAvailable;
          else  //Ports on both small and large version
            return TdmDefines.ServiceCardTypes.NoTdmCardsAvailable;
        }
      }
    }

    /// <summary>
    /// Gets the AboveMinJitterBufferSize parameter
    /// </summary>
    /// <remarks>
    /// Used for wizard handling to decide which pattern selection to be enabled.
    /// </remarks>
    public bool AboveMinJitterBufferSize
    {
      get
      {
        var jitterBufferInitialLevel = JitterBufferInitialLevel(TdmDefines.CardType.portx4);
        // With hitless switching, the start level is reduced by the hitless timeout plus one
        // payload time. This is the part of the buffer that the switchover consumes.
        if(HitlessSwitching) jitterBufferInitialLevel -= (TdmHelper.HitlessSwitchingTimeout(TdmDefines.CardType.portx4) + TdmHelper.TdmPayloadTime);

        switch (ServiceCardTypes)
        {
          case TdmDefines.ServiceCardTypes.UseSmallCardsOnly:
          case TdmDefines.ServiceCardTypes.UseNoneButSmallCardsAvailable:
            // SAToP on small cards only compares the remaining level with one payload time. CESoP
            // additionally needs at least 1500 network jitter.
            if (TdmType == TdmDefines.TdmType.Satop)
                return jitterBufferInitialLevel > TdmHelper.TdmPayloadTime;
            else
                return (jitterBufferInitialLevel > TdmHelper.TdmPayloadTime) && !(NetworkJitter<1500);
          
          case TdmDefines.ServiceCardTypes.UseNoneButBigCardsAvailable:
            // Large cards require jitter of 500 per frame per packet. For example, 4 frames need
            // 2000.
            return NetworkJitter >= NumberOfFramesPerPacket * 500;
          
          case TdmDefines.ServiceCardTypes.UseLargeCardsOnly:
            // When all ports are on large cards, 550 per frame applies. For example, 4 frames need
            // 2200.
            return NetworkJitter >= NumberOfFramesPerPacket * 550;
          
          // This case is reached for non-T1E1 protocols with ports on both card sizes. Both the
          // small-card level check and the 500-per-frame large-card rule must hold.
          case TdmDefines.ServiceCardTypes.NoTdmCardsAvailable:
            if (TdmType == TdmDefines.TdmType.Satop)
              return (jitterBufferInitialLevel > TdmHelper.TdmPayloadTime) && !(NetworkJitter < NumberOfFramesPerPacket * 500);
            else
              return (jitterBufferInitialLevel > TdmHelper.TdmPayloadTime) && (NetworkJitter >= NumberOfFramesPerPacket * 500) && !(NetworkJitter < 1500);
          
          // With T1E1 ports on both card sizes, the stricter 550-per-frame rule is combined with
          // the small-card level check.
          case TdmDefines.ServiceCardTypes.MixedCardTypes:
            if (TdmType == TdmDefines.TdmType.Satop)
              return (jitterBufferInitialLevel > TdmHelper.TdmPayloadTime) && !(NetworkJitter < NumberOfFramesPerPacket * 550);
            else
              return (jitterBufferInitialLevel > TdmHelper.TdmPayloadTime) && (NetworkJitter >= NumberOfFramesPerPacket * 550) && !(NetworkJitter < 1500);
          
          default: return false; //should never happen
        }
      }
      set { }
    }

    /// <summary>
    /// Check buffer constraints of different cards
    /// </summary>
    public void CheckJitterBufferSizeParameters(ref MethodResult result)
    {
      foreach (var card in InsertedCards)
      {
        if (card is ITdmServiceCard)
        {
          var tdmServiceCard = card as ITdmServiceCard;
          var jitterBufferSize = JitterBufferSize(tdmServiceCard.CardType);
          tdmServiceCard.WithinJitterBufferLimit(this, jitterBufferSize, ref result);
        }
      }
    }

    #region Hitless Switching

    /// <summary>
    /// Gets/Sets the service attribute SecondaryConnectionId.
    /// Besides the primary connection a single path service has a secondary connection between its two ports, used for hitless switching.
    /// </summary>
    string SecondaryConnectionId
    {
        get { return GetPropertyValue<SecondaryHitlessSwitchingPathIdProperty, string>(); }
        // The service GUID is refreshed only when the stored value actually changed.
        set { if (SetPropertyValue<SecondaryHitlessSwitchingPathIdProperty, string>(value)) UpdateServiceGuid(); }
    }

    Guid SecondaryConnectionGuid
    {
        // The stored ID string must be a valid Guid text or empty. Any other text makes the Guid
        // constructor throw a FormatException.
        get { return String.IsNullOrEmpty(SecondaryConnectionId) ? Guid.Empty : new Guid(SecondaryConnectionId); }
        // Guid.Empty is stored as an empty string, so "no secondary connection" keeps the property
        // at its default.
        set { SecondaryConnectionId = (value == Guid.Empty) ? string.Empty : value.ToString(); }
    }

    /// <summary>
    /// The Primary connection used for the single path service.
    /// </summary>
    public IXtranConnection PrimaryConnection
    {
      get
      {
          IXtranConnection primary = null;
          foreach (IXtranConnection connection in ConnectionList)
          {
              // With hitless switching off, the first connection in the list is the primary. With
              // it on, the first connection whose Guid differs from the stored secondary Guid is
              // the primary. If no secondary is stored, that Guid is Guid.Empty, so again the
              // first connection is taken.
              if (!HitlessSwitching || connection.Guid != SecondaryConnectionGuid)
              {
                  primary = connection;
                  break;
              }
          }
          return primary;
      }
    }

    /// <summary>
    /// The Secondary connection used for the single path service.
    /// </summary>
    public IXtranConnection SecondaryConnection
    {
      // Returns null when no secondary Guid is stored or when no connection in the list has that
      // Guid.
      get { return ConnectionList.OfType<IXtranConnection>().FirstOrDefault(connection => connection.Guid == SecondaryConnectionGuid); }
      // Assigning null clears the secondary link by storing Guid.Empty.
      internal set { SecondaryConnectionGuid = (value != null) ? value.Guid : Guid.Empty; }
    }

    /// <summary>
    /// Gets/Sets the VlanId assigned to the secondary connection, used for hitless switching purposes.
    /// This value is only valid when HitlessSwitching is enabled.
    /// </summary>
    public int SecondaryVlan
    {
      get { return GetPropertyValue<SecondaryVlanIdProperty, int>();}
      private set { SetPropertyValue<SecondaryVlanIdProperty, int>(value); }
    }

    #endregion

    /// <summary>
    /// Creates the properties for the ServiceNetworkElement
    /// </summary>
    /// <param name="propertyContainer">The properties for a ServiceNetworkElement</param>
    /// <param name="networkElement">The network element on which the service is configured</param>
    public override List<IProperty> CreatePropertiesForNetworkElement(ServiceNetworkElementProperties propertyContainer, IElementNc networkElement)
    {
      var serviceNetworkElementProperties = base.CreatePropertiesForNetworkElement(propertyContainer, networkElement);
      
      // Timeslots and short haul link exist per port, so they are added only to port-level
      // elements.
      if (networkElement.AddressType == AddressType.PortAddress) // used timeslots only on port level
      {
        serviceNetworkElementProperties.Add(new GenericNCListProperty<int>(propertyContainer, new UsedTimeslotsProperty()));
        serviceNetworkElementProperties.Add(new GenericNCProperty<bool>(propertyContainer, new ShortHaulLinkProperty(), true));
      }

      return serviceNetworkElementProperties;
    }

    /// <summary>
    /// Assigns the timeslot on the port
    /// </summary>
    /// <param name="port">services port</param>
    /// <param name="usedTimeslots">timeslots</param>
    /// <param name="result">method result</param>
    public void SetUsedTimeslots(INCPort port, List<int> usedTimeslots, ref MethodResult result)
    {
      var tdmPort = port as ITdmServicePort;
      if (tdmPort != null)
      {
        // An empty selection is rejected rather than stored. Clearing is done through
        // ClearUsedTimeSlots.
        if (usedTimeslots.Count == 0) // empty list of used timeslots
        {
          result.AddErrorCode(new NCMethodResult(NCErrorCode.InvalidTimeslotSelection, tdmPort.Address));
        }
        else
        {
          // Every other port that already has timeslots must have the same number as the new
          // selection. Ports with no timeslots yet are ignored, so the first port defines the
          // count.
          foreach (INCPort p in InsertedPorts) //selected timeslots need to be the same on all service ports
          {
            int noTimeslots = GetUsedTimeslots(p).Count;
            if (p != tdmPort && noTimeslots != 0 && noTimeslots != usedTimeslots.Count)
              result.AddErrorCode(new NCMethodResult(NCErrorCode.circuitEmulationServiceIncompatibleTimeslotAssignment, tdmPort.Address, p.Address));
          }

          var usedTimeslotsOnCurrentPort = GetUsedTimeslots(port);

          foreach (var timeslot in usedTimeslots)
          {
            //allow if the timeslot is either one of the selected ones or available
            if (!usedTimeslotsOnCurrentPort.Contains(timeslot) && !tdmPort.GetAvailableTimeslots(TdmType == TdmDefines.TdmType.Cesop).Contains(timeslot))
            {
              result.AddErrorCode(new NCMethodResult(NCErrorCode.circuitEmulationServiceUnavailableTimeslotAssigned, timeslot, tdmPort.Address));
            }
          }
        }
      }

      // Timeslots are stored only if no error was added by now, including errors already in the
      // result on entry. A non-TDM port skips the checks and stores the list directly.
      if (result.Success)
      {
        SetPropertyValueList(port, typeof(UsedTimeslotsProperty).Name, usedTimeslots, ref result);
      }
    }

    /// <summary>
    /// Clears the used timeslots list
    /// </summary>
    /// <param name="port">selected port</param>
    /// <param name="result">method result</param>
    public void ClearUsedTimeSlots(INCPort port, ref MethodResult result)
    {
      SetPropertyValueList(port, typeof(UsedTimeslotsProperty).Name, new List<int>(), ref result);
    }

    /// <summary>
    /// Returns a List with the used timeslots of the given port.
    /// </summary>
    /// <param name="port">selected port</param>
    public List<int> GetUsedTimeslots(INCPort port)
    {
      // Errors from reading the list are not passed on. The stored list is returned as read.
      var result = MethodResult.OK;
      return GetPropertyValueList<int>(port, typeof(UsedTimeslotsProperty).Name, ref result);
    }

    /// <summary>
    /// Gets/Sets the service attribute BundleNumber.
    /// </summary>
    public int BundleNumber
    {
        get { return GetPropertyValue<BundleNumberProperty, int>(); }
        set { SetPropertyValue<BundleNumberProperty, int>(value); }
    }

    /// <summary>
    /// Gets/Sets the service attribute NumberOfFramesPerPacket.
    /// </summary>
    public int NumberOfFramesPerPacket
    {
      get { return GetPropertyValue<NumberOfFramesPerPacketProperty, int>(); }
      set { SetPropertyValue<NumberOfFramesPerPacketProperty, int>(value); }
    }

    /// <summary>
    /// Sets the given value for the NumberOfFramesPerPacket property.
    /// </summary>
    public void SetNumberOfFramesPerPacket(int newValue, bool validate, ref MethodResult result)
    {
        int numTimeslots = NumSelectedTimeslots;

        var minFrames = TdmHelper.MinFrames;
        var maxFrames = TdmHelper.MaxFrames;
        // The range check only adds an error; the value is stored in any case. With validate
        // false, out-of-range values are stored without any error.
        if (validate && (newValue < minFrames || newValue > maxFrames))
        {
            // The error carries the timeslot count next to the limits because the allowed frame
            // range is derived from it.
            result.AddErrorCode(new NCMethodResult(NCErrorCode.illegalValueForNumberOfFramesPerPacket, numTimeslots, minFrames, maxFrames));
        }

        SetPropertyValue<NumberOfFramesPerPacketProperty, int>(newValue, ref result);
    }

    /// <summary>
    /// Gets/Sets the network jitter.
    /// </summary>
    public int NetworkJitter
    {
      get { return GetPropertyValue<NetworkJitterProperty, int>(); }
      set { SetPropertyValue<NetworkJitterProperty, int>(value); }
    }

    /// <summary>
    /// Sets the given value for the network jitter.
    /// </summary>
    public void SetNetworkJitter(int newValue, ref MethodResult result)
    {
      SetPropertyValue<NetworkJitterProperty, int>(newValue, ref result);
    }

    /// <summary>
    /// Gets/Sets the circuit emulation buffer size.
    /// </summary>
    public int PllTrackingBuffer
    {
      get { return GetPropertyValue<PllTrackingBufferProperty, int>(); }
      set { SetPropertyValue<PllTrackingBufferProperty, int>(value); }
    }

    /// <summary>
    /// Sets the given value for the circuit emulation buffer size.
    /// </summary>
    public void SetPllTrackingBuffer(int newValue, ref MethodResult result)
    {
      SetPropertyValue<PllTrackingBufferProperty, int>(newValue, ref result);
    }

    /// <summary>
    /// Gets the Short Haul Link config for a given port
    /// </summary>
    public bool IsShortHaulLink(INCPort port)
    {
      return GetPropertyValue<ShortHaulLinkProperty, bool>(port);
    }

    /// <summary>
    /// Sets the Short Haul Link config for a given port
    /// </summary>
    public void SetShortHaulLink(INCPort port, bool newValue)
    {
      SetPropertyValue<ShortHaulLinkProperty, bool>(port, newValue);
    }

    public Dictionary<INCPort, List<int>> UsedTimeslots
    {
      get { return InsertedPorts.ToDictionary(port => port, GetUsedTimeslots); }
    }

    public int NumSelectedTimeslots
    {
      get
      {
        // 32 is used when the service has no TDM port yet. With a TDM first port but no selection,
        // E1.IF assumes 32 timeslots and other protocols use the port's own timeslot count.
        int numSelectedTimeslots = 32;

        if (InsertedPorts.Count > 0)
        {
          var port = InsertedPorts[0] as ITdmServicePort;
          if (port != null)
          {
            // Only the first inserted port is read. SetUsedTimeslots keeps the count equal on all
            // ports, so one port is enough.
            numSelectedTimeslots = GetUsedTimeslots(port).Count;
            if (numSelectedTimeslots == 0)
                numSelectedTimeslots = TdmProtocol == TdmDefines.TdmProtocol.E1 ? 32 : port.NumberTimeslots;
          }
        }
        return numSelectedTimeslots;
      }
    }

    #endregion

    #region Constructor

    /// <summary>
    /// Initializes a new instance of the CircuitEmulation class with the given parameters.
    /// </summary>
    /// <param name="networkConfigurator">Network configurator (service database) in which to register this service</param>
    /// <param name="serviceName">Name of the service</param>
    public CircuitEmulation(INetworkElementContainer networkConfigurator, string serviceName)
      : base(networkConfigurator, serviceName)
    {
      this.InitTdmProperties();
      // A circuit emulation service always links exactly two ports.
      SetExpectedNumberOfPorts(2);
      HitlessChecksEnabled = true;
    }

    private void InitTdmProperties()
    {
      AddProperty(new GenericNCProperty<int>(this, new TdmTypeProperty()));
      AddProperty(new GenericNCProperty<int>(this, new TdmProtocolProperty()));
      AddProperty(new GenericNCProperty<bool>(this, new DifferentialClockingProperty()));
      AddProperty(new GenericNCProperty<bool>(this, new HitlessSwitchingProperty()));
      AddProperty(new GenericNCProperty<bool>(this, new SinglePathProperty()));
      AddProperty(new GenericNCProperty<bool>(this, new InterruptAllowedProperty()));
      AddProperty(new GenericNCProperty<string>(this, new SecondaryHitlessSwitchingPathIdProperty()));
      AddProperty(new GenericNCProperty<int>(this, new SecondaryVlanIdProperty()));
      AddProperty(new GenericNCProperty<int>(this, new NumberOfFramesPerPacketProperty()));
      AddProperty(new GenericNCProperty<int>(this, new NetworkJitterProperty()));
      AddProperty(new GenericNCProperty<int>(this, new PllTrackingBufferProperty()));
      AddProperty(new GenericNCProperty<int>(this, new HitlessSwitchingPathDelayDifferenceProperty()));
      AddProperty(new GenericNCProperty<int>(this, new NumberOfBuffersForHitlessSwitchingProperty()));
      AddProperty(new GenericNCProperty<int>(this, new HitlessSwitchingTimeoutProperty()));
      AddProperty(new GenericNCProperty<int>(this, new BundleNumberProperty()));
      AddProperty(new GenericNCProperty<int>(this, new SerialSyncTypeProperty()));
      AddProperty(new GenericNCProperty<int>(this, new SerialAsyncInterfaceProperty()));
      AddProperty(new GenericNCProperty<int>(this, new SerialSyncInterfaceProperty()));
      AddProperty(new GenericNCProperty<int>(this, new BaudrateProperty()));
      AddProperty(new GenericNCProperty<bool>(this, new FullModeProperty()));
      AddProperty(new GenericNCProperty<int>(this, new OpticalLowSpeedFm0ModeProperty()));
      //We need to set the priority to the highest possible. This can't be changed
      MethodResult result = MethodResult.OK;
      // New services get priority 4, the highest. Services loaded by database ID get
      // DEFAULT_SERVICE_PRIORITY instead.
      this.SetServicePriority(4, false, ref result);
    }

    /// <summary>
    /// Initializes a new instance of the CircuitEmulation class with the given parameters.
    /// </summary>
    /// <param name="networkConfigurator">Network configurator (service database) in which to register this service</param>
    /// <param name="databaseId">Database object Id of the service</param>
    public CircuitEmulation(INetworkElementContainer networkConfigurator, int databaseId)
      : base(networkConfigurator, databaseId) 
    {
      this.InitTdmProperties();
      MethodResult result = MethodResult.OK;
      this.SetServicePriority(DEFAULT_SERVICE_PRIORITY, false, ref result);
    }

    #endregion Constructor

    #region Common

    /// <summary>
    /// Gets the ServiceType of the CircuitEmulation class.
    /// </summary>
    public override string ServiceType
    {
      get { return typeof(CircuitEmulation).Name; }
    }

    /// <summary>
    /// Indicates if the port can be shared with another service (lifeline or extra service).
    /// </summary>
    /// <param name="port">The port for which the sharing capability is to be checked</param>
    /// <returns>True if sharing is possible, false otherwise.</returns>
    public override bool AllowsPortSharing(INCPort port)
    {
       var tdmPort = port as ITdmServicePort;
       // Only CESoP can share a port, and only on TDM ports whose protocol is not E1.IF, serial
       // Ethernet or one of the optical low-speed serial variants.
       return TdmType == TdmDefines.TdmType.Cesop && tdmPort != null &&
                    !(tdmPort.TdmProtocol == TdmDefines.TdmProtocol.E1 ||
                    tdmPort.TdmProtocol == TdmDefines.TdmProtocol.SerialEthernet ||
                    tdmPort.TdmProtocol == TdmDefines.TdmProtocol.SerialOpticalLowSpeedEia530 ||
                    tdmPort.TdmProtocol == TdmDefines.TdmProtocol.SerialOpticalLowSpeedV11 ||
                    tdmPort.TdmProtocol == TdmDefines.TdmProtocol.SerialOpticalLowSpeedX21);
    }

    #endregion

    #region Common Protected

    /// <summary>
    /// Return a boolean value indicating if given LSP belongs to a lifeline (i.e. the LSP
    /// instance has been created together with a service) and is a protection LSP (send
    /// only once in ES-AM switching scenario for signaling optimalization)
    /// </summary>
    public override bool IsProtectionLsp(ILSP lsp)
    {
      // The secondary (hitless) connection's LSP counts as a protection LSP in addition to the
      // ones the base class recognises.
      return (base.IsProtectionLsp(lsp) || lsp.Connections.Contains(SecondaryConnection));
    }

    #endregion Common Protected 

    #region INCServicePortContainer Support

    /// <summary>
    /// Inserts a port into the port list, associates the port to the service and the service to the port.
    /// If necessary sets the expected port protocol to the actual port protocol.
    /// </summary>
    /// <param name="port">The port to be inserted</param>
    /// <param name="reserve">Reserve service records</param>
    /// <param name="result">MethodResult providing error information when the action fails</param>
    public override void InsertPort(INCPort port, bool reserve, ref MethodResult result)
    {
      if (IsAllowedPortToInsert<ITdmServicePort>(port, ref result))
        base.InsertPort(port, reserve, ref result);
    }

    /// <summary>
    /// Checks whether the port is allowed to be inserted
    /// </summary>
    /// <typeparam name="TPortType">The port's type</typeparam>
    /// <param name="port">The port to check the insertion for</param>
    /// <param name="result">Method result eventually provides the reason of failure</param>
    /// <returns>True if insertion is allowed, else false</returns>
    public override bool IsAllowedPortToInsert<TPortType>(INCPort port, ref MethodResult result)
    {
      //Super check first
      bool portAllowedToInsert = base.IsAllowedPortToInsert<TPortType>(port, ref result);

      // A port not on a TDM service card is rejected even if the base check passed. tdmServiceCard
      // is only dereferenced below when portAllowedToInsert is still true, so it cannot be null
      // there.
      var tdmServiceCard = port.Card as ITdmServiceCard;
      if (tdmServiceCard == null)
      {
        result.AddErrorCode(new NCMethodResult(NCErrorCode.cannotEnableCircuitEmulationForPort, port));
        portAllowedToInsert = false;
      }

      if (portAllowedToInsert)
      {
        var tdmServicePort = port as ITdmServicePort;
        var allowedService = tdmServiceCard.AllowedServicesWithinCardLimit();

        // All TDM services sharing a port must agree on differential clocking, because RTP is
        // switched per port, not per service.
        if (tdmServicePort == null || !tdmServicePort.IsServiceProtocolSupported(this.TdmProtocol, this.TdmType) ||
            port.Services.OfType<ITdmService>().Any(service => service.DifferentialClocking != this.DifferentialClocking))
        {
          result.AddErrorCode(new NCMethodResult(NCErrorCode.cannotEnableCircuitEmulationForPort, port));
          portAllowedToInsert = false;
        }
        else
        {
          //not allowed if protection is in 1+1 mode (AllowedService is Segment)
          if (allowedService == TdmDefines.AllowedService.none)
          {
            result.AddErrorCode(new NCMethodResult(NCErrorCode.cannotEnableCircuitEmulationForPort, port));
            portAllowedToInsert = false;
          }
          //not allowed if PDH protection is in 1:1 mode and hitless mode is enabled on selected CES instance (AllowedService is PwWithHitlessSwitching)
          else if ((allowedService == TdmDefines.AllowedService.nonHitless) && HitlessSwitching)
          {
            result.AddErrorCode(new NCMethodResult(NCErrorCode.cannotEnableCircuitEmulationForPort, port));
            portAllowedToInsert = false;
          }

          // CESoP needs at least one free timeslot on the port. SAToP uses the whole port and
          // skips this check.
          if ((TdmType == TdmDefines.TdmType.Cesop) && (tdmServicePort.GetAvailableTimeslots(this.TdmType == TdmDefines.TdmType.Cesop).Count == 0))
          {
            result.AddErrorCode(new NCMethodResult(NCErrorCode.circuitEmulationServiceNoTimeslotsAvailable, port));
            portAllowedToInsert = false;
          }

          // can't configure RTP(S)Y settings when synchronous GM/DM sub-interface selected as optical low-speed channel
          if ((SerialSyncType == TdmDefines.SerialSyncType.OpticalLowSpeedFm0) &&
              (SerialSyncInterface == TdmDefines.SerialSyncInterface.Master_Rtpm ||
               SerialSyncInterface == TdmDefines.SerialSyncInterface.Slave_Rtps))
          {
            // With the optical low-speed FM0 type and an RTP master or slave sync interface, full
            // mode is refused on port number 1.
            if (FullMode && port.PortNumber == 1)
            {
              result.AddErrorCode(new NCMethodResult(NCErrorCode.cannotEnableCircuitEmulationForPort, port));
              portAllowedToInsert = false;
            }
          }

          // can't use EIA485 on the first optical low-speed channel
          if ((SerialSyncType == TdmDefines.SerialSyncType.OpticalLowSpeedFm0) &&
              (SerialSyncInterface == TdmDefines.SerialSyncInterface.EIA485) &&
              port.PortNumber == 1)
          {
            result.AddErrorCode(new NCMethodResult(NCErrorCode.cannotEnableCircuitEmulationForPort, port));
            portAllowedToInsert = false;
          }
        }

        if (portAllowedToInsert)
        {
          // A port whose paired port already has a connection is treated as reserved by another
          // service.
          var connection = (tdmServicePort == null || tdmServicePort.PairedPort == null) ? null : tdmServicePort.PairedPort.Connections.FirstOrDefault();
          if (connection != null) //paired tdm port on reserved service
          {
            result.AddErrorCode(new NCMethodResult(NCErrorCode.cannotEnableCircuitEmulationForPort, port));
            portAllowedToInsert = false;
          }
        }
      }

      return portAllowedToInsert;
    }

    /// <summary>
    /// Checks CESOP port combination for duplicate applications
    /// </summary>
    /// <param name="result">method result</param>
    public override bool ValidPortCombination(ref MethodResult result)
    {
      var isValid = base.ValidPortCombination(ref result);
      var usedNodes = new List<INode>();

      foreach (var port in InsertedPorts)
      {
        // Two ports of the service may not sit on the same node. The second and any later port on
        // a node each add an error.
        if (usedNodes.Contains(port.Node))
        {
          result.AddErrorCode(new NCMethodResult(NCErrorCode.internalConnectionNotAllowed, port, port.Node));
          isValid = false;
        }
        else
        {
          usedNodes.Add(port.Node);
        }
      }

      if (TdmProtocol == TdmDefines.TdmProtocol.E1)
      {
        // For E1.IF, at most one inserted port may run a different protocol. Two or more such
        // ports make the combination invalid.
        if (InsertedPorts.OfType<ITdmServicePort>().Count(tdmPort => tdmPort.TdmProtocol != TdmDefines.TdmProtocol.E1) > 1)
        {
          result.AddErrorCode(new NCMethodResult(NCErrorCode.nodeNotCompatibleWithProtocol));
          isValid = false;
        }
      }

      return isValid;
    }

    #endregion INCServicePortContainer Support

    #region Layer2 Visitor Handling

    /// <summary>
    /// Gets the Xtran QOS data, in a given node for a specific service.
    /// </summary>
    /// <param name="node">The switching node which contains the parameters</param>
    /// <param name="withOverhead">True if service frames should contain over head</param>
    /// <returns>The QOS data in the switching node</returns>
    public override QosNodeData GetQosDataForNode(INode node, bool withOverhead)
    {
      QosNodeData data = base.GetQosDataForNode(node, withOverhead);

      data.VlanId = this.GetVlanIdForElement(node);

      return data;
    }

    /// <summary>
    /// Gets the QoS parameters for bundles in case hitless switching is enabled.
    /// </summary>
    /// <param name="node">The switching node containing the configured parameters.</param>
    /// <returns>The QoS data in the switching node for hitless switching purposes.</returns>
    public override QosNodeData GetHitlessSwitchingQosDataForNode(INode node)
    {
      // Returns null when hitless switching is off, so callers get no second QoS set.
      if (!HitlessSwitching)
        return null;

      // The secondary QoS data starts as a copy of the primary settings with overhead. Only the
      // VLAN and each port's relative QoS index are replaced afterwards.
      QosNodeData configuredSecondaryVlanQosData = GetQosDataForNode(node, true);
      UpdateForSecondaryVlan(configuredSecondaryVlanQosData, SecondaryVlan);

      return configuredSecondaryVlanQosData;
    }

    public override bool HitlessEnabled
    {
      get { return HitlessSwitching; }
    }

    #endregion Layer2 Visitor Handling

    #region Wizard Role

    /// <summary>
    /// Creates the wizard data handler for this service type.
    /// </summary>
    protected override ServiceWizardDataHandler CreateServiceDatahandler()
    {
      return new TdmWizardDataHandler();
    }

    /// <summary>
    /// Fills the wizard data handler with the settings of this service.
    /// </summary>
    /// <param name="dataHandler">The wizard data handler to fill</param>
    /// <param name="retrieveQos">True if the QoS settings are to be retrieved as well</param>
    public override void RetrieveService(IServiceWizardDataHandler dataHandler, bool retrieveQos = true)
    {
      base.RetrieveService(dataHandler, retrieveQos);

      var tdmWizardData = new TdmWizardDataHandler(dataHandler.WizardData);
      tdmWizardData.InternalSetPacketisationParameters(NumberOfFramesPerPacket, NetworkJitter, PllTrackingBuffer);
      tdmWizardData.SetTdmTypeWithoutChecks(TdmType);
      tdmWizardData.SetTdmProtocolWithoutChecks(TdmProtocol);
      tdmWizardData.SetSerialSyncTypeWithoutChecks(SerialSyncType);
      tdmWizardData.OpticalLowSpeedFm0ModeWithoutChecks(OpticalLowSpeedFm0Mode);
      tdmWizardData.SetSerialAsyncInterfaceWithoutChecks(SerialAsyncInterface);
      tdmWizardData.SetSerialSyncInterfaceWithoutChecks(SerialSyncInterface);
      tdmWizardData.InternalSetBaudRate(Baudrate);
      tdmWizardData.FullMode = FullMode;
      tdmWizardData.DifferentialClocking = DifferentialClocking;
      // If NodeAutoVlans is empty, FirstOrDefault returns a default pair, and its Value is the
      // type's default.
      tdmWizardData.UsedVlanId = NodeAutoVlans.FirstOrDefault().Value;
      tdmWizardData.HitlessSwitching = HitlessSwitching;
      tdmWizardData.SinglePath = SinglePath;
      tdmWizardData.InterruptAllowed = InterruptAllowed;
      tdmWizardData.CanCalculateDefaultQosParameters = true;
      tdmWizardData.AboveMinJitterBufferSize = AboveMinJitterBufferSize;
      tdmWizardData.ServiceCardTypes = ServiceCardTypes;

      if (ConnectionList.Count > 0)
      {
        if (PrimaryConnection != null)
        {
          tdmWizardData.SelectedConnections = new List<Address> { PrimaryConnection.Address };
        }

        if (HitlessSwitching)
        {
          if (SecondaryConnection != null)
          {
            tdmWizardData.UsedConnectionForHitlessSwitching = SecondaryConnection.Address;
          }
          tdmWizardData.UsedVlanIdForHitlessSwitching = SecondaryVlan;
          tdmWizardData.InternalSetPacketisationParametersForHitlessSwitching(HitlessSwitchingPathDelayDifference, HitlessSwitchingTimeout, NumberOfBuffersForHitlessSwitching);
        }
      }

      if (TdmType == TdmDefines.TdmType.Cesop)
      {
        // Only CESoP keeps a per-port timeslot selection. SAToP uses whole ports.
        var selectedTimeslotsPerPort = new Dictionary<Address, List<int>>();
        foreach (var usedTimeslots in UsedTimeslots)
        {
          selectedTimeslotsPerPort.Add(usedTimeslots.Key.Address, usedTimeslots.Value);
        }
        tdmWizardData.SelectedTimeslotsPerPort = selectedTimeslotsPerPort;
      }

      foreach (var port in InsertedPorts)
      {
        tdmWizardData.SetShortHaulLink(port.Address, IsShortHaulLink(port));
        var tdmPort = port as ITdmServicePort;
        if (tdmPort != null)
        {
          tdmWizardData.SetPortProtocol(tdmPort.Address, tdmPort.TdmProtocol);
        }
      }

      tdmWizardData.BundleNumber = BundleNumber;
      // The automatic timeslot count is passed only for services that have a database ID.
      if (this.DatabaseId > -1)
      {
        tdmWizardData.NumberOfAutoTimeSlots = NumSelectedTimeslots;
      }
    }

    /// <summary>
    /// Checks for infringements of illegal parameter modifications like like application type or port insertion
    /// is checked. The corresponding methodresult will be updated in case of an error.
    /// </summary>
    /// <param name="wizardDataHandler">MEF-component holding all wizard input</param>
    /// <param name="result">update message with error code if required</param>
    public override void CheckForIllegalModifications(IServiceWizardDataHandler wizardDataHandler, ref MethodResult result)
    {
      base.CheckForIllegalModifications(wizardDataHandler, ref result);

      TdmWizardDataHandler tdmWizardData = wizardDataHandler as TdmWizardDataHandler;
      if (tdmWizardData != null)
      {
        // TDM type and protocol are fixed after creation, and any change in the wizard is reported
        // as an error.
        if (TdmType != tdmWizardData.TdmType)
        {
          result.AddErrorCode(new NCMethodResult(NCErrorCode.tdmTypecanNotBeModified));
        }

        if (TdmProtocol != tdmWizardData.TdmProtocol)
        {
          result.AddErrorCode(new NCMethodResult(NCErrorCode.tdmProtocolcanNotBeModified));
        }

        foreach (var insertedPort in this.InsertedPorts)
        {
          //Check if the currently inserted port is also in the wizardPorts
          if (!tdmWizardData.InsertedPorts.Contains(insertedPort.Address))
          {
            result.AddErrorCode(new NCMethodResult(NCErrorCode.tdmPortsCannotBeModified));
          }

          // Differential clocking cannot change on a CESoP service whose port is shared with
          // another service. The error is added only once, even if several ports are shared.
          if (TdmType == TdmDefines.TdmType.Cesop
              && DifferentialClocking != tdmWizardData.DifferentialClocking && insertedPort.Services.Count > 1
              && !result.Contains(ErrorCode.ErrorDomain.NetworkConfiguration, (int)NCErrorCode.tdmDifferentialClockingCannotBeModified))
          {
            result.AddErrorCode(new NCMethodResult(NCErrorCode.tdmDifferentialClockingCannotBeModified));
          }
        }
      }
    }

    private void UpdateForSecondaryVlan(QosNodeData configuredSecondaryVlanQosData, int secondaryVlan)
    {
      configuredSecondaryVlanQosData.VlanId = secondaryVlan;

      foreach (QosAccessPortData data in configuredSecondaryVlanQosData.AccessPortData)
      {
        // Each access port gets the relative QoS index reserved for hitless traffic, separate from
        // the primary one.
        data.AccessPortRelativeQosId = GetRelativeQosHitlessIndexForPort(data.Port);
      }
    }

    /// <summary>
    /// Checks whether is it allowed to insert the given connection
    /// </summary>
    /// <param name="connection">The connection to check</param>
    /// <param name="result">If not allowed, the reason is in this method result</param>
    /// <returns>True if connection is allowed to insert, else false</returns>
    public override bool IsAllowedConnectionToInsert(IConnection connection, ref MethodResult result)
    {
      var conn = connection as IXtranConnection;
      if (conn != null)
      {
        IsValidConnection(conn, ref result);
        // The secondary checks run only after the basic checks passed and only while hitless
        // checks are enabled. The constructor that takes a service name turns them on.
        if (result.Success && HitlessSwitching && this.HitlessChecksEnabled)
        {
          IsValidSecondaryConnection(conn, ref result);
        }
      }

      if (result.Success)
      {
        base.IsAllowedConnectionToInsert(connection, ref result);
      }
      return result.Success;
    }

    private bool IsValidConnection(IXtranConnection connection, ref MethodResult result)
    {
      if (connection != null)
      {
        if (connection.TopologyType != TopologyTypes.Point2Point)
        {
          result.AddErrorCode(new NCMethodResult(NCErrorCode.circuitEmulationServiceCanOnlyBeConnectedByPointToPointServices));
        }

        // With hitless switching, each connection must carry exactly one LSP, because the
        // secondary check compares the first LSP of each path.
        if (result.Success && HitlessSwitching && (connection.LSPs.Count > 1))
        {
          result.AddErrorCode(new NCMethodResult(NCErrorCode.circuitEmulationServiceWithHitlessSwitchingCanOnlyBeConnectedByNonProtectedTunnels));
        }
      }

      return result.Success;
    }

    private bool IsValidSecondaryConnection(IXtranConnection secondaryConnection, ref MethodResult result)
    {
      IsValidConnection(secondaryConnection, ref result);

      //check for connection measured flag
      if (PrimaryConnection != null && secondaryConnection != null && !IsMeasured)
      {
        var primaryLsp = PrimaryConnection.LSPs.First();
        var secondaryLsp = secondaryConnection.LSPs.First();
        // Two paths over an identical LSP would give no second route, so this is rejected.
        if (primaryLsp.IsIdenticalTo(secondaryLsp))
        {
          result.AddErrorCode(new NCMethodResult(NCErrorCode.circuitEmulationServicePrimaryAndSecondaryConnectionsAreIdentical));
        }

        //check if connection nodes match service nodes
        if (secondaryConnection.ConnectedNodes.Count != 2 ||
            !AllInvolvedNodes.Contains(secondaryConnection.ConnectedNodes.ToList()[0]) ||
            !AllInvolvedNodes.Contains(secondaryConnection.ConnectedNodes.ToList()[1]))
        {
          result.AddErrorCode(new NCMethodResult(NCErrorCode.circuitEmulationServicePrimaryAndSecondaryConnectionsConnectDifferentNodes));
        }

      }

      return result.Success;
    }

    /// <summary>
    /// Validation of ES-AM properties between connections.
    /// </summary>
    public override bool IsValidConnectionSelection(ref MethodResult result)
    {
      // The base result is shared. Later checks run only while no error has been recorded.
      base.IsValidConnectionSelection(ref result);

      if (result.Success)
      {
        IsValidConnection(this.PrimaryConnection, ref result);
      }

      if (result.Success && HitlessSwitching && (SecondaryConnection != null))
      {
        IsValidSecondaryConnection(this.SecondaryConnection, ref result);
      }

      return result.Success;
    }

    public override bool AllowsConnectionSharing
    {
      get { return true; }
    }

    #endregion Wizard Role

    #region Operations

    /// <summary>
    /// Gets the accepted frame type of the port. This can be tagged only, untagged only or both 
    /// tagged and untagged.
    /// For this service it is always TrunkingMode.Tagged.
    /// This is neccessary for layer2 configuration settings, where useq_tag is required on the node.
    /// </summary>
    public override TrunkingMode GetAcceptableFrameTypes(INCPort port)
    {
      // Tagged frames are always required because the service traffic is carried on VLANs.
      return TrunkingMode.Tagged;
    }

    /// <summary>
    /// Gets the used bundle bandwith on the ports.
    /// </summary>
    public int UsedBundleBandwidth
    {
      get { return TdmHelper.UsedBundleBandwidth; }
    }

    /// <summary>
    /// Gets the used network bandwidth.
    /// </summary>
    public int AverageNetworkBandwidth
    {
      get { return TdmHelper.AverageNetworkBandwidth; }
    }

    public int PacketizationDepacketizationDelay(TdmDefines.CardType type)
    {
      return TdmHelper.PacketizationDepacketizationDelay(type);
    }

    public int ExpectedIntroducedRxDelay(TdmDefines.CardType type)
    {
      return TdmHelper.PacketizationDelay;
    }

    public int MaximumIntroducedTxDelay
    {
      get { return TdmHelper.ExpectedIntroducedTxDelay; }
    }

    public int ExpectedIntroducedTxDelay
    {
      get { return TdmHelper.ExpectedIntroducedTxDelay; }
    }

    #endregion Operations

    #region Kernel Visitor Handling

    /// <summary>
    /// Returns whether or not current service is valid for download.
    /// </summary>
    /// <param name="result">MethodResult that holds error code</param>
    /// <returns>True if parameters are valid, false otherwise</returns>
    public override bool IsValidService(ref MethodResult result)
    {
      bool isValid = base.IsValidService(ref result);

      if (isValid)
      {
        //Check for min. packet size
        if ((NumberOfFramesPerPacket * NumSelectedTimeslots) < 2 && TdmType == TdmDefines.TdmType.Cesop)
        {
          isValid = false;
          result.AddErrorCode(new NCMethodResult(NCErrorCode.mustUseAtleast2TimeslotsInBundle));
        }

        //Check for BundleBandwith
        foreach( var port in this.InsertedPorts)
        {
          var tdmServiceCard = port.Card as ITdmServiceCard;
          if(tdmServiceCard == null)
          {
            result.AddErrorCode(new NCMethodResult(NCErrorCode.cannotEnableCircuitEmulationForPort, port));
            // A port on a card that is not a TDM service card ends validation at once, and later
            // ports are not checked.
            return false;
          }

          // The card's bandwidth budget is shared: this service's bundle bandwidth plus that of
          // every other circuit emulation on the same card must stay within the card limit.
          var totBundleBandwith = UsedBundleBandwidth;

          foreach(var tdmService in port.GetAllConfiguredServicesOnCard<CircuitEmulation>().Where(service => service != this))
              totBundleBandwith += tdmService.UsedBundleBandwidth;

          if (totBundleBandwith > tdmServiceCard.GetBandwidthLimit())
          {
            isValid = false;
            result.AddErrorCode(new NCMethodResult(NCErrorCode.insufficientTDMModuleBandwidthAvailable, port.Parent.GetElementAddress()));
          }

          var tdmPort = port as ITdmServicePort;
          // This check applies only to ports where timeslots cannot be chosen freely. Those ports
          // are expected to use timeslots numbered from 1 up to the count, so any number above the
          // count is rejected. Optical low-speed V.11 and X.21 are exempt.
          if (tdmPort != null && !tdmPort.UserCanFreelySelectTimeslots &&
              TdmProtocol != TdmDefines.TdmProtocol.SerialOpticalLowSpeedV11 && 
              TdmProtocol != TdmDefines.TdmProtocol.SerialOpticalLowSpeedX21)
          {
            var usedTimeslots = GetUsedTimeslots(tdmPort);
            foreach (var timeslot in usedTimeslots)
            {
              if (timeslot > usedTimeslots.Count)
              {
                isValid = false;
                result.AddErrorCode(new NCMethodResult(NCErrorCode.InvalidTimeslotSelection, port.Address));
                break;
              }
            }
          }
        }
      }
      return isValid;
    }

    #endregion

    #region Service Visitor Handling

    /// <summary>
    /// Executes the pre-download method for the given visitors in case the visited service is already
    /// downloaded in the same session.
    /// </summary>
    /// <param name="nodeList">The network node for which visitors are pre-downloaded</param>
    /// <param name="result">Method result providing details why the method failed, if it does</param>
    public override void ReserveService(ICollection<INode> nodeList, ref MethodResult result)
    {
      base.ReserveService(nodeList, ref result);
      if (result.Success)
      {
        if (HitlessSwitching)
        {
          // Values of 1 or less mean no secondary VLAN has been reserved yet (the default is -1).
          // A VLAN already reserved is kept, so repeated reservations do not hand out a new ID
          // each time.
          if (SecondaryVlan <= 1) // Preserve previously reserved VLAN ID
          {
            // The shared calculator picks a VLAN that is free on all the given nodes. This is the
            // VLAN the secondary (hitless) connection carries, and it is reported next to the
            // primary VLANs by GetUsedVlanIdsFor.
            SecondaryVlan = IoContainer.Container.GetInstanceOf<ISharedAutoVlanIdCalculator>().GetNewVlanId(nodeList, this, true);
          }
        }
        else
        {
          // When hitless switching is off, the secondary VLAN goes back to -1. The next time
          // hitless switching is enabled, the check above then reserves a fresh VLAN.
          SecondaryVlan = -1;
        }

        // Only services without a bundle number draw one, so a number stays stable across
        // re-reservations. The default -1 and 0 both count as unassigned.
        if (BundleNumber <= 0)
        {
          BundleNumber = BundleNumbers.GetNextAvailable();
        }

        if (DifferentialClocking)
        {
          foreach (ITdmServicePort port in InsertedPorts.OfType<ITdmServicePort>())
          {
            // With differential clocking, every TDM port of the service needs RTP enabled. Each
            // port's errors are added to the result.
            MethodResult portResult;
            port.SetRtpEnabled(true, out portResult);
            if (!portResult.Success)
              result.AddErrorCodes(portResult);
          }
        }
      }

      // Register DE for Port Configuration check only when not Measured and we have at least one paired port
      if (!IsMeasured && PortList.OfType<ITdmServicePort>().Any(p => p.PairedPort != null))
        BELROBEX.Common.DomainEvents.Register(this);
    }

    /// <summary>
    /// Un-registers the visitors of the specified service from the specified switching nodes.
    /// Un-registration is only allowed in case the previous kernel session is still open. Un-registration is
    /// NOT possible in case the service has been downloaded.
    /// </summary>
    /// <param name="nodeList">Nodes where the service visitors have to be un-registered from</param>
    /// <param name="result">Method result providing details why the method failed, if it does</param>
    public override void UnReserveService(ICollection<INode> nodeList, ref MethodResult result)
    {
      // The service is unregistered before the base unreserve, so it no longer answers
      // LinkEndpointCheck events once its ports are released.
      BELROBEX.Common.DomainEvents.Unregister(this);
      base.UnReserveService(nodeList, ref result);
    }

    /// <summary>
    /// Deserialize service  with DE registration 
    /// </summary>
    /// <param name="database">An implementation of the IConfigDbAccess interface referring to the database containing the object.</param>
    /// <param name="result">MethodResult providing error information when the action fails.</param>
    /// <param name="deserializationInfo">Custom temporary deserialization info.</param>
    public override void Deserialize(IConfigDbAccess database, ref MethodResult result, params Object[] deserializationInfo)
    {
      base.Deserialize(database, ref result, deserializationInfo);

      // Registration only happens after a successful load, and not for measured services.
      result.ExecuteIfSucces(() =>
      {
        // Register DE for Port Configuration check only when not Measured
        if (!IsMeasured)
          BELROBEX.Common.DomainEvents.Register(this);
      });
    }

    #endregion Service Visitor Handling

    #region IVlanService Support

    /// <summary>
    /// Empty since two VLAN are used. No sense showing it in the service tree.
    /// </summary>
    public override string VlanInfoString { get { return string.Empty; } }

    /// <summary>
    /// Additional hitless switching vlans are used.
    /// </summary>
    /// <param name="node">The node to look at</param>
    /// <returns>A list of VLAN IDs this service uses on the specified network element</returns>
    public override List<int> GetUsedVlanIdsFor(INode node)
    {
      var usedVlanIdsFor = base.GetUsedVlanIdsFor(node);
      if (HitlessSwitching)
      {
        usedVlanIdsFor.Add(SecondaryVlan);
      }
      return usedVlanIdsFor;
    }

    #endregion IVlanService Support

    public IndexRange BundleNumbers
    {
      get
      {
        // The range is created once per instance, on first use. The delegate re-reads every
        // CircuitEmulation's BundleNumber from the owner at each query, so numbers taken by other
        // services are seen when the next free one is picked. Unassigned services hold -1, which
        // lies outside 49152..65535.
        return bundleNumbers ?? (bundleNumbers = new IndexRange(BUNDLE_ID_MIN, BUNDLE_ID_MAX, () =>
        {
          return Owner.GetElements<CircuitEmulation>().Select(x => x.BundleNumber).ToList();
        }));
      }
    }

    /// <summary>
    /// Overridden with an empty body, so ports are not released here.
    /// </summary>
    protected override void UnreservePort(INCPort port)
    {
    }

    public TdmServiceTermination GetServiceTermination(ITdmServicePort port)
    {
      var termination = new TdmServiceTermination
      {
        TdmType = this.TdmType,
        TdmProtocol = this.TdmProtocol,
        DifferentialClocking = this.DifferentialClocking,
        HitlessSwitching = this.HitlessSwitching,
        SinglePath = this.SinglePath,
        SecondaryVlanId = this.SecondaryVlan,
        VlanId = GetVlanIdForElement(port.Node),
        BundleNumber = this.BundleNumber,
        NumberOfFramesPerTimeslot = this.NumberOfFramesPerPacket,
        PacketDelayVariation = this.NetworkJitter,
        ShortHaulLink = this.IsShortHaulLink(port),
        HitlessSwitchingTimeout = HitlessSwitchingTimeout2(port.CardType),
        NumBuffersForHitlessSwitching = NumberOfBuffersForHitlessSwitching,
        CESoPUsedTimeslots = GetUsedTimeslots(port),
        PacketizationDepacketizationDelay = PacketizationDepacketizationDelay(port.CardType),
        ExpectedIntroducedRxDelay = ExpectedIntroducedRxDelay(port.CardType),
        MaximumIntroducedTxDelay = MaximumIntroducedTxDelay,
        ExpectedIntroducedTxDelay = ExpectedIntroducedTxDelay,
        NetworkBandwidth = this.AverageNetworkBandwidth,
        MaxNetworkPathDelayDiff = this.HitlessSwitchingPathDelayDifference,
        JitterBufferSize = this.JitterBufferSize(port.CardType),
        JitterBufferInitialLevel = this.JitterBufferInitialLevel(port.CardType),
        PllTrackingBuffer = this.PllTrackingBuffer,
        SerialSyncType = this.SerialSyncType,
        SerialAsyncInterface = this.SerialAsyncInterface,
        SerialSyncInterface = this.SerialSyncInterface,
        SerialBaudrate = this.Baudrate,
        SerialFullMode = this.FullMode
      };

      return termination;
    }

    public bool PortHasOtherServices(INCPort port)
    {
      return port.Services.OfType<ITdmService>().Any(service => service != this);
    }

    public override BELROBEX.NetworkConfigurator.Service.ScenarioCreators.IServiceScenarioCreator GetScenarioCreator()
    {
      var parameters = new Dictionary<string, object>() { { "service", this } };
      return IoContainer.Container.GetInstanceOf<BELROBEX.NetworkConfigurator.Service.ScenarioCreators.ICircuitEmulationScenarioCreator>(parameters); 
    }

    public override void LoadPseudowire(IPseudoWire pseudowire, CreatePseudowireData pwData)
    {
      base.LoadPseudowire(pseudowire, pwData);

      // A pseudowire on the secondary connection's LSP is tagged with the secondary VLAN instead
      // of the primary one.
      if (pseudowire.UsedLSP.Connections.Contains(this.SecondaryConnection)) //Hitless connection
      {
          pwData.PortVlan = (uint)this.SecondaryVlan;
      }
    }

    public override MonitoringData GetMonitoringProperties(ref MethodResult result)
    {
      var monitoringData = new CircuitEmulationServiceMonitoringData((ServiceMonitoringData)base.GetMonitoringProperties(ref result));

      var cesMonitoringDataHandler = new CircuitEmulationServiceMonitoringDataHandler(monitoringData);
      foreach (var port in InsertedPorts.OfType<ITdmServicePort>())
      {
        // Each TDM port adds its monitoring values from its own termination. Card-type-dependent
        // values can therefore differ per port.
        port.InsertMonitoringParameters(cesMonitoringDataHandler, this.GetServiceTermination(port));
      }

      return monitoringData;
    }

    #region Measurement

    public override int MinLspBurstSize
    {
      get
      {
        int frameSize = MaximumFrameSize;
        // The LSP burst must fit at least one maximum-size frame. For example, MIN_LSP_BURSTSIZE
        // or a larger MaximumFrameSize, whichever is bigger.
        return Math.Max(MIN_LSP_BURSTSIZE, frameSize);
      }
    }

    public bool HitlessChecksEnabled { get; set; }

    public override bool EnableCrmiCheck
    {
        get
        {
            return false;
        }
    }

    public override bool CalculateDefaultQosValues()
    {
      // The base defaults are computed first and then partly overwritten with the TDM-specific
      // frame size, packet-size preset and bandwidth profiles.
      base.CalculateDefaultQosValues();

      var wizardDataHandler = new TdmWizardDataHandler(this.GetWizardData(ServiceRetrievalDetail.NoQos));

      var framesPerPacket = wizardDataHandler.TdmHelper.EthPacketLength;

      // The Ethernet packet length derived by the TDM helper becomes the maximum frame size.
      // MinLspBurstSize and both burst sizes below depend on it, so it must be set first.
      MaximumFrameSize = framesPerPacket;

      PresetPacketSize = PacketSizePreset.SmallPackets;

      // The pseudowire burst allows two frames of MaximumFrameSize plus 22 bytes each, and is
      // never below MinLspBurstSize. For example, a 238-byte frame gives (238+22)*2 = 520.
      var pseudowireBurstSize = Math.Max(MinLspBurstSize, (MaximumFrameSize + 22) * 2);
      // The attachment-circuit burst allows two frames without the extra 22 bytes, and is never
      // below MinAcBurstSize.
      var connectionAndAcBurstsize = Math.Max(MinAcBurstSize, (MaximumFrameSize) * 2);

      var pseudowireBandwidth = new BandwidthProfile(wizardDataHandler.AverageNetworkBandwidth, pseudowireBurstSize);

      // With hitless switching, traffic is split over two paths, so each attachment circuit gets
      // half the bundle bandwidth, rounded up. For example, 1025 gives 513. Without hitless
      // switching, the full bandwidth is used.
      int halfUsedBundleBandwidth = (HitlessSwitching ? (int)Math.Ceiling(wizardDataHandler.UsedBundleBandwidth / 2f) : wizardDataHandler.UsedBundleBandwidth);
      var acBandwidth = new BandwidthProfile(halfUsedBundleBandwidth, connectionAndAcBurstsize);

      foreach (var connection in ConnectionList)
      {
        // Only pseudowires that belong to this service on each LSP get the profile. LSPs that
        // carry no pseudowire for this service are skipped.
        foreach (var pw in ((IXtranConnection)connection).LSPs.Select(lsp => lsp.FindPseudowireForService(this)).Where(pw => pw != null))
        {
          pw.SetAllBandwidthParameters(pseudowireBandwidth);
        }
      }

      foreach (var serviceNetworkElement in GetAssociatedElements<INCPort>())
      {
        // Each port gets its own fresh result, so a failure on one port does not stop the others,
        // and no errors are passed back.
        var result = MethodResult.OK;
        this.SetPortAcBandwidthProfile(serviceNetworkElement, acBandwidth, this.MaximumFrameSize, this.ServicePriority, ref result);  
      }

      return true;
    }

    #endregion

    public override void DoPostCreationActions(ref MethodResult result) 
    {
        SetElementManagerProperties(ref result);

        ReserveAllMplsLabels(ref result);
    }

    public override void DoPostModificationActions(List<INCPort> oldPortList, ref MethodResult result) 
    {
        SetElementManagerProperties(ref result);

        ConfigureRTPPortEnabledSettingAfterModification(ref result);

        // MPLS labels are released and reserved again, so labels match the modified ports and
        // connections.
        UnreserveAllMplsLabels();
        ReserveAllMplsLabels(ref result);
    }

    public override void DoPostDeletionActions(ref MethodResult result)
    {
        base.DoPostDeletionActions(ref result);

        ConfigureRTPPortEnabledSettingAfterDeletion(ref result);
        ConfigurePortsDisableSettingsAfterDeletion(ref result);

        //Loop through our service ports
        foreach (var port in this.InsertedPorts.OfType<ITdmServicePort>())
        {
            //If our port is not on a reserved service or the reserved service does not have other ports
            //Then we shutdown all tdm channels
            if (port.PairedPort == null || 
                !port.Services.OfType<ITdmService>().Except(this).Any() &&
                !port.PairedPort.Services.OfType<ITdmService>().Any())
            {
                ((ITdmServiceCard)port.Card).EnableCircuitEmulation(port, false, ref result);
            } 

            //We need to reset back to port clock (which pll us dependant)
            port.SetDefaultClockSource(new[] { this }, ref result);

            // The port goes back to async mode with FM0 unused and bundle 0. These are the
            // defaults of the corresponding service properties.
            port.SetOpticalLowSpeedMode(TdmDefines.SerialSyncType.Async, OpticalLowSpeedSerialDefines.OLSFm0Mode.Disabled, 0, ref result);
        }
    }

    private void ConfigurePortsDisableSettingsAfterDeletion(ref MethodResult result)
    {
        foreach (var port in InsertedPorts.OfType<ITdmServicePort>())
        {
            // A link is disabled only when no other TDM service uses the port. The first failure
            // stops the loop and its errors are added to the result.
            if (!PortHasOtherServices(port))
            {
                MethodResult portResult;
                port.DisableLink(out portResult);
                if (!portResult.Success)
                {
                    result.AddErrorCodes(portResult);
                    break;
                }
            }
        }
    }

    public override IConnection GetHitlessConnection()
    {
      return SecondaryConnection;
    }

    private void SetElementManagerProperties(ref MethodResult result)
    {
      // Set/Update Element Manager specific port properties (only relevant for serial ethernet ports)
      if (TdmProtocol == TdmDefines.TdmProtocol.SerialEthernet)
      {
        foreach (var port in InsertedPorts.OfType<ITdmServicePort>())
        {
          port.SetMapMode(TdmType == TdmDefines.TdmType.Cesop ? SerialEthernetDefines.MapModes.CircuitEmulationCesop : SerialEthernetDefines.MapModes.CircuitEmulationSatop, ref result);
          port.SetPortMode(SerialSyncType, SerialAsyncInterface, SerialSyncInterface, FullMode, ref result);
          // Baudrate is cast to uint. The default of 0 is passed as 0.
          port.SetPortSpeed((uint)Baudrate, ref result);
        }
      }
      else if (TdmProtocol == TdmDefines.TdmProtocol.SerialOpticalLowSpeedX21)
      {
          foreach (var port in InsertedPorts.OfType<ITdmServicePort>())
          {
              // X.21 optical low-speed ports are always given speed 1, regardless of Baudrate.
              port.SetPortSpeed(1, ref result);
          }
      }
      else if (TdmProtocol == TdmDefines.TdmProtocol.SerialOpticalLowSpeedEia530)
      {
          foreach (var port in InsertedPorts.OfType<ITdmServicePort>())
          {
              port.SetPortSpeed((uint)Baudrate, ref result);
          }
      }

      // Activate service on TdmCards
      foreach (var port in InsertedPorts.OfType<ITdmServicePort>())
      {
        ((ITdmServiceCard)port.Card).EnableCircuitEmulation(port, true, ref result);
        // An empty service list means no service is left out when the clock source is chosen.
        port.SetDefaultClockSource(new IService[0], ref result);
        // The bundle number is passed here, so it must already be assigned, as ReserveService
        // does.
        port.SetOpticalLowSpeedMode(SerialSyncType, OpticalLowSpeedFm0Mode, BundleNumber, ref result);
      }
    }

    private void ConfigureRTPPortEnabledSettingAfterDeletion(ref MethodResult result)
    {
      // After deletion: disable RTP setting for all ports with this service inserted and no other services on the port using RTP(S)
      if (DifferentialClocking)
      {
        foreach (ITdmServicePort port in InsertedPorts.OfType<ITdmServicePort>())
        {
          if (!PortHasOtherServices(port))
          {
            MethodResult portResult;
            port.SetRtpEnabled(false, out portResult);
            if (!portResult.Success)
              result.AddErrorCodes(portResult);
          }
        }
      }
    }

    private void ConfigureRTPPortEnabledSettingAfterModification(ref MethodResult result)
    {
      // after modification: enable/disable RTP settings on all ports with this service inserted
      foreach (ITdmServicePort port in InsertedPorts.OfType<ITdmServicePort>())
      {
        MethodResult portResult = MethodResult.OK;
        if (DifferentialClocking)
        {
          port.SetRtpEnabled(true, out portResult);
        }
        else
        {
          // The loop also sees this service, but its differential clocking is false in this
          // branch, so only other services can turn RTP back on.
          bool differentialClockingEnabledOnOtherService = false;
          foreach (ITdmService service in port.Services.OfType<ITdmService>())
          {
            if (service.DifferentialClocking)
            {
              differentialClockingEnabledOnOtherService = true;
              port.SetRtpEnabled(true, out portResult);
              break;
            }
          }

          if (!differentialClockingEnabledOnOtherService)
          {
            port.SetRtpEnabled(false, out portResult);
          }
        }
        if (!portResult.Success)
          result.AddErrorCodes(portResult);
      }
    }

    public int GetDefaultMacLimitValue()
    {
      return 5;
    }

    #region Defaults

    public static readonly int DEFAULT_NUMBER_OF_FRAMES_PER_PACKET = 4;
 
    public static readonly int DEFAULT_NETWORK_JITTER = 4000;
    public static readonly int DEFAULT_PLL_TRACKING_BUFFER_SATOP = 1500;
    public static readonly int DEFAULT_PLL_TRACKING_BUFFER_CESOP = 2000;

    #endregion

    #region Domain Event Handlers

    public bool Handle(LinkEndpointCheckDomainEvent domainEvent)
    {
      if (domainEvent.FrontPort != null)
      {
        if (PortList.Contains(domainEvent.FrontPort))
        {
          // A front port that is already one of this service's ports is reported as not paired to
          // the same service.
          domainEvent.Result.AddErrorCode(new NCMethodResult(NCErrorCode.InvalidPortCombination, domainEvent.FrontPort, domainEvent.FrontPort, this.Address));
        }
        else
        {
          // Otherwise the error is reported when one of this service's TDM ports is paired with
          // the given front port. The handler always returns true, and findings go only through
          // the event's result.
          var tdmPort = PortList.OfType<ITdmServicePort>().FirstOrDefault(p => p.PairedPort == domainEvent.FrontPort);

          if (tdmPort != null)
          {
            domainEvent.Result.AddErrorCode(new NCMethodResult(NCErrorCode.InvalidPortCombination, domainEvent.FrontPort, tdmPort, this.Address));
          }
        }
      }

      return true;
    }

    #endregion
  }
}
