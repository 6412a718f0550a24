/*
 * Holds a theme's eight colors: six accents plus a dark and a light one. Each color is a
 * System.Drawing.Color marked XmlIgnore and paired with a string proxy that XmlSerializer writes
 * as an attribute of the same name, converted through XmlConversions. The proxies have no
 * DefaultValue, so all eight attributes are written on every save. Accents gives the six accent
 * colors as one sequence.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;
namespace DevExpress.Diagram.Core.Themes
{
	public sealed class ColorPalette
	{
		[XmlIgnore]
		public Color Accent1 { get; set; }
		[XmlIgnore]
		public Color Accent2 { get; set; }
		[XmlIgnore]
		public Color Accent3 { get; set; }
		[XmlIgnore]
		public Color Accent4 { get; set; }
		[XmlIgnore]
		public Color Accent5 { get; set; }
		[XmlIgnore]
		public Color Accent6 { get; set; }
		[XmlIgnore]
		public Color Dark { get; set; }
		[XmlIgnore]
		public Color Light { get; set; }
		/// <summary>
		/// Reading and writing go through XmlConversions, so the attribute text format is whatever
		/// ColorToString produces and ColorFromString accepts.
		/// </summary>
		[XmlAttribute(AttributeName = "Accent1"), DXHelpExclude(true), EditorBrowsable(EditorBrowsableState.Never), CLSCompliant(false)]
		public string ___Accent1 { get { return XmlConversions.ColorToString(Accent1); } set { Accent1 = XmlConversions.ColorFromString(value); } }
		[XmlAttribute(AttributeName = "Accent2"), DXHelpExclude(true), EditorBrowsable(EditorBrowsableState.Never), CLSCompliant(false)]
		public string ___Accent2 { get { return XmlConversions.ColorToString(Accent2); } set { Accent2 = XmlConversions.ColorFromString(value); } }
		[XmlAttribute(AttributeName = "Accent3"), DXHelpExclude(true), EditorBrowsable(EditorBrowsableState.Never), CLSCompliant(false)]
		public string ___Accent3 { get { return XmlConversions.ColorToString(Accent3); } set { Accent3 = XmlConversions.ColorFromString(value); } }
		[XmlAttribute(AttributeName = "Accent4"), DXHelpExclude(true), EditorBrowsable(EditorBrowsableState.Never), CLSCompliant(false)]
		public string ___Accent4 { get { return XmlConversions.ColorToString(Accent4); } set { Accent4 = XmlConversions.ColorFromString(value); } }
		[XmlAttribute(AttributeName = "Accent5"), DXHelpExclude(true), EditorBrowsable(EditorBrowsableState.Never), CLSCompliant(false)]
		public string ___Accent5 { get { return XmlConversions.ColorToString(Accent5); } set { Accent5 = XmlConversions.ColorFromString(value); } }
		[XmlAttribute(AttributeName = "Accent6"), DXHelpExclude(true), EditorBrowsable(EditorBrowsableState.Never), CLSCompliant(false)]
		public string ___Accent6 { get { return XmlConversions.ColorToString(Accent6); } set { Accent6 = XmlConversions.ColorFromString(value); } }
		[XmlAttribute(AttributeName = "Dark"), DXHelpExclude(true), EditorBrowsable(EditorBrowsableState.Never), CLSCompliant(false)]
		public string ___Dark { get { return XmlConversions.ColorToString(Dark); } set { Dark = XmlConversions.ColorFromString(value); } }
		[XmlAttribute(AttributeName = "Light"), DXHelpExclude(true), EditorBrowsable(EditorBrowsableState.Never), CLSCompliant(false)]
		public string ___Light { get { return XmlConversions.ColorToString(Light); } set { Light = XmlConversions.ColorFromString(value); } }
		/// <summary>
		/// A new array is built on each call, in order Accent1 to Accent6, so later changes to the
		/// colors are not reflected in a sequence already taken; Dark and Light are not included.
		/// </summary>
		public IEnumerable<Color> Accents { get { return new[] { Accent1, Accent2, Accent3, Accent4, Accent5, Accent6 }; } }
	}
}
