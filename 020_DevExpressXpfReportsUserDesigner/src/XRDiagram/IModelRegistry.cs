/*
 * Generic registry that adds registration of TModelFactory factories to the non-generic
 * IModelRegistry.
 */
namespace DevExpress.Xpf.Reports.UserDesigner.XRDiagram {
	public interface IModelRegistry<TModelFactory> : IModelRegistry {
		void Register(TModelFactory factory);
	}
}
