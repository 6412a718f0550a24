/*
 * Sets a component's property through IXRChangeService by reading the property name from a lambda
 * such as x => x.Width, so callers need no string literal.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using DevExpress.Mvvm.Native;
using DevExpress.Utils;

namespace DevExpress.Xpf.Reports.UserDesigner.Helpers {
	public static class XRChangeServiceExtensionsNative {
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static void SetPropertyUnsafe<T>(this IXRChangeService changes, T component, Expression<Func<T, object>> propertyExpression, object value) {
			Guard.ArgumentNotNull(propertyExpression, "propertyExpression");
			// Only the name is passed on; the value goes through untyped.
			var propertyName = ExpressionHelper.GetPropertyName(propertyExpression);
			changes.SetProperty(component, propertyName, value);
		}
	}
}
