/*
 * Builds the source text of a partial DiagramCursors class from the cursor images embedded in the
 * executing assembly. GenerateCursors scans the manifest resource names and turns each one into a
 * static Cursor field loaded by file name. It then appends a fixed ToCursor extension method that
 * maps DiagramCursor values onto those fields. The result is returned as a single string and is
 * not compiled here.
 */
using System;
using System.Linq;

namespace DevExpress.Diagram.Core.Native.Generation {
	public static class CursorsGenerator {
		/// <summary>
		/// Emitted verbatim. It refers to fields such as MoveCursor by name, so those fields must
		/// come from the generated fields or from another part of the partial class. Any
		/// DiagramCursor value not listed throws InvalidOperationException at run time.
		/// </summary>
		const string ToCursorFunction = @"
public static Cursor ToCursor(this DiagramCursor cursor) {
            switch(cursor) {
            case DiagramCursor.Default:
                return DefaultCursor;

            case DiagramCursor.No:
                return NoCursor;

            case DiagramCursor.Add:
            case DiagramCursor.Copy:
                return CopyCursor;

            case DiagramCursor.Move:
                return MoveCursor;

            case DiagramCursor.DrawSelection:
            case DiagramCursor.DrawItem:
                return CrossCursor;

            case DiagramCursor.HoverSegmentPointWE:
            case DiagramCursor.SizeWE:
                return SizeWECursor;

            case DiagramCursor.HoverSegmentPointNS:
            case DiagramCursor.SizeNS:
                return SizeNSCursor;

            case DiagramCursor.HoverSegmentPointNESW:
            case DiagramCursor.SizeNESW:
                return SizeNESWCursor;

            case DiagramCursor.HoverSegmentPointNWSE:
            case DiagramCursor.SizeNWSE:
                return SizeNWSECursor;

            case DiagramCursor.HoverParameter:
                return SizeAllCursor;

            case DiagramCursor.ChangeParameter:
                return CrossCursor;

            case DiagramCursor.HoverRotation:
                return HoverRotationCursor;

            case DiagramCursor.Rotation:
                return RotationCursor;

            case DiagramCursor.HoverConnectorPoint:
                return SizeAllCursor;

            case DiagramCursor.MoveConnectorPoint:
                return CrossCursor;

            case DiagramCursor.HoverFreeConnectorSource:
                return DrawFreeConnectorCursor;

            case DiagramCursor.HoverConnectedConnectorSource:
                return DrawConnectedConnectorCursor;

            case DiagramCursor.ClickBindingEditor:
                return Cursors.Hand;

            case DiagramCursor.HandPreview:
                return HandPreviewCursor;

            case DiagramCursor.HandDragPreview:
                return HandDragPreviewCursor;

            case DiagramCursor.DragRemove:
                return DragRemoveCursor;

            default:
                throw new InvalidOperationException();
            }
        }
";

		public static string GenerateCursors() {
			// Only resources under the cursor images prefix count. Stripping that prefix turns
			// DevExpress.Diagram.Core.Images.Cursors.Move.cur into Move.cur.
			var cursors = System.Reflection.Assembly.GetExecutingAssembly()
				.GetManifestResourceNames()
				.Where(x => x.StartsWith("DevExpress.Diagram.Core.Images.Cursors."))
				.Select(x => x.Replace("DevExpress.Diagram.Core.Images.Cursors.", string.Empty).Replace("*.cur", string.Empty))
				.ToArray();
			var builder = new System.Text.StringBuilder();
			builder.Append(@"public static partial class DiagramCursors {");
			builder.AppendLine();
			foreach(var cursor in cursors) {
				var name = System.IO.Path.GetFileName(cursor);
				// Keeps the text before the first dot, so Move.cur becomes Move and the field
				// emitted below reads static readonly Cursor MoveCursor = GetCursor("Move.cur");.
				name = name.Split('.').First();
				// Resources whose base name ends in Win get no field in this class.
				if(name.EndsWith("Win"))
					continue;
				builder.Append(string.Format("\tstatic readonly Cursor {0}Cursor = GetCursor(\"{0}.cur\");", name));
				builder.AppendLine();
			}
			builder.Append(ToCursorFunction);
			builder.Append("}");
			return builder.ToString();
		}
	}
}
