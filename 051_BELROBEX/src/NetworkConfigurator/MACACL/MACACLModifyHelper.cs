namespace BELROBEX.NetworkConfigurator.MACACL
{
  using System.Collections.Generic;
  using System.Linq;
  using Common;
  using Layer2;
  using Service;

  /// <summary>
  /// Same comparison as the bitmap helper, but for elements where each rule names a single port and
  /// rules are keyed by string.
  /// </summary>
  public class MACACLModifyHelper
  {
    private List<INCPort> ports;
    private List<MACACLRule> rulesToDelete;
    private List<MACACLRule> rulesToUpdate;
    private List<MACACLRule> rulesToAdd;

    public MACACLModifyHelper(IMacAclEnabledElement element)
    {
      rulesToAdd = new List<MACACLRule>();
      rulesToUpdate = new List<MACACLRule>();
      rulesToDelete = new List<MACACLRule>();
      // Snapshot of the element's ports. A rule is handled only when its Port is in this list.
      ports = element.PortList.ToList();
      ElementAddress = element.Address;
    }

    public IService Service { get; set; }

    public Dictionary<string, MACACLRule> MeasuredAllowRules { get; set; }

    public Dictionary<string, MACACLRule> MeasuredDenyRules { get; set; }

    public Dictionary<string, MACACLRule> ExpectedAllowRules { get; set; }

    public Dictionary<string, MACACLRule> ExpectedDenyRules { get; set; }

    /// <summary>
    /// Throws if ExpectedEnabledPorts has not been set.
    /// </summary>
    public int ExpectedEnabledPortsCount => ExpectedEnabledPorts.Count;

    public List<INCPort> ExpectedEnabledPorts { get; set; }

    public List<INCPort> MeasuredEnabledPorts { get; set; }

    public List<Address> EnabledPortsToUpdate { get; set; }

    public Address ElementAddress { get; set; }

    public int VlanID { get; set; }

    public List<MACACLRule> RulesToAdd
    {
      get
      {
        return rulesToAdd;
      }

      set
      {
        rulesToAdd = value;
      }
    }

    public List<MACACLRule> RulesToDelete
    {
      get
      {
        return rulesToDelete;
      }

      set
      {
        rulesToDelete = value;
      }
    }

    public List<MACACLRule> RulesToUpdate
    {
      get
      {
        return rulesToUpdate;
      }

      set
      {
        rulesToUpdate = value;
      }
    }

    /// <summary>
    /// The measured and expected dictionaries and both enabled-port lists must be set first.
    /// Results are appended to lists, so a second call adds duplicates.
    /// </summary>
    public void DoPreparation()
    {
      // Expected allow contains data from wizard, so ExpectedDenyRules is ignored.
      if (ExpectedEnabledPorts.Count == 0)
      {
        // Feature disabled -> delete all existing rules.
        foreach (var r in MeasuredAllowRules)
        {
          rulesToDelete.Add(r.Value);
        }

        // Feature disabled: we perform no other actions (add, update) but simply delete the rules
        // then empty the sets of expected rules
        ExpectedDenyRules = new Dictionary<string, MACACLRule>();
        // Both expected sets are cleared here, so callers that read them afterwards see no rules.
        ExpectedAllowRules = new Dictionary<string, MACACLRule>();
        return;
      }

      // Keys are compared as strings, not by rule equality. Every measured rule on this element
      // whose key is still expected is queued for update even if it is unchanged, and the measured
      // instance is queued rather than the expected one.
      foreach (var r in MeasuredAllowRules)
      {
        var rule = r.Value;

        // The ACL is using a port that has been clicked
        if (ports.Contains(rule.Port))
        {
          // The existing rule doesn't exist anymore in the new allow set and must be deleted
          if (!ExpectedAllowRules.ContainsKey(r.Key))
          {
            rulesToDelete.Add(rule);
          }
          else
          {
            // The existing rule doesn't have the expected port assignment and must be updated
            rulesToUpdate.Add(rule);
          }
        }
      }

      // Then go through the new set of allow rules: if a rule is present in the new set but not in the old one we must add it.
      foreach (var r in ExpectedAllowRules)
      {
        var rule = r.Value;

        // this rule is included in the wizard
        // - Add it if it doesn't already exist
        if (ports.Contains(rule.Port) && !MeasuredAllowRules.ContainsKey(r.Key))
        {
          // New rules are queued as the expected instance. Rules on ports outside this element are
          // never added.
          rulesToAdd.Add(rule);
        }
      }

      {
        // Go through the set of enabled ports and determine ports that need updating
        var enabledPortsToUpdateInFPGA = MeasuredEnabledPorts.ToAddressList().ToList();
        var expectedEnabledPortAddrs = ExpectedEnabledPorts.ToAddressList().ToList();
        // Expected ports that are not yet enabled and enabled ports that are no longer expected.
        // For example, expected {A, B} and measured {B, C} give {A, C}. EnabledPortsToUpdate stays
        // null when the early return is taken.
        var enabledportsToRemove = expectedEnabledPortAddrs.Except(enabledPortsToUpdateInFPGA)
          .Union(enabledPortsToUpdateInFPGA.Except(expectedEnabledPortAddrs)).ToList();
        EnabledPortsToUpdate = enabledportsToRemove;
      }
    }
  }
}
