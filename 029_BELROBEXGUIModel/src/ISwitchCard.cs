/*
 * Reports whether a switch card is layer 3 and its CLI file.
 */
namespace BELROBEX.GUIModel
{
  public interface ISwitchCard
  {
    bool IsL3Card { get; }
    string CliFile { get; }
    bool HasCliInterface { get; }
  }
}
