using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using BELROBEX.Common;
using BELROBEX.EvveLia;
using BELROBEX.EvveLia.ViewModel.HelperClasses;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;
using yWorks.Canvas.Model;
using yWorks.Support;
using yWorks.yFiles.UI;
using yWorks.yFiles.UI.Drawing;
using yWorks.yFiles.UI.LabelModels;
using yWorks.yFiles.UI.Model;

namespace BELROBEX.Gui.WizardGlueLink
{
    /// <summary>
    /// Class for basic edge drawings on irregular occasions and making them per selection/demand be clickable or not.
    /// </summary>
    public class FakeEdgeDrawer
    {
        #region Fields

        /// <summary>
        /// Cached copy of the style tag of the style base link.
        /// </summary>
        private DefaultLinkTag _saveTag;
            
        /// <summary>
        /// Stores the copy element to not mind what happens to the configured element used for caching.
        /// </summary>
        private IElement _saveCopyElement;

        /// <summary>
        /// Jedes fake ding was immer man dieser klasse gibt enthält elemente mit Address vom typ (link)address und value (des dictionaries) vom Datentyp edge
        /// </summary>
        public Dictionary<LinkAddress, IEdge> MyFakeEdges { get; private set; }

        /// <summary>
        /// Diejenigen fake edges , die man auswählen kann
        /// </summary>
        public Dictionary<LinkAddress, IEdge> CanSelectFakeEdges { get; private set; }

        /// <summary>
        /// Style tag used as template for the fake edges.
        /// Caches the default style tag to the next time.
        /// </summary>
        public DefaultLinkTag SaveTag
        {
            // The style is taken lazily on first access, since doing so briefly adds the style
            // base link to the graph.
            get
            {
                // Style tag caching
                if ( _saveTag == null )
                {
                    CacheStyleFromElement();
                }
                return _saveTag;
            }
        }

        /// <summary>
        /// Graph the fake edges are drawn into.
        /// </summary>
        private readonly IMyGraphBase _graphVm;
        
        /// <summary>
        /// Address of the link whose edge style is copied.
        /// </summary>
        private readonly Address _styleBaseAddress;

        #endregion

        /// <summary>
        /// Constructor for the class.
        /// </summary>
        /// <param name="graph">Used as the graph of the network visualisation for drawing new edges as an overlay in the graph(view).</param>
        /// <param name="styleBase">Used for copying the edge instrucations of i.e. thick opaque edges.</param>
        public FakeEdgeDrawer(IMyGraphBase graph, Address styleBase)
        {
            _graphVm = graph;
            MyFakeEdges = new Dictionary<LinkAddress, IEdge>();
            CanSelectFakeEdges = new Dictionary<LinkAddress, IEdge>();
            _styleBaseAddress = styleBase;
        }

        /// <summary>
        /// Creates a "FakeLink" (e.g. a user route) if there is none for the mapping yet.
        /// </summary>
        /// <param name="mapping">Must be a valid topology link address that identifies a full matched link between two ports existing in the network</param>
        /// <param name="canSelect">Sets the selectable property of the edge.</param>
        /// <returns>True if the edge was created.</returns>
        public bool CreateFakeEdge(LinkAddress mapping, bool canSelect = true)
        {
            // At most one fake edge per link address; a duplicate request returns false and leaves
            // the existing edge untouched.
            if (MyFakeEdges.ContainsKey(mapping)) return false;

            var entry = Statics.ItsIModel.ModelGetConfiguredElement<Port>(mapping.FirstEndPoint);  //get configuration from address
            var exit = Statics.ItsIModel.ModelGetConfiguredElement<Port>(mapping.SecondEndPoint);

            IModelItem entryNodeExists = null;
            IModelItem exitNodeExists = null;
            // The port lookups may leave the node null; in that case no edge is created and false
            // is returned.
            _graphVm.GetElementFromGraph(entry, ref entryNodeExists); //get corresponding node
            _graphVm.GetElementFromGraph(exit, ref exitNodeExists);

            // Each edge gets its own copy of the cached tag, so setting source, target and
            // selectability here does not alter the template.
            var copyTag = SaveTag.GetCopy(_saveCopyElement) as NetworkLinkTag;
            if (copyTag != null && entryNodeExists != null && exitNodeExists != null)
            {
                copyTag.SourceTag = ((ITagOwner) entryNodeExists).Tag as ModelItemTag;
                copyTag.TargetTag = ((ITagOwner) exitNodeExists).Tag as ModelItemTag;
                copyTag.CanSelectEdge = canSelect;
                var fakeEdge = _graphVm.ItsGraphVM.CreateEdge(entryNodeExists as IPort, exitNodeExists as IPort,
                    SaveTag.DefaultLinkStyle, copyTag);
                MyFakeEdges.Add(mapping, fakeEdge);
                // Selectable edges are tracked in both dictionaries, non-selectable ones only in
                // MyFakeEdges.
                if (canSelect) CanSelectFakeEdges.Add(mapping, fakeEdge);

                return true;
            }
            return false;
                
        }

        /// <summary>
        /// Returns a Fake Edge in the dictionary containing the edge entities and given a mapping
        /// </summary>
        /// <param name="mapping"> Points onto address of the fake edge to be found.</param>
        /// <returns>Returns null if not found.</returns>
        public IEdge GetEdge( LinkAddress mapping)
        {
            if (MyFakeEdges.ContainsKey(mapping))
            {
                return MyFakeEdges[mapping];
            }
            return null;
        }

        /// <summary>
        /// Returns a Tag given a mapping, if existing. Is sensitive to the EdgeStyle, so use SaveTag.GetCopy(Element) for a fresh (or unchanged) copy. Use the public property SaveTag as quick access.
        /// </summary>
        /// <param name="mapping">Points onto the tagged edge.</param>
        public NetworkLinkTag GetTag(LinkAddress mapping)
        {
            if (MyFakeEdges.ContainsKey(mapping))
            {
                return MyFakeEdges[mapping].Tag as NetworkLinkTag;
            }
            return null;
        }

        public void AddRedCross( LinkAddress mapping)
        {
            IEdge edge = GetEdge(mapping);
            if (edge != null)
            {
                AddRedCross(edge);
                // The status is set only when an edge exists for the mapping, because GetTag
                // returns null otherwise.
                GetTag(mapping).EdgeStatus = NetworkLinkTag.EnumEdgeStatus.eRedConnectionInfo;
            }
        }

        public void AddRedCross( List<LinkAddress> mapping )
        {
            // Iterates over a copy of the list, so a caller's list is never enumerated while being
            // changed.
            mapping.ToList().ForEach(AddRedCross);
        }

        public void AddRedCross(List<IElement> mapping)
        {
            mapping.ToList().ForEach(AddRedCross);
        }
        
        public void AddRedCross(IElement link)
        {
            IModelItem item = null;
            // Links that are not drawn in the graph are skipped silently.
            if (_graphVm.GetElementFromGraph(link, ref item))
            {
                AddRedCross(item as IEdge);
            }
        }

        /// <summary>
        /// Each call adds another label, so calling twice on one edge draws two crosses.
        /// </summary>
        public void AddRedCross(IEdge edge)
        {
            if (edge != null)
            {
                // Bold Arial at size 40 in red, placed at the centre of the edge.
                SimpleLabelStyle labelStyle = new SimpleLabelStyle(
                    new Typeface(new FontFamily("Arial"), new FontStyle(), FontWeights.Bold, new FontStretch()), 40, Brushes.Red);

		        _graphVm.ItsGraphVM.AddLabel(
                    edge, 
                    NinePositionsEdgeLabelModel.CenterCentered, 
                    labelStyle,
                    "X");
            }
        }

        /// <summary>
        /// Adding fake edges to the graph (doesn't need to add elements to the IModel)
        /// </summary>
        /// <param name="mappings">Join addresses.</param>
        /// <param name="canSelect">Set to true if you want the link to be selectable in the GUI.</param>
        public  void CreateFakeEdge(IEnumerable<LinkAddress> mappings, bool canSelect = true )
        {
            mappings.ToList().ForEach(m =>
            {
                CreateFakeEdge(m, canSelect);
            });
        }
        
        /// <summary>
        /// Both adds elements (ports) to graph and adds fake edges
        /// Attention: Only use this method if the link does not exist because it will double it and create an unwanted edge on top of the existing one.
        /// </summary>
        /// <param name="mapping">Address pair to insert (e.g. route</param>
        /// <param name="canSelect">Set to true to be selectable.</param>
        /// <returns>True if the edge was created.</returns>
        public bool AddLink(LinkAddress mapping, bool canSelect = true)
        {
            var entry = Statics.ItsIModel.ModelGetConfiguredElement<Port>(mapping.FirstEndPoint);
            var exit = Statics.ItsIModel.ModelGetConfiguredElement<Port>(mapping.SecondEndPoint);

            // Both endpoint nodes must already be in the graph; only missing ports are added to
            // them.
            if (entry != null && _graphVm.ElementInGraph(entry.GetNode()) && exit != null && _graphVm.ElementInGraph(exit.GetNode())) //add ports if they are not already existing
            {
                IModelItem entryNodeExists = null;
                if (!_graphVm.GetElementFromGraph(entry, ref entryNodeExists) || entryNodeExists == null)
                {
                    _graphVm.GraphAddElements(entry.GetNode(), new List<IElement>() {entry});
                }
                IModelItem exitNodeExists = null;
                if (!_graphVm.GetElementFromGraph(exit, ref exitNodeExists) || exitNodeExists == null)
                {
                    _graphVm.GraphAddElements(exit.GetNode(), new List<IElement>() {exit});
                }
                // Still returns false if the mapping already has a fake edge, even after ports
                // were added.
                return CreateFakeEdge(mapping, canSelect);
            }
            return false;
        }

        /// <summary>
        /// Both adds elements (ports) to graph and adds fake edges. This is an abuse of ForEach to control the overload "AddLink(LinkAddress)".
        /// </summary>
        public void AddLink(IEnumerable<LinkAddress> mappings, bool canSelect = true)
        {
            mappings.ToList().ForEach( m =>
            {
                AddLink(m, canSelect);
            });
        }

        /// <summary>
        /// Remove a fake edge that fits the Address if it is in the Graph/Dictionary.
        /// </summary>
        /// <param name="mapping">Address (i.e. route) to be removed</param>
        /// <returns>True if the edge was removed.</returns>
        public bool RemoveFakeEdge(LinkAddress mapping)
        {
            // The dictionaries are changed only when the edge is still in the graph; an edge
            // removed from the graph elsewhere stays in MyFakeEdges and this returns false.
            if (MyFakeEdges.ContainsKey(mapping) && _graphVm.ItsGraphVM.Edges.Contains(MyFakeEdges[mapping]))
            {
                _graphVm.ItsGraphVM.Remove(MyFakeEdges[mapping]);
                MyFakeEdges.Remove(mapping);
                // The selectable dictionary is a subset of MyFakeEdges, so it is cleaned up
                // together with it.
                if (CanSelectFakeEdges.ContainsKey(mapping)) CanSelectFakeEdges.Remove(mapping);
                return true;
            }
            else
            {
                return false;
            }
            
        }

        /// <summary>
        /// Removes a list of fakes Addresses (i.e. routes)
        /// </summary>
        /// <param name="mappings">List of Addresses</param>
        public void RemoveFakeEdge(IEnumerable<LinkAddress> mappings)
        {
            mappings.ToList().ForEach( m =>
            {
                RemoveFakeEdge(m);
            });
        }

        #region Helpers

        /// <summary>
        /// Temporarily adds the style base link to the graph so its tag carries the Edgy status and
        /// selectable flag, copies that tag, then removes the link again.
        /// </summary>
        private void CacheStyleFromElement()
        {
            //LINK ist nicht LinkAddress, sondern das ConfiguredObject i.e. ConfiguredLink
            _saveCopyElement = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredLink>(_styleBaseAddress);
            _graphVm.GraphAddElement(_saveCopyElement);
            _saveCopyElement.SetEdgeStatus(_graphVm, NetworkLinkTag.EnumEdgeStatus.eSelectableLink);
            _saveCopyElement.SetEdgeCanBeSelected(_graphVm, true);

            IModelItem saveCopyLink = null;
            _graphVm.GetElementFromGraph(_saveCopyElement, ref saveCopyLink);
            var currentTagOfSaveCopyLink = ((ITagOwner)saveCopyLink).Tag as NetworkLinkTag;
            
            // The copy is taken before the link is removed, as the tag is read from the graph
            // item.
            _saveTag = ((DefaultLinkTag)currentTagOfSaveCopyLink).GetCopy(_saveCopyElement);
            _graphVm.GraphRemoveElement(_saveCopyElement);
        }
                                                                        
        #endregion
    }

    public static class ViewModelExtensionMethods
    {
        /// <summary>
        /// Assumes the link's address is a LinkAddress; returns both endpoint addresses, first
        /// endpoint first.
        /// </summary>
        public static List<Address> Ports ( this ConfiguredLink link) 
        {
            var address = link.ElementAddress as LinkAddress;
            return new List<Address>() {address.FirstEndPoint, address.SecondEndPoint };
        }

        /// <summary>
        /// Duplicate keys in the sequence make this throw, as with Enumerable.ToDictionary.
        /// </summary>
        public static Dictionary<T1, T2> ToDictionary<T1, T2>( this IEnumerable<KeyValuePair<T1, T2>> kvps) 
        {
            return kvps.ToDictionary(x => x.Key, x => x.Value);
        }
    }
}
