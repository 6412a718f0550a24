using System.Collections.Generic;
using yWorks.yFiles.UI.Model;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// The graph layout of the configuration views.
    /// </summary>
    public interface ILayoutConfig : ILayoutDefault
    {
        void DoItsLayoutOrtho(IEnumerable<INode> nodes = null, IEnumerable<INode> hierarchyNodes = null, int animationTime = 300);
        void DoItsLayoutCircle(IEnumerable<INode> nodes = null, IEnumerable<INode> hierarchyNodes = null, int animationTime = 300, int minimalNodeDistance = 50);
        void DoItsLayoutOrganic(IEnumerable<INode> nodes = null, IEnumerable<INode> hierarchyNodes = null, int animationTime = 300, int minimalNodeDistance = 50);
        void DoItsLayoutHierarchyNodes(IEnumerable<INode> hierarchyNodes, int animationTime = 300);
        void DoItsLayoutDirectEdge(IEnumerable<IEdge> edges = null, int animationTime = 300);
        void DoItsLayoutOrthoEdge(IEnumerable<IEdge> edges = null, int animationTime = 300);
        void DoItsLayoutOrganicEdge(IEnumerable<IEdge> edges = null, int animationTime = 300);
        void DoItsLayoutParallelEdge(IEnumerable<IEdge> edges = null, int animationTime = 300);
    }
}
