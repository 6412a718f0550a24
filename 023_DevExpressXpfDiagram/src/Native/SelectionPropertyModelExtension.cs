/*
 * Returns the closed SelectionModel type for PropertyType (int gives SelectionModel<int>), or null
 * when no type is set.
 */
using System;
using System.Windows.Markup;
using DevExpress.Diagram.Core;

namespace DevExpress.Xpf.Diagram.Native {
	public class SelectionPropertyModelExtension : MarkupExtension {
		public Type PropertyType { get; set; }
		public override object ProvideValue(IServiceProvider serviceProvider) {
			return PropertyType != null ? typeof(SelectionModel<>).MakeGenericType(PropertyType) : null;
		}
	}
}
