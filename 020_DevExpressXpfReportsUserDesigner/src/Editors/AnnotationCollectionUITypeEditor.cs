/*
 * Edits a chart's annotation collection in the report designer. OnEditValueChanged records the
 * annotated component, and the editor then shows only diagram items whose Annotation belongs to
 * that component. New items come only from a dialog offering text and image kinds, never from
 * CreateItem. Adding and removing run inside a transaction as paired inverse functions, and each
 * one returns the state its opposite needs to undo it. Moving swaps clones of two items through
 * the standalone collection model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using DevExpress.Diagram.Core;
using DevExpress.Diagram.Core.Native;
using DevExpress.Mvvm;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Utils;
using DevExpress.XtraCharts;
using DevExpress.XtraCharts.Native;
using DevExpress.Xpf.Diagram;
using DevExpress.Xpf.Reports.UserDesigner.Editors.Native;
using DevExpress.Xpf.Reports.UserDesigner.Native;
using DevExpress.Xpf.Reports.UserDesigner.XRDiagram;

namespace DevExpress.Xpf.Reports.UserDesigner.Editors {
	public class AnnotationCollectionUITypeEditor : DiagramItemCollectionUITypeEditor<AnnotationDiagramItem> {
		public static readonly DependencyProperty ChooseAnnotationTypeDialogServiceTemplateProperty;
		/// <summary>
		/// The static constructor's registration fills this delegate.
		/// DoWithChooseAnnotationTypeDialogService calls it to run an action against the dialog
		/// service tied to ChooseAnnotationTypeDialogServiceTemplate.
		/// </summary>
		static readonly Action<AnnotationCollectionUITypeEditor, Action<IDialogService>> chooseAnnotationTypeDialogService;
		/// <summary>
		/// OnEditValueChanged sets this field, and IsEditorItem and CreateAnnotationDiagramItem
		/// read it, so an edit value must be assigned before either of them is used.
		/// </summary>
		IAnnotatedComponent annotatedComponent;
		static AnnotationCollectionUITypeEditor() {
			DependencyPropertyRegistrator<AnnotationCollectionUITypeEditor>.New()
				.RegisterServiceTemplateProperty<IDialogService>(d => d.ChooseAnnotationTypeDialogServiceTemplate, out ChooseAnnotationTypeDialogServiceTemplateProperty, out chooseAnnotationTypeDialogService)
				.OverrideDefaultStyleKey();
		}
		protected void DoWithChooseAnnotationTypeDialogService(Action<IDialogService> action) {
			chooseAnnotationTypeDialogService(this, action);
		}
		public DataTemplate ChooseAnnotationTypeDialogServiceTemplate {
			get { return (DataTemplate)GetValue(ChooseAnnotationTypeDialogServiceTemplateProperty); }
			set { SetValue(ChooseAnnotationTypeDialogServiceTemplateProperty, value); }
		}
		/// <summary>
		/// An item counts only when its underlying XR object is an Annotation contained in the
		/// annotated component's Annotations; other chart items are filtered out.
		/// </summary>
		public override Predicate<IMultiModel> IsEditorItem { get { return item => { Annotation annotation = item.GetUnderlyingItem().XRObject as Annotation; return annotation != null && annotatedComponent.Annotations.Contains(annotation); }; } }
		public override IAddRemoveActions AddRemoveActions { get { return new AddRemoveAnnotationActions(); } }
		#region Service items
		sealed class AddRemoveAnnotationActions : IAddRemoveActions {
			/// <summary>
			/// RemoveItem is the action and AddItem its undo; for insertion below, the roles are
			/// reversed.
			/// </summary>
			void IAddRemoveActions.RemoveItem<T>(ITransaction transaction, IItemFinder<IList<T>> owner, int index) {
				transaction.Execute(new RemoveItemState((IItemFinder<IList<DiagramItem>>)owner, index), RemoveItem, AddItem);
			}
			void IAddRemoveActions.InsertItem<T>(ITransaction transaction, IItemFinder<IList<T>> owner, T item, int index) {
				transaction.Execute(new AddItemState(() => (IDiagramItem)item, (IItemFinder<IList<DiagramItem>>)owner, index), AddItem, RemoveItem);
			}
			/// <summary>
			/// The item's stored value is captured before it is detached, so the undo can rebuild
			/// it at the same owner and index.
			/// </summary>
			static AddItemState RemoveItem(RemoveItemState x) {
				IList<DiagramItem> owner = (IList<DiagramItem>)x.Owner.FindItem();
				AnnotationDiagramItem annotationDiagramItem = (AnnotationDiagramItem)owner[x.Index];
				Func<AnnotationDiagramItem> func = annotationDiagramItem.StoreValue();
				AddItemState state = new AddItemState(func, x.Owner, x.Index);
				// A negative index is rejected before either collection is changed.
				if (state.Index < 0)
					throw new InvalidOperationException();
				XRChartDiagramItem chart = annotationDiagramItem.Chart;
				owner.RemoveAt(x.Index);
				XRAnnotationCollection<AnnotationRepository> annotationRepository = chart.AnnotationRepository;
				// The NestedItems check skips the chart-side removal when the item is already
				// detached. The annotation repository is locked with count + 1 around that removal
				// and unlocked right after it.
				if (chart.NestedItems.Contains(annotationDiagramItem)) {
					var count = annotationRepository.Count;
					ILockableCollection lockableCollection = (ILockableCollection)annotationRepository;
					lockableCollection.Lock(count + 1);
					chart.NestedItems.Remove(annotationDiagramItem);
					lockableCollection.Unlock();
				}
				return state;
			}
			/// <summary>
			/// x.Item yields the item to restore: the caller's item on insert, or the stored value
			/// on undo. It goes back into the owner list first, and is attached to the chart's
			/// NestedItems only if it is missing there.
			/// </summary>
			static RemoveItemState AddItem(AddItemState x) {
				AnnotationDiagramItem annotationDiagramItem = (AnnotationDiagramItem)x.Item();
				IList<DiagramItem> owner = (IList<DiagramItem>)x.Owner.FindItem();
				owner.Insert(x.Index, annotationDiagramItem);
				XRChartDiagramItem chart = annotationDiagramItem.Chart;
				XRAnnotationCollection<AnnotationRepository> annotationRepository = chart.AnnotationRepository;
				if (!chart.NestedItems.Contains(annotationDiagramItem)) {
					var count = annotationRepository.Count;
					ILockableCollection lockableCollection = (ILockableCollection)annotationRepository;
					lockableCollection.Lock(count - 1);
					chart.NestedItems.Add(annotationDiagramItem);
					lockableCollection.Unlock();
				}
				// The returned state points at the same owner and index, so undoing this add
				// removes exactly the inserted item.
				return new RemoveItemState(x.Owner, x.Index);
			}
			#region States
			/// <summary>
			/// The state holds a factory rather than an item, so an undo can recreate the
			/// annotation from its stored value.
			/// </summary>
			class AddItemState {
				internal readonly Func<IDiagramItem> Item;
				internal readonly IItemFinder<IList<DiagramItem>> Owner;
				internal readonly int Index;
				public AddItemState(Func<IDiagramItem> item, IItemFinder<IList<DiagramItem>> owner, int index) {
					Item = item;
					Owner = owner;
					Index = index;
				}
			}
			class RemoveItemState {
				internal readonly IItemFinder<IList<DiagramItem>> Owner;
				internal readonly int Index;
				public RemoveItemState(IItemFinder<IList<DiagramItem>> owner, int index) {
					Owner = owner;
					Index = index;
				}
			}
			#endregion
		}
		#endregion
		/// <summary>
		/// The component is updated before the base runs, so anything the base triggers sees the
		/// new component, not the previous one.
		/// </summary>
		protected override void OnEditValueChanged() {
			annotatedComponent = (IAnnotatedComponent)DiagramItemPropertiesProviderHelper<DiagramItem>.GetMainComponent(EditValue);
			base.OnEditValueChanged();
		}
		/// <summary>
		/// The item argument is ignored. Only an OK result with a chosen kind adds an item;
		/// cancelling or choosing nothing leaves the collection unchanged.
		/// </summary>
		protected override void AddItem(object item) {
			DoWithChooseAnnotationTypeDialogService(dialog => {
				ChooseAnnotationKindViewModel viewModel = ChooseAnnotationKindViewModel.Create(GetAnnotationKinds());
				if (dialog.ShowDialog(MessageButton.OKCancel, "Choose Annotation Type", viewModel) == MessageResult.OK) {
					AnnotationKind currentKind = viewModel.CurrentKind;
					if (currentKind != null) {
						AnnotationDiagramItem annotationDiagramItem = CreateAnnotationDiagramItem(currentKind);
						base.AddItem(annotationDiagramItem);
					}
				}
			});
		}
		/// <summary>
		/// This swaps a selected item with its neighbour. Moving down from index 2 with a next
		/// index of 3, the Swap makes firstIndex 3 and secondIndex 2. RemoveAt(3) then RemoveAt(2)
		/// keeps the lower index valid, and the two inserts place the old item 3 at 2 and the old
		/// item 2 at 3. The element at resultIndex 3, the moved item, is then selected. Moving up
		/// from 3 to 2 needs no swap and ends the same way.
		/// </summary>
		protected override void MoveItems(bool moveDown) {
			controller.DoWithEditorItems(firstIndex => {
				EditCollectionHelper.StandaloneCollectionModel<IDiagramItem, IList<DiagramItem>, DiagramItem> standaloneModel = (EditCollectionHelper.StandaloneCollectionModel<IDiagramItem, IList<DiagramItem>, DiagramItem>)EditableCollectionModel;
				int secondIndex = controller.GeNextEditorItemIndex(firstIndex, moveDown);
				int resultIndex = secondIndex;
				if (moveDown)
					Swap(ref firstIndex, ref secondIndex);
				// Clones are taken before either removal, and those copies, not the originals, are
				// reinserted.
				AnnotationDiagramItem item1 = GetCloneEditorItem(standaloneModel.ElementAt(firstIndex));
				AnnotationDiagramItem item2 = GetCloneEditorItem(standaloneModel.ElementAt(secondIndex));
				standaloneModel.RemoveAt(firstIndex);
				standaloneModel.RemoveAt(secondIndex);
				standaloneModel.Insert(secondIndex, item1);
				standaloneModel.Insert(firstIndex, item2);
				SetSelected(standaloneModel.ElementAt(resultIndex));
			}, x => ItemIsSelected(x), moveDown, false);
		}
		/// <summary>
		/// The underlying item must implement ICloneable, or the cast throws; a null model is
		/// rejected by Guard.
		/// </summary>
		AnnotationDiagramItem GetCloneEditorItem(IMultiModel multiModel) {
			Guard.ArgumentNotNull(multiModel, "multiModel");
			ICloneable underlyingItem = (ICloneable)multiModel.GetUnderlyingItem();
			return (AnnotationDiagramItem)underlyingItem.Clone();
		}
		/// <summary>
		/// The new annotation gets a name unique within the component's Annotations, built from its
		/// name prefix. The chart diagram item that owns the component then wraps it through its
		/// item factory.
		/// </summary>
		AnnotationDiagramItem CreateAnnotationDiagramItem(AnnotationKind kind) {
			XRChartDiagramItem chartDiagramItem = UserDesigner.Native.XRChartElementHelper.GetChartDiagramItem((DiagramItem)annotatedComponent);
			Annotation annotation = kind.CreateAnnotation();
			annotation.Name = annotatedComponent.Annotations.GenerateName(((INamedElement)annotation).NamePrefix);
			return (AnnotationDiagramItem)chartDiagramItem.ItemFactory(annotation);
		}
		public override object CreateItem() {
			throw new NotSupportedException();
		}
		/// <summary>
		/// Only text and image kinds are offered, and a new array is built on each call.
		/// </summary>
		private AnnotationKind[] GetAnnotationKinds() {
			AnnotationKind[] result = new AnnotationKind[] {
				new TextAnnotationKind(),
				new ImageAnnotationKind()
			};
			return result;
		}
		private static void Swap<T>(ref T item1, ref T item2) {
			T tempItem = item1;
			item1 = item2;
			item2 = tempItem;
		}
	}
}
