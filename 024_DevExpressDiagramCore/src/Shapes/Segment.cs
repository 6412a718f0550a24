/*
 * Serves as the base for shape segments, holding X and Y as CriteriaOperator expressions. Each
 * expression is excluded from XML and mirrored by a string attribute property. That property
 * converts through XmlConversions on every get and set, so the string and the expression never
 * diverge.
 */
using System;
using System.Windows;
using System.Xml.Serialization;
using DevExpress.Data.Filtering;
using DevExpress.Diagram.Core.TypeConverters;

namespace DevExpress.Diagram.Core.Shapes {
	public class Segment {
		[System.Xml.Serialization.XmlIgnore]
		[System.ComponentModel.TypeConverter(typeof(CriteriaOperatorConverter))]
		public CriteriaOperator X { get; set; }
		/// <summary>
		/// A read converts the current X to text, and a write replaces X with the parsed
		/// expression. An empty string matches DefaultValue and is left out of the XML.
		/// </summary>
		[CLSCompliant(false)]
		[XmlAttribute(AttributeName="X")]
		[System.ComponentModel.DefaultValue("")]
		[System.ComponentModel.DXHelpExcludeAttribute(true)]
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public string ___X {
			get { return XmlConversions.CriteriaOperatorToString(X); }
			set { X = XmlConversions.CriteriaOperatorFromString(value); }
		}
		[System.Xml.Serialization.XmlIgnore]
		[System.ComponentModel.TypeConverter(typeof(CriteriaOperatorConverter))]
		public CriteriaOperator Y { get; set; }
		/// <summary>
		/// Follows the same pattern as ___X, but for Y, with the same empty-string default.
		/// </summary>
		[CLSCompliant(false)]
		[System.Xml.Serialization.XmlAttribute(AttributeName="Y")]
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		[System.ComponentModel.DXHelpExcludeAttribute(true)]
		[System.ComponentModel.DefaultValue("")]
		public string ___Y {
			get { return XmlConversions.CriteriaOperatorToString(Y); }
			set { Y = XmlConversions.CriteriaOperatorFromString(value); }
		}
	}
}
