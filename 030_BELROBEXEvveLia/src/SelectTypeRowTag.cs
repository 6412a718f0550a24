/*
 * A row for choosing a type, holding an id, a display name and an icon image set at construction.
 */
using System.Windows.Media.Imaging;

namespace BELROBEX.EvveLia
{
    public class SelectTypeRowTag : RowTag
    {
        public string DisplayName { get; set; }

        public SelectTypeRowTag(string id, string displayName, BitmapImage image) : base(id)
        {
            Id = id;
            DisplayName = displayName;
            RowIcon = image;
        }

    }
}
