/*
 * Carries the log server that an alarm server receives at startup.
 */
namespace BELROBEX.LogServer
{
  public class AlarmServerStartupParameters
  {
    public IWCFLogServer LogServer { get; set; }
  }
}
