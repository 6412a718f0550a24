/*
 * Pairs Sugiyama layout settings with page info, keeping the layered-layout options apart from
 * page placement for graph-level layout.
 */
namespace DevExpress.Diagram.Core.Layout.Native {
    public struct GraphSugiyamaLayoutSettings {
        public readonly SugiyamaLayoutSettings SugiyamaLayout;
        public readonly PageInfo PageInfo;
        public GraphSugiyamaLayoutSettings(SugiyamaLayoutSettings sugiyamaLayout, PageInfo pageInfo) {
            SugiyamaLayout = sugiyamaLayout;
            PageInfo = pageInfo;
        }
    }
}
