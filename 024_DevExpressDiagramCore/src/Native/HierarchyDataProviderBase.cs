/*
 * Base for providers that describe a tree: subclasses supply every item and each item's children,
 * and one connection is produced per parent-child pair, with its data object built by
 * createDataObject from parent and child.
 */
using System;
using System.Collections.Generic;

namespace DevExpress.Diagram.Core.Native {
	abstract class HierarchyDataProviderBase : IDataProvider {
		readonly Func<object, object, object> createDataObject;
		protected abstract IEnumerable<object> AllItems { get; }
		protected abstract IEnumerable<object> GetChildren(object node);

		public HierarchyDataProviderBase(Func<object, object, object> createDataObject) {
			this.createDataObject = createDataObject;
		}
		IEnumerable<object> IDataProvider.Items { get { return AllItems; } }

		IEnumerable<ConnectionInfo> IDataProvider.GetConnections() {
			foreach(object parentNode in AllItems)
				foreach(object childNode in GetChildren(parentNode))
					if(parentNode != childNode)
						yield return new ConnectionInfo(createDataObject(parentNode, childNode), parentNode, childNode);
		}
	}
}
