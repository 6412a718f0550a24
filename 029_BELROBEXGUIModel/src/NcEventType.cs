/*
 * Enumerates element, child and address change events, batch add and delete events, protocol,
 * service and connection updates, and scenario runs starting and finishing.
 */
namespace BELROBEX.GUIModel
{
  /// <summary>
  /// Available Event types.
  /// </summary>
  public enum NcEventType
  {
    ElementAdded = 0,
    ElementDeleted,
    ElementCompositionChanged,
    ElementPropertyChanged,
    ElementChildAdded,
    ElementChildDeleted,
    ElementAdressChanged,
    ElementsAddedEvent,
    ElementsDeletedEvent,
    ProtocolUpdated,
    ServiceUpdated,
    ConnectionUpdated,
    RunScenariosStarted,
    RunScenariosFinished,
  };
}
