namespace BELROBEX.GUIModel
{
  /// <summary>
  /// The server whose callback reported a property change: element manager, network monitor,
  /// network configurator or inventory manager; eRm marks changes of the configured elements (Model.PropertyChanged).
  /// </summary>
  public enum EnumPropertyChangeOrigin
  {
    eEm,
    eNm,
    eNc,
    eIm,
    eRm,
  };
}
