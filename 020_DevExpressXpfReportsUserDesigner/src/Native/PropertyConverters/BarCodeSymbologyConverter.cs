/*
 * Lets a barcode's symbology be edited as an enum value alongside the properties of its current
 * generator. BarCodeSymbologyPropertyConverter.Convert wraps the owning diagram item's XRBarCode
 * in BarCodeSymbologyData. GetProperties then lists that object's Data descriptor, followed by
 * proxy descriptors for the generator's properties, and drops any that are marked not browsable.
 * Reading Data finds the enum value by matching the generator's runtime type against a static map
 * holding one generator per enum value. Writing Data replaces the generator with a fresh one.
 * ConvertBack is not supported.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using DevExpress.Diagram.Core.Native;
using DevExpress.Mvvm.Native;
using DevExpress.Xpf.Diagram;
using DevExpress.XtraPrinting.BarCode;
using DevExpress.XtraPrinting.BarCode.Native;
using DevExpress.XtraReports.UI;
using DevExpress.Xpf.Reports.UserDesigner.XRDiagram;
using System.Windows.Markup;
using DevExpress.Xpf.Reports.UserDesigner.Native.PropertyConverters;
using DevExpress.Xpf.Reports.UserDesigner.XRDiagram.Native;

namespace DevExpress.Xpf.Reports.UserDesigner.Native.PropertyConverters {
	class BarCodeSymbologyData {
		/// <summary>
		/// One generator for each enum value, created once; it is only read to find the enum value
		/// of a barcode's generator type.
		/// </summary>
		static Dictionary<BarCodeSymbology, BarCodeGeneratorBase> symbologyToSymbologyTypeMap = new Dictionary<BarCodeSymbology, BarCodeGeneratorBase>();
		readonly XRBarCode xrBarCode;
		BarCodeSymbology data;
		internal XRBarCode XRBarCode { get { return xrBarCode; } }
		static BarCodeSymbologyData() {
			foreach(BarCodeSymbology symbology in Enum.GetValues(typeof(BarCodeSymbology))) {
				symbologyToSymbologyTypeMap.Add(symbology, DevExpress.XtraPrinting.BarCode.Native.BarCodeGeneratorFactory.Create(symbology));
			}
		}
		public BarCodeSymbologyData(XRBarCode xrBarCode) {
			this.xrBarCode = xrBarCode;
			// The field is only filled at construction and on each read of Data, because the
			// getter re-reads the generator every time.
			data = GetValue();
		}
		[RefreshProperties(RefreshProperties.All), NotifyParentProperty(true), System.ComponentModel.DataAnnotations.Display(AutoGenerateField = false)]
		public BarCodeSymbology Data {
			get { return data = GetValue(); }
			// A new generator is created for each assignment, so every barcode has its own
			// generator instance.
			set { xrBarCode.Symbology = DevExpress.XtraPrinting.BarCode.Native.BarCodeGeneratorFactory.Create(value); }
		}
		BarCodeSymbology GetValue() {
			// A barcode without a generator has no symbology to report, so reading throws instead
			// of returning a default.
			if(xrBarCode.Symbology == null) throw new InvalidOperationException();
			Type barCodeType = xrBarCode.Symbology.GetType();
			// Types are compared exactly, so First throws if the generator's type is not exactly
			// one produced by the factory, for example a subclass of one.
			return symbologyToSymbologyTypeMap.First(x => x.Value.GetType() == barCodeType).Key; 
		}
	}
	public class BarCodeSymbologyPropertyConverter : ExpandableObjectConverter, IXRPropertyConverter {
		static readonly string DataPropertyName;
		static BarCodeSymbologyPropertyConverter() {
			// The name is taken from the lambda rather than from a literal, so it follows the Data
			// property.
			var data = (Expression<Func<BarCodeSymbologyData, BarCodeSymbology>>)(x => x.Data);
			DataPropertyName = ExpressionHelper.GetPropertyName(data);
		}
		public Type PropertyType {
			get {
				return typeof(BarCodeGeneratorBase);
			}
		}
		public Type VirtualPropertyType {
			get {
				return typeof(BarCodeSymbologyData);
			}
		}
		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes) {
			var baseDescriptors = PropertyDescriptorHelper.GetPropertyDescriptors(value, context, null, attributes);
			var result = new List<PropertyDescriptor> { 
				baseDescriptors[DataPropertyName] 
			};
			var converterOwner = (BarCodeSymbologyData)value;
			// Generator properties are added only when a generator is set; otherwise only Data is
			// listed.
			if(converterOwner.XRBarCode.Symbology != null)
				result.AddRange(converterOwner.GetProxyDescriptors(x => x.XRBarCode.Symbology).ToArray());
			return new PropertyDescriptorCollection(result.Where(x => {
					// Descriptors without a BrowsableAttribute are kept, and only those with
					// Browsable set to false are dropped.
					var baseAttribute = x.Attributes[typeof(BrowsableAttribute)] as BrowsableAttribute;
					return baseAttribute == null || baseAttribute.Browsable;
				}).ToArray());
		}
		public object Convert(object value, object owner) {
			// The incoming value is not used; the result always wraps the XRBarCode of the owning
			// diagram item.
			return new BarCodeSymbologyData(((DiagramItem)owner).GetXRObject<XRBarCode>());
		}
		public object ConvertBack(object value, object owner) {
			throw new NotSupportedException();
		}
	}
}
