/*
 * Takes a snapshot of one FXS card's IP settings from its owning voice service and compares two
 * such snapshots field by field.
 */
namespace BELROBEX.NetworkConfigurator.VoiceService.Helpers
{

  using System.Net;

  using BELROBEX.Common;
  using BELROBEX.NetworkConfigurator.Service;

  /// <summary>
  ///   [ %CHANGES: Container for IP configuration data for an FXS plug-in card. ]
  /// </summary>
  public class VoiceServiceFxsCardIpConfig
  {
    
    public Address OwningVoiceServiceAddress { get; set; }
    public int ServiceInstance { get; set; }
    public int? VlanId { get; set; }
    public bool UseDhcp { get; set; }
    public IPAddress CardIpAddress { get; set; }
    public IPAddress NetworkMask { get; set; }
    public IPAddress DefaultGateway { get; set; }

    /// <summary>
    /// Uses the static object.Equals on each field, so two null addresses compare equal and
    /// IPAddress values are compared by value. The other snapshot must not be null.
    /// </summary>
    public bool EqualsTo(VoiceServiceFxsCardIpConfig other)
    {
      return Equals(OwningVoiceServiceAddress, other.OwningVoiceServiceAddress)
          && Equals(ServiceInstance, other.ServiceInstance)
          && Equals(VlanId, other.VlanId)
          && Equals(UseDhcp, other.UseDhcp)
          && Equals(CardIpAddress, other.CardIpAddress)
          && Equals(NetworkMask, other.NetworkMask)
          && Equals(DefaultGateway, other.DefaultGateway);
    }

    /// <summary>
    ///   [ %CHANGES: Constructor to set default values. ]
    /// </summary>
    public VoiceServiceFxsCardIpConfig(IVoiceService service, IVoiceServiceFxsCard card)
    {
      // Errors from the per-card lookups go into this local result, which is never passed back to
      // the caller.
      var tmpResult = MethodResult.OK;
      OwningVoiceServiceAddress = service.Address;
      ServiceInstance = service.GetServiceInstanceForCard(card, ref tmpResult);
      UseDhcp = service.UseDhcpIpConfiguration;
      VlanId = service.GetVlanIdForElement(card.Node);
      CardIpAddress = service.GetIpAddressForCard(card, ref tmpResult);
      NetworkMask = service.IpAssignmentRangeNetworkMask;
      DefaultGateway = service.IsRoutableService ? service.GatewayIpAddress : IPAddress.Any; 
    }
  }
}
