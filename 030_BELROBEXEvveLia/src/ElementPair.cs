/*
 * Pairs two elements and an optional extra string, with value equality so a pair can serve as a
 * key. Order does not count: (A, B, x) equals (B, A, x). GetHashCode adds the two hashes, so both
 * orders hash alike.
 */
using BELROBEX.GuiRD;

namespace BELROBEX.EvveLia
{
    public class ElementPair
    {
        public IElement First { get; private set; }
        public IElement Second { get; private set; }
        public string Extra { get; private set; }

        public ElementPair(IElement first, IElement second, string extra = "")
        {
            First = first;
            Second = second;
            Extra = extra;
        }

        public override bool Equals(object obj)
        {
            var other = obj as ElementPair;
            if (other == null)
            {
                return false;
            }
            // Pairs differ when one has a null in a slot where the other holds an element.
            if (Second == null && other.Second != null || Second != null && other.Second == null
                || First == null && other.First != null || First != null && other.First == null)
            {
                return false;
            }
            // With one element on each side, only that element is compared, and Extra is ignored.
            if (Second == null && other.Second == null)
            {
                return First.Equals(other.First);
            }
            if (First == null && other.First == null)
            {
                return Second.Equals(other.Second);
            }
            // When both slots are filled, the elements must match either straight or crossed, and
            // Extra must match as well.
            return (First.Equals(other.First) && Second.Equals(other.Second) && Extra.Equals(other.Extra)
                    || First.Equals(other.Second) && Second.Equals(other.First) && Extra.Equals(other.Extra));
        }

        public override int GetHashCode()
        {
            // Extra is left out of the hash. This stays consistent, because equal pairs share
            // their elements.
            var firstHash = First == null ? 0 : First.GetHashCode();
            if (Second != null)
            {
                return firstHash + Second.GetHashCode();
            }
            return firstHash;
        }
    }
}
