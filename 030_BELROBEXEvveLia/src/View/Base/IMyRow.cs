/*
 * Row contract: settable properties visibility and a read-only cell enabled flag.
 */
namespace BELROBEX.EvveLia.View.Base
{
    public interface IMyRow
    {
        bool PropertiesVisible { get; set; }
        bool CellEnabled { get; }
    }
}
