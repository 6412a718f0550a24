/*
 * Creates two-way WPF bindings between a diagram item's layout dependency properties and its
 * report-side properties on the same object. Each Bind method attaches a converter that captures a
 * dpi value. BoundsConverter does the unit math between report values (float, int, SizeF,
 * PointFloat, Margins) and WPF values (double, Size, Point, Thickness). Convert feeds the layout
 * side, and ConvertBack writes layout edits back to the report property.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using DevExpress.Utils;
using DevExpress.Xpf.Diagram;
using DevExpress.Xpf.Reports.UserDesigner.Native;
using Point = System.Windows.Point;
using Size = System.Windows.Size;
using Thickness = System.Windows.Thickness;

namespace DevExpress.Xpf.Reports.UserDesigner.XRDiagram.Layout {
	public static class DpiBinder {
		#region FloatToDoubleWithDpiConverter
		/// <summary>
		/// The float dpi passed to BindFloat is widened to double when this converter is built.
		/// </summary>
		class FloatToDoubleWithDpiConverter : IValueConverter {
			readonly double dpi;

			public FloatToDoubleWithDpiConverter(double dpi) {
				this.dpi = dpi;
			}

			public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
				// Unboxing to float requires a boxed float exactly, so a boxed double or int here
				// throws InvalidCastException. The same exact-type rule holds for every cast in
				// these converters.
				return BoundsConverter.ToDouble((float)value, dpi);
			}

			public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
				return BoundsConverter.ToFloat((double)value, dpi);
			}
		}
		#endregion

		#region IntToDoubleWithDpiConverter
		class IntToDoubleWithDpiConverter : IValueConverter {
			readonly double dpi;

			public IntToDoubleWithDpiConverter(double dpi) {
				this.dpi = dpi;
			}

			public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
				return BoundsConverter.ToDouble((int)value, dpi);
			}

			public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
				// Values coming back from WPF are doubles and are turned into an int by
				// BoundsConverter.ToInt.
				return BoundsConverter.ToInt((double)value, dpi);
			}
		}
		#endregion

		#region SizeFToSizetWithDpiConverter
		class SizeFToSizetWithDpiConverter : IValueConverter {
			readonly double dpi;

			public SizeFToSizetWithDpiConverter(double dpi) {
				this.dpi = dpi;
			}

			public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
				return BoundsConverter.ToSize((SizeF)value, dpi);
			}

			public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
				// The back conversion expects a System.Windows.Size, which the using alias makes
				// Size.
				return BoundsConverter.ToSizeF((Size)value, dpi);
			}
		}
		#endregion

		#region PointFToPointWithDpiConverter
		/// <summary>
		/// Converts from System.Drawing.PointF and converts back through the same ToPointFloat call
		/// that the PointFloat converter uses.
		/// </summary>
		class PointFToPointWithDpiConverter : IValueConverter {
			readonly double dpi;

			public PointFToPointWithDpiConverter(double dpi) {
				this.dpi = dpi;
			}

			public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
				return BoundsConverter.ToPoint((PointF)value, dpi);
			}

			public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
				return BoundsConverter.ToPointFloat((Point)value, dpi);
			}
		}
		#endregion

		#region PointFloatToPointWithDpiConverter
		/// <summary>
		/// This is the point converter that BindPoint uses.
		/// </summary>
		class PointFloatToPointWithDpiConverter : IValueConverter {
			readonly double dpi;

			public PointFloatToPointWithDpiConverter(double dpi) {
				this.dpi = dpi;
			}

			public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
				return BoundsConverter.ToPoint((PointFloat)value, dpi);
			}

			public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
				return BoundsConverter.ToPointFloat((Point)value, dpi);
			}
		}
		#endregion

		#region MarginsToThicknessWithDpiConverter
		/// <summary>
		/// Converts print Margins to a WPF Thickness and back.
		/// </summary>
		class MarginsToThicknessWithDpiConverter : IValueConverter {
			readonly double dpi;

			public MarginsToThicknessWithDpiConverter(double dpi) {
				this.dpi = dpi;
			}

			public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
				return BoundsConverter.ToThickness((Margins)value, dpi);
			}

			public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
				return BoundsConverter.ToMargins((Thickness)value, dpi);
			}
		}
		#endregion


		/// <summary>
		/// Both ends of the binding are the item itself: xrProperty is the source path, and
		/// layoutProperty is the target. Because the binding is TwoWay, a layout change flows back
		/// through ConvertBack. Each call creates a new converter holding this dpi.
		/// </summary>
		public static void BindSize<T>(LayoutProperties<T> item, DependencyProperty layoutProperty, DependencyProperty xrProperty, float dpi) where T : DiagramItem {
			BindingOperations.SetBinding(item, layoutProperty, new Binding {
				Path = new PropertyPath(xrProperty),
				Source = item,
				Mode = BindingMode.TwoWay,
				Converter = new SizeFToSizetWithDpiConverter(dpi)
			});
		}

		/// <summary>
		/// Binds a PointFloat report property to a Point layout property.
		/// </summary>
		public static void BindPoint<T>(LayoutProperties<T> item, DependencyProperty layoutProperty, DependencyProperty xrProperty, float dpi) where T : DiagramItem {
			BindingOperations.SetBinding(item, layoutProperty, new Binding {
				Path = new PropertyPath(xrProperty),
				Source = item,
				Mode = BindingMode.TwoWay,
				Converter = new PointFloatToPointWithDpiConverter(dpi)
			});
		}

		/// <summary>
		/// Binds an int report property to a double layout property.
		/// </summary>
		public static void BindInt<T>(LayoutProperties<T> item, DependencyProperty layoutProperty, DependencyProperty xrProperty, float dpi) where T : DiagramItem {
			BindingOperations.SetBinding(item, layoutProperty, new Binding {
				Path = new PropertyPath(xrProperty),
				Source = item,
				Mode = BindingMode.TwoWay,
				Converter = new IntToDoubleWithDpiConverter(dpi)
			});
		}
		
		/// <summary>
		/// Binds a float report property to a double layout property.
		/// </summary>
		public static void BindFloat<T>(LayoutProperties<T> item, DependencyProperty layoutProperty, DependencyProperty xrProperty, float dpi) where T : DiagramItem {
			BindingOperations.SetBinding(item, layoutProperty, new Binding {
				Path = new PropertyPath(xrProperty),
				Source = item,
				Mode = BindingMode.TwoWay,
				Converter = new FloatToDoubleWithDpiConverter(dpi)
			});
		}

		/// <summary>
		/// Binds a Margins report property to a Thickness layout property.
		/// </summary>
		public static void BindMargins<T>(LayoutProperties<T> item, DependencyProperty layoutProperty, DependencyProperty xrProperty, float dpi) where T : DiagramItem {
			BindingOperations.SetBinding(item, layoutProperty, new Binding {
				Path = new PropertyPath(xrProperty),
				Source = item,
				Mode = BindingMode.TwoWay,
				Converter = new MarginsToThicknessWithDpiConverter(dpi)
			});
		}
	}
}
