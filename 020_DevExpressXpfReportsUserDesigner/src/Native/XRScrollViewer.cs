/*
 * A scroll viewer whose horizontal scroll bar is mirrored whenever the bar's flow direction is not
 * left-to-right. After the template is applied, the bar's RenderTransform is bound to the bar's
 * own FlowDirection through a nested converter.
 */
using System;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Controls.Primitives;

namespace DevExpress.Xpf.Reports.UserDesigner.Native {
	public class XRScrollViewer : ScrollViewer {
		public override void OnApplyTemplate() {
			base.OnApplyTemplate();
			ScrollBar bar = GetTemplateChild("PART_HorizontalScrollBar") as ScrollBar;
			// A template without that part leaves the bar untransformed.
			if (bar == null)
				return;
			// Centering the origin makes the flip mirror the bar in place instead of around its
			// left edge.
			bar.RenderTransformOrigin = new Point(0.5, 0.5);
			bar.SetBinding(UIElement.RenderTransformProperty, new Binding() { Path = new PropertyPath(FrameworkElement.FlowDirectionProperty), Source = bar, Mode = BindingMode.OneWay, Converter = new FlowDirectionToRenderTransformConverter() });
		}
		class FlowDirectionToRenderTransformConverter : IValueConverter {
			public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
				var flowDirectionValue = value as FlowDirection?;
				// RightToLeft yields a horizontal flip of (-1, 1). LeftToRight, or a value that is
				// not a FlowDirection, gives null, so no transform is applied.
				if (flowDirectionValue.HasValue && flowDirectionValue.Value != FlowDirection.LeftToRight)
					return new ScaleTransform(-1, 1);
				return null;
			}
			object IValueConverter.ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
				throw new NotSupportedException();
			}
		}
	}
}
