/*
 * Maps nullable horizontal and vertical alignment kinds to a text alignment or to a coordinate on
 * a rectangle. A null alignment gives null or 0, and a value outside the listed cases falls out of
 * the switch and throws ArgumentException.
 */
namespace DevExpress.Diagram.Core.Native {
    using System;
    using System.Windows;

	static class AlignmentExtensions {
		internal static TextAlignmentKind? ToTextAlignment(this HorizontalAlignmentKind? alignment) {
			if(!alignment.HasValue) return null;
			switch(alignment.GetValueOrDefault()) {
				case HorizontalAlignmentKind.Center : return TextAlignmentKind.Center;
				// Stretch has no text counterpart of its own, so it becomes Justify.
				case HorizontalAlignmentKind.Stretch : return TextAlignmentKind.Justify;
				case HorizontalAlignmentKind.Left : return TextAlignmentKind.Left;
				case HorizontalAlignmentKind.Right : return TextAlignmentKind.Right;
			}
			throw new ArgumentException("alignment");
		}
		internal static double GetAlignmentValue(this HorizontalAlignmentKind? alignment, Rect rect) {
			if(!alignment.HasValue) return 0;
			switch(alignment.GetValueOrDefault()) {
				// Center and Stretch both resolve to the midpoint; for example, a rect at x 10
				// with width 20 gives 20.
				case HorizontalAlignmentKind.Center :
				case HorizontalAlignmentKind.Stretch :
					return rect.GetCenter().X;
				case HorizontalAlignmentKind.Left :
					return rect.Left;
				case HorizontalAlignmentKind.Right :
					return rect.Right;
			}
			throw new ArgumentException("alignment");
		}
		internal static double GetAlignmentValue(this VerticalAlignmentKind? alignment, Rect rect) {
			if(!alignment.HasValue) return 0;
			switch(alignment.GetValueOrDefault()) {
				case VerticalAlignmentKind.Center :
				case VerticalAlignmentKind.Stretch :
					return rect.GetCenter().Y;
				case VerticalAlignmentKind.Top :
					return rect.Top;
				case VerticalAlignmentKind.Bottom :
					return rect.Bottom;
			}
			throw new ArgumentException("alignment");
		}
	}
}
