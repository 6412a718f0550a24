/*
 * Defines shared PropertyDescriptor objects for diagram item, image, container and connector
 * properties, each built once from a lambda through ExpressionHelper.GetProperty. Descriptors
 * whose property lives on a controller are wrapped by ProxyPropertyDescriptor.Create. Its selector
 * maps the item passed in to the object that owns the property, so callers hand over the item
 * rather than the controller. The size and position descriptors go through
 * GetSizeAndLayoutProperty, which adds display order, a custom action, optional validation and the
 * SizeAndPosition category.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows;
using System.Xml.Serialization;
using DevExpress.Diagram.Core.CustomActions;
using DevExpress.Diagram.Core.Native;
using DevExpress.Internal;
using DevExpress.Utils;

namespace DevExpress.Diagram.Core.InteractiveLayout.Native {
	public static class DiagramItemProperties {
		public static readonly PropertyDescriptor MinSizeProperty = ExpressionHelper.GetProperty<IDiagramItem, Size>(x => x.MinSize);
		/// <summary>
		/// The selector returns the item itself, so this proxy reads Size straight from the item;
		/// MinSizeProperty, by contrast, is not wrapped in a proxy.
		/// </summary>
		public static readonly PropertyDescriptor SizeProperty = ProxyPropertyDescriptor.Create<IDiagramItem>(ExpressionHelper.GetProperty<IDiagramItem, Size>(x => x.Size), x => x);
		public static readonly PropertyDescriptor AngleProperty = ExpressionHelper.GetProperty<IDiagramItem, double>(x => x.Angle);
		public static readonly PropertyDescriptor FlipModeProperty = ExpressionHelper.GetProperty<IDiagramImage, ImageFlipMode>(x => x.FlipMode);
		/// <summary>
		/// Bounds is defined on DiagramItemController; the selector item =&gt; item.Controller lets
		/// the descriptor be used with an IDiagramItem.
		/// </summary>
		public static readonly PropertyDescriptor BoundsProperty = ProxyPropertyDescriptor.Create<IDiagramItem>(ExpressionHelper.GetProperty<DiagramItemController, Rect>(x => x.Bounds), item => item.Controller);
		public static readonly PropertyDescriptor WeightProperty = ExpressionHelper.GetProperty<IDiagramItem, double>(x => x.Weight);
		public static readonly PropertyDescriptor PositionProperty = ExpressionHelper.GetProperty<IDiagramItem, Point>(x => x.Position);
		public static readonly PropertyDescriptor IsTabStopProperty = ExpressionHelper.GetProperty<IDiagramItem, bool>(x => x.IsTabStop);
		public static readonly PropertyDescriptor ActualPaddingProperty = ExpressionHelper.GetProperty<IDiagramItem, ThicknessInfo>(x => x.ActualPadding);
		/// <summary>
		/// Same redirection for containers: the component is an IDiagramContainer and HeaderHeight
		/// is read from its Controller.
		/// </summary>
		public static readonly PropertyDescriptor HeaderHeightProperty = ProxyPropertyDescriptor.Create<IDiagramContainer>(ExpressionHelper.GetProperty<DiagramContainerController, double>(x => x.HeaderHeight), x => x.Controller);
		public static readonly PropertyDescriptor ImageProperty = ExpressionHelper.GetProperty<IDiagramImage, object>(x => x.Image);
		public static readonly PropertyDescriptor StretchModeProperty = ExpressionHelper.GetProperty<IDiagramImage, StretchMode>(x => x.StretchMode);
		public static readonly PropertyDescriptor StrokeDashArrayProperty = ExpressionHelper.GetProperty<IDiagramItem, DiagramDoubleCollection>(x => x.StrokeDashArray);
		public static readonly PropertyDescriptor StrokeThicknessProperty = ExpressionHelper.GetProperty<IDiagramItem, double>(x => x.StrokeThickness);

		/// <summary>
		/// The three colors and StyleInfo are all DiagramItemEditUnit values on the controller and
		/// are kept internal, unlike the public descriptors above.
		/// </summary>
		internal static readonly PropertyDescriptor BackgroundColorProperty = ProxyPropertyDescriptor.Create<IDiagramItem>(ExpressionHelper.GetProperty<DiagramItemController, DiagramItemEditUnit>(x => x.BackgroundColor), x => x.Controller);
		internal static readonly PropertyDescriptor ForegroundColorProperty = ProxyPropertyDescriptor.Create<IDiagramItem>(ExpressionHelper.GetProperty<DiagramItemController, DiagramItemEditUnit>(x => x.ForegroundColor), x => x.Controller);
		internal static readonly PropertyDescriptor StrokeColorProperty = ProxyPropertyDescriptor.Create<IDiagramItem>(ExpressionHelper.GetProperty<DiagramItemController, DiagramItemEditUnit>(x => x.StrokeColor), x => x.Controller);
		internal static readonly PropertyDescriptor StyleInfoProperty = ProxyPropertyDescriptor.Create<IDiagramItem>(ExpressionHelper.GetProperty<DiagramItemController, DiagramItemEditUnit>(x => x.StyleInfo), x => x.Controller);

		/// <summary>
		/// X and Y share PositionPropertyAction; Order 0 to 3 across X, Y, Width and Height fixes
		/// their display sequence.
		/// </summary>
		internal static readonly PropertyDescriptor XProperty = GetSizeAndLayoutProperty<DiagramItemController, double>(x => x.X, new DisplayAttribute() { Order = 0, Name = "X" }, new CustomActionAttribute(typeof(PositionPropertyAction)));
		internal static readonly PropertyDescriptor YProperty = GetSizeAndLayoutProperty<DiagramItemController, double>(x => x.Y, new DisplayAttribute() { Order = 1, Name = "Y" }, new CustomActionAttribute(typeof(PositionPropertyAction)));
		/// <summary>
		/// Width and Height also name DiagramItemValidator.IsSizeValid by string, which
		/// CustomValidationAttribute resolves only at run time.
		/// </summary>
		internal static readonly PropertyDescriptor WidthProperty = GetSizeAndLayoutProperty<DiagramItemController, double>(x => x.Width, new DisplayAttribute() { Order = 2, Name = "Width" }, new CustomActionAttribute(typeof(SizePropertyAction)), new CustomValidationAttribute(typeof(DiagramItemValidator), "IsSizeValid"));
		internal static readonly PropertyDescriptor HeightProperty = GetSizeAndLayoutProperty<DiagramItemController, double>(x => x.Height, new DisplayAttribute() { Order = 3, Name = "Height" }, new CustomActionAttribute(typeof(SizePropertyAction)), new CustomValidationAttribute(typeof(DiagramItemValidator), "IsSizeValid"));

		/// <summary>
		/// Connector endpoints target DiagramConnectorController, which meets the
		/// DiagramItemController constraint; their Order values restart at 0 for Begin X through
		/// End Y.
		/// </summary>
		internal static readonly PropertyDescriptor BeginXProperty = GetSizeAndLayoutProperty<DiagramConnectorController, double>(x => x.BeginX, new DisplayAttribute() { Order = 0, Name = "Begin X"}, new CustomActionAttribute(typeof(ActionAffectsConnectorsRouting)));
		internal static readonly PropertyDescriptor BeginYProperty = GetSizeAndLayoutProperty<DiagramConnectorController, double>(x => x.BeginY, new DisplayAttribute() { Order = 1, Name = "Begin Y"}, new CustomActionAttribute(typeof(ActionAffectsConnectorsRouting)));
		internal static readonly PropertyDescriptor EndXProperty = GetSizeAndLayoutProperty<DiagramConnectorController, double>(x => x.EndX, new DisplayAttribute() { Order = 2, Name = "End X"}, new CustomActionAttribute(typeof(ActionAffectsConnectorsRouting)));
		internal static readonly PropertyDescriptor EndYProperty = GetSizeAndLayoutProperty<DiagramConnectorController, double>(x => x.EndY, new DisplayAttribute() { Order = 3, Name = "End Y"}, new CustomActionAttribute(typeof(ActionAffectsConnectorsRouting)));

		/// <summary>
		/// Builds one size-and-position descriptor: it extracts the property from a TController
		/// lambda, proxies it through the item's Controller and attaches the given attributes plus
		/// a category.
		/// </summary>
		static PropertyDescriptor GetSizeAndLayoutProperty<TController, TProperty>(Expression<Func<TController, TProperty>> expression, params Attribute[] attributes) where TController : DiagramItemController {
			// Yield makes the category a one-element sequence appended last; Width, for example,
			// ends up with Display, CustomAction, CustomValidation and the SizeAndPosition
			// category, four attributes.
			var attributesEx = attributes.Concat(new DiagramCategoryAttribute(DiagramCategory.SizeAndPosition).Yield()).ToArray();
			// The descriptor returned by SetAttributes is what each size and position field above
			// stores.
			return ProxyPropertyDescriptor.Create<IDiagramItem>(ExpressionHelper.GetProperty<TController, TProperty>(expression), x => x.Controller).SetAttributes(attributesEx);
		}
	}
}
