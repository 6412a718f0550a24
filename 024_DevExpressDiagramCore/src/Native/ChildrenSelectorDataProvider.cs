/*
 * Supplies tree data by walking the root items source and asking a children function for each
 * node's children; the base class turns every parent-child pair into a connection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Internal;

namespace DevExpress.Diagram.Core.Native {
	sealed class ChildrenSelectorDataProvider : HierarchyDataProviderBase {
		readonly IEnumerable itemsSource;
		readonly Func<object, IEnumerable> getChildren;
		public ChildrenSelectorDataProvider(Func<object, object, object> createDataObject, IEnumerable itemsSource, Func<object, IEnumerable> getChildren)
			: base(createDataObject) {
			this.itemsSource = itemsSource;
			// A null child collection becomes an empty array, so a node without children ends that
			// branch instead of failing.
			this.getChildren = x => getChildren(x) ?? EmptyArray<object>.Instance;
		}
		protected override IEnumerable<object> AllItems {
			// Roots are flattened through GetChildren, so descendants are reached with the same
			// null-safe function.
			get { return itemsSource.Cast<object>().Flatten(GetChildren); }
		}
		protected override IEnumerable<object> GetChildren(object node) {
			return getChildren(node).Cast<object>();
		}
	}
}
