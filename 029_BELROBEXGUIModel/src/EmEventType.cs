namespace BELROBEX.GUIModel
{
  /// <summary>
  /// Event types of the element managers' callbacks (EM_WCF_Client), handled by the model.
  /// </summary>
  public enum EmEventType
  {
    ConfiguredPropertyChange = 0,
    MeasuredPropertyChange = 1,
  };
}
