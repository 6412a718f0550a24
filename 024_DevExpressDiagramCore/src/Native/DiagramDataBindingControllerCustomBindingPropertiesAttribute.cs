/*
 * Class-level attribute whose only content is one CustomBindingProperty entry, KeyMember with the
 * caption "Key Member".
 */
using System;
using DevExpress.Utils.Design.DataAccess;

namespace DevExpress.Diagram.Core.Native {
	[AttributeUsage(AttributeTargets.Class)]
	[CustomBindingPropertiesAttribute.CustomBindingProperty("KeyMember", "Key Member", "")]
	public sealed class DiagramDataBindingControllerCustomBindingPropertiesAttribute : CustomBindingPropertiesAttribute {
	}
}
