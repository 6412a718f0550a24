using System;
using System.ComponentModel;
using DevExpress.Data.Browsing.Design;

using DevExpress.Mvvm.Native;
using DevExpress.Xpf.Reports.UserDesigner.Native.ReportExtensions;
using DevExpress.Xpf.Reports.UserDesigner.XRDiagram;
namespace DevExpress.Xpf.Reports.UserDesigner.Native.PropertyConverters
{
	public class DesignBindingPropertyConverter : TypeConverter, IXRPropertyConverter {
		public Type PropertyType {
			get { return typeof(DesignBinding); }
		}
		public Type VirtualPropertyType {
			get { return typeof(BindingData); }
		}
		/// <summary>
		/// A binding with no data source and no data member becomes null, so an empty binding shows as unset.
		/// </summary>
		public object Convert(object value, object owner) {
			var binding = value as DesignBinding;
			if(binding == null || (binding.DataSource == null && string.IsNullOrEmpty(binding.DataMember)))
				return null;
			return new BindingData(binding.DataSource, binding.DataMember);
		}
		public object ConvertBack(object value, object owner) {
			// null, or a value that is not BindingData, becomes an empty DesignBinding rather than
			// null.
			return (value as BindingData).Return(x => new DesignBinding(x.Source, x.Member), () => new DesignBinding());
		}
	}
}
