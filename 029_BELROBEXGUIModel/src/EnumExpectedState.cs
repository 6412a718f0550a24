namespace BELROBEX.GUIModel
{
  /// <summary>
  /// Whether a DCN link end point (and its link) is expected in the network. The first two values are
  /// those of the inventory manager's ExpectedState property (Expected = 0, NotExpected = 1), from which
  /// the state is read.
  /// </summary>
  public enum EnumExpectedState
  {
    expected = 0,
    notExpected = 1,
    unknown = 2,
  };
}
