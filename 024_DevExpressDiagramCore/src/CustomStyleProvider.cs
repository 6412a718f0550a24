/*
 * Supplies the styling and container plumbing for diagram items. A style provider maps an item and
 * a style id to an apply/remove style object; the extension method wraps that result in a
 * StyleInfo together with the id and provider. Providers can be limited to ids of one type or
 * chained so the first non-null answer wins, and callback styles can be merged so removal undoes
 * application in reverse. The container controller passes the container's ItemsCan permissions
 * through, caches the header height, and derives actual padding from header text and paddings,
 * then writes it back directly or through a transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using DevExpress.Diagram.Core.Native;
using DevExpress.Diagram.Core.Themes;
using DevExpress.Internal;

namespace DevExpress.Diagram.Core {
	internal static class CustomStyleProviderExtensions {
		public static StyleInfo GetStyleInfo(this ICustomStyleProvider provider, IDiagramItem item, object id) {
			return provider.GetStyle(item, id).With(x => new StyleInfo(x, id, provider));
		}
	}
	internal class DiagramCallBackItemStyle : IDiagramItemStyle {
		/// <summary>
		/// Apply and remove both act on the same style instance, so Remove undoes exactly what
		/// Apply added.
		/// </summary>
		public static IDiagramItemStyle CreateCustomStyle<T>(T style) {
			return new DiagramCallBackItemStyle(
					item => item.Styles().AddCustomStyle(style),
					item => item.Styles().RemoveCustomStyle(style));
		}
		/// <summary>
		/// Styles apply in the given order and are removed in reverse, so with [A, B] Apply runs A
		/// then B and Remove runs B then A.
		/// </summary>
		public static IDiagramItemStyle Combine(params IDiagramItemStyle[] styles) {
			return new DiagramCallBackItemStyle(
					item => styles.ForEach(x => x.Apply(item)),
					item => styles.Reverse().ForEach(x => x.Remove(item)));
		}
		readonly Action<IDiagramItem> apply;
		readonly Action<IDiagramItem> remove;
		public DiagramCallBackItemStyle(Action<IDiagramItem> apply, Action<IDiagramItem> remove) {
			// Both delegates are checked here, so Apply and Remove always have a callback to
			// invoke.
			DevExpress.Utils.Guard.ArgumentNotNull(apply, "apply");
			DevExpress.Utils.Guard.ArgumentNotNull(remove, "remove");
			this.apply = apply;
			this.remove = remove;
		}
		void IDiagramItemStyle.Apply(IDiagramItem item) {
			apply(item);
		}
		void IDiagramItemStyle.Remove(IDiagramItem item) {
			remove(item);
		}
	}
	/// <summary>
	/// Immutable record of a resolved style, the id it was requested with and the provider that
	/// produced it.
	/// </summary>
	internal class StyleInfo {
		public readonly IDiagramItemStyle Style;
		public readonly object StyleId;
		public readonly ICustomStyleProvider Provider;
		public StyleInfo(IDiagramItemStyle style, object styleId, ICustomStyleProvider provider) {
			this.Style = style;
			this.StyleId = styleId;
			this.Provider = provider;
		}
	}
	public sealed class CustomStyleProvider : ICustomStyleProvider {
		internal static ICustomStyleProvider Create<T>(Func<IDiagramItem, T, IDiagramItemStyle> getStyle) {
			return new CustomStyleProvider((item, id) => {
				// Only ids whose runtime type is T reach getStyle; a null id or an id of another
				// type yields null.
				return id is T ? getStyle(item, (T)id) : null;
			});
		}
		internal static ICustomStyleProvider Combine(params ICustomStyleProvider[] providers) {
			return new CustomStyleProvider((item, id) => {
				// Select is lazy, so providers are asked in order and querying stops at the first
				// non-null style; an empty list yields null.
				return providers.Select(x => x.GetStyle(item, id)).FirstOrDefault(x => x != null);
			});
		}
		Func<IDiagramItem, object, IDiagramItemStyle> getStyle;
		public CustomStyleProvider(Func<IDiagramItem, object, IDiagramItemStyle> getStyle) {
			this.getStyle = getStyle;
		}
		IDiagramItemStyle ICustomStyleProvider.GetStyle(IDiagramItem item, object id) {
			return getStyle(item, id);
		}
	}
	/// <summary>
	/// Controller for container items; each GetItemsCan override returns the matching ItemsCan
	/// property of the container.
	/// </summary>
	public class DiagramContainerController : DiagramShapeControllerBase {
		/// <summary>
		/// Cached header height; it feeds GetParameters and is written by
		/// ContainerActualPaddingInfo.Apply.
		/// </summary>
		double headerHeight;
		IDiagramContainer Item { get { return (IDiagramContainer)base.Item; } }
		internal override bool GetItemsCanAttachConnectorBeginPoint() {
			return Item.ItemsCanAttachConnectorBeginPoint;
		}
		internal override bool GetItemsCanAttachConnectorEndPoint() {
			return Item.ItemsCanAttachConnectorEndPoint;
		}
		internal override bool GetItemsCanSelect() {
			return Item.ItemsCanSelect;
		}
		internal override bool GetItemsCanEdit() {
			return Item.ItemsCanEdit;
		}
		internal override bool GetItemsCanMove() {
			return Item.ItemsCanMove;
		}
		internal override bool GetItemsCanResize() {
			return Item.ItemsCanResize;
		}
		internal override bool GetItemsCanRotate() {
			return Item.ItemsCanRotate;
		}
		internal override bool GetItemsCanSnapToOtherItems() {
			return Item.ItemsCanSnapToOtherItems;
		}
		internal override bool GetItemsCanSnapToThisItem() {
			return Item.ItemsCanSnapToThisItem;
		}
		internal override bool GetItemsCanChangeParent() {
			return Item.ItemsCanChangeParent;
		}
		internal override bool GetItemsCanCopyWithoutParent() {
			return Item.ItemsCanCopyWithoutParent;
		}
		internal override bool GetItemsCanDeleteWithoutParent() {
			return Item.ItemsCanDeleteWithoutParent;
		}
		/// <summary>
		/// Editing needs both the base permission and a visible header.
		/// </summary>
		internal override bool ActualCanEdit { get { return base.ActualCanEdit && Item.ShowHeader; } }
		internal override bool CanAddItemsCore { get { return Item.CanAddItems; } }
		/// <summary>
		/// With allowMoveUnselectedItem false, moving is allowed only when the container is
		/// selected and the point lies outside its inner area. With it true, moving is also allowed
		/// for ByAnyPoint drag mode or any point outside the inner area.
		/// </summary>
		internal override bool IsAllowedMoveArea(Point diagramPoint, bool allowMoveUnselectedItem) {
			return allowMoveUnselectedItem && (Item.IsSelected || Item.DragMode == ContainerDragMode.ByAnyPoint || !IsInnerArea(diagramPoint)) ||
				Item.IsSelected && !IsInnerArea(diagramPoint);
		}
		bool IsInnerArea(Point diagramPoint) {
			// The client bounds are adjusted by Padding and then inflated by -5, so points near
			// the border count as outside the inner area.
			return Item.ClientDiagramBounds().InflateRect(Item.Padding).InflateRect(-5).Contains(diagramPoint);
		}
		public DiagramContainerController(IDiagramContainer item)
			: base(item) {
		}
		/// <summary>
		/// Every side uses the single AdjustBoundsBehavior setting; the side argument is not
		/// consulted.
		/// </summary>
		internal override AdjustBoundaryBehavior GetAdjustBoundaryBehavior(Side side) {
			return Item.AdjustBoundsBehavior;
		}
		internal override DevExpress.Diagram.Core.InteractiveLayout.LayoutTraits GetLayoutTraits() {
			return DevExpress.Diagram.Core.InteractiveLayout.LayoutTraits.Create<IDiagramContainerBase>(Item, new DevExpress.Diagram.Core.InteractiveLayout.Native.ContainerLayoutBehavior());
		}
		public override System.Collections.ObjectModel.ReadOnlyCollection<DiagramItemStyleId> GetDiagramItemStylesId() {
			return DiagramShapeStyleId.Styles;
		}
		protected internal override System.ComponentModel.PropertyDescriptor GetTextProperty() {
			return ExpressionHelper.GetProperty<IDiagramContainer, string>(item => item.Header);
		}
		protected internal override IEnumerable<System.ComponentModel.PropertyDescriptor> GetToolProperties() {
			return base.GetToolProperties().Concat(new[] {
				ExpressionHelper.GetProperty<IDiagramContainer, ContainerShapeDescription>(x => x.Shape),
				ExpressionHelper.GetProperty<IDiagramContainerBase, bool>(x => x.IsSnapScope),
				ExpressionHelper.GetProperty<IDiagramContainerBase, AdjustBoundaryBehavior>(x => x.AdjustBoundsBehavior)
			});
		}
		protected internal override IEnumerable<System.ComponentModel.PropertyDescriptor> GetEditablePropertiesCore() {
			return base.GetEditablePropertiesCore().Concat(new[] {
				ExpressionHelper.GetProperty<IDiagramContainer, bool>(x => x.ShowHeader),
				ExpressionHelper.GetProperty<IDiagramContainer, string>(x => x.Header),
				ExpressionHelper.GetProperty<IDiagramContainer, ThicknessInfo>(x => x.HeaderPadding),
				ExpressionHelper.GetProperty<IDiagramItem, double>(x => x.StrokeThickness),
				ExpressionHelper.GetProperty<IDiagramItem, ThicknessInfo>(x => x.Padding),
			});
		}
		internal override DiagramDoubleCollection GetParameters() {
			// The shape parameters depend on the cached HeaderHeight, which is why changing
			// HeaderHeight rebuilds the shape.
			return new DiagramDoubleCollection(
				ContainerShapeDescription.GetContainerParameters(HeaderHeight, Item.HeaderPadding, Item.Padding));
		}
		public double HeaderHeight {
			get { return headerHeight; }
			set {
				// The shape is rebuilt only when the value actually changes, compared as exact
				// doubles.
				if(headerHeight != value) {
					headerHeight = value;
					UpdateShape(false);
				}
			}
		}
		/// <summary>
		/// The editor bounds come from the current parameters, so they use the cached HeaderHeight.
		/// The header text is measured at the editor width with unlimited height. With a 20-unit
		/// text height and HeaderPadding top 4 and bottom 6, the basis height is 30; with the
		/// header hidden it is 0, and the plain Padding is used.
		/// </summary>
		internal virtual DevExpress.Diagram.Core.InteractiveLayout.IActualPaddingInfo CalculateActualPadding(Size itemSize, string header) {
			Rect editorBounds = CalcInactiveEditorBounds(Item.Shape.GetEditorBounds(itemSize, GetParameters()));
			double headerHeight = Item.CalcTextBoxBestHeight(header, new Size(editorBounds.Width, double.PositiveInfinity));
			double basisHeaderHeight = Item.ShowHeader ? headerHeight + Item.HeaderPadding.Top + Item.HeaderPadding.Bottom : 0.0;
			ThicknessInfo actualPadding = Item.ShowHeader ?
				Item.Shape.GetActualPadding(itemSize, basisHeaderHeight, Item.HeaderPadding, Item.Padding) : Item.Padding;
			return new ContainerActualPaddingInfo(Item, actualPadding, basisHeaderHeight);
		}
		internal sealed override DevExpress.Diagram.Core.InteractiveLayout.IActualPaddingInfo CalculateActualPadding(Size itemSize) {
			// Uses the item's current Header text; subclasses override the two-argument overload
			// instead.
			return CalculateActualPadding(itemSize, Item.Header);
		}
		internal override Size ActualMinSize {
			get {
				// With the header shown, the minimum width is the horizontal size of HeaderPadding
				// plus the text's minimum width when Header is non-empty. The minimum height stays
				// 0, and base limits still apply through CoerceMinSize.
				double min = !Item.ShowHeader ? 0.0 :
					((OrientationKind.Horizontal).GetSize(Item.HeaderPadding) + (string.IsNullOrEmpty(Item.Header) ? 0 : Item.CalcTextBoxMinWidth()));
				return base.ActualMinSize.CoerceMinSize(new Size(min, 0));
			}
		}
		internal ContainerShapeDescription CoerceShape(ContainerShapeDescription shape) {
			// A null shape falls back to the plain container shape.
			return shape ?? StandardContainers.Plain;
		}
		protected override bool GetAllowLightStroke() {
			return false;
		}
		internal override DiagramItemStyle CorrectThemeStyle(DiagramItemStyle style, DiagramTheme theme) {
			// Only the font size is overridden, taken from the theme's container font settings.
			return base.CorrectThemeStyle(style, theme).With(x => x.Update(null, x.FontSettings.Update(theme.ContainerFontSettings.FontSize)));
		}
		internal override Rect GetInplaceEditAdornerBounds() {
			Rect baseBounds = Item.GetDiagramRect(EditorBounds, false);
			// The width is kept and the height set to NaN, leaving the height open; the next
			// method sets the lower bound from EditorBounds.
			return baseBounds.SetSize(new Size(baseBounds.Width, double.NaN));
		}
		internal override double GetInplaceEditAdornerMinHeight() {
			return EditorBounds.Height;
		}
		internal override void OnPaddingChanged() {
			// The shape parameters include Padding, so the shape is rebuilt before the base
			// handling runs.
			UpdateShape(false);
			base.OnPaddingChanged();
		}
		internal virtual void OnShowHeaderChanged() {
			// Layout is always notified; the event is raised only when the item belongs to a
			// diagram.
			Item.NotifyLayoutChanged();
			if(Item.IsInDiagram())
				Diagram.RaiseContainerShowHeaderChanged(Item);
		}
		internal override Rect CalcInactiveEditorBounds(Rect editorBounds) {
			// Inflating by the inverted HeaderPadding takes the header padding back out of the
			// editor bounds.
			return editorBounds.InflateRect(Item.HeaderPadding.Invert());
		}
		/// <summary>
		/// Snapshot of a computed header height and padding for one container; the layout can test
		/// HasChanges and then Apply.
		/// </summary>
		class ContainerActualPaddingInfo : DevExpress.Diagram.Core.InteractiveLayout.IActualPaddingInfo {
			readonly IDiagramContainer item;
			readonly ThicknessInfo actualPadding;
			readonly double headerHeight;
			public ContainerActualPaddingInfo(IDiagramContainer item, ThicknessInfo actualPadding, double headerHeight) {
				this.item = item;
				this.actualPadding = actualPadding;
				this.headerHeight = headerHeight;
			}
			ThicknessInfo DevExpress.Diagram.Core.InteractiveLayout.IActualPaddingInfo.ActualPadding {
				get { return actualPadding; }
			}
			void DevExpress.Diagram.Core.InteractiveLayout.IActualPaddingInfo.Apply(DevExpress.Utils.ITransaction transaction) {
				// Both values pass through RemoveBias against the current ones. With no
				// transaction, they are assigned directly, and setting HeaderHeight rebuilds the
				// shape. Otherwise both are recorded as item property changes on the transaction.
				double value = headerHeight.RemoveBias(item.Controller().HeaderHeight);
				ThicknessInfo padding = actualPadding.RemoveBias(item.ActualPadding);
				if(transaction == null) {
					item.Controller().HeaderHeight = value;
					item.ActualPadding = padding;
				}
				else {
					transaction.SetItemProperty(item, value, DevExpress.Diagram.Core.InteractiveLayout.Native.DiagramItemProperties.HeaderHeightProperty);
					transaction.SetItemProperty(item, padding, DevExpress.Diagram.Core.InteractiveLayout.Native.DiagramItemProperties.ActualPaddingProperty);
				}
			}
			bool DevExpress.Diagram.Core.InteractiveLayout.IActualPaddingInfo.HasChanges {
				get {
					// Compares the raw computed values with the current ones using exact equality.
					return headerHeight != item.Controller().HeaderHeight || actualPadding != item.ActualPadding;
				}
			}
			IDiagramItem DevExpress.Diagram.Core.InteractiveLayout.IActualPaddingInfo.Item {
				get { return item; }
			}
		}
	}
}
