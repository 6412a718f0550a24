namespace BELROBEX.GUIModel
{
  /// <summary>
  /// The command a context menu entry (AMenuItem) fires on an element.
  /// </summary>
  public enum EnumCommand
  {
    ncGeneralElementProperty,
    ncViewSelectedMap,
    ncLoadElement,
    ncElementRollbackPage,
    ncClear,
    ncCLI,
    ncAddVirtualPort,
    ncDeleteVirtualPort,
    ncDeleteNetworkElement,
    ncLagModify,
    ncRebootElement,
  };
}
