// Stands in for the position and index types of the DevExpress rich edit model (DevExpress.RichEdit.Core:
// DevExpress.XtraRichEdit.Model DocumentLogPosition, ParagraphIndex, RunIndex) and DevExpress.Utils.IConvertToInt<T>:
// integer wrappers that compare, subtract and convert to int.
using System;
using DevExpress.Utils;

namespace DevExpress.Utils
{
    public interface IConvertToInt<T>
    {
        int ToInt();
    }
}

namespace DevExpress.XtraRichEdit.Model
{
    public struct DocumentLogPosition : IConvertToInt<DocumentLogPosition>, IComparable<DocumentLogPosition>
    {
        readonly int value;
        public DocumentLogPosition(int value) { this.value = value; }
        int IConvertToInt<DocumentLogPosition>.ToInt() { return value; }
        public int CompareTo(DocumentLogPosition other) { return value.CompareTo(other.value); }
        public override bool Equals(object obj) { return obj is DocumentLogPosition && ((DocumentLogPosition)obj).value == value; }
        public override int GetHashCode() { return value; }
        public override string ToString() { return value.ToString(); }
        public static int operator -(DocumentLogPosition a, DocumentLogPosition b) { return a.value - b.value; }
        public static bool operator ==(DocumentLogPosition a, DocumentLogPosition b) { return a.value == b.value; }
        public static bool operator !=(DocumentLogPosition a, DocumentLogPosition b) { return a.value != b.value; }
        public static bool operator <(DocumentLogPosition a, DocumentLogPosition b) { return a.value < b.value; }
        public static bool operator >(DocumentLogPosition a, DocumentLogPosition b) { return a.value > b.value; }
        public static bool operator <=(DocumentLogPosition a, DocumentLogPosition b) { return a.value <= b.value; }
        public static bool operator >=(DocumentLogPosition a, DocumentLogPosition b) { return a.value >= b.value; }
    }

    public struct ParagraphIndex : IConvertToInt<ParagraphIndex>
    {
        readonly int value;
        public ParagraphIndex(int value) { this.value = value; }
        int IConvertToInt<ParagraphIndex>.ToInt() { return value; }
        public override string ToString() { return value.ToString(); }
        public static bool operator <(ParagraphIndex a, ParagraphIndex b) { return a.value < b.value; }
        public static bool operator >(ParagraphIndex a, ParagraphIndex b) { return a.value > b.value; }
        public static bool operator <=(ParagraphIndex a, ParagraphIndex b) { return a.value <= b.value; }
        public static bool operator >=(ParagraphIndex a, ParagraphIndex b) { return a.value >= b.value; }
    }

    public struct RunIndex : IConvertToInt<RunIndex>
    {
        readonly int value;
        public RunIndex(int value) { this.value = value; }
        int IConvertToInt<RunIndex>.ToInt() { return value; }
        public override string ToString() { return value.ToString(); }
    }
}
