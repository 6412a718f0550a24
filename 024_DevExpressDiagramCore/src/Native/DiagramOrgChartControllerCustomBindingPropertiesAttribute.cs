/*
 * Class-level attribute carrying two CustomBindingProperty entries, KeyMember and ParentMember,
 * each with a caption and an empty third argument.
 */
using System;
using DevExpress.Utils.Design.DataAccess;

namespace DevExpress.Diagram.Core.Native {
	[AttributeUsage(AttributeTargets.Class)]
	[CustomBindingPropertiesAttribute.CustomBindingProperty("KeyMember", "Key Member", "")]
	[CustomBindingPropertiesAttribute.CustomBindingProperty("ParentMember", "Parent Member", "")]
	public sealed class DiagramOrgChartControllerCustomBindingPropertiesAttribute : CustomBindingPropertiesAttribute {
	}
}
