/*
 * Contract with one parameterless, void operation that synchronizes grids.
 */
namespace DevExpress.Xpf.Reports.UserDesigner.PivotGridDesigner.Native {
	public interface IPivotGridEditService {
		void SyncGrids();
	}
}
