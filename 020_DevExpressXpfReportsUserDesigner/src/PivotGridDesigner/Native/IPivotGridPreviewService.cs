/*
 * Contract for producing a WPF ImageSource as a pivot grid preview.
 */
using System.Windows.Media;

namespace DevExpress.Xpf.Reports.UserDesigner.PivotGridDesigner.Native {
	public interface IPivotGridPreviewService {
		ImageSource CreatePreviewImage();
	}
}
