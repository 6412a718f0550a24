/*
 * Wizard steps for a MAC ACL. CheckLimitsStep checks rule limits per card,
 * UpdateMaxNbrMACAddressesToUse sets each node's MAC address ceiling for the selected VLAN, and
 * CreateAclHandler creates or reopens the protocol, validates it and stores its rules. All of them
 * report through the ref MethodResult. CreateAclHandler runs its stages in order, and each stage
 * starts only while result.Success holds. The extension turns the wizard's rules into rules that
 * carry a port object looked up from PortAddress.
 */
namespace BELROBEX.NetworkConfigurator.MACACL
{
  using System.Collections.Generic;
  using System.Linq;
  using Common;
  using DomainEvents;
  using Interface;
  using Layer2;
  using Service;
  using Wizard;

  public class CheckLimitsStep : MACACLWizardStepHandler
  {
    public CheckLimitsStep(INetworkConfigurator owner)
      : base(owner)
    {
    }

    public override void HandleThisStep(IMACACLDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
    {
      // Rebuilding the rules gives each one a resolved Port, which is needed below to reach
      // LoadOwner.
      var rulesToCheck = wizardDataHandler.MACACLRules.ToRealMacAddressRules(NetworkConfigurator);
      var macaclEnabledPortsAddr = wizardDataHandler.MACACLPorts.Values.Where(p => p.MACACLEnabled)
        .Select(p => p.Address).ToList();
      var macAclEnabledPorts = NetworkConfigurator.FindElements<INCPort>(macaclEnabledPortsAddr, ref result);

      // A port address that FindElements could not resolve leaves its error in result, and no card
      // is checked.
      if (!result.Success)
      {
        return;
      }

      // The cards are the distinct load owners of the rule ports. Owners that do not implement
      // IMacAclEnabledElementWithPortBitmapSupport are dropped, so their rules get no limit check
      // here.
      var cardWithAclEnabledPortsAddr = rulesToCheck.Values
        .Select(r => r.Port.LoadOwner).Distinct()
        .OfType<IMacAclEnabledElementWithPortBitmapSupport>().ToList();

      foreach (var card in cardWithAclEnabledPortsAddr)
      {
        // Only this card's enabled ports are passed, but the full rule list goes to every card.
        var portsToCheck = macAclEnabledPorts.Where(p => p.LoadOwner.Equals(card)).ToList();

        // The loop does not stop on a failed result, so every card is checked and errors can pile
        // up in result.
        MACACL.CheckRuleLimitsForCard(card, wizardDataHandler.SelectedVLAN, portsToCheck, rulesToCheck.Values.ToList(), ref result);
      }
    }
  }

   public static class Extensions
  {
    public static Dictionary<string, MACACLRule> ToRealMacAddressRules(this IEnumerable<KeyValuePair<string, MACACLRule>> rules, INetworkConfigurator nc)
    {
      // Keys are kept as they are, and a duplicate key would make ToDictionary throw. The port
      // comes from FindElement on PortAddress, and RuleNumber and Allow are copied over.
      return rules.ToDictionary(kvp => kvp.Key, kvp => new MACACLRule(nc.FindElement<INCPort>(kvp.Value.PortAddress), kvp.Value.MacAddress, kvp.Value.RuleNumber, kvp.Value.Allow));
    }
  }

  public class UpdateMaxNbrMACAddressesToUse : WizardStepHandler<IMACACLDataHandler, IMACACL>
  {
    public UpdateMaxNbrMACAddressesToUse(INetworkConfigurator nc)
      : base(nc)
    {
    }

    public override void HandleThisStep(IMACACLDataHandler dataHandler, Cookie cookie, ref MethodResult result)
    {
      IMACACLDataHandler handler = dataHandler;

      if (handler.SelectedVLAN == null)
      {
        // Without a VLAN, no node limit can be computed, so the nodes are left untouched.
        result.AddErrorCode(new NCMethodResult(NCErrorCode.NoVLANSelected));
        return;
      }

      Address vlanAddress = handler.SelectedVLAN;

      var nodes = dataHandler.MACACLNodes;

      foreach (var node in nodes)
      {
        // The ceiling depends on the VLAN and on how many ports are enabled on that node. For
        // example, a node with two enabled ports is asked for its limit with 2.
        node.MaxNumberMACAddressesToUSe = GetMaxNumberOfMACAddresses(node.Address, vlanAddress, dataHandler.GetNbrOfEnabledPortForNode(node.Address));
      }

      // The list is assigned back so the handler takes in the updated values.
      dataHandler.MACACLNodes = nodes;

      // This replaces whatever result was passed in with OK.
      result = MethodResult.OK;
    }

    private int GetMaxNumberOfMACAddresses(Address nodeAddress, Address vlanAddress, int nbrOfPortToApplyRule)
    {
      int retResult = 0;

      // A missing node, or one that does not implement IMacAclEnabledElement, gets 0 as its
      // ceiling.
      IMacAclEnabledElement node = NetworkConfigurator.FindElement<Node>(nodeAddress) as IMacAclEnabledElement;

      if (node != null)
      {
        retResult = node.GetMaxNumberOfMACAddresses(vlanAddress, nbrOfPortToApplyRule);
      }

      return retResult;
    }
  }

  public class CreateAclHandler : MACACLWizardStepHandler
  {
    public CreateAclHandler(INetworkConfigurator nc)
      : base(nc)
    {
    }

    public override void HandleThisStep(IMACACLDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
    {
      if (!wizardDataHandler.ModifyMode)
      {
        Protocol = InitializeAclProtocol(wizardDataHandler, ref result);
      }
      else
      {
        // In modify mode the existing protocol is looked up and renamed. If it is not found,
        // Protocol stays null and the later stages are skipped.
        Protocol = FindElement<IMACACL>(wizardDataHandler.CreatedProtocol);

        if (Protocol != null)
        {
          Protocol.SetName(wizardDataHandler.Name, ref result);
        }
      }

      // The step fails when no rule has a MAC address that passes this filter. The error carries
      // the protocol address, or null when there is no protocol.
      if (result.Success && wizardDataHandler.MACACLRules.Count(r => !string.IsNullOrEmpty(r.Value.MacAddress) && r.Value.MacAddress != "00-00-00-00-00-00") == 0)
      {
        // protocol just contains empty mac address
        result.AddErrorCode(
          new NCMethodResult(NCErrorCode.illegalMacAclConfigurationWouldBeEmpty, Protocol?.Address));
      }

      if (result.Success && Protocol != null)
      {
        var enabledPortsAddr = wizardDataHandler.MACACLPorts.Where(p => p.Value.MACACLEnabled).Select(p => p.Key).ToList();

        if (enabledPortsAddr.Any())
        {
          // Ask domain events if any port has conflicting QoS settings
          // If so, resolving doesn't work well since there is no data to resolve. So report and error.
          var portsToCheck = NetworkConfigurator.FindElements<INCPort>(enabledPortsAddr, ref result);
          // Member ports of each LAG are added next to the LAG itself, so QoS conflicts on the
          // members are caught too.
          var m = portsToCheck.Where(p => p.IsLag).SelectMany(p => p.AggregatedPorts).ToList();
          portsToCheck.AddRange(m);

          var hasConflictingQoSSettingsEvent = new HasConflictingQoSSettings
                                               {
                                                 RequestingProtocol = Protocol,
                                                 PortsToCheck = portsToCheck.ToAddressList()
                                               };

          // Handlers of the event fill ConflictingPorts, and any entry turns into an error that
          // lists those ports.
          DomainEvents.Raise<IHasConflictingQoSSettings>(hasConflictingQoSSettingsEvent);
          if (hasConflictingQoSSettingsEvent.ConflictingPorts.Any())
          {
            result.AddErrorCode(
              new NCMethodResult(
                NCErrorCode.VlanId2IntPrioMappingAndMacAclAreNotAllowedOnSamePort,
                hasConflictingQoSSettingsEvent.ConflictingPorts.ToCommaSeparatedString()));
          }
        }
      }

      if (result.Success && Protocol != null)
      {
        Protocol.CreationMode = !wizardDataHandler.ModifyMode;
        Protocol.PortDetailedProperties = wizardDataHandler.MACACLPorts;
        // The rules are stored with resolved ports, and SetAllowedAclRules can itself fail result.
        Protocol.SetAllowedAclRules(wizardDataHandler.MACACLRules.ToRealMacAddressRules(NetworkConfigurator), ref result);
      }

      if (result.Success && Protocol != null)
      {
        // successful creation started by wizard - register protocol id
        wizardDataHandler.CreatedProtocol = Protocol.Address;

        // This runs only after every check above has passed.
        AddChangedElement(Protocol);

        // Do things like creating IP-address.
        if (wizardDataHandler.IsModifying)
        {
          // The choice here follows IsModifying, a separate flag from the ModifyMode used at the
          // start.
          Protocol.DoPostModificationActions(cookie, ref result);
        }
        else
        {
          Protocol.DoPostCreationActions(cookie, ref result);
        }
      }
    }
  }
}
