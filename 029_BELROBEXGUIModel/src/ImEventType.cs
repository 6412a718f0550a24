/*
 * Enumerates entry point and property change events, numbered from zero in declaration order.
 */
using BELROBEX.Common;
using BELROBEX.ElementManager;

namespace BELROBEX.GUIModel
{
  /// <summary>
  /// Available Event types.
  /// </summary>
  public enum ImEventType
  {
    EntryPointDeleted = 0,
    EntryPointAdded,
    MeasuredPropertyChangeEvent,
    ConfiguredPropertyChangeEvent,
    EntryPointPropertyChange,
  };
}
