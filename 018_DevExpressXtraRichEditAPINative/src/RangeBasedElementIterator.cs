/*
 * Lets a document iterator report the start and end markers of bookmarks, comments, range
 * permissions and hyperlinks at the positions it reaches, and tracks which table rows a paragraph
 * range has passed. The abstract base takes a snapshot of a piece table's elements into a list,
 * with per-element flags for pending starts and ends, and a set of info strings. Subclasses supply
 * the positions, info keys and marker objects. A caller asks FindNearestPosition for the next
 * position where a marker is pending, then calls IteratorPositionElement there; each call clears
 * the flag it matched, so a marker is returned at most once per snapshot. TablesState keeps, per
 * table, the first row not yet passed for a paragraph range.
 */
using System;
using System.Collections.Generic;
using DevExpress.Utils;
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.Model;
using DevExpress.Office.API.Internal;
using DevExpress.XtraRichEdit.Commands.Internal;
using DevExpress.XtraRichEdit.API.Native.Implementation;

namespace DevExpress.XtraRichEdit.API.Native {
	/// <summary>
	/// Every abstract member takes an index into the subclass's own collection, while
	/// iteratorElements holds wrapper entries that carry that index in Index.
	/// </summary>
	internal abstract class RangeBasedElementIterator : IAccessoryIterator {
		readonly PieceTable pieceTable;
		/// <summary>
		/// Inclusive bounds of the range; an element is flagged for reporting only when both its
		/// start and end lie within them.
		/// </summary>
		DocumentLogPosition start;
		DocumentLogPosition end;
		/// <summary>
		/// Collection count taken at the last Recalc; CheckChanges compares it with the current
		/// count to notice added or removed elements.
		/// </summary>
		int elementCount;
		/// <summary>
		/// First entry with a pending start found by the previous start scan; later start scans
		/// resume from it instead of from the top of the list.
		/// </summary>
		int prevElementStartIndex;
		/// <summary>
		/// Same cursor for end scans, kept apart so starts and ends advance independently.
		/// </summary>
		int prevElementEndIndex;

		/// <summary>
		/// Info strings of all elements as of the last Reset, compared ordinally; an element is
		/// reported only when its info is in this set, so one whose key changed after Reset is
		/// skipped.
		/// </summary>
		HashSet<string> uniqueInfo;
		/// <summary>
		/// Snapshot built by Recalc in collection order, each entry flagged for whether its start
		/// and end are still to be reported.
		/// </summary>
		List<IteratorElement> iteratorElements;

		protected abstract string GetInfo(int index);
		protected abstract int GetAllElementsCount();
		protected abstract DocumentLogPosition ElementStartPosition(int index);
		protected abstract DocumentLogPosition ElementEndPosition(int index);
		protected abstract bool IsAppropriateStartType(DocumentElementType elementType);
		protected abstract bool IsAppropriateEndType(DocumentElementType elementType);
		protected abstract IDocumentElement GetElementStartPart(int index);
		protected abstract IDocumentElement GetElementEndPart(int index);

		protected RangeBasedElementIterator(PieceTable pieceTable, DocumentLogPosition start, DocumentLogPosition end) {
			this.pieceTable = pieceTable;
			this.start = start;
			this.end = end;
			// Reset builds the snapshot here, so subclass overrides run before the derived
			// constructor body; CommentIterator's converter is still null then, but GetInfo and
			// the position overrides do not use it.
			this.Reset();
		}

		protected PieceTable PieceTable { get { return pieceTable; } }

		/// <summary>
		/// End markers are checked before start markers, so where one element ends and another
		/// starts at the same position, the end comes back first. Null means nothing of the
		/// requested type is pending here.
		/// </summary>
		public IDocumentElement IteratorPositionElement(DocumentElementType elementType, DocumentIteratorState currentState) {
			return CheckElementEndPart(elementType, currentState) ?? CheckElementStartPart(elementType, currentState);
		}

		/// <summary>
		/// Picks the smaller of the nearest pending start and end at or after the current position;
		/// a start pending at 12 and an end at 9 give 9, and null means neither side has a
		/// candidate.
		/// </summary>
		public DocumentLogPosition? FindNearestPosition(DocumentElementType elementType, DocumentIteratorState currentState) {
			return Min(FindNearestElementStartPosition(elementType, currentState), FindNearestElementEndPosition(elementType, currentState));
		}

		/// <summary>
		/// Rewinds both scan cursors, rebuilds the entries with new flags and recaptures the info
		/// set from the elements as they are now.
		/// </summary>
		public void Reset() {
			prevElementStartIndex = 0;
			prevElementEndIndex = 0;
			Recalc();
			uniqueInfo = GetInfos();
		}

		/// <summary>
		/// Returns true when the count is unchanged or has grown, rebuilding the snapshot in the
		/// latter case, which discards flags already cleared. Returns false on a shrink and leaves
		/// state alone. The info set is not refreshed, so added elements whose info was absent at
		/// Reset are not reported.
		/// </summary>
		public bool CheckChanges() {
			int newCount = GetAllElementsCount();
			if (elementCount == newCount)
				return true;
			if (elementCount < newCount) {
				Recalc();
				return true;
			} else {
				return false;
			}
		}

		/// <summary>
		/// Lets a scan stop early once entries lie past a position; the base never stops, so its
		/// scans run to the end of the list.
		/// </summary>
		protected virtual bool IsFartherElement(int elementIndex, DocumentLogPosition position) {
			return false;
		}
		/// <summary>
		/// True when the entry has no successor or starts no later than the next one; starts 5 then
		/// 8 give true, 8 then 5 give false.
		/// </summary>
		protected virtual bool IsCorrectOrder(int index) {
			if (index + 1 >= iteratorElements.Count)
				return true;
			return ElementStartPosition(iteratorElements[index].Index) <= ElementStartPosition(iteratorElements[index + 1].Index);
		}

		/// <summary>
		/// Adds one entry per element that IsIntersect accepts, recording its collection index and
		/// whether it lies inside the range.
		/// </summary>
		List<IteratorElement> GetElements() {
			List<IteratorElement> result = new List<IteratorElement>();
			for (int index = 0; index < GetAllElementsCount(); index++)
				if (IsIntersect(index))
					result.Add(new IteratorElement(index, IsNeeded(index)));
			return result;
		}
		HashSet<string> GetInfos() {
			// Ordinal comparison makes matches exact and case-sensitive; elements with equal infos
			// collapse into one set entry.
			HashSet<string> result = new HashSet<string>(StringComparer.Ordinal);
			for (int i = 0; i < GetAllElementsCount(); i++)
				result.Add(GetInfo(i));
			return result;
		}

		IDocumentElement CheckElementEndPart(DocumentElementType elementType, DocumentIteratorState currentState) {
			int startIndex;
			// Returns null early when the requested type lacks this iterator's end flag, or when
			// no entry from the saved cursor on has a pending end.
			if (!IsAppropriateEndType(elementType) || !TryFindElementEndSequentIndex(out startIndex))
				return null;
			// Saving the first pending end lets the next end scan skip the prefix of ends already
			// reported.
			prevElementEndIndex = startIndex;
			for (int i = startIndex; i < iteratorElements.Count; i++) {
				// Stops once the subclass reports that this entry starts beyond the current
				// position.
				if (IsFartherElement(i, currentState.CurrentPosition))
					break;
				// Matches only a pending end exactly at the current position whose info was seen
				// at Reset; clearing the flag keeps this end from being returned again.
				if (iteratorElements[i].IsEndNeeded && ElementEndPosition(iteratorElements[i].Index) == currentState.CurrentPosition && uniqueInfo.Contains(GetInfo(iteratorElements[i].Index))) {
					iteratorElements[i].IsEndNeeded = false;
					return GetElementEndPart(iteratorElements[i].Index);
				}
			}
			return null;
		}
		IDocumentElement CheckElementStartPart(DocumentElementType elementType, DocumentIteratorState currentState) {
			int startIndex;
			if (!IsAppropriateStartType(elementType) || !TryFindElementStartSequentIndex(out startIndex))
				return null;
			// Same cursor bookkeeping as for ends, on the start cursor.
			prevElementStartIndex = startIndex;
			for (int i = startIndex; i < iteratorElements.Count; i++) {
				if (IsFartherElement(i, currentState.CurrentPosition))
					break;
				// Clearing IsStartNeeded also makes later FindNearest calls skip this start.
				if (iteratorElements[i].IsStartNeeded && ElementStartPosition(iteratorElements[i].Index) == currentState.CurrentPosition && uniqueInfo.Contains(GetInfo(iteratorElements[i].Index))) {
					iteratorElements[i].IsStartNeeded = false;
					return GetElementStartPart(iteratorElements[i].Index);
				}
			}
			return null;
		}
		/// <summary>
		/// Keeps the smallest pending start at or after the current position, skipping entries that
		/// start no earlier than the best so far. With starts 15, 10, 20 and position 8, the result
		/// goes 15, then 10, and a bookmark scan stops at 20 because it lies past 10.
		/// </summary>
		DocumentLogPosition? FindNearestElementStartPosition(DocumentElementType elementType, DocumentIteratorState currentState) {
			DocumentLogPosition? result = null;
			int startIndex;
			if (!IsAppropriateStartType(elementType) || !TryFindElementStartSequentIndex(out startIndex))
				return null;
			for (int i = startIndex; i < iteratorElements.Count; i++) {
				if (result != null && IsFartherElement(i, (DocumentLogPosition)result))
					break;
				if (!iteratorElements[i].IsStartNeeded)
					continue;
				if (result != null && ElementStartPosition(iteratorElements[i].Index) >= result)
					continue;
				if (ElementStartPosition(iteratorElements[i].Index) >= currentState.CurrentPosition && uniqueInfo.Contains(GetInfo(i)))
					result = ElementStartPosition(iteratorElements[i].Index);
			}
			return result;
		}
		/// <summary>
		/// Same search over end positions; the early stop still uses the subclass's start test,
		/// against the best end found so far.
		/// </summary>
		DocumentLogPosition? FindNearestElementEndPosition(DocumentElementType elementType, DocumentIteratorState currentState) {
			DocumentLogPosition? result = null;
			int startIndex;
			if (!IsAppropriateEndType(elementType) || !TryFindElementEndSequentIndex(out startIndex))
				return null;
			for (int i = startIndex; i < iteratorElements.Count; i++) {
				if (result != null && IsFartherElement(i, (DocumentLogPosition)result))
					break;
				if (!iteratorElements[i].IsEndNeeded)
					continue;
				if (result != null && ElementEndPosition(iteratorElements[i].Index) >= result)
					continue;
				if (ElementEndPosition(iteratorElements[i].Index) >= currentState.CurrentPosition && uniqueInfo.Contains(GetInfo(i)))
					result = ElementEndPosition(iteratorElements[i].Index);
			}
			return result;
		}
		bool TryFindElementEndSequentIndex(out int startIndex) {
			// FindIndex gives -1 when no entry from the cursor onward has a pending end, which
			// callers treat as nothing to report.
			startIndex = iteratorElements.FindIndex(prevElementEndIndex, element => element.IsEndNeeded);
			return startIndex != -1;
		}
		bool TryFindElementStartSequentIndex(out int startIndex) {
			// The search for a pending start begins at the index saved by the last start match, so
			// start scans skip elements whose starts have already been reported.
			startIndex = iteratorElements.FindIndex(prevElementStartIndex, element => element.IsStartNeeded);
			return startIndex != -1;
		}
		/// <summary>
		/// A null side means no candidate there, so the other value wins; for 7 and 7 the second is
		/// returned.
		/// </summary>
		DocumentLogPosition? Min(DocumentLogPosition? first, DocumentLogPosition? second) {
			if (first == null && second == null)
				return null;
			if (first == null)
				return second;
			if (second == null)
				return first;
			if (first < second)
				return first;
			return second;
		}
		void Recalc() {
			this.iteratorElements = GetElements();
			// Count is read from the same collection right after the list is built, so later
			// CheckChanges calls compare against this snapshot.
			this.elementCount = GetAllElementsCount();
		}

		bool IsNeeded(int index) {
			// Start and end must both lie in [start, end] inclusive; with range 10..20, an element
			// spanning 12..25 is listed but flagged as not needed.
			return start <= ElementStartPosition(index) && ElementStartPosition(index) <= end && start <= ElementEndPosition(index) && ElementEndPosition(index) <= end;
		}

		bool IsIntersect(int elementIndex) {
			return ElementEndPosition(elementIndex) >= start || ElementStartPosition(elementIndex) <= end;
		}
	}

	/// <summary>
	/// Reports bookmark markers using normalized bounds for searching and a key built from the name
	/// and raw bounds.
	/// </summary>
	internal class BookmarkIterator : RangeBasedElementIterator {
		public BookmarkIterator(PieceTable pieceTable, DocumentLogPosition start, DocumentLogPosition end)
			: base(pieceTable, start, end) {
		}

		protected override string GetInfo(int index) {
			Bookmark mark = PieceTable.Bookmarks[index];
			// Renaming or moving a bookmark after Reset changes this key, so the bookmark is then
			// no longer reported.
			return mark.Name + mark.Start.ToString() + mark.End.ToString();
		}
		protected override int GetAllElementsCount() {
			return PieceTable.Bookmarks.Count;
		}

		protected override DocumentLogPosition ElementStartPosition(int index) {
			return PieceTable.Bookmarks[index].NormalizedStart;
		}
		protected override DocumentLogPosition ElementEndPosition(int index) {
			return PieceTable.Bookmarks[index].NormalizedEnd;
		}
		protected override IDocumentElement GetElementStartPart(int index) {
			// The marker carries the normalized start as an int, together with the bookmark name.
			return new DocumentBookmarkStart(((IConvertToInt<DocumentLogPosition>)ElementStartPosition(index)).ToInt(), PieceTable.Bookmarks[index].Name);
		}
		protected override IDocumentElement GetElementEndPart(int index) {
			return new DocumentBookmarkEnd(((IConvertToInt<DocumentLogPosition>)ElementEndPosition(index)).ToInt(), PieceTable.Bookmarks[index].Name);
		}

		protected override bool IsAppropriateStartType(DocumentElementType elementType) {
			return (elementType & DocumentElementType.BookmarkStart) != 0;
		}
		protected override bool IsAppropriateEndType(DocumentElementType elementType) {
			return (elementType & DocumentElementType.BookmarkEnd) != 0;
		}
		/// <summary>
		/// Stops a scan at the first bookmark whose normalized start lies beyond the position.
		/// </summary>
		protected override bool IsFartherElement(int elementIndex, DocumentLogPosition position) {
			return PieceTable.Bookmarks[elementIndex].NormalizedStart > position;
		}
	}

	/// <summary>
	/// Reports comment markers as wrappers over the comment model, built with the converter given
	/// at construction. With no IsFartherElement override, comment scans run to the end of the
	/// list.
	/// </summary>
	internal class CommentIterator : RangeBasedElementIterator {
		readonly UnitConverter unitConverter;
		public CommentIterator(PieceTable pieceTable, DocumentLogPosition start, DocumentLogPosition end, UnitConverter unitConverter)
			: base(pieceTable, start, end) {
			this.unitConverter = unitConverter;
		}

		protected override string GetInfo(int index) {
			Comment comment = PieceTable.Comments[index];
			// Author and date are part of the key, so editing either after Reset stops the comment
			// from being reported.
			return comment.Name + comment.Author + comment.Date.ToString() + comment.Start.ToString() + comment.End.ToString();
		}
		protected override int GetAllElementsCount() {
			return PieceTable.Comments.Count;
		}

		protected override DocumentLogPosition ElementStartPosition(int index) {
			return PieceTable.Comments[index].NormalizedStart;
		}
		protected override DocumentLogPosition ElementEndPosition(int index) {
			return PieceTable.Comments[index].NormalizedEnd;
		}
		protected override IDocumentElement GetElementStartPart(int index) {
			Comment comment = PieceTable.Comments[index];
			return new DocumentCommentStartImpl(comment, unitConverter);
		}
		protected override IDocumentElement GetElementEndPart(int index) {
			Comment comment = PieceTable.Comments[index];
			return new DocumentCommentEndImpl(comment, unitConverter);
		}

		protected override bool IsAppropriateStartType(DocumentElementType elementType) {
			return (elementType & DocumentElementType.CommentStart) != 0;
		}
		protected override bool IsAppropriateEndType(DocumentElementType elementType) {
			return (elementType & DocumentElementType.CommentEnd) != 0;
		}
		protected override bool IsCorrectOrder(int index) {
			return true;
		}
	}

	/// <summary>
	/// Reports range permission markers, keyed by user name, group and raw bounds.
	/// </summary>
	internal class RangePermissionIterator : RangeBasedElementIterator {
		public RangePermissionIterator(PieceTable pieceTable, DocumentLogPosition start, DocumentLogPosition end)
			: base(pieceTable, start, end) {
		}

		protected override string GetInfo(int index) {
			RangePermission rangePemission = PieceTable.RangePermissions[index];
			return rangePemission.UserName + rangePemission.Group + rangePemission.Start.ToString() + rangePemission.End.ToString();
		}
		protected override int GetAllElementsCount() {
			return PieceTable.RangePermissions.Count;
		}

		protected override DocumentLogPosition ElementStartPosition(int index) {
			return PieceTable.RangePermissions[index].NormalizedStart;
		}
		protected override DocumentLogPosition ElementEndPosition(int index) {
			return PieceTable.RangePermissions[index].NormalizedEnd;
		}
		protected override IDocumentElement GetElementStartPart(int index) {
			RangePermission rangePemission = PieceTable.RangePermissions[index];
			// The marker uses the raw Start, while matching compares NormalizedStart.
			return new DocumentRangePermissionStart(((IConvertToInt<DocumentLogPosition>)rangePemission.Start).ToInt(), rangePemission.Group, rangePemission.UserName);
		}
		protected override IDocumentElement GetElementEndPart(int index) {
			RangePermission rangePemission = PieceTable.RangePermissions[index];
			return new DocumentRangePermissionEnd(((IConvertToInt<DocumentLogPosition>)rangePemission.End).ToInt(), rangePemission.Group, rangePemission.UserName);
		}

		protected override bool IsAppropriateStartType(DocumentElementType elementType) {
			return (elementType & DocumentElementType.RangePermissionStart) != 0;
		}
		protected override bool IsAppropriateEndType(DocumentElementType elementType) {
			return (elementType & DocumentElementType.RangePermissionEnd) != 0;
		}
		/// <summary>
		/// Stops a scan at the first permission whose normalized start lies beyond the position.
		/// </summary>
		protected override bool IsFartherElement(int elementIndex, DocumentLogPosition position) {
			return PieceTable.RangePermissions[elementIndex].NormalizedStart > position;
		}
	}

	/// <summary>
	/// Reports hyperlinks by the bounds of their field result, read from a sorted, cached accessor
	/// list that every override indexes.
	/// </summary>
	internal class HyperlinkIterator : RangeBasedElementIterator {
		List<HyperlinkAccessor> hyperlinkAccessors;

		public HyperlinkIterator(PieceTable pieceTable, DocumentLogPosition start, DocumentLogPosition end)
			: base(pieceTable, start, end) {
		}

		/// <summary>
		/// Built on first use and then cached; it is rebuilt when the number of hyperlink infos
		/// no longer matches the cached list.
		/// </summary>
		IList<HyperlinkAccessor> Hyperlinks {
			get {
				if (hyperlinkAccessors == null || hyperlinkAccessors.Count != PieceTable.HyperlinkInfos.Count)
					hyperlinkAccessors = CollectHyperlinks();
				return hyperlinkAccessors;
			}
		}

		List<HyperlinkAccessor> CollectHyperlinks() {
			List<HyperlinkAccessor> result = new List<HyperlinkAccessor>();
			// Enumerating HyperlinkInfos yields int keys, and each key also indexes Fields, which
			// pairs every info with its field.
			foreach (int index in PieceTable.HyperlinkInfos)
				result.Add(new HyperlinkAccessor(PieceTable.HyperlinkInfos[index], PieceTable.Fields[index]));
			// Sorting by start puts list positions in document order, which can differ from key
			// order.
			result.Sort((h1, h2) => h1.Start - h2.Start);
			return result;
		}

		protected override DocumentLogPosition ElementStartPosition(int index) {
			return Hyperlinks[index].Start;
		}

		protected override DocumentLogPosition ElementEndPosition(int index) {
			return Hyperlinks[index].End;
		}

		protected override int GetAllElementsCount() {
			// Count comes from HyperlinkInfos, the same count the Hyperlinks cache checks before
			// it rebuilds.
			return PieceTable.HyperlinkInfos.Count;
		}

		protected override IDocumentElement GetElementStartPart(int index) {
			HyperlinkAccessor hyperlink = Hyperlinks[index];
			return new DocumentHyperlinkStart(((IConvertToInt<DocumentLogPosition>)hyperlink.Start).ToInt(), hyperlink.HyperlinkInfo);
		}

		protected override IDocumentElement GetElementEndPart(int index) {
			HyperlinkAccessor hyperlink = Hyperlinks[index];
			return new DocumentHyperlinkEnd(((IConvertToInt<DocumentLogPosition>)hyperlink.End).ToInt(), hyperlink.HyperlinkInfo);
		}

		protected override string GetInfo(int index) {
			// The key is only the start and end positions, so two hyperlinks over the same span
			// share one key.
			return Hyperlinks[index].Start.ToString() + Hyperlinks[index].End.ToString();
		}

		protected override bool IsAppropriateEndType(DocumentElementType elementType) {
			return (elementType & DocumentElementType.HyperlinkEnd) != 0;
		}

		protected override bool IsAppropriateStartType(DocumentElementType elementType) {
			return (elementType & DocumentElementType.HyperlinkStart) != 0;
		}

		protected override bool IsFartherElement(int elementIndex, DocumentLogPosition position) {
			return Hyperlinks[elementIndex].Start > position;
		}

		/// <summary>
		/// Captures the log positions of the runs at a field result's start and end once, at
		/// construction.
		/// </summary>
		class HyperlinkAccessor {
			readonly HyperlinkInfo info;
			readonly DocumentLogPosition start;
			readonly DocumentLogPosition end;

			public HyperlinkAccessor(HyperlinkInfo info, Field field) {
				this.info = info;
				this.start = field.PieceTable.GetRunLogPosition(field.Result.Start);
				this.end = field.PieceTable.GetRunLogPosition(field.Result.End);
			}

			public HyperlinkInfo HyperlinkInfo { get { return info; } }
			public DocumentLogPosition Start { get { return start; } }
			public DocumentLogPosition End { get { return end; } }
		}
	}

	/// <summary>
	/// For each table, tracks the first row not yet passed relative to a paragraph range, and the
	/// first table that still has such a row.
	/// </summary>
	internal class TablesState {
		class TableState {
			int rowsCount;
			int currentRowIndex;

			/// <summary>
			/// Skips rows that end before the range, and marks the table passed if a row begins
			/// after the range. For range 5..9 and rows over paragraphs 0..2, 3..6 and 7..12, row 0
			/// is skipped and the cursor stops at row 1.
			/// </summary>
			public TableState(TableRowCollection rows, ParagraphIndex startParagraphIndex, ParagraphIndex endParagraphIndex) {
				currentRowIndex = 0;
				rowsCount = rows.Count;
				for (int rowIndex = 0; rowIndex < rowsCount; rowIndex++) {
					TableRow row = rows[rowIndex];
					if (row.FirstCell.StartParagraphIndex > endParagraphIndex) {
						// Setting the cursor to the row count makes IsPassed true.
						currentRowIndex = rows.Count;
						return;
					}
					if (row.LastCell.EndParagraphIndex >= startParagraphIndex)
						break;
					currentRowIndex++;
				}
			}

			/// <summary>
			/// True once the cursor reaches the row count; a table with no rows is passed from the
			/// start.
			/// </summary>
			public bool IsPassed { get { return currentRowIndex >= rowsCount; } }
			public int LastRowIndex { get { return currentRowIndex; } }

			public void NextRow() {
				currentRowIndex++;
			}
		}

		List<TableState> states;
		int lastTableIndex;
		public TablesState(TableCollection tables, ParagraphIndex startParagraphIndex, ParagraphIndex endParagraphIndex) {
			states = new List<TableState>(tables.Count);
			int count = tables.Count;
			for (int i = 0; i < count; i++) {
				states.Add(new TableState(tables[i].Rows, startParagraphIndex, endParagraphIndex));
			}
			int index = states.FindIndex(table => !table.IsPassed);
			// Starts at the first table not passed, or at 0 when every table is passed or there
			// are none.
			lastTableIndex = index != -1 ? index : 0;
		}

		/// <summary>
		/// Moves the saved index forward to the first unpassed table and returns it. It returns -1
		/// when every table from the saved index on is passed, and the next read then searches
		/// again from 0.
		/// </summary>
		public int LastTableIndex {
			get {
				if (states.Count == 0)
					return 0;
				lastTableIndex = states.FindIndex(lastTableIndex != -1 ? lastTableIndex : 0,
					table => !table.IsPassed);
				return lastTableIndex;
			}
		}
		public int LastRowIndex(int tableIndex) {
			return states[tableIndex].LastRowIndex;
		}
		/// <summary>
		/// Moving a table's cursor past its last row makes it passed, so LastTableIndex moves on at
		/// its next read.
		/// </summary>
		public void NextRow(int tableIndex) {
			states[tableIndex].NextRow();
		}
	}
}
