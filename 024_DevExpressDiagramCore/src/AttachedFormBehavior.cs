/*
 * Ties a diagram control to the form that hosts it: the form's title is bound to the diagram's
 * Title, and closing the form first offers to save unsaved diagram changes. Attach finds the form
 * through the supplied FormTraits, runs any earlier detach action, subscribes a closing handler
 * and stores a new detach action on the diagram's controller. Detach runs that stored action,
 * which unsubscribes the handler and clears the title binding.
 */
using System.Linq.Expressions;
using System.Windows;
using DevExpress.Diagram.Core.Native;
using DevExpress.Diagram.Core.Themes;
using DevExpress.Internal;
using DevExpress.Diagram.Core.Localization;

namespace DevExpress.Diagram.Core {
	internal sealed class AttachedFormBehavior<TControl, TForm, TClosingHandler> : IBehavior, IAttachedFormBehavior
	where TControl : class {
		readonly FormTraits<TControl, TForm, TClosingHandler> formTraits;
		public AttachedFormBehavior(FormTraits<TControl, TForm, TClosingHandler> formTraits) {
			this.formTraits = formTraits;
		}
		public void Attach(IDiagramControl diagram) {
			var control = diagram as TControl;
			if(control == null)
				return;
			var form = formTraits.FindForm(control);
			if(form == null)
				return;
			Detach(diagram);
			// The handler lambda captures this local, so it sees the instance assigned on the next
			// line and can unsubscribe exactly that handler.
			TClosingHandler closingHandler = default(TClosingHandler);
			closingHandler = formTraits.CreateClosingHandler(() => ClosingHandler(diagram, form, closingHandler));
			formTraits.SetFormBinding(form, control, formTraits.GetTitlePropertyName(form), ExpressionHelper.GetPropertyName<IDiagramControl, string>(x => x.Title));
			formTraits.SubscribeClosing(form, closingHandler);
			diagram.Controller.formDetachAction = () => {
				formTraits.UnsubscribeClosing(form, closingHandler);
				formTraits.ClearFormBinding(form, formTraits.GetTitlePropertyName(form));
			};
		}
		bool ClosingHandler(IDiagramControl diagram, TForm form, TClosingHandler closingHandler) {
			bool result = DiagramExtensionsCore.TryApplyDiagramChanges(diagram, 
				x => x.HasChanges, 
				x => DiagramFileActions.SaveFileAs(x), 
				() => DiagramControlLocalizer.Active.GetLocalizedString(DiagramControlStringId.DiagramDesigner_SaveChangesConfirmation));
			// On a true result the handler unsubscribes itself, and the value handed back to the
			// traits is the inverse of that result.
			if(result)
				formTraits.UnsubscribeClosing(form, closingHandler);
			return !result;
		}
		public void Detach(IDiagramControl diagram) {
			if(diagram.Controller.formDetachAction != null)
				diagram.Controller.formDetachAction();
		}
	}
}
