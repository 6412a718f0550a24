// Stands in for the DevExpress rich edit document model (DevExpress.RichEdit.Core, DevExpress.XtraRichEdit.Model):
// a piece table's ranged markers (bookmarks, comments, range permissions, hyperlinks and their fields) and tables,
// held as plain lists. The text itself is not modelled: each run is one character long, so a run's log position
// is its index.
using System;
using System.Collections;
using System.Collections.Generic;
using DevExpress.Utils;

namespace DevExpress.XtraRichEdit.Model
{
    public class PieceTable
    {
        public List<Bookmark> Bookmarks { get; } = new List<Bookmark>();
        public List<Comment> Comments { get; } = new List<Comment>();
        public List<RangePermission> RangePermissions { get; } = new List<RangePermission>();
        public HyperlinkInfoCollection HyperlinkInfos { get; } = new HyperlinkInfoCollection();
        public List<Field> Fields { get; } = new List<Field>();

        public DocumentLogPosition GetRunLogPosition(RunIndex runIndex)
        {
            return new DocumentLogPosition(((IConvertToInt<RunIndex>)runIndex).ToInt());
        }
    }

    /// <summary>A marker spanning Start to End; the normalized positions are the same ordered so that start comes first.</summary>
    public abstract class RangedMarker
    {
        public DocumentLogPosition Start { get; set; }
        public DocumentLogPosition End { get; set; }
        public DocumentLogPosition NormalizedStart { get { return Start <= End ? Start : End; } }
        public DocumentLogPosition NormalizedEnd { get { return Start <= End ? End : Start; } }
    }

    public class Bookmark : RangedMarker
    {
        public string Name { get; set; }
    }

    public class Comment : RangedMarker
    {
        public string Name { get; set; }
        public string Author { get; set; }
        public DateTime Date { get; set; }
    }

    public class RangePermission : RangedMarker
    {
        public string UserName { get; set; }
        public string Group { get; set; }
    }

    public class HyperlinkInfo
    {
    }

    /// <summary>Hyperlinks keyed by the index of their field; enumerating gives the field indexes.</summary>
    public class HyperlinkInfoCollection : IEnumerable<int>
    {
        readonly SortedDictionary<int, HyperlinkInfo> infos = new SortedDictionary<int, HyperlinkInfo>();
        public int Count { get { return infos.Count; } }
        public HyperlinkInfo this[int fieldIndex] { get { return infos[fieldIndex]; } set { infos[fieldIndex] = value; } }
        public IEnumerator<int> GetEnumerator() { return infos.Keys.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class Field
    {
        public PieceTable PieceTable { get; set; }
        public RunInterval Result { get; set; }
    }

    public class RunInterval
    {
        public RunInterval(RunIndex start, RunIndex end) { Start = start; End = end; }
        public RunIndex Start { get; }
        public RunIndex End { get; }
    }

    public class TableCollection : List<Table> { }

    public class Table
    {
        public TableRowCollection Rows { get; } = new TableRowCollection();
    }

    public class TableRowCollection : List<TableRow> { }

    public class TableRow
    {
        public TableCell FirstCell { get; set; }
        public TableCell LastCell { get; set; }
    }

    public class TableCell
    {
        public ParagraphIndex StartParagraphIndex { get; set; }
        public ParagraphIndex EndParagraphIndex { get; set; }
    }
}
