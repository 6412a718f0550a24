using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using System;
using System.Collections.Generic;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// Row that can expand to child rows. Equality uses a key made per instance, so two rows over
    /// the same element are still different rows.
    /// </summary>
    public abstract class ElementRowTagWithExtra : ElementRowTag
    {
        //
        // Summary:
        //     This property indicates whether the ROW has any real details to be fetched. If
        //     this is true then it indicates that the datahandler has to be asked for children
        public bool HasDummyChild { get; set; }
        public ElementRowTagWithExtra DummyChild { get; set; }

        public List<ElementRowTag> Children { get => automaticChildren; set => automaticChildren = value; }

        public ElementRowTagWithExtra(IElement element, IElement parent) : base(element, parent)
        {
            // A fresh key per instance makes Equals and GetHashCode identity-like and stable while
            // the row lives.
            uuidKey = Guid.NewGuid().ToString();
        }

        public ElementRowTagWithExtra(string id, string parentId) : base(id, parentId)
        {
            uuidKey = Guid.NewGuid().ToString();
        }

        //
        // Summary:
        //     Derived classed should implement this method to handle the job of retrieving
        //     the data related to their childrens
        public abstract bool GetChildrenOnExpand(ref List<ElementRowTagWithExtra> children);

        //
        // Summary:
        //     Marks the row as having no dummy child
        //
        // Returns:
        //     The actual dummy child
        public ElementRowTag RemoveDummyChild()
        {
            // Only clears the flag; DummyChild stays set, and the caller gets it back to take it
            // out of the grid.
            HasDummyChild = false;
            return DummyChild;
        }
        //
        // Summary:
        //     Overrides the standard equals method, compares the unique keys for returning a correct
        //     result
        public override bool Equals(object obj)
        {
            ElementRowTagWithExtra elementRowTagWithExtra = obj as ElementRowTagWithExtra;
            if (elementRowTagWithExtra == null)
            {
                return false;
            }

            // Rows built from the same element or ids are unequal, since each has its own key.
            return uuidKey.Equals(elementRowTagWithExtra.uuidKey);

        }

        public override int GetHashCode()
        {
            return uuidKey.GetHashCode();
        }

        private List<ElementRowTag> automaticChildren = new List<ElementRowTag>();

        private string uuidKey;
    }
}
