using System;

namespace BELROBEX.Common
{
    public class ExpertWritePropertyAttribute : Attribute
    {
        public Category Category { get; }


        // the table this property belongs to
        public Type TableType { get; }

        // true if this property is a table property (data stored in a table)
        public bool IsTableProperty { get; }

        // the highest table index (used to set the Exp Write...)
        public int MaxRowIndex { get; }

        // true is this node uses portbased indexing
        // if this is set, then the portbased wizard will be created, but only operate on port 0
        public bool PortbasedIndexing { get; set; }

        /// <summary>
        /// maxRowIndex defaults to 7, the highest row index covered when the table property is
        /// written.
        /// </summary>
        public ExpertWritePropertyAttribute(Category category, Type table, bool isTableProperty, int maxRowIndex = 7, bool portbasedIndexing = false)
        {
            Category = category;
            TableType = table;
            IsTableProperty = isTableProperty;
            MaxRowIndex = maxRowIndex;
            PortbasedIndexing = portbasedIndexing;
        }
    }

}
