/*
 * Serves as the abstract base for shape templates, carrying an id, a default size and a
 * UseBackgroundAsForeground flag. The Size value is ignored by XML and written instead through a
 * string property converted by XmlConversions.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Xml.Serialization;
using DevExpress.Data;
using DevExpress.Diagram.Core.Localization;
using DevExpress.Diagram.Core.Native;
using DevExpress.Diagram.Core.TypeConverters;
namespace DevExpress.Diagram.Core.Shapes {
	public abstract class ShapeTemplateBase : ISupportId {
		[XmlAttribute]
		public string Id { get; set; }
		[XmlIgnore]
		public Size DefaultSize { get; set; }
		/// <summary>
		/// When the converted text equals "0,0", XmlSerializer omits the attribute, and a missing
		/// attribute leaves DefaultSize unset.
		/// </summary>
		[XmlAttribute(AttributeName = "DefaultSize")]
		[CLSCompliant(false)]
		[System.ComponentModel.DefaultValue("0,0")]
		[System.ComponentModel.DXHelpExcludeAttribute(true)]
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public string ___DefaultSize {
			get { return XmlConversions.SizeToString(DefaultSize); }
			set { DefaultSize = XmlConversions.SizeFromString(value); }
		}
		[DefaultValue(false)]
		[XmlAttribute]
		public bool UseBackgroundAsForeground { get; set; }
	}
}
