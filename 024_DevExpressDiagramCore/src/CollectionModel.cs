/*
 * Presents each element of a list as its own multi-model. Indexed access goes to GetItemByKey,
 * which builds a model for the element at that index and caches it against the element object, so
 * repeated reads return the same model for as long as the element lives.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using DevExpress.Diagram.Core.Native;
namespace DevExpress.Diagram.Core {
    public sealed class CollectionModel<TRoot, TList, TItem> : DevExpress.Utils.BridgeList<IMultiModel, TItem>, IMultiModel where TList : IList<TItem> {
        readonly PropertiesProvider<TRoot, TList> propertiesProvider;
        ConditionalWeakTable<object, IMultiModel> cache = new ConditionalWeakTable<object, IMultiModel>();
        /// <summary>
        /// Single() requires the provider to hold exactly one value, which becomes the underlying
        /// list; any other count throws.
        /// </summary>
        public CollectionModel(PropertiesProvider<TRoot, TList> propertiesProvider) : base(propertiesProvider.Values.Single()) {
            this.propertiesProvider = propertiesProvider;
        }
        IPropertiesProvider IMultiModel.PropertiesProvider {
            get { return propertiesProvider; }
        }
        protected override IMultiModel GetItemByKey(TItem key, int index) {
            return GetItem(index);
        }
        IMultiModel GetItem(int index) {
            // The cache is keyed by the element's reference, but the factory ignores its argument
            // and builds the model from the index instead.
            return cache.GetValue(keys[index],
                key=> GetItemCore(index));
        }
        IMultiModel GetItemCore(int index) {
            var item = keys[index];
            return MultiPropertyHelper.CreateMultimodel(propertiesProvider.MainComponent, propertiesProvider.Components, propertiesProvider.Context.ChangeType(x => item));
        }
        public override string ToString() {
            return propertiesProvider.ToString();
        }
    }
}
