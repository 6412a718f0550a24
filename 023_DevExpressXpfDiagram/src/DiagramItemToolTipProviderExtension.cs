/*
 * Markup extension that builds a SuperTip: a header with the localized caption, followed by the
 * key gesture in parentheses when one is set, and a body item with the localized description only
 * when DescriptionId has a value.
 */
using System;
using System.Text;
using System.Windows.Markup;
using DevExpress.Xpf.Core;
using DevExpress.Diagram.Core.Localization;
namespace DevExpress.Xpf.Diagram {
	public class DiagramItemToolTipProviderExtension : MarkupExtension {
		public override object ProvideValue(IServiceProvider serviceProvider) {
			var toolTip = new SuperTip();
			toolTip.Items.Add(new SuperTipHeaderItem {
				Content = DiagramControlLocalizer.GetString(CaptionId.Value) + (
					string.IsNullOrEmpty(KeyGesture) ? string.Empty : string.Format(" ({0})", KeyGesture.Replace("OemPeriod", ".").Replace("OemComma", ","))
				)
			});
			if (DescriptionId.HasValue)
				toolTip.Items.Add(new SuperTipItem() { Content = DiagramControlLocalizer.GetString(DescriptionId.Value) });
			return toolTip;
		}
		public DiagramControlStringId? CaptionId { get; set; }
		public DiagramControlStringId? DescriptionId { get; set; }
		public string KeyGesture { get; set; }
	}
}
