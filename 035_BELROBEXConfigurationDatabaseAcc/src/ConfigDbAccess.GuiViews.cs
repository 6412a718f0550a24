/*
 * Reads and writes the stored GUI view layout: views, the nodes and groups placed on a view, view
 * links and link bends. Every method first asks GetDatabaseContext for the context that belongs to
 * contextId and works only if result.Success is set and the context is non-null. Changes are
 * staged with field assignments, InsertOnSubmit or DeleteOnSubmit and written by one SubmitChanges
 * call per method. Exceptions raised inside each method body are caught and become a
 * generalExceptionInMethod entry on the caller's ref MethodResult plus an Error log line, so
 * callers must check result or the returned sentinel (null or -1) rather than expect an exception.
 * Several methods time themselves with a Stopwatch and log the elapsed milliseconds at Debug
 * level.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using BELROBEX.Common;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    public partial class ConfigDbAccess : IConfigDbAccess, IDisposable
    {
        /// <summary>
        /// Copies only View_Background and View_Background_Scale from guiView onto the stored view
        /// with the same View_Name; guiView serves as a carrier for the name and the two values,
        /// and none of its other fields are written. No row is ever inserted here.
        /// </summary>
        public void UpdateGuiViewBackGroundSettings(int contextId, Belrobex_Gui_View guiView, ref MethodResult result)
        {
            try
            {
                var databaseContext = GetDatabaseContext(contextId, ref result);

                // On a failed context lookup this else branch adds its own
                // generalExceptionInMethod entry, on top of whatever GetDatabaseContext put into
                // result.
                if (result.Success && (databaseContext != null))
                {
                    // ToList runs the query once and keeps every row with that name; when names
                    // repeat, only the first one returned is updated, and without an OrderBy that
                    // order is whatever the store gives.
                    var views = databaseContext.Belrobex_Gui_Views.Where(i => i.View_Name == guiView.View_Name).ToList();
                    if (views.Count != 0)
                    {
                        var vista = views[0];
                        vista.View_Background = guiView.View_Background;
                        vista.View_Background_Scale = guiView.View_Background_Scale;

                        // The assignments above change only the tracked entity in memory; without
                        // SubmitChanges nothing reaches the database.
                        databaseContext.SubmitChanges();
                    }
                    else
                    {
                        // No view with that name: the method records the same generic error code
                        // as for a missing context, with only the method name as argument, and
                        // logs at Debug rather than Error.
                        result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod,
                            new object[] { "UpdateGuiViewBackGroundSettings" }));
                        Logging.Write(KnownTracer.Database, TracingLevel.Debug, "UpdateGuiViewBackGroundSettings");
                    }
                }
                else
                {
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod,
                        new object[] { "UpdateGuiViewBackGroundSettings" }));
                    Logging.Write(KnownTracer.Database, TracingLevel.Debug, "UpdateGuiViewBackGroundSettings");
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod,
                    new object[] { "UpdateGuiViewBackGroundSettings", ex.Message}));
                // The log text appends the inner exception's full ToString, including its stack
                // trace, when one exists, so the Error entry holds more detail than the
                // MethodResult argument.
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "UpdateGuiViewBackGroundSettings : {0}", new []{ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")});
            }
        }

        /// <summary>
        /// Makes viewName the default view by setting View_Default_View to true on every row with
        /// that name and to false on every other row, then commits both passes in one
        /// SubmitChanges. If no row has that name, every view ends up false, which leaves the table
        /// as ResetDefaultGuiView would; if several rows share the name, all of them become
        /// default. A failed context lookup adds no error code in this method.
        /// </summary>
        public void SetDefaultGuiView(int contextId, string viewName, ref MethodResult result)
        {
            try
            {
                var databaseContext = GetDatabaseContext(contextId, ref result);
                if (result.Success && (databaseContext != null))
                {
                    foreach (var view in databaseContext.Belrobex_Gui_Views.Where(gv => gv.View_Name == viewName))
                    {
                        view.View_Default_View = true;
                    }
                    // This second pass clears the flag on the previous default; without it two
                    // different views could be flagged and GetDefaultGuiView would return
                    // whichever comes first.
                    foreach (var view in databaseContext.Belrobex_Gui_Views.Where(gv => gv.View_Name != viewName))
                    {
                        view.View_Default_View = false;
                    }
                    // One commit for both passes, so an exception during submit leaves neither the
                    // new flag nor the cleared ones written by this call.
                    databaseContext.SubmitChanges();

                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod,
                    new object[] { "SetDefaultGuiView", ex.Message }));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "SetDefaultGuiView : {0}", new[] { ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "") });
            }
        }

        /// <summary>
        /// Clears View_Default_View on every stored view by loading the whole table and committing
        /// once; afterwards GetDefaultGuiView finds no flagged row and reports GuiViewNotFound.
        /// </summary>
        public void ResetDefaultGuiView(int contextId, ref MethodResult result)
        {
            try
            {
                var databaseContext = GetDatabaseContext(contextId, ref result);
                if (result.Success && (databaseContext != null))
                {
                    foreach (var view in databaseContext.Belrobex_Gui_Views)
                    {
                        view.View_Default_View = false;
                    }
                    databaseContext.SubmitChanges();
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod,
                    new object[] { "ResetDefaultGuiView", ex.Message }));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "ResetDefaultGuiView : {0}", new[] { ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "") });
            }
        }

        /// <summary>
        /// Returns the first view whose View_Default_View is true, or null in three cases: no
        /// flagged row (GuiViewNotFound is added), no usable context (nothing is added here), or an
        /// exception (generalExceptionInMethod is added and logged). SetDefaultGuiView keeps at
        /// most one row flagged as long as view names are unique.
        /// </summary>
        public Belrobex_Gui_View GetDefaultGuiView(int contextId, ref MethodResult result)
        {
            try
            {
                var databaseContext = GetDatabaseContext(contextId, ref result);
                if (result.Success && (databaseContext != null))
                {
                    var guiViews = databaseContext.Belrobex_Gui_Views.Where(gv => gv.View_Default_View == true).ToList();
                    if (guiViews.Count != 0)
                    {
                        return guiViews[0];
                    }
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.GuiViewNotFound,
                        new object[] { "GetDefaultGuiView" }));
                    return null;
                }
                return null;
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod,
                    new object[] { "GetDefaultGuiView: {0}", ex.Message }));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetDefaultGuiView : {0}", new[] { ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "") });
                return null;
            }
        }

        /// <summary>
        /// Removes the view rows whose View_Id equals guiView_id. An id with no match stages
        /// nothing, commits an empty change set and adds no error. Rows in Belrobex_Gui_Viewnodes
        /// are not removed by this method; DeleteGuiViewNodeByGuiViewId handles those by view id.
        /// </summary>
        public void DeleteGuiView(int contextId, int guiView_id, ref MethodResult result)
        {
            Stopwatch sw = Stopwatch.StartNew();
            try
            {
                var databaseContext = GetDatabaseContext(contextId, ref result);
                if (result.Success && (databaseContext != null))
                {
                    foreach (var guiView in databaseContext.Belrobex_Gui_Views.Where(gv => gv.View_Id == guiView_id))
                    {
                        // DeleteOnSubmit only marks the row; it is removed when SubmitChanges runs
                        // below.
                        databaseContext.Belrobex_Gui_Views.DeleteOnSubmit(guiView);
                    }

                    databaseContext.SubmitChanges();
                    sw.Stop();
                    // The timing line is written only when the commit succeeds; failures log at
                    // Error without the elapsed time.
                    Logging.Write(KnownTracer.Database, TracingLevel.Debug, "DB: DeleteGuiView: time in method: {0} ms", new object[] { sw.ElapsedMilliseconds });
                }
            }
            catch (Exception ex)
            {
                sw.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod,
                    new object[] { "DeleteGuiView", ex.Message }));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "DeleteGuiView : {0}", new[] { ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "") });
            }
        }

        /// <summary>
        /// Looks the view up by its old name through compiledGetGuiViewByName and renames the first
        /// match only. If nothing matches, nothing is written and no error code is added, yet the
        /// timing line is still logged. After a rename, name-based calls such as
        /// UpdateGuiViewBackGroundSettings, SetDefaultGuiView and GetGuiViewByName match only the
        /// new name.
        /// </summary>
        public void RenameGuiView(int contextId, string oldGuiViewName, string newGuiViewName, ref MethodResult result)
        {
            Stopwatch sw = Stopwatch.StartNew();
            try
            {
                var databaseContext = GetDatabaseContext(contextId, ref result);
                if (result.Success && (databaseContext != null))
                {
                    var guiViews = compiledGetGuiViewByName(databaseContext, oldGuiViewName).ToList();
                    if (guiViews.Count != 0)
                    {
                        guiViews[0].View_Name = newGuiViewName;
                        databaseContext.SubmitChanges();
                    }
                    sw.Stop();
                    Logging.Write(KnownTracer.Database, TracingLevel.Debug, "DB: RenameGuiView: time in method: {0} ms", new object[] { sw.ElapsedMilliseconds });
                }
            }
            catch (Exception ex)
            {
                sw.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod,
                    new object[] { "RenameGuiView", ex.Message }));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "RenameGuiView : {0}", new[] { ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "") });
            }
        }

        /// <summary>
        /// Fetches a view by View_Id through compiledGetGuiViewById and returns the first row. A
        /// missing id adds GuiViewNotFound with no arguments, logs a Warning and returns null; a
        /// failed context lookup returns null with no code added here.
        /// </summary>
        public Belrobex_Gui_View GetGuiViewById(int contextId, int guiViewId, ref MethodResult result)
        {
            Stopwatch sw = Stopwatch.StartNew();
            try
            {
                var databaseContext = GetDatabaseContext(contextId, ref result);
                if (result.Success && (databaseContext != null))
                {
                    var guiViews = compiledGetGuiViewById(databaseContext, guiViewId).ToList();
                    if (guiViews.Count != 0)
                    {
                        // The stopwatch is stopped on each exit path, but elapsed time is logged
                        // only when a row is found.
                        sw.Stop();
                        Logging.Write(KnownTracer.Database, TracingLevel.Debug, "DB: GetGuiViewById: time in method: {0} ms", new object[] { sw.ElapsedMilliseconds });
                        return guiViews[0];
                    }
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.GuiViewNotFound));
                    Logging.Write(KnownTracer.Database, TracingLevel.Warning, "GetGuiViewById", new []{"Requested Element not found"});
                    sw.Stop();
                    return null;
                }
                sw.Stop();
                return null;
            }
            catch (Exception ex)
            {
                sw.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod,
                    new object[] { "GetGuiViewById", ex.Message }));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetGuiViewById : {0}", new[] { ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "") });
                return null;
            }
        }

        /// <summary>
        /// Same flow as GetGuiViewById, keyed by View_Name through compiledGetGuiViewByName; when
        /// names repeat, the first row returned wins, the same choice RenameGuiView makes.
        /// </summary>
        public Belrobex_Gui_View GetGuiViewByName(int contextId, string guiViewName, ref MethodResult result)
        {
            Stopwatch sw = Stopwatch.StartNew();
            try
            {
                var databaseContext = GetDatabaseContext(contextId, ref result);
                if (result.Success && (databaseContext != null))
                {
                    var guiViews = compiledGetGuiViewByName(databaseContext, guiViewName).ToList();
                    if (guiViews.Count != 0)
                    {
                        sw.Stop();
                        Logging.Write(KnownTracer.Database, TracingLevel.Debug, "DB: GetGuiViewByName: time in method: {0} ms", new object[] { sw.ElapsedMilliseconds });
                        return guiViews[0];
                    }
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.GuiViewNotFound));
                    Logging.Write(KnownTracer.Database, TracingLevel.Warning, "GetGuiViewByName", new []{"Requested Element not found"});
                    sw.Stop();
                    return null;
                }
                sw.Stop();
                return null;
            }
            catch (Exception ex)
            {
                sw.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod,
                    new object[] { "GetGuiViewByName", ex.Message }));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetGuiViewByName : {0}", new[] { ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "") });
                return null;
            }
        }

        /// <summary>
        /// Fills two maps keyed by Lnk_Belrobex_NetworkElements for the nodes of one view: one
        /// holds the node's X/Y position and the other its width and height, also stored as a Point
        /// with X as width and Y as height. For example, element 7 at (120, 40) with size 80 by 30
        /// gives positions[7] = (120, 40) and sizes[7] = (80, 30).
        /// </summary>
        public void GetGuiViewNodesByGuiViewId(int contextId, int guiViewId, out Dictionary<int, Point> viewNodePositions,
            out Dictionary<int, Point> viewNodeSizes, ref MethodResult result)
        {
            // Both maps are created before the try block, so the out parameters are non-null on
            // every exit, including a failed lookup or an exception; in those cases they are empty
            // or hold only the entries added before the failure.
            viewNodePositions = new Dictionary<int, Point>();
            viewNodeSizes = new Dictionary<int, Point>();
            try
            {
                var databaseContext = GetDatabaseContext(contextId, ref result);
                if (result.Success && (databaseContext != null))
                {
                    var guiViewNodes = compiledGetGuiViewNodesByGuiViewId(databaseContext, guiViewId).ToList();
                    foreach (var guiViewNode in guiViewNodes)
                    {
                        Point position = new Point(guiViewNode.ViewNode_XPosition, guiViewNode.ViewNode_YPosition);
                        // Dictionary.Add throws ArgumentException when a second node in this view
                        // links to the same network element; the catch then records the error, and
                        // the maps keep only the entries added before that row.
                        viewNodePositions.Add(guiViewNode.Lnk_Belrobex_NetworkElements, position);
                        Point size = new Point(guiViewNode.ViewNode_Width, guiViewNode.ViewNode_Height);
                        viewNodeSizes.Add(guiViewNode.Lnk_Belrobex_NetworkElements, size);
                    }
                }
                else
                {
                    // A missing context is reported here under the argument
                    // "getGuiViewNodeByGuiViewId", the same text the catch block uses, so both
                    // failures log under that name.
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, new object [] { "getGuiViewNodeByGuiViewId" }));
                }

            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, new object[] { "getGuiViewNodeByGuiViewId", ex.Message }));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "getGuiViewNodeByGuiViewId : {0}", new[] { ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "") });
            }
        }

        /// <summary>
        /// Like GetGuiViewNodesByGuiViewId, but for groups: three maps keyed by Lnk_Belrobex_Groups
        /// hold position, size and opacity. Sizes use System.Windows.Size rather than Point, so a
        /// negative stored width or height makes the Size constructor throw ArgumentException,
        /// which is caught like any other failure.
        /// </summary>
        public void GetGuiViewGroupsByGuiViewId(int contextId, int guiViewId, out Dictionary<int, Point> viewGroupPositions,
            out Dictionary<int, Size> viewGroupSizes, out Dictionary<int, double> viewGroupOpacities, ref MethodResult result)
        {
            // Created before the try block so the three out parameters are never null when the
            // method returns, whatever path it takes.
            viewGroupPositions = new Dictionary<int, Point>();
            viewGroupSizes = new Dictionary<int, Size>();
            viewGroupOpacities = new Dictionary<int, double>();
            try
            {
                var databaseContext = GetDatabaseContext(contextId, ref result);
                if (result.Success && (databaseContext != null))
                {
                    var guiViewGroups = compiledGetGuiViewGroupsByGuiViewId(databaseContext, guiViewId).ToList();
                    foreach (var guiViewGroup in guiViewGroups)
                    {
                        Point position = new Point(guiViewGroup.ViewGroup_XPosition, guiViewGroup.ViewGroup_YPosition);
                        // The position is added before the size and opacity, so if the Size
                        // constructor or a duplicate key throws on a row, viewGroupPositions can
                        // hold one more entry than the other two maps.
                        viewGroupPositions.Add(guiViewGroup.Lnk_Belrobex_Groups, position);
                        Size size = new Size(guiViewGroup.ViewGroup_Width, guiViewGroup.ViewGroup_Height);
                        viewGroupSizes.Add(guiViewGroup.Lnk_Belrobex_Groups, size);
                        viewGroupOpacities.Add(guiViewGroup.Lnk_Belrobex_Groups, guiViewGroup.ViewGroup_Opacity);
                    }
                }
                else
                {
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, new object[] { "GetGuiViewGroupsByGuiViewId" }));
                }

            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, new object[] { "GetGuiViewGroupsByGuiViewId", ex.Message }));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetGuiViewGroupsByGuiViewId : {0}", new[] { ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "") });
            }
        }

        /// <summary>
        /// Returns every view through compiledGetAllGuiViews as a materialized list. An empty table
        /// gives an empty list, while null means either that the context could not be obtained or
        /// that an exception was recorded in result, so callers should tell the two cases apart.
        /// </summary>
        public List<Belrobex_Gui_View> GetAllGuiViews(int contextId, ref MethodResult result)
        {
            Stopwatch sw = Stopwatch.StartNew();
            try
            {
                var databaseContext = GetDatabaseContext(contextId, ref result);
                if (result.Success && (databaseContext != null))
                {
                    return compiledGetAllGuiViews(databaseContext).ToList();
                }
                sw.Stop();
                return null;
            }
            catch (Exception ex)
            {
                sw.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod,
                    new object[] { "GetAllGuiViews", ex.Message }));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetAllGuiViews : {0}", new[] { ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "") });
                return null;
            }
        }

        /// <summary>
        /// Inserts a view node and returns its ViewNode_Id, read after SubmitChanges so that any
        /// value the store generates on insert is what the caller gets. It returns -1 with a
        /// generalExceptionInMethod entry when there is no usable context or the insert throws.
        /// </summary>
        public int InsertGuiViewNode(int contextId, Belrobex_Gui_Viewnode guiViewNode, ref MethodResult result)
        {
            try
            {
                var databaseContext = GetDatabaseContext(contextId, ref result);
                if (result.Success && (databaseContext != null))
                {
                    if (result.Success)
                    {
                        databaseContext.Belrobex_Gui_Viewnodes.InsertOnSubmit(guiViewNode);
                        databaseContext.SubmitChanges();
                        return guiViewNode.ViewNode_Id;
                    }
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod,
                        new object[] { "InsertGuiViewNode" }));
                    return -1;
                }
                // Reached when GetDatabaseContext fails; the caller gets -1 plus this entry, on
                // top of anything GetDatabaseContext added.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, new object[] { "InsertGuiViewNode" }));
                return -1;
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod,
                    new object[] { "InsertGuiViewNode", ex.Message }));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "InsertGuiViewNode : {0}", new[] { ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "") });
                return -1;
            }
        }

        /// <summary>
        /// Same flow as InsertGuiViewNode for a group row: returns ViewGroup_Id after the commit,
        /// or -1 with a generalExceptionInMethod entry on a missing context or an exception.
        /// </summary>
        public int InsertGuiViewGroup(int contextId, Belrobex_Gui_Viewgroup guiViewGroup, ref MethodResult result)
        {
            try
            {
                var databaseContext = GetDatabaseContext(contextId, ref result);
                if (result.Success && (databaseContext != null))
                {
                    if (result.Success)
                    {
                        databaseContext.Belrobex_Gui_Viewgroups.InsertOnSubmit(guiViewGroup);
                        databaseContext.SubmitChanges();
                        return guiViewGroup.ViewGroup_Id;
                    }
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod,
                        new object[] { "InsertGuiViewGroup" }));
                    return -1;
                }
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, new object[] { "InsertGuiViewGroup" }));
                return -1;
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod,
                    new object[] { "InsertGuiViewGroup", ex.Message }));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "InsertGuiViewGroup : {0}", new[] { ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "") });
                return -1;
            }
        }

        /// <summary>
        /// Deletes view nodes by their ViewNode_Id. Each id runs its own query, but all deletions
        /// are staged first and written by one SubmitChanges at the end, so an exception before or
        /// during that commit leaves none of them written by this call. An empty id list commits an
        /// empty change set, and ids with no row are skipped silently.
        /// </summary>
        public void DeleteGuiViewNodes(int contextId, List<int> guiViewNodeIds, ref MethodResult result)
        {
            Stopwatch sw = Stopwatch.StartNew();
            try
            {
                var databaseContext = GetDatabaseContext(contextId, ref result);
                if (result.Success && (databaseContext != null))
                {
                    foreach (var guiViewNodeId in guiViewNodeIds)
                    {
                        // The lambda captures id; the inner foreach runs the query within this
                        // iteration, so each query filters on this iteration's value.
                        int id = guiViewNodeId;

                        foreach (var guiViewNode in databaseContext.Belrobex_Gui_Viewnodes.Where(gv => gv.ViewNode_Id == id))
                        {
                            databaseContext.Belrobex_Gui_Viewnodes.DeleteOnSubmit(guiViewNode);
                        }
                    }

                    // One commit for the whole list, after every id has been staged.
                    databaseContext.SubmitChanges();
                    sw.Stop();
                    Logging.Write(KnownTracer.Database, TracingLevel.Debug, "DB: DeleteGuiViewNodes: time in method: {0} ms", new object[] { sw.ElapsedMilliseconds });
                }
            }
            catch (Exception ex)
            {
                sw.Stop();

                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod,
                    new object[] { "DeleteGuiViewNodes", ex.Message }));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "DeleteGuiViewNodes : {0}", new[] { ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "") });
            }
        }

        /// <summary>
        /// Same flow as DeleteGuiViewNodes for group rows keyed by ViewGroup_Id: deletions are
        /// staged per id and written together by one SubmitChanges, and unknown ids are ignored
        /// without an error.
        /// </summary>
        public void DeleteGuiViewGroups(int contextId, List<int> guiViewGroupIds, ref MethodResult result)
        {
            Stopwatch sw = Stopwatch.StartNew();
            try
            {
                var databaseContext = GetDatabaseContext(contextId, ref result);
                if (result.Success && (databaseContext != null))
                {
                    foreach (var guiViewGroupId in guiViewGroupIds)
                    {
                        int groupId = guiViewGroupId;

                        foreach (var guiViewGroup in databaseContext.Belrobex_Gui_Viewgroups.Where(gv => gv.ViewGroup_Id == groupId))
                        {
                            databaseContext.Belrobex_Gui_Viewgroups.DeleteOnSubmit(guiViewGroup);
                        }
                    }

                    databaseContext.SubmitChanges();
                    sw.Stop();
                    Logging.Write(KnownTracer.Database, TracingLevel.Debug, "DB: DeleteGuiViewGroups: time in method: {0} ms", new object[] { sw.ElapsedMilliseconds });
                }
            }
            catch (Exception ex)
            {
                sw.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod,
                    new object[] { "DeleteGuiViewGroups", ex.Message }));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "DeleteGuiViewGroups : {0}", new[] { ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "") });
            }
        }

        /// <summary>
        /// Removes every view node whose Lnk_Belrobex_Gui_Views equals guiViewId, clearing a whole
        /// view's node layout by view id rather than by node ids as DeleteGuiViewNodes does. Group,
        /// link and view rows are left untouched, and a view with no nodes commits an empty change
        /// set.
        /// </summary>
        public void DeleteGuiViewNodeByGuiViewId(int contextId, int guiViewId, ref MethodResult result)
        {
            Stopwatch sw = Stopwatch.StartNew();
            try
            {
                var databaseContext = GetDatabaseContext(contextId, ref result);
                if (result.Success && (databaseContext != null))
                {
                    foreach (var guiViewNode in databaseContext.Belrobex_Gui_Viewnodes.Where(gv => gv.Lnk_Belrobex_Gui_Views == guiViewId))
                    {
                        databaseContext.Belrobex_Gui_Viewnodes.DeleteOnSubmit(guiViewNode);
                    }

                    databaseContext.SubmitChanges();
                    sw.Stop();
                    Logging.Write(KnownTracer.Database, TracingLevel.Debug, "DB: DeleteGuiViewNodeByGuiViewId: time in method: {0} ms", new object[] { sw.ElapsedMilliseconds });
                }
            }
            catch (Exception ex)
            {
                sw.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod,
                    new object[] { "DeleteGuiViewNodeByGuiViewId", ex.Message }));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "DeleteGuiViewNodeByGuiViewId : {0}", new[] { ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "") });
            }
        }

        /// <summary>
        /// Inserts a view link after overwriting its Lnk_Belrobex_Links with linkId, so any value
        /// the caller set there is replaced. It returns ViewLink_Id after the commit, or -1 with a
        /// generalExceptionInMethod entry on a missing context or an exception.
        /// </summary>
        public int InsertGuiViewLink(int contextId, Belrobex_Gui_Viewlink guiViewLink, long linkId, ref MethodResult result)
        {
            try
            {
                var databaseContext = GetDatabaseContext(contextId, ref result);
                if (result.Success && (databaseContext != null))
                {
                    // This assignment changes the caller's object before the insert, so it stays
                    // changed even if SubmitChanges later throws.
                    guiViewLink.Lnk_Belrobex_Links = linkId;

                    if (result.Success)
                    {
                        databaseContext.Belrobex_Gui_Viewlinks.InsertOnSubmit(guiViewLink);
                        databaseContext.SubmitChanges();
                        return guiViewLink.ViewLink_Id;
                    }
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod,
                        new object[] { "InsertGuiViewLink" }));
                    return -1;
                }
                // Missing-context path: returns -1 and adds the entry here as well as anything
                // GetDatabaseContext recorded.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, new object[] { "InsertGuiViewLink" }));
                return -1;
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod,
                    new object[] { "InsertGuiViewLink", ex.Message }));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "InsertGuiViewLink : {0}", new[] { ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "") });
                return -1;
            }
        }

        /// <summary>
        /// Deletes the view link rows whose ViewLink_Id equals guiViewLink_id and commits once. An
        /// id with no row commits nothing and adds no error; the timing line is logged only after a
        /// successful commit.
        /// </summary>
        public void DeleteGuiViewLink(int contextId, int guiViewLink_id, ref MethodResult result)
        {
            Stopwatch sw = Stopwatch.StartNew();
            try
            {
                var databaseContext = GetDatabaseContext(contextId, ref result);
                if (result.Success && (databaseContext != null))
                {
                    foreach (var guiLink in databaseContext.Belrobex_Gui_Viewlinks.Where(gv => gv.ViewLink_Id == guiViewLink_id))
                    {
                        databaseContext.Belrobex_Gui_Viewlinks.DeleteOnSubmit(guiLink);
                    }

                    databaseContext.SubmitChanges();
                    sw.Stop();
                    Logging.Write(KnownTracer.Database, TracingLevel.Debug, "DB: DeleteGuiViewLink: time in method: {0} ms", new object[] { sw.ElapsedMilliseconds });
                }
            }
            catch (Exception ex)
            {
               sw.Stop();

                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod,
                    new object[] { "DeleteGuiViewLink", ex.Message }));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "DeleteGuiViewLink : {0}", new[] { ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "") });
            }
        }

        /// <summary>
        /// Inserts a link bend and returns its ViewLinkBend_Id read after the commit. When there is
        /// no usable context it returns -1 without adding an error code in this method, so callers
        /// should test the returned value as well as result; only the exception path adds
        /// generalExceptionInMethod here.
        /// </summary>
        public int InsertGuiViewLinkBend(int contextId, Belrobex_Gui_Viewlinkbend guiViewLinkBend, ref MethodResult result)
        {
            try
            {
                var databaseContext = GetDatabaseContext(contextId, ref result);
                if (result.Success && (databaseContext != null))
                {
                    databaseContext.Belrobex_Gui_Viewlinkbends.InsertOnSubmit(guiViewLinkBend);
                    databaseContext.SubmitChanges();
                    return guiViewLinkBend.ViewLinkBend_Id;
                }
                return -1;
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod,
                    new object[] { "InsertGuiViewLinkBend", ex.Message }));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "InsertGuiViewLinkBend : {0}", new[] { ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "") });
                return -1;
            }
        }
    }
}
