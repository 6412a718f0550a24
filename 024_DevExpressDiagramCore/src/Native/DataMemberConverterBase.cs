/*
 * Offers a design-time list of member names: the edited instance is cast to T, its data source is
 * read through the getSource delegate, and the names of the item properties of that source become
 * the standard values.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Internal;

namespace DevExpress.Diagram.Core.Native {
	public abstract class DataMemberConverterBase<T> : StringConverter where T : class {
		readonly Func<T, object> getSource;

		internal static string[] GetMembersList(object instance, Func<T, object> getSource) {
			var controller = instance as T;
			// An instance of another type or a missing source gives an empty list, not an error.
			if(controller == null || getSource(controller) == null)
				return EmptyArray<string>.Instance;
			PropertyDescriptorCollection properties = ListBindingHelper.GetListItemProperties(getSource(controller));
			return properties.Cast<PropertyDescriptor>().Select(x => x.Name).ToArray();
		}
		protected DataMemberConverterBase(Func<T, object> getSource) {
			this.getSource = getSource;
		}

		/// <summary>
		/// Always true, so the property grid shows the member names as a drop-down.
		/// </summary>
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context) { return true; }
		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context) {
			var members = GetMembersList(context.With(x => x.Instance), getSource);
			return new StandardValuesCollection(members);
		}
	}
}
