/*
 * Lets a caller supply the user manager instead of a new client.
 */
namespace BELROBEX.LogServer
{
  public class LogServerStartupParameters
  {
    public IWCFUserManagement UserManager { get; set; }
  }
}
