/*
 * Bundles a mouse-move feedback action, a clear action and an optional previously created item.
 * Combine merges several such bundles into one, and Empty is a no-op instance.
 */
namespace DevExpress.Diagram.Core.Native {
	using System;
	using System.Linq;
	using System.Windows;
	using DevExpress.Internal;

	public class MouseMoveFeedbackHelper {
		/// <summary>
		/// If none of the helpers has an item, the result's item is null, but if more than one has
		/// a non-null item, Single throws.
		/// </summary>
		public static MouseMoveFeedbackHelper Combine(params MouseMoveFeedbackHelper[] helpers) {
			return new MouseMoveFeedbackHelper(
				helpers.Select(x => x.ProvideMouseMoveFeedback).ToArray().CombineActions(),
				helpers.Select(x => x.ClearMouseMoveFeedback).ToArray().CombineActions(),
				helpers.Select(x => x.PreviouslyCreatedItem).Where(x => x != null).DefaultIfEmpty(null).Single());
		}

		public readonly Action<Point> ProvideMouseMoveFeedback;
		public readonly Action ClearMouseMoveFeedback;
		public readonly IDiagramItem PreviouslyCreatedItem;

		public static readonly MouseMoveFeedbackHelper Empty = new MouseMoveFeedbackHelper(_ => { }, () => { }, null);

		public MouseMoveFeedbackHelper(Action<Point> provideMouseMoveFeedback, Action clearMouseMoveFeedback, IDiagramItem previouslyCreatedItem) {
			ProvideMouseMoveFeedback = provideMouseMoveFeedback;
			ClearMouseMoveFeedback = clearMouseMoveFeedback;
			PreviouslyCreatedItem = previouslyCreatedItem;
		}
	}
}
