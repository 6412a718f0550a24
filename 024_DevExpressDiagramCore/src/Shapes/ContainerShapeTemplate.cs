/*
 * Adds container behavior to the shape template. Its context type supplies container-specific
 * evaluation, and the default editor bounds and padding come from ContainerShapeDescription. An
 * optional ActualPadding expression computes the inner padding from the header height and
 * paddings.
 */
using DevExpress.Data.Filtering;
using DevExpress.Diagram.Core.Shapes.Native;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Xml.Serialization;
namespace DevExpress.Diagram.Core.Shapes
{
	public class ContainerShapeTemplate : BaseShapeTemplate
	{
		[XmlIgnore, System.ComponentModel.TypeConverter(typeof(DevExpress.Diagram.Core.TypeConverters.CriteriaOperatorConverter))]
		public CriteriaOperator ActualPadding { get; set; }
		[DefaultValue(""), XmlAttribute(AttributeName = "ActualPadding"), DXHelpExclude(true), EditorBrowsable(EditorBrowsableState.Never), CLSCompliant(false)]
		public string ___ActualPadding { get { return XmlConversions.CriteriaOperatorToString(ActualPadding); } set { ActualPadding = XmlConversions.CriteriaOperatorFromString(value); } }
		/// <summary>
		/// The override feeds both the grid context used for geometry and the plain context used
		/// for editor bounds and padding.
		/// </summary>
		internal override ShapeContext CreateShapeContext(Size size, double[] parameters)
		{
			return new ContainerShapeContext(size, parameters);
		}
		internal override ShapeDescriptionBase CreateDescription(Func<string, string> getShapeName)
		{
			return ContainerShapeDescription.CreateTemplateShape(Id, getShapeName(Id), this);
		}
		internal override Rect GetDefaultEditorBounds(Size size, double[] parameters)
		{
			return ContainerShapeDescription.GetDefaultEditorBounds(size.Width, size.Height, parameters);
		}
		public ThicknessInfo GetActualPadding(Size size, double headerHeight, ThicknessInfo headerPadding, ThicknessInfo padding)
		{
			// With no expression, the default padding is computed from the size, header height and
			// paddings.
			if(ReferenceEquals(ActualPadding, null))
				return ContainerShapeDescription.GetDefaultActualPadding(size.Width, size.Height, headerHeight, headerPadding, padding);
			// The parameter array comes from the header height and paddings rather than from shape
			// parameters. Evaluation adds a padding builder and conversions between absolute and
			// ratio values tied to this size, and must produce a ThicknessInfo.
			var context = CreateShapeContext(size, ContainerShapeDescription.GetContainerParameters(headerHeight, headerPadding, padding).ToArray());
			return (ThicknessInfo)context.Evaluate(ActualPadding, new System.Collections.Generic.List<ICustomFunctionOperator> { new CreatePaddingFunction(), ContainerShapeContext.CreateToAbsoluteFunction(size), ContainerShapeContext.CreateToRatioFunction(size) });
		}
	}
}
