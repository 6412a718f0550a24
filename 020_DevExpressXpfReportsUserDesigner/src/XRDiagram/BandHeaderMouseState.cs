/*
 * Three mouse states for a band header: normal, hover and focused.
 */
namespace DevExpress.Xpf.Reports.UserDesigner.XRDiagram {
	public enum BandHeaderMouseState {
		Normal,
		Hover,
		Focused
	}
}
