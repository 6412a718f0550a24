namespace BELROBEX.NetworkConfigurator.MACACL
{
  using System.Collections.Generic;
  using System.Linq;
  using Common;
  using Interface;
  using Layer2;
  using Service;

  /// <summary>
  /// Works out which rules to add, update and delete for an element where one rule carries a list
  /// of ports.
  /// </summary>
  public class ACLModifyHelperWithPortBitmap
  {
    private List<INCPort> ports;

    public ACLModifyHelperWithPortBitmap(IMacAclEnabledElement element)
    {
      RulesToAdd = new Dictionary<MACACLRule, List<INCPort>>();
      RulesToUpdate = new Dictionary<MACACLRule, List<INCPort>>();
      RulesToDelete = new List<MACACLRule>();
      EnabledPortsToUpdate = new List<Address>();

      ElementAddress = element.Address;
      // Snapshot of the element's ports. A rule is considered only when all of its ports are in
      // this list, so rules touching other elements are left alone.
      ports = element.PortList.ToList();
    }

    public Dictionary<MACACLRule, List<INCPort>> RulesToAdd { get; set; }

    public Dictionary<MACACLRule, List<INCPort>> RulesToUpdate { get; set; }

    public List<MACACLRule> RulesToDelete { get; set; }

    public Address ElementAddress { get; set; }

    public IService Service { get; set; }

    public Dictionary<MACACLRule, List<INCPort>> MeasuredAllowRules { get; set; }

    public int VlanID { get; set; }

    public Dictionary<MACACLRule, List<INCPort>> ExpectedAllowRules { get; set; }

    public List<INCPort> ExpectedEnabledPorts { get; set; }

    public List<INCPort> MeasuredEnabledPorts { get; set; }

    public List<Address> EnabledPortsToUpdate { get; set; }

    /// <summary>
    /// The measured and expected collections must be set before calling. A second call on the same
    /// instance can throw, because the update and add dictionaries already hold those keys.
    /// </summary>
    public void DoPreparation()
    {
      // Expected allow contains data from wizard, so ExpectedDenyRules is ignored.
      if (ExpectedEnabledPorts.Count == 0)
      {
        // Feature disabled -> delete all existing rules.
        foreach (var r in MeasuredAllowRules)
        {
          RulesToDelete.Add(r.Key);
        }

        // Feature disabled: we perform no other actions (add, update) but simply delete the rules
        // then empty the sets of expected rules
        ExpectedAllowRules = new Dictionary<MACACLRule, List<INCPort>>();
        // The early exit leaves the add and update sets and EnabledPortsToUpdate empty.
        return;
      }

      foreach (var r in MeasuredAllowRules)
      {
        // An empty measured port list passes the check below, so such a rule counts as belonging
        // to this element.
        var rule = r.Key;
        var measuredPorts = r.Value;
        
        // The ACL is using some port(s) that have been clicked
        if (measuredPorts.All(p => ports.Contains(p)))
        {
          // The existing rule doesn't exist anymore in the new allow set and must be deleted
          if (!ExpectedAllowRules.ContainsKey(rule))
          {
            RulesToDelete.Add(rule);
          }
          else
          {
            // The existing rule doesn't have the expected port assignment and must be updated
            var expectedPorts = ExpectedAllowRules[rule];
            if (!expectedPorts.HaveSameContent(measuredPorts))
            {
              // The expected port list is queued, and it replaces the measured one.
              RulesToUpdate.Add(rule, expectedPorts);
            }
          }
        }
      }

      // Then go through the new set of allow rules: if a rule is present in the new set but not in the old one we must add it.
      foreach (var r in ExpectedAllowRules)
      {
        var rule = r.Key;
        var expectedPorts = r.Value;

        // this rule is included in the wizard
        // - Add it if it doesn't already exist
        if (expectedPorts.All(p => ports.Contains(p)) && !MeasuredAllowRules.ContainsKey(rule))
        {
          // The lookup uses rule equality, so a measured rule with the same MAC and allow flag but
          // other ports becomes an update, never an add.
          RulesToAdd.Add(rule, expectedPorts);
        }
      }

      {
        // Go through the set of enabled ports and determine ports that need updating
        var enabledPortsToUpdateInFPGA = MeasuredEnabledPorts.ToAddressList().ToList();
        var expectedEnabledPortAddrs = ExpectedEnabledPorts.ToAddressList().ToList();
        // Holds the expected ports that are not yet enabled and the enabled ports that are no longer
        // expected. For example, expected {A, B} and measured {B, C} give {A, C}.
        var enabledportsToRemove = expectedEnabledPortAddrs.Except(enabledPortsToUpdateInFPGA)
          .Union(enabledPortsToUpdateInFPGA.Except(expectedEnabledPortAddrs)).ToList();
        EnabledPortsToUpdate = enabledportsToRemove;
      }
    }
  }
}
