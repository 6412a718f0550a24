/*
 * Names the keys for three chart designer popup templates: annotation, indicator and series.
 */
namespace DevExpress.Xpf.Reports.UserDesigner.Themes {
	public enum ChartDesignerThemeKeys {
		PopupAddAnnotationTemplate,
		PopupAddIndicatorTemplate,
		PopupAddSeriesTemplate,
	}
}
