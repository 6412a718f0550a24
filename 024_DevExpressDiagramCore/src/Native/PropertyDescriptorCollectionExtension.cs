/*
 * Removes a named descriptor from a PropertyDescriptorCollection and also drops that name from the
 * collection's non-public cachedFoundProperties dictionary. The dictionary is reached by
 * reflection, so a lookup by that name no longer finds the entry there.
 */
namespace DevExpress.Diagram.Core.Native {
    using System.Collections;
    using System.ComponentModel;
    using System.Reflection;

	static class PropertyDescriptorCollectionExtension {
		internal static void Remove(this PropertyDescriptorCollection properties, string propertyName) {
			properties.Remove(properties[propertyName]);
			properties.RemovePropertyFromCache(propertyName);
		}
		internal static void RemovePropertyFromCache(this PropertyDescriptorCollection properties, string propertyName) {
			var dictionary = properties.GetType().GetField("cachedFoundProperties", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(properties) as IDictionary;
			dictionary.Remove(propertyName);
		}
	}
}
