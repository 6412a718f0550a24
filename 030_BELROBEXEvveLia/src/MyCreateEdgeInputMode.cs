using yWorks.Support.Extensions;
using System.Collections.Generic;
using yWorks.Canvas.Geometry.Structs;
using yWorks.Canvas.Model;
using yWorks.Support.Structs;
using yWorks.yFiles.Algorithms;
using yWorks.yFiles.UI.Input;
using yWorks.yFiles.UI.Model;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// Provides interactive creation of new edges, setting source and target candidates for modds that have a tag speicfyign alloawed actions.
    /// 
    /// </summary>
    public class MyCreateEdgeInputMode : CreateEdgeInputMode
    {
        #region "Construction"
        /// <summary>
        /// Creates a new instance of <see cref="MyCreateEdgeInputMode"/>.
        /// </summary>
        public MyCreateEdgeInputMode()
        {
            // The dragged edge end snaps to target candidates, and snapping is forced, so the end
            // lands on a candidate.
            SnapToTargetCandidate = true;
            ForceSnapToCandidate = true;
        }
        #endregion

        #region "Public Event"
        /// <summary>
        /// Raised after the base cancellation has run, with empty arguments.
        /// </summary>
        public event System.EventHandler EdgeCreationCancelled;
        /// <summary>
        /// If needed, the client can obtain the node candidate which will become a target.
        /// </summary>
        public event System.EventHandler TargetCandidateUpdate;
        #endregion

        #region "Protected methods for managing edge creation by user"
        /// <summary>
        /// Called internally whenever the edge creation is canceled by the user.
        /// </summary>
        protected override void Cancel(yWorks.Support.Transition test)
        {
            // The base runs first, so handlers are called only after the base has processed the
            // cancellation.
            base.Cancel(test);
            // A local copy keeps a handler that unsubscribes between the check and the call from
            // causing a null invocation.
            System.EventHandler handler = EdgeCreationCancelled;
            if (handler != null)
            {
                handler(this, System.EventArgs.Empty);
            }
        }

        /// <summary>
        ///Templatemethod that returns the source candidate for a potential edge in the underlying model.
        ///The default implementations return the port candidate spcify ~base on FindItem fcuntion equal ot hteh location of the candidate.
        /// </summary>
        /// <param name="provider">The port candidate provider.</param>
        /// <param name="location">The location in world coordinates.</param>
        /// <param name="resolveCandidates">True to resolve the candidates; false to keep them unresolved.</param>
        /// <returns>The candidate or null.</returns>
        /// <see cref="IPortCandidateProvider.GetSourceCandidate"/>
        protected override IPortCandidate GetSourcePortCandidate(IPortCandidateProvider provider, PointD location, bool resolveCandidates)
        {
            // Get the editor and highlight- and selection-models from the EditorInputMode
            GraphEditorInputMode graphEditorInputMode = InputModeContext.Get<GraphEditorInputMode>();
            HighlightPaintManager<IModelItem> highlightModel = InputModeContext.Get<HighlightPaintManager<IModelItem>>();
            // Without either service the port cannot be checked, so no edge starts.
            if (graphEditorInputMode == null || highlightModel == null)
            {
                return null;
            }

            // Find the element at the given location,that have the port type
            IPort portElement = graphEditorInputMode.FindItem(location, GraphItemTypes.Port) as IPort;

            // Only ports start edges; a hit on a node, an edge or empty space gives null here.
            if (portElement == null)
            {
                return null;
            }

            // Ports without a TwoStylesPortTag never start an edge.
            TwoStylesPortTag tag = portElement.Tag as TwoStylesPortTag;

            // The port must allow the action and must not be selected; the base then picks the
            // actual candidate at the location.
            if(tag != null)
            {
                // Candidate is an unselected port that allows the action -> return candidate
                if(tag.ActionAllowed && !highlightModel.SelectionModel.IsSelected(portElement))
                    return base.GetSourcePortCandidate(provider, location, resolveCandidates);
            }
          
            // Null means no edge creation starts at this location.
            return null;
        }

        /// <summary>
        /// Returns the target candidate to be used if the candidate resolving detects a potential target candidate.  Ranking the closest target candidate which is a port.
        /// </summary>
        /// <param name="candidates">The candidates from the provider.</param>
        /// <param name="location">The location in world coordinates.</param>
        /// <returns>The candidate or <c>null</c>.</returns>
        protected override IPortCandidate GetClosestTargetCandidate(IEnumerable<IPortCandidate> candidates, PointD location)
        {
            // The event fires only for a non-null candidate, so clients never receive a null port.
            IPortCandidate nearestPortCandidate = base.GetClosestTargetCandidate(candidates, location);
            // The arguments are ItemEventArgs<IPort> carrying the candidate's port, although the
            // event is a plain EventHandler; handlers cast the arguments to read it.
            if( nearestPortCandidate != null && TargetCandidateUpdate != null)
            {
                // Notify the client of change of target candidate
                TargetCandidateUpdate(this, new ItemEventArgs<IPort>(nearestPortCandidate.GetInstance()));
            }
            return nearestPortCandidate;
        }
    }
    #endregion
}
