/*
 * Declares a diagram item that can be collapsed and holds string content; both properties are
 * marked for XtraSerializable serialization, with default values false and null.
 */
using System.ComponentModel;

using DevExpress.Utils.Serializing;

namespace DevExpress.Diagram.Core.Native {
	public interface ICollapsableContainer : IDiagramItem {
		[XtraSerializableProperty, DefaultValue(false)]
		bool IsCollapsed { get; set; }
		[XtraSerializableProperty, DefaultValue(null)]
		string Content { get; set; }
	}
}
