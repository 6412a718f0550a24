namespace BELROBEX.GUIModel
{
  /// <summary>
  /// Event types of the database server's callbacks (DBS_WCF_Client), handled by the model.
  /// </summary>
  public enum DbsEventType
  {
    DefaultGraphChanged = 0,
    GraphLayoutChanged = 1,
  };
}
