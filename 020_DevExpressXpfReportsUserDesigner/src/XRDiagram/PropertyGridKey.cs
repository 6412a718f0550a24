/*
 * Flags enum marking where a property is hidden. Common is zero, so it means that no hide bit is
 * set.
 */
using System;

namespace DevExpress.Xpf.Reports.UserDesigner.XRDiagram {
	[Flags]
	public enum PropertyGridKey {
		Common = 0,
		HideInChartDesignerPropertiesTab = 0x01 << 0,
		HideInChartDesignerOptionsTab  = 0x01 << 1,
		/// <summary>
		/// Worked value: 1 | 2 = 3. HasFlag with this value is true only when both bits are set.
		/// </summary>
		HideInChartDesigner = HideInChartDesignerPropertiesTab | HideInChartDesignerOptionsTab,
	}
}
