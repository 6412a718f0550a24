/*
 * Defines operator switch commands for ring and linear protection; in both, Clear is 0, the enum's
 * default value.
 */
using BELROBEX.Common;

namespace BELROBEX.NetworkConfigurator.ServiceWizard
{
  public enum RingProtectionCommand
  {
    Clear = 0,
    ForceSwitch = 1,
    ManualSwitch = 2,
  }

  public enum ProtectionCommand
  {
    Clear = 0,
    ForceSwitchToProtection = 1,
    ManualSwitchToProtection = 2,
    ManualSwitchToWorking = 3,
  }
}
