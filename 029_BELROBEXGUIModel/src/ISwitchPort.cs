namespace BELROBEX.GUIModel
{
  /// <summary>
  /// Marks a port of a switch card (a switch port or a link aggregation of switch ports).
  /// </summary>
  public interface ISwitchPort
  {
  }
}
