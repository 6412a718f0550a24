/*
 * Coordinates named graph layouts between the in-memory cache and the database reached through
 * Statics, and tracks which layout is the default. Rename, delete and persisted saves call the
 * database first and touch the cache only after that call succeeds, so a failed call leaves the
 * cache as it was. LoadLayout reads the cache first and fills it from the database on a miss.
 * GraphLayoutChanged fires after a save that updates the cache, and DefaultGraphChanged fires
 * after the default changes. Methods that take a layout name fail on a blank one.
 */
using System;

namespace BELROBEX.GUIModel
{
    public class GraphsLayoutService : IGraphsLayoutService
    {
        public IGraphsLayoutCache Cache { get; }

        public event EventHandler<GraphChangedEventArgs> DefaultGraphChanged;

        /// <summary>
        /// Raised only at the end of SetDefaultLayout, after the cache already holds the new name.
        /// </summary>
        protected virtual void OnDefaultGraphChanged(GraphChangedEventArgs graphChangedEventArgs)
        {
            DefaultGraphChanged?.Invoke(this, graphChangedEventArgs);
        }

        public event EventHandler<GraphChangedEventArgs> GraphLayoutChanged;

        protected virtual void OnGraphLayoutChanged(GraphChangedEventArgs graphChangedEventArgs)
        {
            GraphLayoutChanged?.Invoke(this, graphChangedEventArgs);
        }

        public GraphsLayoutService(IGraphsLayoutCache cache)
        {
            Cache = cache;
        }

        public bool SaveLayout(string layoutName, GraphLayoutInfo graphLayoutInfo, bool persist)
        {
            // A blank name or null info fails without touching the cache or the database.
            if (string.IsNullOrWhiteSpace(layoutName) || graphLayoutInfo == null)
            {
                return false;
            }
            
            // Optimization exit: the same graph layout info has been cached
            if (!persist && Cache.ContainsGraphLayoutInfo(layoutName) &&
                Cache.GetGraphLayoutInfo(layoutName).TimeStamp == graphLayoutInfo.TimeStamp)
            {
                // With persist false, equal timestamps skip the cache update and
                // GraphLayoutChanged.
                return true;
            }

            // Only a persisted save writes the serialized layout to the database. If that write
            // fails, the method returns false before the cache or the event is touched. A
            // non-persisted save updates only the cache.
            if (persist && !Statics.ItsIModel.SaveGuiViewToDataBase(layoutName, graphLayoutInfo.Serialize()))
            {
                return false;
            }
            
            Cache.AddGraphLayoutInfo(layoutName, graphLayoutInfo);
            
            // Raised for both persisted and cache-only saves, but not when the timestamp shortcut
            // above returned early.
            OnGraphLayoutChanged(new GraphChangedEventArgs(layoutName));

            return true;
        }

        public GraphLayoutInfo LoadLayout(string layoutName)
        {
            if (string.IsNullOrWhiteSpace(layoutName))
            {
                return null;
            }
            
            // A cached layout is returned as stored, without asking the database for newer data.
            if (Cache.ContainsGraphLayoutInfo(layoutName))
            {
                return Cache.GetGraphLayoutInfo(layoutName);
            }

            // On a database miss the method returns null and caches nothing, so the next call
            // queries the database again.
            if (!Statics.ItsIModel.RetrieveGuiViewFromDataBase(layoutName, out var viewData))
            {
                return null;
            }

            var layoutInfo = GraphLayoutInfo.FromGuiViewData(viewData);
            
            Cache.AddGraphLayoutInfo(layoutName, layoutInfo);
            
            return layoutInfo;
        }

        public bool RenameLayout(string oldLayoutName, string newLayoutName)
        {
            if (string.IsNullOrWhiteSpace(oldLayoutName) || string.IsNullOrWhiteSpace(newLayoutName))
            {
                return false;
            }
            
            // The database rename comes first; if it fails, neither the cache nor the default name
            // changes.
            if (!Statics.ItsIModel.RenameGuiView(oldLayoutName, newLayoutName))
            {
                return false;
            }
            
            // Moves a cached entry to the new name. An uncached layout is not touched here and is
            // loaded under its new name on demand.
            if (Cache.ContainsGraphLayoutInfo(oldLayoutName))
            {
                var graphLayoutInfo = Cache.GetGraphLayoutInfo(oldLayoutName);

                Cache.RemoveGraphLayoutInfo(oldLayoutName);
                Cache.AddGraphLayoutInfo(newLayoutName, graphLayoutInfo);
            }
            
            // If the renamed layout was the default, the default is moved to the new name and
            // persisted, which also raises DefaultGraphChanged. The result of that call does not
            // change what RenameLayout returns.
            if (Cache.DefaultLayoutNameCached && Cache.DefaultLayoutName.Equals(oldLayoutName, StringComparison.OrdinalIgnoreCase))
            {
                SetDefaultLayout(newLayoutName, true);
            }

            return true;
        }

        public bool RemoveLayout(string layoutName)
        {
            if (string.IsNullOrWhiteSpace(layoutName))
            {
                return false;
            }
            
            if (!Statics.ItsIModel.DeleteGuiViewFromDataBase(layoutName))
            {
                return false;
            }
            
            // Dictionary.Remove just returns false for an uncached name, so no check is needed
            // first.
            Cache.RemoveGraphLayoutInfo(layoutName);
            
            return true;
        }

        public bool SetDefaultLayout(string layoutName, bool persist)
        {
            if (string.IsNullOrWhiteSpace(layoutName))
            {
                return false;
            }

            // If the name already matches the cached default, ignoring case, the method returns
            // true at once: no database call and no event.
            if (Cache.DefaultLayoutNameCached && Cache.DefaultLayoutName.Equals(layoutName, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            
            if (persist)
            {
                // MethodResult starts as OK, and SetDefaultGuiView reports its outcome through the
                // ref parameter. On failure the cached default stays unchanged.
                var result = Common.MethodResult.OK;
                Statics.IWCF_DBS.SetDefaultGuiView(layoutName, Statics.UserCookie, ref result);
                if (!result.Success)
                {
                    return false;
                }
            }
            
            Cache.DefaultLayoutName = layoutName;
            
            OnDefaultGraphChanged(new GraphChangedEventArgs(layoutName));

            return true;
        }

        public bool GetDefaultLayout(out string layoutName)
        {
            // The database is queried only while no usable default is cached. If the query fails,
            // or returns a blank name, layoutName ends up null or blank and the method returns
            // false, so the next call queries again.
            if (!Cache.DefaultLayoutNameCached && Statics.ItsIModel.RetrieveDefaultGuiViewFromDataBase(out var defaultLayoutName))
            {
                Cache.DefaultLayoutName = defaultLayoutName;
            }

            layoutName = Cache.DefaultLayoutName;

            return !string.IsNullOrWhiteSpace(layoutName);
        }

        public bool HasDefaultLayout()
        {
            // Has the same side effect as GetDefaultLayout: it may query the database and cache
            // the default name.
            return GetDefaultLayout(out var layoutName);
        }
    }
}
