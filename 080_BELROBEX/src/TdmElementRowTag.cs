/*
 * Tags a service wizard selection row for one timeslot under a parent element, with equality based
 * on the timeslot number and the parent.
 */
using System;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;

namespace BELROBEX
{
    public class TdmElementRowTag : ServiceWizardSelectionRowTag
    {
        public string TsElementType { get; set; }
        public int TsNumber { get; set; }
        public bool TdmProtocolIsT1 { get; set; }

        public TdmElementRowTag(int ts, IElement parent, bool tdmProtocolIsT1=false)
            : base(ts.ToString(), parent)
        {
            // Id joins the parent address text and the timeslot number with no separator.
            Id = parent.ElementAddress.ToString() + ts;
            ParentId = parent.ElementAddress.ToString();
            ItsParentElement = parent;
            TsNumber = ts;
            TdmProtocolIsT1 = tdmProtocolIsT1;
            UpdateElementDisplayName();
        }

        /// <summary>
        /// Equality uses only TsNumber and ItsParentElement; GetHashCode sums the same two hashes,
        /// so equal tags hash alike.
        /// </summary>
        public override bool Equals(object obj)
        {
            TdmElementRowTag manager = obj as TdmElementRowTag;
            if (manager != null)
            {
                if (TsNumber == manager.TsNumber && ItsParentElement.Equals(manager.ItsParentElement))
                {
                    return true;
                }

                return false;
            }

            return false;
        }

        public override int GetHashCode()
        {
            return TsNumber.GetHashCode() + ItsParentElement.GetHashCode();
        }

        public override void UpdateElementDisplayName()
        {
            // For example, timeslot 5 shows as TS5.
            ElementDisplayName = "TS" + TsNumber;
        }
    }
}
