/*
 * Adapts a caller-supplied function into an IChildrenSelector, so GetChildren forwards each parent
 * object to that function and returns its result unchanged.
 */
using System;
using System.Collections.Generic;

namespace DevExpress.Diagram.Core {
	public sealed class DelegateChildrenSelector : IChildrenSelector {
		readonly Func<object, IEnumerable<object>> getChildren;
		public DelegateChildrenSelector(Func<object, IEnumerable<object>> getChildren) {
			this.getChildren = getChildren;
		}
		IEnumerable<object> IChildrenSelector.GetChildren(object parent) {
			return getChildren(parent);
		}
	}
}
