/*
 * Describes a theme: an Id, a color palette, effects and font settings that are serialized as XML
 * attributes. The constructor sets the same defaults that DefaultValue declares, so a theme whose
 * omitted attributes are skipped in XML still loads with size 10, container size 12 and Calibri.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Windows.Markup;
namespace DevExpress.Diagram.Core.Themes
{
	/// <summary>
	/// XAML child content is assigned to ColorPalette.
	/// </summary>
	[ContentProperty("ColorPalette")]
	public class Theme : ISupportId
	{
		#region Constants
		const double DefaultFontSize = 10d;
		const double DefaultContainerFontSize = 12d;
		#endregion

		/// <summary>
		/// XmlSerializer does not apply DefaultValue when reading, so these assignments supply the
		/// values for omitted attributes.
		/// </summary>
		public Theme()
		{
			FontSize = DefaultFontSize;
			ContainerFontSize = DefaultContainerFontSize;
			FontFamily = new FontFamilyInfo("Calibri");
		}

		[XmlAttribute]
		public string Id { get; set; }
		/// <summary>
		/// ColorPalette and Effects have no attribute mapping, so they are written as child
		/// elements, and they stay null unless set.
		/// </summary>
		public ColorPalette ColorPalette { get; set; }
		[DefaultValue(DefaultFontSize), XmlAttribute]
		public double FontSize { get; set; }
		[DefaultValue(DefaultContainerFontSize), XmlAttribute]
		public double ContainerFontSize { get; set; }
		[XmlIgnore]
		public FontFamilyInfo FontFamily { get; set; }
		public EffectCollection Effects { get; set; }
		/// <summary>
		/// FontFamily is carried as this string attribute; XmlSerializer leaves it out when the
		/// text is "Calibri".
		/// </summary>
		[DefaultValue("Calibri"), XmlAttribute(AttributeName = "FontFamily"), DXHelpExclude(true), EditorBrowsable(EditorBrowsableState.Never), CLSCompliant(false)]
		public string ___FontFamily { get { return XmlConversions.FontFamilyInfoToString(FontFamily); } set { FontFamily = XmlConversions.FontFamilyInfoFromString(value); } }
	}
}
