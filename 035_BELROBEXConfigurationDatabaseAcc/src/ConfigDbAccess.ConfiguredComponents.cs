/*
 * Reads and writes configuration rows for GUI settings, components and services, and keeps a
 * registry of transaction data contexts. Most methods get a data context from
 * GetDatabaseContext(contextId, ref result) and touch the database only when result.Success holds
 * and the context is non-null. Other methods read through CacheManager.GetTableFromCache with
 * context -1 and a filter predicate. Failures are reported by adding DBMethodResult codes to the
 * caller's MethodResult, but not every method catches exceptions. The transaction registry is
 * guarded by transactionContextsLock: keys come from AddToTransactionContexts, callers pass them
 * back to RemoveFromTransactionContexts, and GetTransactionsContexts copies the entries.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;

using Devart.Data.Linq;

using Quavanex.Linq;

using BELROBEX.Common;

namespace BELROBEX.ConfigurationDatabaseAccess
{
	public partial class ConfigDbAccess: IConfigDbAccess, IDisposable
	{
		/// <summary>
		/// Returns the first GUI settings row. If the table is empty, it inserts a default row and
		/// returns that row, so a caller with a working context always gets a row. It returns null
		/// when the context cannot be obtained; in that case it adds no error code of its own
		/// beyond what GetDatabaseContext put into result. It also returns null after an exception,
		/// with generalExceptionInMethod added.
		/// </summary>
		public Belrobex_Gui_Setting GetGuiConfig(
			int contextId, 
			ref MethodResult result)
		{
			Logging.Write(KnownTracer.Database, TracingLevel.Debug, "GetGuiConfig");

			try
			{
				ConfigDatabaseDataContext dataContext = GetDatabaseContext(contextId, ref result);

				if(result.Success && dataContext != null)
				{
					// The whole table is loaded, but only element 0 is used. The query has no
					// ordering, so if there are several rows, the database decides which one comes
					// first.
					List<Belrobex_Gui_Setting> tbl = dataContext.Belrobex_Gui_Settings.
						Select(i => i).ToList();
					if (tbl.Count > 0)
					{
						return tbl[0];
					}

					// No record found, insert a default record and return it.
					Belrobex_Gui_Setting guiSettings = new Belrobex_Gui_Setting();
					guiSettings.Gui_Background_Image = null;
					guiSettings.Gui_Background_Transparancy = 100;
					guiSettings.Gui_Main_Height = 1000;
					guiSettings.Gui_Main_Width = 1400;
					guiSettings.Gui_Background_Valid = false;

					// InsertOnSubmit only queues the row; SubmitChanges writes it before the
					// object is handed back to the caller.
					dataContext.Belrobex_Gui_Settings.InsertOnSubmit(guiSettings);
					dataContext.SubmitChanges();
					return guiSettings;
				}

				return null;
			}
			catch (Exception e)
			{
				result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, new object[] { "GetGuiConfig", e.Message }));
				Logging.Write(KnownTracer.Database, TracingLevel.Warning, "GetGuiConfig : {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));

				return null;
			}
		}

		/// <summary>
		/// Calls SubmitChanges on the context for contextId only when at least one settings row
		/// exists, so what gets written is whatever that context already tracks. An empty table
		/// adds DBNotFound, and nothing is written.
		/// </summary>
		public void UpdateGuiSettings(
			int contextId,
			Belrobex_Gui_Setting gui_setting, 
			ref MethodResult result)
		{
			Logging.Write(KnownTracer.Database, TracingLevel.Debug, "UpdateGuiSettings"); 

			try
			{
				ConfigDatabaseDataContext dataContext = GetDatabaseContext(contextId, ref result);

				if (result.Success && dataContext != null)
				{
					List<Belrobex_Gui_Setting> tbl = dataContext.Belrobex_Gui_Settings
						.Select(i => i).ToList();

					if (tbl.Count > 0)
						dataContext.SubmitChanges();
					else 
					{
						result.AddErrorCode(new DBMethodResult(DBErrorCode.DBNotFound));
						Logging.Write(KnownTracer.Database, TracingLevel.Warning, "UpdateGuiSettings", "Requested setting not found");
					}

				}
			}
			catch (Exception e)
			{
				result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, new object[] { "UpdateGuiSettings", e.Message }));
				Logging.Write(KnownTracer.Database, TracingLevel.Warning, "UpdateGuiSettings : {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
			}
		}


		/// <summary>
		/// Inserts a component after two checks: no component may already have the same Comp_Name,
		/// and the ComponentType must match a Component_ShortName row. It returns the new Comp_Id,
		/// or -1 for a duplicate name, an unknown type or a failed context. There is no try/catch,
		/// so exceptions from the queries or from SubmitChanges reach the caller.
		/// </summary>
		public int InsertBelrobexComponent(
			int contextId,
			Belrobex_Component comp,
			ComponentType componentType,
			ref MethodResult result)
		{
			Logging.Write(KnownTracer.Database, TracingLevel.Debug, "InsertBelrobexComponent");

			ConfigDatabaseDataContext dataContext = GetDatabaseContext(contextId, ref result);

			if (result.Success && dataContext != null)
			{
				List<Belrobex_Component> naming = dataContext.Belrobex_Components.Where(i => i.Comp_Name == comp.Comp_Name).ToList();

				if (naming.Count > 0)
				{
					result.AddErrorCode(new DBMethodResult(DBErrorCode.componentAlreadyExists, new object[] { comp.Comp_Name }));
					Logging.Write(KnownTracer.Database, TracingLevel.Warning, "InsertBelrobexComponent", "Component already exist {0} {1}", comp.Comp_Name);
					return -1;
				}

				// The enum is matched by its name text; for example, ComponentType.EM is compared
				// as "EM".
				List<Belrobex_Component_Type> tbl = dataContext.Belrobex_Component_Types.Where(t => t.Component_ShortName == componentType.ToString()).ToList();

				if (tbl.Count > 0)
				{
					// Assigning the loaded type entity links the new component to its type through
					// the association before the insert is queued.
					comp.Belrobex_Component_Type = tbl[0];
					dataContext.Belrobex_Components.InsertOnSubmit(comp);
					dataContext.SubmitChanges();

					// Comp_Id is read only after SubmitChanges, so the value returned is the one
					// the entity holds after the write.
					return comp.Comp_Id;
				}
						
				result.AddErrorCode(new DBMethodResult(DBErrorCode.componentTypeNotFound));
				Logging.Write(KnownTracer.Database, TracingLevel.Warning, "InsertBelrobexComponent", "Requested component type not found");
				return -1;
			}

			return -1;
		}


		/// <summary>
		/// Looks up a component by id through the cache. The cache call always uses context -1,
		/// whatever contextId is passed in. The first match is returned. componentNotFound is added
		/// both when nothing matches and when the cache call left result unsuccessful.
		/// </summary>
		public Belrobex_Component GetBelrobexComponent(
			int contextId,
			int compId,
			ref MethodResult result)
		{
			Logging.Write(KnownTracer.Database, TracingLevel.Debug, "GetBelrobexComponent");  

			try
			{
				List<Belrobex_Component> tbl = CacheManager.GetTableFromCache<Belrobex_Component>(-1, null, i => i.Comp_Id == compId, ref result);

				if (result.Success && tbl != null && tbl.Any())
				{
					return tbl[0];
				}

				result.AddErrorCode(new DBMethodResult(DBErrorCode.componentNotFound));
				Logging.Write(KnownTracer.Database, TracingLevel.Warning, "GetBelrobexComponent", "Requested component not found");

				return null;
			}
			catch (Exception e)
			{
				result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, new object[]{ "GetBelrobexComponent", e.Message }));
				Logging.Write(KnownTracer.Database, TracingLevel.Warning, "GetBelrobexComponent : {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));

				return null;
			}
		}

		/// <summary>
		/// Queues a delete for every row with the given Comp_Id, then submits once. If no row
		/// matches, SubmitChanges runs with nothing queued, and no error is added.
		/// </summary>
		public void DeleteComponent(int contextId, int compId, ref MethodResult result)
		{
			Logging.Write(KnownTracer.Database, TracingLevel.Debug, "DeleteComponent");
			
			try
			{
				ConfigDatabaseDataContext dataContext = GetDatabaseContext(contextId, ref result);
				
				if(result.Success && dataContext != null)
				{
					foreach (Belrobex_Component comp in dataContext.Belrobex_Components.Where(comp => comp.Comp_Id == compId))
					{
						dataContext.Belrobex_Components.DeleteOnSubmit(comp);
					}
					dataContext.SubmitChanges();
				}
			}
			catch (Exception e)
			{
				result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, new object[]{ "DeleteComponent", e.Message }));
				Logging.Write(KnownTracer.Database, TracingLevel.Warning, "DeleteComponent : {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
			}
		}

		/// <summary>
		/// Reads from the database on context -1 and returns the first component whose type short
		/// name equals componentShortName, or adds componentNotFound. A failed context returns null
		/// without adding a code here.
		/// </summary>
		public Belrobex_Component GetConfiguredServerComponent(
			string componentShortName,
			ref MethodResult result)
		{
			Logging.Write(KnownTracer.Database, TracingLevel.Debug, "GetConfiguredServerComponent");  

			ConfigDatabaseDataContext dataContext = GetDatabaseContext(-1, ref result);

			if (result.Success && dataContext != null)
			{
                List<Belrobex_Component> tbl = dataContext.Belrobex_Components.Where(i => i.Belrobex_Component_Type.Component_ShortName == componentShortName).ToList();

				if (tbl.Count > 0)
				{
					return tbl[0];
				}

				result.AddErrorCode(new DBMethodResult(DBErrorCode.componentNotFound));
				return null;  
			}
			return null;
		}

		/// <summary>
		/// On success, tbl is replaced by the cached components whose type is EM or EMP. An empty
		/// list counts as success and adds no error. When the cache call fails, tbl keeps its
		/// incoming value and componentNotFound is added.
		/// </summary>
		public void GetConfiguredElementManagers(
			ref ICollection<Belrobex_Component> tbl,
			ref MethodResult result)
		{
			Logging.Write(KnownTracer.Database, TracingLevel.Debug, "GetConfiguredElementManagers"); 

			List<Belrobex_Component> componentTable = CacheManager.GetTableFromCache<Belrobex_Component>(-1, null, i =>
				i.Belrobex_Component_Type.Component_ShortName == ComponentType.EM.ToString()
				|| i.Belrobex_Component_Type.Component_ShortName == ComponentType.EMP.ToString(), ref result);

			if (result.Success && componentTable != null)
			{
				tbl = componentTable;
				return;
			}

			result.AddErrorCode(new DBMethodResult(DBErrorCode.componentNotFound));
		}


		/// <summary>
		/// Queries the database directly rather than the cache. When no OMS component exists, tbl
		/// becomes an empty list. When the context fails, tbl is left untouched and no code is
		/// added here.
		/// </summary>
		public void GetConfiguredOmsComponents(
			ref ICollection<Belrobex_Component> tbl,
			ref MethodResult result)
		{
			Logging.Write(KnownTracer.Database, TracingLevel.Debug, "GetConfiguredOmsComponents"); 

			ConfigDatabaseDataContext dataContext = GetDatabaseContext(-1, ref result);

			if (result.Success && dataContext != null)
			{
                List<Belrobex_Component> componentTable = dataContext.Belrobex_Components.Where
                    (i => i.Belrobex_Component_Type.Component_ShortName == ComponentType.OMS.ToString()).ToList();

				tbl = componentTable; 
			}
		}


		/// <summary>
		/// Same pattern as the element manager lookup, but for the NM and NMP types: tbl is
		/// replaced only on success, and a failed cache call adds componentNotFound.
		/// </summary>
		public void GetConfiguredNetworkMonitors(
			ref ICollection<Belrobex_Component> tbl,
			ref MethodResult result)
		{
			Logging.Write(KnownTracer.Database, TracingLevel.Debug, "GetConfiguredNetworkMonitors"); 

			List<Belrobex_Component> componentTable = CacheManager.GetTableFromCache<Belrobex_Component>(-1, null, i =>
				i.Belrobex_Component_Type.Component_ShortName == ComponentType.NM.ToString()
				|| i.Belrobex_Component_Type.Component_ShortName == ComponentType.NMP.ToString(), ref result);

			if(result.Success && componentTable != null)
			{
				tbl = componentTable;
				return;
			}

			result.AddErrorCode(new DBMethodResult(DBErrorCode.componentNotFound));
		}


		/// <summary>
		/// Same direct query pattern as the OMS lookup, for ALARM components. No code is added when
		/// the context fails.
		/// </summary>
		public void GetConfiguredAlarmServers(
			ref ICollection<Belrobex_Component> tbl,
			ref MethodResult result)
		{
			Logging.Write(KnownTracer.Database, TracingLevel.Debug, "GetConfiguredAlarmServers"); 

			ConfigDatabaseDataContext dataContext = GetDatabaseContext(-1, ref result);

			if (result.Success && dataContext != null)
			{
                List<Belrobex_Component> componentTable = dataContext.Belrobex_Components.Where
                    (i => i.Belrobex_Component_Type.Component_ShortName == ComponentType.ALARM.ToString()).ToList();

				tbl = componentTable;
			}
		}


		/// <summary>
		/// Returns the first cached LOG component. An empty or failed cache result adds
		/// componentNotFound and returns null.
		/// </summary>
		public Belrobex_Component GetConfiguredLogServer(
			ref MethodResult result)
		{
			Logging.Write(KnownTracer.Database, TracingLevel.Debug, "GetConfiguredLogServer"); 

			List<Belrobex_Component> tbl = CacheManager.GetTableFromCache<Belrobex_Component>(-1, null, i =>
				i.Belrobex_Component_Type.Component_ShortName == ComponentType.LOG.ToString(), ref result);

			if (result.Success && tbl != null && tbl.Any())
			{
				return tbl.FirstOrDefault();
			}

			result.AddErrorCode(new DBMethodResult(DBErrorCode.componentNotFound));
			return null;
		}
		
		/// <summary>
		/// Unlike the cached lookups, this one queries the database and joins each component to its
		/// daemon row. Only ALARM components whose daemon is not marked Daemon_IsGhost qualify.
		/// </summary>
		public Belrobex_Component GetConfiguredAlarmServer(
			ref MethodResult result)
		{
			Logging.Write(KnownTracer.Database, TracingLevel.Debug, "GetConfiguredAlarmServer"); 

			ConfigDatabaseDataContext dataContext = GetDatabaseContext(-1, ref result);

			if (result.Success && dataContext != null)
			{
                // This is an inner join, so a component whose Lnk_Belrobex_Daemons matches no
                // Daemon_Id is dropped, just like one whose daemon is a ghost.
                List<Belrobex_Component> tbl = (from comp in dataContext.Belrobex_Components
											join daemon in dataContext.Belrobex_Daemons on comp.Lnk_Belrobex_Daemons equals daemon.Daemon_Id
											where (comp.Belrobex_Component_Type.Component_ShortName == ComponentType.ALARM.ToString()) && !daemon.Daemon_IsGhost
											select comp).ToList();

                if (tbl.Count > 0)
				{
					return tbl[0];
				}

				result.AddErrorCode(new DBMethodResult(DBErrorCode.componentNotFound));
				return null;
			}
			return null;
		}


		/// <summary>
		/// Cached lookup of the first IM component. Both no match and a failed cache call add
		/// componentNotFound.
		/// </summary>
		public Belrobex_Component GetConfiguredInventoryManager(
			ref MethodResult result)
		{
			Logging.Write(KnownTracer.Database, TracingLevel.Debug, "GetConfiguredInventoryManager"); 

			List<Belrobex_Component> tbl = CacheManager.GetTableFromCache<Belrobex_Component>(-1, null, i =>
				i.Belrobex_Component_Type.Component_ShortName == ComponentType.IM.ToString(), ref result);

			if (result.Success && tbl != null && tbl.Any())
			{
				return tbl[0];
			}

			result.AddErrorCode(new DBMethodResult(DBErrorCode.componentNotFound));
			return null;
		}


		/// <summary>
		/// Cached lookup of the first FTP component, with the same not-found handling as the other
		/// single-component cache lookups.
		/// </summary>
		public Belrobex_Component GetConfiguredFtpServer(
			ref MethodResult result)
		{
			Logging.Write(KnownTracer.Database, TracingLevel.Debug, "GetConfiguredFtpServer"); 

			List<Belrobex_Component> tbl = 
				CacheManager.GetTableFromCache<Belrobex_Component>(-1, null, i =>
				i.Belrobex_Component_Type.Component_ShortName == ComponentType.FTP.ToString(), ref result);

			if (result.Success && tbl != null && tbl.Any())
			{
				return tbl[0];
			}

			result.AddErrorCode(new DBMethodResult(DBErrorCode.componentNotFound));
			return null;
		}

		/// <summary>
		/// Cached lookup of the first NC component. It returns null and adds componentNotFound when
		/// none is found.
		/// </summary>
		public Belrobex_Component GetConfiguredNetWorkConfigurator(
			ref MethodResult result)
		{
			Logging.Write(KnownTracer.Database, TracingLevel.Debug, "GetConfiguredNetWorkConfigurator"); 

			List<Belrobex_Component> tbl = CacheManager.GetTableFromCache<Belrobex_Component>(-1, null, i =>
				i.Belrobex_Component_Type.Component_ShortName == ComponentType.NC.ToString(), ref result);

			if (result.Success && tbl != null && tbl.Any())
			{
				return tbl[0];
			}

			result.AddErrorCode(new DBMethodResult(DBErrorCode.componentNotFound));
			return null;
		}

        /// <summary>
        /// Direct database query on context -1 for the first SN component. componentNotFound is
        /// added only when the context worked but no row matched.
        /// </summary>
        public Belrobex_Component GetConfiguredSNMPNorthbound(ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Debug, "GetConfiguredSNMPNorthbound"); 

       		ConfigDatabaseDataContext dataContext = GetDatabaseContext(-1, ref result);

			if (result.Success && dataContext != null)
			{
                List<Belrobex_Component> tbl = dataContext.Belrobex_Components.Where(i => i.Belrobex_Component_Type.Component_ShortName == 
					ComponentType.SN.ToString()).ToList();				

				if (tbl.Count > 0)
				{
					return tbl[0];
				}

				result.AddErrorCode(new DBMethodResult(DBErrorCode.componentNotFound));
				return null;
			}
			return null;
        }

        /// <summary>
        /// Cached lookup of the first UM component, with the same not-found handling as the other
        /// cached single-component lookups.
        /// </summary>
        public Belrobex_Component GetConfiguredUMA(ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Debug, "GetConfiguredUMA"); 

			List<Belrobex_Component> tbl = CacheManager.GetTableFromCache<Belrobex_Component>(-1, null, i =>
				i.Belrobex_Component_Type.Component_ShortName == ComponentType.UM.ToString(), ref result);

			if (result.Success && tbl != null && tbl.Any())
			{
				return tbl[0];
			}

			result.AddErrorCode(new DBMethodResult(DBErrorCode.componentNotFound));
			return null;
        }

		/// <summary>
		/// Copies the registry under the read lock, so callers can iterate the copy after the lock
		/// is released. The context objects themselves are shared, not copied. If the lock cannot
		/// be taken within DEFINES.LOCK_TIMEOUT, a warning is logged and null is returned.
		/// </summary>
		public Dictionary<int, ConfigDatabaseDataContext> GetTransactionsContexts()
		{
			if (transactionContextsLock.TryEnterReadLock(DEFINES.LOCK_TIMEOUT))
			{
				try
				{
					Dictionary<int, ConfigDatabaseDataContext> returnContexts = new Dictionary<int, ConfigDatabaseDataContext>();
					
					foreach (KeyValuePair<int, ConfigDatabaseDataContext> ctx in transactionContexts)
					{
						returnContexts.Add(ctx.Key, ctx.Value);
					}

					return returnContexts;
				}
				finally
				{
					transactionContextsLock.ExitReadLock();
				}
			}

			Logging.Write(KnownTracer.Database, TracingLevel.Warning, "GetTransactionsContexts failed : readlock timeout");
			return null;
		}

		/// <summary>
		/// Returns the key under which the context was stored, or -1 if the write lock timed out.
		/// In that case the context is not registered.
		/// </summary>
		public int AddToTransactionContexts(ConfigDatabaseDataContext dataContext)
		{
			if (transactionContextsLock.TryEnterWriteLock(DEFINES.LOCK_TIMEOUT))
			{
				// The counter is advanced while the write lock is held, so each registered context
				// gets a fresh key. For example, if count is 5, the context is stored under 6 and
				// 6 is returned.
				count++;

				try
				{
					transactionContexts.Add(count, dataContext);

					return count;
				}
				finally
				{
					transactionContextsLock.ExitWriteLock();
				}
			}

			Logging.Write(KnownTracer.Database, TracingLevel.Warning, "AddToTransactionContexts failed : writelock timeout");
			return -1;
		}
		
		/// <summary>
		/// Removing a key that is not present does nothing, and no error is reported. A lock
		/// timeout is only logged, so the entry then stays in the registry.
		/// </summary>
		public void RemoveFromTransactionContexts(int key)
		{
			if (transactionContextsLock.TryEnterWriteLock(DEFINES.LOCK_TIMEOUT))
			{
				try
				{
					transactionContexts.Remove(key);
				}
				finally
				{
					transactionContextsLock.ExitWriteLock();
				}
			}
			else
			{
				Logging.Write(KnownTracer.Database, TracingLevel.Warning, "RemoveFromTransactionContexts failed : writelock timeout");
			}
		}

		/// <summary>
		/// Inserts the service and returns its Service_Id after SubmitChanges. It returns -1 when
		/// the context fails or an exception is caught. The elapsed time is logged only on the
		/// success path.
		/// </summary>
		public int InsertService(int contextId, Belrobex_Service serv, ref MethodResult result)
		{
 		    Stopwatch sw = Stopwatch.StartNew();

			try
			{
				ConfigDatabaseDataContext dataContext = GetDatabaseContext(contextId, ref result);

				if (result.Success && dataContext != null)
				{
					dataContext.Belrobex_Services.InsertOnSubmit(serv);
					dataContext.SubmitChanges();

					sw.Stop();
					Logging.Write(KnownTracer.Database, TracingLevel.Debug, "DB: InsertService: time in method: {0} ms", sw.ElapsedMilliseconds);
					
					return serv.Service_Id;
				}

				sw.Stop();
				return -1;
			}
			catch (Exception e)
			{
				sw.Stop();
				result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, new object[]{ "InsertService", e.Message }));
				Logging.Write(KnownTracer.Database, TracingLevel.Warning, "InsertService : {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));

				return -1;
			}
		}

        /// <summary>
        /// Returns the first service with the given id. When there is none, it adds
        /// L2ServiceNotFound and returns null.
        /// </summary>
        public Belrobex_Service GetService(int contextId, int servId, ref MethodResult result)
        {
            Stopwatch sw = Stopwatch.StartNew();

			try
			{
 				// Loads every cached service for contextId and filters by id in memory. If the
 				// cache call returned null, Where would throw, and the catch would add
 				// generalExceptionInMethod.
 				List<Belrobex_Service> tbl = CacheManager.GetTableFromCache<Belrobex_Service>(contextId, ref result).Where(i => i.Service_Id == servId).ToList();

				if (tbl.Count > 0)
				{
					sw.Stop();
					Logging.Write(KnownTracer.Database, TracingLevel.Debug, "DB: GetService: time in method: {0} ms", sw.ElapsedMilliseconds);
					
					return tbl[0];
				}

				sw.Stop();
				result.AddErrorCode(new DBMethodResult(DBErrorCode.L2ServiceNotFound));
				Logging.Write(KnownTracer.Database, TracingLevel.Warning, "GetService", "Requested L2 service not found");

				return null;
			}
			catch (Exception e)
			{
				sw.Stop();
				result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, new object[]{ "GetService", e.Message }));
				Logging.Write(KnownTracer.Database, TracingLevel.Warning, "GetService : {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));

				return null;
			}
        }

		

		/// <summary>
		/// The service is removed by the Sp_DeleteService database procedure, not through
		/// DeleteOnSubmit. The cache clear in finally runs on every path, including a failed
		/// context or an exception.
		/// </summary>
		public void DeleteService(int contextId, int servId, ref MethodResult result)
		{
			Stopwatch sw = Stopwatch.StartNew();
			
			try
			{
				ConfigDatabaseDataContext dataContext = GetDatabaseContext(contextId, ref result);

				if (result.Success && dataContext != null)
				{
					Logging.Write(KnownTracer.Database, TracingLevel.Debug, "DB: DeleteService");

					dataContext.Sp_DeleteService(servId);
					dataContext.StoredProcedureExecuted = true;//WARNING: must set, 1st at true then an update to false to record custom SQL result
					dataContext.SubmitChanges();

					sw.Stop();
					Logging.Write(KnownTracer.Database, TracingLevel.Debug, "DB: DeleteService: time in method: {0} ms", sw.ElapsedMilliseconds);
				}
			}
			catch (Exception e)
			{
				sw.Stop();
				result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, new object[]{ "DeleteService", e.Message }));
				Logging.Write(KnownTracer.Database, TracingLevel.Warning, "DeleteService : {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
			}
			finally
			{
				// needed because some foreign key rows are automatically deleted
				CacheManager.ClearCacheForExceptionTable<Belrobex_Pseudowire_Integer_Property>();
			}
		}

	}
}
