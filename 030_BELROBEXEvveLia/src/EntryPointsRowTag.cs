using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator;
using System;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// Entry point row. Rows count as equal when Id and ParentId match, and any RowTag can be
    /// compared.
    /// </summary>
    public class EntryPointsRowTag : ElementRowTag
    {
        public string Name { get; set; }
        public string IpAddress { get; set; }
        public string RangeStart { get; set; }
        public string RangeMask { get; set; }

        public EntryPointsRowTag(IElement element, string name, string ipAddress, string rangeStart, string rangeMask) : base(element, null)
        {
            Name = name;
            IpAddress = ipAddress;
            RangeStart = rangeStart;
            RangeMask = rangeMask;
        }

        public EntryPointsRowTag(IElement element) : base(element, null)
        {

        }

        /// <summary>
        /// Determines if the specified object is equal to this object.
        /// </summary>
        /// <param name="obj">The element to compare to this instance.</param>
        /// <returns>True if the elements are equal, otherwise false.</returns>
        public override bool Equals(object obj)
        {
            RowTag rowTag = obj as RowTag;
            if (rowTag == null)
            {
                return false;
            }

            // Both Id and ParentId have to be non-null here or this throws.
            return this.Id.Equals(rowTag.Id) && this.ParentId.Equals(rowTag.ParentId);
        }

        /// <summary>
        /// Gets the hash.
        /// </summary>
        /// <returns>The hash of this object.</returns>
        public override int GetHashCode()
        {
            // Stays consistent with Equals: equal Id and ParentId give the same sum.
            return this.Id.GetHashCode() + this.ParentId.GetHashCode();
        }
    }
}
