/*
 * Holds a user id and a name that are set once and never changed; LogServer maps session ids to
 * these.
 */
namespace BELROBEX.LogServer
{
  // Stores logged-in user information
  public class LogUserInfo
  {
    private int userId;
    private string userName;

    public LogUserInfo(int userId, string userName)
    {
      this.userId = userId;
      this.userName = userName;
    }

    public int UserId
    {
      get { return userId; }
    }

    public string UserName
    {
      get { return userName; }
    }
  }
}
