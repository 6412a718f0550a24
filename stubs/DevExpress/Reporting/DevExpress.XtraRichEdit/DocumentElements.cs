// Stands in for the document iterator API of the DevExpress rich edit control (DevExpress.RichEdit.Core,
// DevExpress.XtraRichEdit.API.Native and .Implementation, DevExpress.Office.API.Internal.UnitConverter): the
// element kinds, the iterator's state, and the elements that the marker iterators hand back (plain).
using System;
using DevExpress.XtraRichEdit.Model;

namespace DevExpress.XtraRichEdit.API.Native
{
    [Flags]
    public enum DocumentElementType
    {
        None = 0,
        BookmarkStart = 0x1,
        BookmarkEnd = 0x2,
        CommentStart = 0x4,
        CommentEnd = 0x8,
        RangePermissionStart = 0x10,
        RangePermissionEnd = 0x20,
        HyperlinkStart = 0x40,
        HyperlinkEnd = 0x80,
    }

    public interface IDocumentElement
    {
    }

    public class DocumentIteratorState
    {
        public DocumentLogPosition CurrentPosition { get; set; }
    }

    /// <summary>An iterator over one kind of ranged marker, asked for by the document iterator at each position.</summary>
    public interface IAccessoryIterator
    {
        IDocumentElement IteratorPositionElement(DocumentElementType elementType, DocumentIteratorState currentState);
        DocumentLogPosition? FindNearestPosition(DocumentElementType elementType, DocumentIteratorState currentState);
        void Reset();
        bool CheckChanges();
    }

    /// <summary>An element of a marker list by its collection index, with the start and end still to be reported.</summary>
    public class IteratorElement
    {
        public IteratorElement(int index, bool isNeeded)
        {
            Index = index;
            IsStartNeeded = isNeeded;
            IsEndNeeded = isNeeded;
        }
        public int Index { get; }
        public bool IsStartNeeded { get; set; }
        public bool IsEndNeeded { get; set; }
    }

    public class DocumentBookmarkStart : IDocumentElement
    {
        public DocumentBookmarkStart(int position, string name) { }
    }

    public class DocumentBookmarkEnd : IDocumentElement
    {
        public DocumentBookmarkEnd(int position, string name) { }
    }

    public class DocumentRangePermissionStart : IDocumentElement
    {
        public DocumentRangePermissionStart(int position, string group, string userName) { }
    }

    public class DocumentRangePermissionEnd : IDocumentElement
    {
        public DocumentRangePermissionEnd(int position, string group, string userName) { }
    }

    public class DocumentHyperlinkStart : IDocumentElement
    {
        public DocumentHyperlinkStart(int position, HyperlinkInfo hyperlinkInfo) { }
    }

    public class DocumentHyperlinkEnd : IDocumentElement
    {
        public DocumentHyperlinkEnd(int position, HyperlinkInfo hyperlinkInfo) { }
    }
}

namespace DevExpress.XtraRichEdit.API.Native.Implementation
{
    using DevExpress.Office.API.Internal;

    public class DocumentCommentStartImpl : IDocumentElement
    {
        public DocumentCommentStartImpl(Comment comment, UnitConverter unitConverter) { }
    }

    public class DocumentCommentEndImpl : IDocumentElement
    {
        public DocumentCommentEndImpl(Comment comment, UnitConverter unitConverter) { }
    }
}

namespace DevExpress.Office.API.Internal
{
    /// <summary>Converts between the API's document units and model units; only carried here.</summary>
    public class UnitConverter
    {
    }
}

namespace DevExpress.XtraRichEdit.Commands.Internal
{
    /// <summary>The rich edit commands' namespace, which the API's iterators import; no command is used.</summary>
    internal static class NamespaceDoc
    {
    }
}
