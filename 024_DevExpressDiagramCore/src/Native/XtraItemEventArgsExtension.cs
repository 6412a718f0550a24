/*
 * Casts the root object of an XtraItemEventArgs to DiagramDeserializingItemsContainer. A root of
 * any other type makes the cast throw InvalidCastException.
 */
using DevExpress.Diagram.Core.Native.Serialization;
using DevExpress.Utils.Serializing;
namespace DevExpress.Diagram.Core.Native {
	static class XtraItemEventArgsExtension {
		public static DiagramDeserializingItemsContainer DeserializingContainer(this XtraItemEventArgs arg) {
			return (DiagramDeserializingItemsContainer)arg.RootObject;
		}
	}
}
