/*
 * Lists the kinds of parameter editor, from scalar types through enums to multi-value.
 */
using System;
namespace DevExpress.Xpf.Reports.UserDesigner.Themes {
	public enum ParameterEditorKind {
		String,
		Boolean,
		DateTime,
		Guid,
		NumericIntegral,
		NumericFloat,
		Enum,
		MultiValue
	}
}
