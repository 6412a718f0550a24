/*
 * Keeps graph layouts in memory under their layout names, with case-insensitive keys, together
 * with the name of the default layout. GraphsLayoutService reads and writes this cache to avoid
 * database round trips, and Clear resets both the layouts and the default name.
 */
using System;
using System.Collections.Generic;

namespace BELROBEX.GUIModel
{
    public class GraphsLayoutCache : IGraphsLayoutCache
    {
        #region Private Fields

        /// <summary>
        /// OrdinalIgnoreCase makes "Main" and "MAIN" share one entry, which matches the
        /// case-insensitive default-name comparisons in the service.
        /// </summary>
        private readonly Dictionary<string, GraphLayoutInfo> graphsLayoutInfo =
            new Dictionary<string, GraphLayoutInfo>(StringComparer.OrdinalIgnoreCase);

        #endregion Private Fields

        #region Public Properties

        public string DefaultLayoutName { get; set; }

        public bool DefaultLayoutNameCached => !string.IsNullOrWhiteSpace(DefaultLayoutName);

        #endregion Public Properties

        #region Public Methods

        public void AddGraphLayoutInfo(string graphName, GraphLayoutInfo graphLayoutInfo)
        {
            // The indexer overwrites an existing entry instead of throwing on a duplicate name.
            graphsLayoutInfo[graphName] = graphLayoutInfo;
        }

        public void RemoveGraphLayoutInfo(string graphName)
        {
            graphsLayoutInfo.Remove(graphName);
        }

        public GraphLayoutInfo GetGraphLayoutInfo(string graphName)
        {
            // A missing name gives null rather than a KeyNotFoundException.
            if (!graphsLayoutInfo.ContainsKey(graphName))
            {
                return null;
            }

            return graphsLayoutInfo[graphName];
        }

        public bool ContainsGraphLayoutInfo(string graphName)
        {
            return graphsLayoutInfo.ContainsKey(graphName);
        }

        public void Clear()
        {
            graphsLayoutInfo.Clear();
            DefaultLayoutName = null;
        }

        #endregion Public Methods
    }
}
