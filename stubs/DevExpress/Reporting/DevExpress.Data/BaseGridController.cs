// Stands in for DevExpress.Data.BaseGridController (DevExpress.Data): the data controller behind a grid, with
// the setting the report designer's query editor turns off. Plain.
namespace DevExpress.Data
{
    public class BaseGridController
    {
        /// <summary>Whether the focused row stays focused when the data is updated.</summary>
        public bool KeepFocusedRowOnUpdate { get; set; } = true;
    }
}
