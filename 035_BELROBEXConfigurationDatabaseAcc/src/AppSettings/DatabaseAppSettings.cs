/*
 * Provides component settings by passing each read, write and delete to an IConfigDbAccess given
 * in the constructor. Every database call passes -1 as its first argument. Calls that take a
 * MethodResult start it at OK and let the database call update it.
 */
using BELROBEX.Common;
using BELROBEX.Common.AppSettings;
using System.Collections.Generic;
using System.Linq;

namespace BELROBEX.ConfigurationDatabaseAccess.AppSettings
{
    public class DatabaseAppSettings : AppSettingsBase
    {
        private readonly IConfigDbAccess database;
        /// <summary>
        /// Only RemoveSettings and RemoveSetting take this lock, so removals run one at a time, but
        /// reads and adds are not serialized with them.
        /// </summary>
        private readonly object removeSettingLock = new object();

        public DatabaseAppSettings(IConfigDbAccess database)
        {
            this.database = database;
        }

        /// <summary>
        /// ToDictionary throws if two rows share a key. The MethodResult filled in by the query is
        /// not checked.
        /// </summary>
        public override Dictionary<string, string> GetSettings(int componentId)
        {
            MethodResult result = MethodResult.OK;
            return database.GetAllComponentSettings(-1, componentId, ref result)
                .ToDictionary(cs => cs.Comp_Setting_Key, cs => cs.Comp_Setting_Value);
        }

        public override T GetSetting<T>(int componentId, string name, T defaultValue)
        {
            return database.ReadDatabaseSetting<T>(componentId, name, defaultValue);
        }

        public override T GetSetting<T>(int componentId, string name)
        {
            // Passes default(T) as the fallback, for example 0 for int or null for string.
            return database.ReadDatabaseSetting<T>(componentId, name, default(T));
        }

        public override bool AddOrUpdateSetting<T>(int componentId, string name, T value, out MethodResult result)
        {
            result = MethodResult.OK;

            Belrobex_Component_Setting setting = new Belrobex_Component_Setting()
            {
                Lnk_Belrobex_Components = componentId,
                Comp_Setting_Key = name,
                Comp_Setting_Value = value.ToString()
            };

            // Success means the insert returned anything other than -1. The result argument
            // carries the database's own status.
            return database.InsertBelrobexComponentSetting(-1, setting, ref result) != -1;
        }

        public override bool RemoveSettings(int componentId, out MethodResult result)
        {
            lock (removeSettingLock)
            {
                result = MethodResult.OK;
                database.DeleteAllComponentSettings(-1, componentId, ref result);
                // Returns true whatever the delete did. Callers must check result to learn the
                // outcome.
                return true;
            }
        }

        public override bool RemoveSetting(int componentId, string name, out MethodResult result)
        {
            lock(removeSettingLock)
            {
                result = MethodResult.OK;
                database.DeleteComponentSetting(-1, componentId, name, ref result);
                // As in RemoveSettings, the returned true carries no information, and result holds
                // the database's status.
                return true;
            }
        }
    }
}
