/*
 * Defines an arc segment whose size is a CriteriaOperator expression plus a sweep direction,
 * inheriting its end point from Segment. The expression is kept out of XML, and its string form is
 * converted through XmlConversions on every access.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Xml.Serialization;
using DevExpress.Data.Filtering;
using DevExpress.Diagram.Core.TypeConverters;

namespace DevExpress.Diagram.Core.Shapes {
	public sealed class Arc : Segment {
		[XmlIgnore]
		[TypeConverter(typeof(CriteriaOperatorConverter))]
		public CriteriaOperator Size { get; set; }
		/// <summary>
		/// An empty string equals the DefaultValue, so XmlSerializer leaves the attribute out.
		/// </summary>
		[CLSCompliant(false)]
		[System.Xml.Serialization.XmlAttribute(AttributeName="Size")]
		[System.ComponentModel.DXHelpExcludeAttribute(true)]
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		[System.ComponentModel.DefaultValue("")]
		public string ___Size {
			get { return XmlConversions.CriteriaOperatorToString(Size); }
			set { Size = XmlConversions.CriteriaOperatorFromString(value); }
		}
		/// <summary>
		/// DefaultValue only controls serialization and designers; it does not initialize the
		/// property.
		/// </summary>
		[XmlAttribute]
		[DefaultValue(SweepDirectionKind.Counterclockwise)]
		public SweepDirectionKind Direction { get; set; }
	}
}
