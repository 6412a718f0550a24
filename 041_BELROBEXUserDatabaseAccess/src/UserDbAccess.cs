using BELROBEX.Common;
using BELROBEX.Common.Security;
using BELROBEX.CommonDatabaseAccess;
using Devart.Data.MySql;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace BELROBEX.UserDatabaseAccess
{
    /// <summary>
    /// Access to the user database (users, groups and their rights, the user log, settings, layouts and
    /// authentication providers). A contextId of -1 means no transaction: each call works on a new context and
    /// submits its own changes; any other id names a context made by CreateTransactionContext, whose changes are
    /// written on CommitTransactionContext.
    /// </summary>
    public class UserDbAccess : IUserDbAccess, IDisposable
    {
        /// <summary>
        /// The schema of the user database, shipped beside the assemblies.
        /// </summary>
        private static readonly string SchemaFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "database", "TXCARE_USERS.sql");

        private static readonly Dictionary<int, TxcareUserDataContext> transactionContexts = new Dictionary<int, TxcareUserDataContext>();
        private static int count = 0;

        private readonly string connectionString;

        public UserDbAccess()
            : this(Utils.GetConnString())
        {
        }

        public UserDbAccess(string connectionString)
        {
            this.connectionString = connectionString;
        }

        public string ConnectionString
        {
            get { return connectionString; }
        }

        /// <summary>
        /// Runs work on the context of contextId; a missing context or an exception becomes an error in result and
        /// failed is returned. Without a transaction the changes are submitted at the end.
        /// </summary>
        private T Run<T>(string method, int contextId, ref MethodResult result, T failed, Func<TxcareUserDataContext, T> work)
        {
            Logging.Write(KnownTracer.UserManager, TracingLevel.Debug, method);
            Stopwatch stopwatch = Stopwatch.StartNew();
            TxcareUserDataContext context = null;
            try
            {
                if (contextId == -1)
                {
                    context = TxcareUserDataContext.CreateContext(connectionString);
                }
                else
                {
                    lock (transactionContexts)
                    {
                        transactionContexts.TryGetValue(contextId, out context);
                    }
                    if (context == null)
                    {
                        result.AddErrorCode(new DBMethodResult(DBErrorCode.transactionContextNotFound));
                        return failed;
                    }
                }
                T value = work(context);
                if (contextId == -1)
                {
                    context.SubmitChanges();
                }
                return value;
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, method, ex.Message));
                Logging.Write(KnownTracer.UserManager, TracingLevel.Error, "{0} : {1}", method, ex.ToString());
                return failed;
            }
            finally
            {
                if (contextId == -1)
                {
                    context?.Dispose();
                }
                Logging.Write(KnownTracer.UserManager, TracingLevel.Debug, "DB: {0}: time in method: {1} ms", method, stopwatch.ElapsedMilliseconds);
            }
        }

        private void Run(string method, int contextId, ref MethodResult result, Action<TxcareUserDataContext> work)
        {
            Run<object>(method, contextId, ref result, null, context => { work(context); return null; });
        }

        private static Belrobex_User FindUser(TxcareUserDataContext context, int userId, MethodResult result)
        {
            Belrobex_User user = context.Belrobex_Users.SingleOrDefault(u => u.User_Id == userId);
            if (user == null)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.userNotFound, userId));
            }
            return user;
        }

        private static IQueryable<Belrobex_User> ActiveUsers(TxcareUserDataContext context)
        {
            return context.Belrobex_Users.Where(u => u.User_Deleted_Ind == null || u.User_Deleted_Ind == false);
        }

        public void GetDatabaseinfo(ref string server, ref string database, ref MethodResult result)
        {
            DbSettings settings = DbSettings.FromConnectionString(connectionString);
            server = settings.DatabaseServer ?? string.Empty;
            database = settings.DatabaseFile ?? string.Empty;
            if (server.Length == 0 || database.Length == 0)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.invalidConnectionString));
            }
        }

        public string GetDatabaseVersion(int contextId, ref MethodResult result)
        {
            MethodResult r = result;
            string version = Run("GetDatabaseVersion", contextId, ref result, string.Empty, context =>
            {
                Databaseinfo info = context.Databaseinfos.FirstOrDefault();
                if (info == null)
                {
                    r.AddErrorCode(new DBMethodResult(DBErrorCode.DBNotFound));
                    return string.Empty;
                }
                return info.DatabaseVersion;
            });
            return version;
        }

        /// <summary>
        /// Creates the database with the shipped schema; with insertDefaults the administrators' group (group 1,
        /// every right) is added. The version row is written last, so its presence means creation completed.
        /// </summary>
        public void CreateUserDatabase(string connectionString, bool insertDefaults, ref MethodResult result)
        {
            try
            {
                using (TxcareUserDataContext context = TxcareUserDataContext.CreateContext(connectionString))
                {
                    if (context.DatabaseExists())
                    {
                        result.AddErrorCode(new DBMethodResult(DBErrorCode.databaseAlreadyExists));
                        return;
                    }
                    context.CreateDatabase();
                    ExecuteNonQuery(connectionString, File.ReadAllText(SchemaFile));
                    if (insertDefaults)
                    {
                        Belrobex_Group administrators = new Belrobex_Group { Group_Name = "Administrators", Group_Admin = true };
                        foreach (StaticPrivileges privilege in Enum.GetValues(typeof(StaticPrivileges)))
                        {
                            administrators.Belrobex_Group_Rights.Add(new Belrobex_Group_Right { Right_Code = (int)privilege });
                        }
                        context.Belrobex_Groups.InsertOnSubmit(administrators);
                        // The user manager reads this setting at every start; 1 is its value when none is read.
                        context.Belrobex_Settings.InsertOnSubmit(new Belrobex_Setting { Setting_Key = UserManager.UserManagerImpl.MaxConfigUsersSettingName, Setting_Value = "1" });
                    }
                    context.Databaseinfos.InsertOnSubmit(new Databaseinfo { DatabaseVersion = typeof(UserDbAccess).Assembly.GetName().Version.ToString(3) });
                    context.SubmitChanges();
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "CreateUserDatabase", ex.Message));
                Logging.Write(KnownTracer.UserManager, TracingLevel.Error, "CreateUserDatabase : {0}", ex.Message);
            }
        }

        private static void ExecuteNonQuery(string connectionString, string commandText, params MySqlParameter[] parameters)
        {
            using (MySqlConnection connection = new MySqlConnection(connectionString))
            {
                connection.Open();
                MySqlCommand command = new MySqlCommand(commandText, connection);
                command.Parameters.AddRange(parameters);
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Creates the server account userName (on any host) with all rights on the user database.
        /// </summary>
        public void CreateUserForUserDatabase(string connectionString, string databaseName, string userName, string userPassword, ref MethodResult result)
        {
            try
            {
                string account = "'" + userName.Replace("'", "''") + "'@'%'";
                ExecuteNonQuery(connectionString, "CREATE USER IF NOT EXISTS " + account + " IDENTIFIED BY @password", new MySqlParameter("@password", userPassword));
                ExecuteNonQuery(connectionString, "GRANT ALL PRIVILEGES ON `" + databaseName.Replace("`", "``") + "`.* TO " + account);
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "CreateUserForUserDatabase", ex.Message));
                Logging.Write(KnownTracer.UserManager, TracingLevel.Error, "CreateUserForUserDatabase : {0}", ex.Message);
            }
        }

        /// <summary>
        /// Nothing is cached between calls: each call without a transaction reads through a new context.
        /// </summary>
        public void RefreshDatabaseContext(int contextId, ref MethodResult result)
        {
            Run("RefreshDatabaseContext", contextId, ref result, context => { });
        }

        private static readonly string[] Tables =
        {
            "belrobex_logging_parameters", "belrobex_logging", "belrobex_user_layout", "belrobex_user", "belrobex_group_rights",
            "belrobex_group", "belrobex_authentication_providers", "belrobex_settings",
        };

        public void ClearDatabase(int contextId, ref MethodResult result)
        {
            Run("ClearDatabase", contextId, ref result, context => ClearTables(context.Connection.ConnectionString));
        }

        public void ClearDatabase(string connectionString, ref MethodResult result)
        {
            try
            {
                ClearTables(connectionString);
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ClearDatabase", ex.Message));
            }
        }

        /// <summary>
        /// Clears the data tables and the version and replication history as well.
        /// </summary>
        public void ClearBelrobexDatabase(string connectionstring, ref MethodResult result)
        {
            try
            {
                ClearTables(connectionstring);
                ExecuteNonQuery(connectionstring, "DELETE FROM databaseinfo; DELETE FROM belrobex_database_history; DELETE FROM belrobex_database_history_kept");
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ClearBelrobexDatabase", ex.Message));
            }
        }

        private static void ClearTables(string connectionString)
        {
            ExecuteNonQuery(connectionString, string.Join("; ", Tables.Select(t => "DELETE FROM " + t)));
        }

        public void Dispose()
        {
        }

        public Dictionary<Belrobex_Group, List<Belrobex_User>> GetAllUsersOrderedByGroup(int contextId, ref MethodResult result)
        {
            return Run("GetAllUsersOrderedByGroup", contextId, ref result, null, context =>
            {
                List<Belrobex_User> users = ActiveUsers(context).ToList();
                return context.Belrobex_Groups.ToList().ToDictionary(g => g, g => users.Where(u => u.Lnk_Group_Id == g.Group_Id).ToList());
            });
        }

        public int InsertUser(int contextId, string userName, string userFirstName, string userLastName, string userPassword, bool loginMessageEnabled, string loginMessage, string culture, int? groupId, int? authenticationProviderId, ref MethodResult result)
        {
            return Run("InsertUser", contextId, ref result, -1, context =>
            {
                Belrobex_User user = new Belrobex_User
                {
                    User_Name = userName,
                    User_FirstName = userFirstName,
                    User_LastName = userLastName,
                    User_Password = userPassword,
                    User_LoginMessage_Enabled = loginMessageEnabled,
                    User_LoginMessage = loginMessage,
                    User_Culture = culture,
                    Lnk_Group_Id = groupId,
                    Lnk_Authentication_Provider = authenticationProviderId,
                    User_Blocked = false,
                    User_LogonAttempts = 0,
                    User_Deleted_Ind = false,
                };
                context.Belrobex_Users.InsertOnSubmit(user);
                context.SubmitChanges();
                return user.User_Id;
            });
        }

        /// <summary>
        /// Inserts the user with a plain parameterised statement on its own connection.
        /// </summary>
        public int InsertUser(string connectionString, string userName, string userFirstName, string userLastName, string userPassword, string culture, int groupId, ref MethodResult result)
        {
            try
            {
                using (MySqlConnection connection = new MySqlConnection(connectionString))
                {
                    connection.Open();
                    MySqlCommand command = new MySqlCommand(
                        "INSERT INTO belrobex_user (User_Name, User_FirstName, User_LastName, User_Password, User_Culture, lnk_Group_Id, User_Blocked, User_LogonAttempts, User_Deleted_Ind) " +
                        "VALUES (@name, @firstName, @lastName, @password, @culture, @groupId, 0, 0, 0); SELECT LAST_INSERT_ID()", connection);
                    command.Parameters.AddWithValue("@name", userName);
                    command.Parameters.AddWithValue("@firstName", userFirstName);
                    command.Parameters.AddWithValue("@lastName", userLastName);
                    command.Parameters.AddWithValue("@password", userPassword);
                    command.Parameters.AddWithValue("@culture", culture);
                    command.Parameters.AddWithValue("@groupId", groupId);
                    return Convert.ToInt32(command.ExecuteScalar());
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "InsertUser", ex.Message));
                Logging.Write(KnownTracer.UserManager, TracingLevel.Error, "InsertUser : {0}", ex.Message);
                return -1;
            }
        }

        public void SoftDeleteUser(int contextId, int userId, ref MethodResult result)
        {
            MethodResult r = result;
            Run("SoftDeleteUser", contextId, ref result, context =>
            {
                Belrobex_User user = FindUser(context, userId, r);
                if (user != null)
                {
                    user.User_Deleted_Ind = true;
                }
            });
        }

        /// <summary>
        /// Removes the user with its layouts; its log entries stay, no longer linked to a user.
        /// </summary>
        public void DeleteUser(int contextId, int userId, ref MethodResult result)
        {
            MethodResult r = result;
            Run("DeleteUser", contextId, ref result, context =>
            {
                Belrobex_User user = FindUser(context, userId, r);
                if (user != null)
                {
                    context.Belrobex_User_Layouts.DeleteAllOnSubmit(user.Belrobex_User_Layouts);
                    foreach (Belrobex_Logging log in user.Belrobex_Loggings)
                    {
                        log.Lnk_Belrobex_User = null;
                    }
                    context.Belrobex_Users.DeleteOnSubmit(user);
                }
            });
        }

        private void SetBlocked(string method, int contextId, int userId, bool blocked, ref MethodResult result)
        {
            MethodResult r = result;
            Run(method, contextId, ref result, context =>
            {
                Belrobex_User user = FindUser(context, userId, r);
                if (user != null)
                {
                    user.User_Blocked = blocked;
                    user.User_LogonAttempts = 0;
                }
            });
        }

        public void BlockUser(int contextId, int userId, ref MethodResult result)
        {
            SetBlocked("BlockUser", contextId, userId, true, ref result);
        }

        public void UnBlockUser(int contextId, int userId, ref MethodResult result)
        {
            SetBlocked("UnBlockUser", contextId, userId, false, ref result);
        }

        /// <summary>
        /// The stored password must equal oldPassword (both as stored, encrypted), else oldPasswordNotCorrect.
        /// </summary>
        public void ChangeUserPassword(int contextId, int userId, string oldPassword, string newPassword, ref MethodResult result)
        {
            MethodResult r = result;
            Run("ChangeUserPassword", contextId, ref result, context =>
            {
                Belrobex_User user = FindUser(context, userId, r);
                if (user != null && !string.IsNullOrEmpty(oldPassword) && user.User_Password != oldPassword)
                {
                    r.AddErrorCode(new DBMethodResult(DBErrorCode.oldPasswordNotCorrect));
                }
                else if (user != null)
                {
                    user.User_Password = newPassword;
                }
            });
        }

        /// <summary>
        /// A null or empty password leaves the stored one.
        /// </summary>
        public void ModifyUser(int contextId, int userId, string userFirstName, string userLastName, string userPassword, bool loginMessageEnabled, string loginMessage, string culture, int? authenticationProviderId, ref MethodResult result)
        {
            MethodResult r = result;
            Run("ModifyUser", contextId, ref result, context =>
            {
                Belrobex_User user = FindUser(context, userId, r);
                if (user != null)
                {
                    user.User_FirstName = userFirstName;
                    user.User_LastName = userLastName;
                    if (!string.IsNullOrEmpty(userPassword))
                    {
                        user.User_Password = userPassword;
                    }
                    user.User_LoginMessage_Enabled = loginMessageEnabled;
                    user.User_LoginMessage = loginMessage;
                    user.User_Culture = culture;
                    user.Lnk_Authentication_Provider = authenticationProviderId;
                }
            });
        }

        public void ModifyGroup(int contextId, int groupId, bool loginMessageEnabled, string loginMessage, ref MethodResult result)
        {
            MethodResult r = result;
            Run("ModifyGroup", contextId, ref result, context =>
            {
                Belrobex_Group group = FindGroup(context, groupId, r);
                if (group != null)
                {
                    group.Group_LoginMessage_Enabled = loginMessageEnabled;
                    group.Group_LoginMessage = loginMessage;
                }
            });
        }

        private static Belrobex_Group FindGroup(TxcareUserDataContext context, int groupId, MethodResult result)
        {
            Belrobex_Group group = context.Belrobex_Groups.SingleOrDefault(g => g.Group_Id == groupId);
            if (group == null)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "Group", groupId));
            }
            return group;
        }

        public Belrobex_User GetUserByName(int contextId, string userName, ref MethodResult result)
        {
            MethodResult r = result;
            return Run("GetUserByName", contextId, ref result, null, context =>
            {
                Belrobex_User user = ActiveUsers(context).FirstOrDefault(u => u.User_Name == userName);
                if (user == null)
                {
                    r.AddErrorCode(new DBMethodResult(DBErrorCode.userNotFound, userName));
                }
                return user;
            });
        }

        public Belrobex_Group GetGroupOfUser(int contextId, int userId, ref MethodResult result)
        {
            MethodResult r = result;
            return Run("GetGroupOfUser", contextId, ref result, null, context => FindUser(context, userId, r)?.Belrobex_Group);
        }

        public List<Belrobex_Group> GetAllGroups(int contextId, ref MethodResult result)
        {
            return Run("GetAllGroups", contextId, ref result, null, context => context.Belrobex_Groups.ToList());
        }

        public int InsertGroup(int contextId, Belrobex_Group group, ref MethodResult result)
        {
            return Run("InsertGroup", contextId, ref result, -1, context =>
            {
                context.Belrobex_Groups.InsertOnSubmit(group);
                context.SubmitChanges();
                return group.Group_Id;
            });
        }

        /// <summary>
        /// Takes the changed group's name, admin flag, login message and rights.
        /// </summary>
        public void UpdateGroup(int contextId, Belrobex_Group changedGroup, ref MethodResult result)
        {
            MethodResult r = result;
            List<int> rights = changedGroup.Belrobex_Group_Rights.Select(g => g.Right_Code).ToList();
            Run("UpdateGroup", contextId, ref result, context =>
            {
                Belrobex_Group group = FindGroup(context, changedGroup.Group_Id, r);
                if (group != null)
                {
                    group.Group_Name = changedGroup.Group_Name;
                    group.Group_Admin = changedGroup.Group_Admin;
                    group.Group_LoginMessage_Enabled = changedGroup.Group_LoginMessage_Enabled;
                    group.Group_LoginMessage = changedGroup.Group_LoginMessage;
                    context.Belrobex_Group_Rights.DeleteAllOnSubmit(group.Belrobex_Group_Rights.Where(g => !rights.Contains(g.Right_Code)));
                    foreach (int right in rights.Where(c => !group.Belrobex_Group_Rights.Any(g => g.Right_Code == c)))
                    {
                        group.Belrobex_Group_Rights.Add(new Belrobex_Group_Right { Right_Code = right });
                    }
                }
            });
        }

        public List<Belrobex_User> GetUsersInGroup(int contextId, int groupId, ref MethodResult result)
        {
            return Run("GetUsersInGroup", contextId, ref result, null, context => ActiveUsers(context).Where(u => u.Lnk_Group_Id == groupId).ToList());
        }

        public Belrobex_Group GetGroupById(int contextId, int groupId, ref MethodResult result)
        {
            MethodResult r = result;
            return Run("GetGroupById", contextId, ref result, null, context => FindGroup(context, groupId, r));
        }

        public List<int> GetRightsForUserId(int contextId, int userId, ref MethodResult result)
        {
            MethodResult r = result;
            return Run("GetRightsForUserId", contextId, ref result, null, context =>
            {
                Belrobex_User user = FindUser(context, userId, r);
                return user == null ? null : context.Belrobex_Group_Rights.Where(g => g.Lnk_Group_Id == user.Lnk_Group_Id).Select(g => g.Right_Code).ToList();
            });
        }

        public List<Belrobex_User> GetAllUsers(int contextId, ref MethodResult result)
        {
            return Run("GetAllUsers", contextId, ref result, null, context => ActiveUsers(context).ToList());
        }

        public Belrobex_User GetUserById(int contextId, int userId, ref MethodResult result)
        {
            MethodResult r = result;
            return Run("GetUserById", contextId, ref result, null, context => FindUser(context, userId, r));
        }

        /// <summary>
        /// Takes every field of the changed user except the password.
        /// </summary>
        public void UpdateUser(int contextId, Belrobex_User changedUser, ref MethodResult result)
        {
            MethodResult r = result;
            Run("UpdateUser", contextId, ref result, context =>
            {
                Belrobex_User user = FindUser(context, changedUser.User_Id, r);
                if (user != null)
                {
                    user.User_Name = changedUser.User_Name;
                    user.User_FirstName = changedUser.User_FirstName;
                    user.User_LastName = changedUser.User_LastName;
                    user.User_Culture = changedUser.User_Culture;
                    user.User_SessionId = changedUser.User_SessionId;
                    user.User_LoginMessage = changedUser.User_LoginMessage;
                    user.User_LoginMessage_Enabled = changedUser.User_LoginMessage_Enabled;
                    user.User_Blocked = changedUser.User_Blocked;
                    user.User_LogonAttempts = changedUser.User_LogonAttempts;
                    user.User_Deleted_Ind = changedUser.User_Deleted_Ind;
                    user.Lnk_Group_Id = changedUser.Lnk_Group_Id;
                    user.Lnk_Authentication_Provider = changedUser.Lnk_Authentication_Provider;
                }
            });
        }

        /// <summary>
        /// Changes the server password of the administration account; the old one must log on.
        /// </summary>
        public void ChangeTxCareAdminPasswordOnServer(string txcareAdmin, string oldPassword, string newPassword, ref MethodResult result)
        {
            DbSettings settings = DbSettings.FromConnectionString(connectionString);
            string logon = Utils.GetConnString(settings.DatabaseServer, settings.DatabaseFile, txcareAdmin, oldPassword);
            try
            {
                ExecuteNonQuery(logon, "SET PASSWORD = PASSWORD(@password)", new MySqlParameter("@password", newPassword));
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.InvalidLogin, ex.Message));
                Logging.Write(KnownTracer.UserManager, TracingLevel.Error, "ChangeTxCareAdminPasswordOnServer : {0}", ex.Message);
            }
        }

        public long InsertLogItem(int contextId, int? userId, string logAddress, long logCode, DateTime dt, List<string> logParam, ref MethodResult result)
        {
            return Run("InsertLogItem", contextId, ref result, -1L, context =>
            {
                Belrobex_Logging log = new Belrobex_Logging { Lnk_Belrobex_User = userId, Log_LogAddress = logAddress, Log_LogCode = logCode, Log_TimeStamp = dt };
                foreach (string parameter in logParam ?? new List<string>())
                {
                    log.Belrobex_Logging_Parameters.Add(new Belrobex_Logging_Parameter { LogPar_Text = parameter });
                }
                context.Belrobex_Loggings.InsertOnSubmit(log);
                context.SubmitChanges();
                return log.Log_Id;
            });
        }

        /// <summary>
        /// The count newest entries, each with its parameters in the order they were written.
        /// </summary>
        public Dictionary<Belrobex_Logging, List<string>> GetLogs(int contextId, int count, ref MethodResult result)
        {
            return Run("GetLogs", contextId, ref result, null, context =>
                context.Belrobex_Loggings.OrderByDescending(l => l.Log_Id).Take(count).ToList()
                    .ToDictionary(l => l, l => l.Belrobex_Logging_Parameters.OrderBy(p => p.LogPar_Id).Select(p => p.LogPar_Text).ToList()));
        }

        public void DeleteLog(int contextId, long logId, ref MethodResult result)
        {
            Run("DeleteLog", contextId, ref result, context =>
            {
                Belrobex_Logging log = context.Belrobex_Loggings.SingleOrDefault(l => l.Log_Id == logId);
                if (log != null)
                {
                    context.Belrobex_Logging_Parameters.DeleteAllOnSubmit(log.Belrobex_Logging_Parameters);
                    context.Belrobex_Loggings.DeleteOnSubmit(log);
                }
            });
        }

        public int InsertUpdateBelrobexSetting(int contextId, Belrobex_Setting setting, ref MethodResult result)
        {
            return Run("InsertUpdateBelrobexSetting", contextId, ref result, -1, context =>
            {
                Belrobex_Setting stored = context.Belrobex_Settings.FirstOrDefault(s => s.Setting_Key == setting.Setting_Key);
                if (stored == null)
                {
                    context.Belrobex_Settings.InsertOnSubmit(setting);
                    stored = setting;
                }
                else
                {
                    stored.Setting_Value = setting.Setting_Value;
                }
                context.SubmitChanges();
                return stored.Setting_Id;
            });
        }

        public Belrobex_Setting GetBelrobexSetting(int contextId, string key, ref MethodResult result)
        {
            MethodResult r = result;
            return Run("GetBelrobexSetting", contextId, ref result, null, context =>
            {
                Belrobex_Setting setting = context.Belrobex_Settings.FirstOrDefault(s => s.Setting_Key == key);
                if (setting == null)
                {
                    r.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, key));
                }
                return setting;
            });
        }

        public void DeleteSetting(int contextId, int compSettingId, ref MethodResult result)
        {
            Run("DeleteSetting", contextId, ref result, context => context.Belrobex_Settings.DeleteAllOnSubmit(context.Belrobex_Settings.Where(s => s.Setting_Id == compSettingId).ToList()));
        }

        public int InsertLayoutForUser(int contextId, string layoutName, byte[] layoutXml, int userId, ref MethodResult result)
        {
            return Run("InsertLayoutForUser", contextId, ref result, -1, context =>
            {
                Belrobex_User_Layout layout = new Belrobex_User_Layout { Layout_Name = layoutName, Layout_Blob = layoutXml, Lnk_User = userId };
                context.Belrobex_User_Layouts.InsertOnSubmit(layout);
                context.SubmitChanges();
                return layout.Layout_Id;
            });
        }

        /// <summary>
        /// The stored layout, or null when the user has none of that name.
        /// </summary>
        public byte[] GetLayoutForUser(int contextId, string layoutName, int userId, bool useDatabaseRef, ref MethodResult result)
        {
            return Run("GetLayoutForUser", contextId, ref result, null, context =>
                context.Belrobex_User_Layouts.Where(l => l.Lnk_User == userId && l.Layout_Name == layoutName).Select(l => l.Layout_Blob).FirstOrDefault());
        }

        public void DeleteLayoutsForUser(int contextId, int userId, ref MethodResult result)
        {
            Run("DeleteLayoutsForUser", contextId, ref result, context => context.Belrobex_User_Layouts.DeleteAllOnSubmit(context.Belrobex_User_Layouts.Where(l => l.Lnk_User == userId).ToList()));
        }

        public void DeleteLayoutForUser(int contextId, string layoutName, int userId, ref MethodResult result)
        {
            Run("DeleteLayoutForUser", contextId, ref result, context =>
                context.Belrobex_User_Layouts.DeleteAllOnSubmit(context.Belrobex_User_Layouts.Where(l => l.Lnk_User == userId && l.Layout_Name == layoutName).ToList()));
        }

        public List<Belrobex_Authentication_Provider> GetAuthenticationProviders(int contextId, ref MethodResult result)
        {
            return Run("GetAuthenticationProviders", contextId, ref result, null, context => context.Belrobex_Authentication_Providers.ToList());
        }

        public int InsertAuthenticationProvider(int contextId, string providerName, string providerType, string providerData, ref MethodResult result)
        {
            return Run("InsertAuthenticationProvider", contextId, ref result, -1, context =>
            {
                Belrobex_Authentication_Provider provider = new Belrobex_Authentication_Provider { Provider_Name = providerName, Provider_Type = providerType, Provider_Data = providerData };
                context.Belrobex_Authentication_Providers.InsertOnSubmit(provider);
                context.SubmitChanges();
                return provider.Provider_Id;
            });
        }

        public void UpdateAuthenticationProvider(int contextId, int providerId, string providerData, ref MethodResult result)
        {
            Run("UpdateAuthenticationProvider", contextId, ref result, context =>
            {
                foreach (Belrobex_Authentication_Provider provider in context.Belrobex_Authentication_Providers.Where(p => p.Provider_Id == providerId).ToList())
                {
                    provider.Provider_Data = providerData;
                }
            });
        }

        /// <summary>
        /// Users of the provider are kept and no longer linked to one.
        /// </summary>
        public void DeleteAuthenticationProvider(int contextId, int providerId, ref MethodResult result)
        {
            Run("DeleteAuthenticationProvider", contextId, ref result, context => DeleteProviders(context, context.Belrobex_Authentication_Providers.Where(p => p.Provider_Id == providerId).ToList()));
        }

        public void DeleteAllAuthenticationProviders(int contextId, ref MethodResult result)
        {
            Run("DeleteAllAuthenticationProviders", contextId, ref result, context => DeleteProviders(context, context.Belrobex_Authentication_Providers.ToList()));
        }

        private static void DeleteProviders(TxcareUserDataContext context, List<Belrobex_Authentication_Provider> providers)
        {
            foreach (Belrobex_Authentication_Provider provider in providers)
            {
                foreach (Belrobex_User user in provider.Belrobex_Users.ToList())
                {
                    user.Lnk_Authentication_Provider = null;
                }
                context.Belrobex_Authentication_Providers.DeleteOnSubmit(provider);
            }
        }

        /// <summary>
        /// Opens a context with its own connection and transaction; its id is passed to the other calls.
        /// </summary>
        public int CreateTransactionContext(ref MethodResult result)
        {
            MySqlConnection connection = new MySqlConnection(connectionString);
            connection.Open();
            TxcareUserDataContext context = TxcareUserDataContext.CreateContext(connection);
            context.Transaction = connection.BeginTransaction();
            lock (transactionContexts)
            {
                count++;
                transactionContexts[count] = context;
                return count;
            }
        }

        private TxcareUserDataContext TakeContext(int contextId, string method, ref MethodResult result)
        {
            TxcareUserDataContext context;
            lock (transactionContexts)
            {
                transactionContexts.TryGetValue(contextId, out context);
            }
            if (context == null)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.nonExistingTransactionContextId));
                Logging.Write(KnownTracer.UserManager, TracingLevel.Warning, "{0}: non existing transaction context id {1}", method, contextId);
            }
            return context;
        }

        public void DestroyTransactionContext(int contextId, ref MethodResult result)
        {
            TxcareUserDataContext context = TakeContext(contextId, "DestroyTransactionContext", ref result);
            if (context != null)
            {
                context.Transaction.Dispose();
                context.Connection.Close();
                context.Dispose();
                lock (transactionContexts)
                {
                    transactionContexts.Remove(contextId);
                }
            }
        }

        public void CommitTransactionContext(int contextId, ref MethodResult result)
        {
            TxcareUserDataContext context = TakeContext(contextId, "CommitTransactionContext", ref result);
            if (context != null)
            {
                context.SubmitChanges();
                context.Transaction.Commit();
            }
        }

        public void RollbackTransactionContext(int contextId, ref MethodResult result)
        {
            TakeContext(contextId, "RollbackTransactionContext", ref result)?.Transaction.Rollback();
        }
    }
}
