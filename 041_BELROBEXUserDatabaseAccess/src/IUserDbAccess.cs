using System;
using System.Collections.Generic;
using BELROBEX.Common;

namespace BELROBEX.UserDatabaseAccess
{
	/// <summary>
	/// This interface defines the operations offered by the database access part of the application.
	/// </summary>
	public interface IUserDbAccess
    {

        /// <summary>
        /// Getter for the database connections string.
        /// </summary>
        string ConnectionString {
            // Implementations decide where this comes from; callers should not assume that it
            // matches Utils.GetConnString.
            get;
        }
        
        /// <summary>
        /// Returns the server and database names through the ref parameters; failures are reported
        /// through result.
        /// </summary>
        void GetDatabaseinfo (ref String server, ref String database, ref BELROBEX.Common.MethodResult result);

        /// <summary>
        /// Reads the database version
        /// </summary>
        /// <param name="contextId">The database connection context. Leave blanc for defaults.</param> 
        /// <param name="result">The operation result info</param> 
        /// <returns>The version of the user database</returns>
        string GetDatabaseVersion(int contextId, ref MethodResult result);
        
        /// <summary>
        /// Creates an user database on server
        /// </summary>
        /// <param name="connectionString">MySql connection string</param>
        /// <param name="insertDefaults">defines, if default database entries should be inserted</param>
        /// <param name="result">result of the database operation</param>
        void CreateUserDatabase (string connectionString, bool insertDefaults, ref BELROBEX.Common.MethodResult result);

        /// <summary>
        /// Creates a database user on the user database
        /// </summary>
        /// <param name="connectionString">MySql connection string</param>
        /// <param name="databaseName">name of the databse</param>
        /// <param name="userName">name of the user</param> 
        /// <param name="userPassword">password of the user</param>
        /// <param name="result">result of the database operation</param>
        void CreateUserForUserDatabase (string connectionString, string databaseName, string userName, string userPassword, ref BELROBEX.Common.MethodResult result);

        /// <summary>
        /// Refreshs cached objects in the given context
        /// </summary>
        /// <param name="contextId">The database connection context.</param> 
        /// <param name="result">The operation result info</param> 
        void RefreshDatabaseContext(int contextId, ref MethodResult result);


        /// <summary>
        /// Clears all tables in the given user database without actually deleting the database.
        /// </summary> 
        /// <param name="contextId">The database connection context.</param> 
        /// <param name="result">The operation result info</param> 
        void ClearDatabase (int contextId, ref MethodResult result);


        /// <summary>
        /// Clears all tables of the given user database.
        /// </summary>
        /// <param name="connectionString">connection string for database communication</param>
        /// <param name="result">result of operation</param> 
        void ClearDatabase (string connectionString, ref BELROBEX.Common.MethodResult result);

        /// <summary>
        /// Clears all data of the given user database.
        /// </summary>
        /// <param name="connectionstring">connection string for user database communication</param>
        /// <param name="result">result of operation</param>
        void ClearBelrobexDatabase(string connectionstring, ref MethodResult result);

        /// <summary> 
        /// Closes the connection associated to the databse object
        /// </summary> 
        void Dispose ();

        /// <summary>
        /// Reads all users in the user database, ordered by group
        /// </summary>
        /// <param name="contextId">The database connection context.</param> 
        /// <param name="result">The operation result info</param> 
        /// <returns>List of BELROBEX_Group each containing a list of users</returns>
        Dictionary<Belrobex_Group, List<Belrobex_User>> GetAllUsersOrderedByGroup (int contextId, ref MethodResult result);


        /// <summary> 
        /// Inserts a new user into the given application user database.
        /// </summary>
        /// <param name="contextId">The database connection context.</param> 
        /// <param name="userName">Name of new user.</param>
        /// <param name="userFirstName">First name of user.</param>
        /// <param name="userLastName">Last name of user.</param>
        /// <param name="userPassword">Password of new user.</param>
        /// <param name="loginMessageEnabled">Login message shown at login</param>
        /// <param name="loginMessage">Login message</param>
        /// <param name="culture">Culture assoziated with the user</param>
        /// <param name="groupId">ID of the group, the user is assigned to.</param>
        /// <param name="authenticationProviderId">ID of the authentication provider of the user. If null defaults to password.</param>
        /// <param name="result">The operation result info</param> 
        /// <returns>userid computed by the database server</returns>
        int InsertUser(int contextId, string userName, string userFirstName, string userLastName, string userPassword, bool loginMessageEnabled, string loginMessage, string culture, int? groupId, int? authenticationProviderId, ref MethodResult result);

        /// <summary>
        /// Always use odbc-mysql-connector for this method.
        /// This method creates an user with the default query paramters for odbc-database access
        /// </summary>
        /// <param name="connectionString">database connection string for the odbc user database.</param> 
        /// <param name="userName">Name of new user.</param>
        /// <param name="userFirstName">First name of user.</param>
        /// <param name="userLastName">Last name of user.</param>
        /// <param name="userPassword">Password of new user.</param>
        /// <param name="culture">Culture assoziated with the user</param>
        /// <param name="groupId">ID of the group, the user is assigned to.</param>
        /// <param name="result">The operation result info</param> 
        /// <returns>userid computed by the database server</returns>
        int InsertUser(string connectionString, string userName, string userFirstName, string userLastName,
            string userPassword, string culture, int groupId, ref MethodResult result);

        /// <summary>
        /// Soft-deletes a user in the given user database.
        /// </summary> 
        /// <remarks>
        /// The user entry and all associations
        /// are still in the database, but are flagged as deleted.
        /// </remarks>
        /// <param name="contextId">The database connection context.</param>
        /// <param name="userId">Id of user to be deleted.</param> 
        /// <param name="result">The operation result info</param> 
        void SoftDeleteUser( int contextId, int userId, ref MethodResult result);


        /// <summary>
        /// Deletes a user in the given user database. 
        /// </summary>
        /// <remarks>
        /// The user entry and all associations
        /// are completely removed from the database.
        /// </remarks>
        /// <param name="contextId">The database connection context.</param> 
        /// <param name="userId">ID of user to be deleted</param>
        void DeleteUser(int contextId, int userId, ref MethodResult result);

        /// <summary>
        /// Blocks user (for Administrator)
        /// </summary>
        /// <param name="contextId">The database connection context.</param> 
        /// <param name="userId">User to block</param> 
        void BlockUser(int contextId, int userId, ref MethodResult result);

        /// <summary>
        /// Unblocks user (for Administrator)
        /// </summary>
        /// <param name="contextId">The database connection context.</param> 
        /// <param name="userId">User to unblock</param> 
        void UnBlockUser(int contextId, int userId, ref MethodResult result);

        /// <summary>
        /// Changes the password of an user.
        /// </summary>
        /// <param name="contextId">The database connection context.</param>
        /// <param name="userId">User for password change</param> 
        /// <param name="newPassword">New password for the user</param> 
        /// <param name="oldPassword">The current password.</param> 
        /// <param name="result">The operation result info</param> 
        void ChangeUserPassword(int contextId, int userId, string oldPassword,  string newPassword, ref MethodResult result);


        /// <summary>
        /// Modifies an entry in the user table.
        /// </summary>
        /// <param name="contextId">The database connection context.</param> 
        /// <param name="userId">ID of user to modify</param>
        /// <param name="userFirstName">First name of user.</param>
        /// <param name="userLastName">Last name of user.</param>
        /// <param name="userPassword">New password for the user.</param>
        /// <param name="loginMessageEnabled">Login message shown at login</param>
        /// <param name="loginMessage">Login message</param>
        /// <param name="culture">Culture assoziated with the user</param>
        /// <param name="authenticationProviderId">ID of the authentication provider of the user. If null no change is made to previous authenticationProvider.</param>
        /// <param name="result">The operation result info</param> 
        void ModifyUser(int contextId, int userId, string userFirstName, string userLastName, string userPassword, bool loginMessageEnabled, string loginMessage, string culture, int? authenticationProviderId, ref MethodResult result);

        /// <summary>
        /// Modifies an entry in the group table.
        /// </summary>
        /// <param name="contextId">The database connection context.</param> 
        /// <param name="groupId">ID of group to modify.</param> 
        /// <param name="loginMessageEnabled">Login message shown at login enabled or not enabled.</param>
        /// <param name="loginMessage">Login message to be shown at login when enabled.</param>
        /// <param name="result">The operation result info</param> 
        void ModifyGroup(int contextId, int groupId, bool loginMessageEnabled, string loginMessage, ref MethodResult result); 


        /// <summary>
        /// Gets an belrobex user by its name.
        /// </summary>
        /// <param name="contextId">The database connection context.</param> 
        /// <param name="userName">Name of user in data base</param>
        /// <param name="result">Tthe operation result info</param> 
        /// <returns>BELROBEX_User object</returns>
        Belrobex_User GetUserByName(int contextId, string userName, ref MethodResult result);


        /// <summary>
        /// Returns the group for a certain user id
        /// </summary>
        /// <param name="contextId">The database connection context.</param> 
        /// <param name="userId">Id of user</param>
        /// <param name="result">The operation result info</param> 
        /// <returns>Belrobex_Group object</returns>
        Belrobex_Group GetGroupOfUser(int contextId, int userId, ref MethodResult result);

        /// <summary>
        /// Returns all existing groups
        /// </summary>
        /// <param name="contextId">The database connection context.</param> 
        /// <param name="result">The operation result info</param> 
        /// <returns>List of Belrobex_Group objects</returns>
        List<Belrobex_Group> GetAllGroups(int contextId, ref MethodResult result);

        /// <summary>
        /// Inserts a new group into the given application database.
        /// </summary>
        /// <param name="contextId">The database connection context.</param> 
        /// <param name="group">A Belrobex_Group object, containing a name and right entities</param> 
        /// <param name="result">The operation result info</param> 
        /// <returns>generated id of the new group</returns>
        int InsertGroup(int contextId, Belrobex_Group group, ref MethodResult result);


        /// <summary>
        /// Updates an existing user group.
        /// </summary>
        /// <param name="contextId">The database connection context.</param> 
        /// <param name="changedGroup">the modified user group</param>
        /// <param name="result">The operation result info</param> 
        void UpdateGroup(int contextId, Belrobex_Group changedGroup, ref MethodResult result);

        /// <summary>
        /// Gets a collection of users
        /// </summary>
        /// <param name="contextId">The database connection context.</param> 
        /// <param name="groupId">ID of the group you want users from</param>
        /// <param name="result">The operation result info</param> 
        /// <returns>List of Belrobex_User objects</returns>
        List<Belrobex_User> GetUsersInGroup(int contextId, int groupId, ref MethodResult result);


        /// <summary>
        /// Queries the database for a Group with a certain id.
        /// </summary>
        /// <param name="contextId">The database connection context.</param> 
        /// <param name="groupId">groupid of the group</param>
        /// <param name="result">The operation result info</param> 
        /// <returns>Belrobex_Group database object</returns>
        Belrobex_Group GetGroupById(int contextId, int groupId, ref MethodResult result);


        /// <summary>
        /// Gets all rights assigned to the given user.
        /// </summary>
        /// <param name="contextId">The database connection context.</param> 
        /// <param name="userId">id user</param>
        /// <param name="result">The operation result info</param> 
        /// <returns> list of right ids</returns>
        List<int> GetRightsForUserId (int contextId, int userId, ref MethodResult result);


        /// <summary>
        /// Gets all entries of the user table.
        /// </summary>
        /// <param name="contextId">The database connection context.</param> 
        /// <param name="result">The operation result info</param> 
        /// <returns>List of all Belrobex_User in the table</returns>
        List<Belrobex_User> GetAllUsers(int contextId, ref MethodResult result);
        
        /// <summary>
        /// Gets an Belrobex_User object by its id.
        /// </summary>
        /// <param name="contextId">The database connection context.</param> 
        /// <param name="userId">userid of user</param> 
        /// <param name="result">The operation result info</param> 
        /// <returns>Belrobex_User object</returns>
        Belrobex_User GetUserById (int contextId, int userId, ref MethodResult result);

        /// <summary>
        /// Updates the data about the given user,
        /// but not the password.
        /// </summary>
        /// <param name="contextId">The database connection context.</param> 
        /// <param name="changedUser">Belrobex_User object whose data is to be updated</param> 
        /// <param name="result">The operation result info</param> 
        void UpdateUser (int contextId, Belrobex_User changedUser, ref MethodResult result);

     

        /// <summary>
        /// Changes the password of the database user txcare user-sdministration database.
        /// </summary>
        /// <remarks>
        /// This can only be done by administrators
        /// </remarks>
        /// <param name="txcareAdmin">the user txcareAdmin of the database server, provided in the server settings.</param>
        /// <param name="newPassword">New password for the user</param> 
        /// <param name="oldPassword">The current password.</param> 
        /// <param name="result">The operation result info</param> 
        void ChangeTxCareAdminPasswordOnServer(string txcareAdmin, string oldPassword,  string newPassword, ref MethodResult result);


        /// <summary>
        /// Inserts an entry into the logging table.
        /// </summary>
        /// <param name="contextId">The database connection context.</param> 
        /// <param name="userId">Id of user that caused logging, or NULL if not connected to any user.</param> 
        /// <param name="logAddress">Logging address computed by BelrobexLogger</param>
        /// <param name="logCode">Actual logging code</param>
        /// <param name="dt">Time of log event</param>
        /// <param name="logParam">parameters that are appended to belrobexLog message.</param>
        /// <param name="result">The operation result info</param> 
        long InsertLogItem(int contextId, int? userId, string logAddress, long logCode,
            DateTime dt, List<string> logParam, ref MethodResult result);

        /// <summary>
        /// Queries for the newest log entries.
        /// </summary>
        /// <param name="contextId">The database connection context.</param> 
        /// <param name="count">Expected count of results</param>
        /// <param name="result">The operation result info</param> 
        /// <returns>Entries in the table logging, as tuple of Belrobex_Logging and string List.</returns>
        Dictionary<Belrobex_Logging, List<string>> GetLogs(int contextId, int count, ref MethodResult result);

        /// <summary>
        /// Deleted the log entry with the given id in table logging.
        /// </summary>
        /// <param name="contextId">The database connection context.</param> 
        /// <param name="logId">Log id</param>
        /// <param name="result">The operation result info</param> 
        void DeleteLog(int contextId, long logId, ref MethodResult result);

        /// <summary>
        /// Inserts a new entry into the settings table if nonexisting,
        /// updates the entry otherwise.
        /// </summary>
        /// <param name="contextId">The database connection context.</param> 
        /// <param name="setting">The key value pair of the setting to be added and replaced</param>
        /// <param name="result">The operation result info</param> 
        /// <returns>The ID of the handled setting</returns>
        int InsertUpdateBelrobexSetting(int contextId, Belrobex_Setting setting, ref MethodResult result);
        
        /// <summary>
        /// Reads a setting from database 
        /// </summary> 
        /// <param name="contextId">The database connection context.</param> 
        /// <param name="key">The key of the setting to be read</param>
        /// <param name="result">The operation result info</param>
        /// <returns> null or the setting</returns>
        Belrobex_Setting GetBelrobexSetting(int contextId, string key, ref MethodResult result);


        /// <summary>
        /// Removes the setting by its id, not by its key; InsertUpdateBelrobexSetting returns that
        /// id.
        /// </summary>
        void DeleteSetting(int contextId, int compSettingId, ref MethodResult result);
        
        /// <summary>
        /// Inserts a new layout for a given user.
        /// </summary>
        /// <param name="contextId">The database connection context.</param> 
        /// <param name="layoutName">Name of layout</param>
        /// <param name="layoutXml">XML data, compressed with gZipStream, of the layout</param>
        /// <param name="userId">Id of user.</param>
        /// <param name="result">The operation result info</param> 
        /// <returns>Inserted id</returns>
        int InsertLayoutForUser(int contextId, string layoutName, byte[] layoutXml, int userId,
             ref MethodResult result);


        /// <summary>
        /// Reads a layout for a given user.
        /// </summary> 
        /// <param name="contextId">The database connection context.</param> 
        /// <param name="layoutName">Name of layout</param>
        /// <param name="userId">Id of user.</param>
        /// <param name="useDatabaseRef">value true will read XMLDataTable, value false XMLLayout</param>
        /// <param name="result">The operation result info</param> 
        /// <returns>Compressed xml of layout</returns>
        byte[] GetLayoutForUser (int contextId, string layoutName, int userId,bool useDatabaseRef,
            ref MethodResult result);



        /// <summary>
        /// Deletes all layouts of an given user.
        /// </summary>
        /// <param name="contextId">The database connection context.</param> 
        /// <param name="userId">Id of user.</param>
        /// <param name="result">The operation result info</param> 
        void DeleteLayoutsForUser (int contextId, int userId, ref MethodResult result);

        /// <summary>
        /// Deletes a user layout.
        /// </summary>
        /// <param name="contextId">The database connection context.</param> 
        /// <param name="layoutName">Name of layout</param>
        /// <param name="userId">Id of user</param>
        /// <param name="result">The operation result info</param> 
        void DeleteLayoutForUser (int contextId, string layoutName, int userId,
             ref MethodResult result);



        /// <summary>
        /// Queries the database for the available authentication providers.
        /// </summary>
        /// <param name="contextId">The database connection context.</param> 
        /// <param name="result">The operation result info</param> 
        /// <returns>List of Belrobex_Authentication_Provider.</returns>
        List<Belrobex_Authentication_Provider> GetAuthenticationProviders (int contextId, ref MethodResult result);
		
		
		
		
		
		/// <summary>
        /// Creates a new authentication provider
        /// </summary>
        /// <param name="contextId">The database connection context.</param> 
        /// <param name="providerName">Name of new provider.</param>
        /// <param name="providerType">type of authentication provider.</param>
        /// <param name="providerData">the authentication provider needs this string to configure itself.</param>
        /// <param name="result">The operation result info</param> 
        /// <returns>the id of the newly created provider</returns>
		int InsertAuthenticationProvider (int contextId, string providerName, string providerType, string providerData, ref MethodResult result);
		
		
		/// <summary>
        /// updates an existing Authentication provider.
        /// </summary>
        /// <param name="contextId">The database connection context.</param> 
        /// <param name="providerId">ID of provider to modify.</param>
        /// <param name="providerData">the authentication provider needs this string to configure itself.</param>
        /// <param name="result">The operation result info</param> 
        void UpdateAuthenticationProvider (int contextId, int providerId, string providerData, ref MethodResult result);
		
		
		/// <summary>
        /// Deletes an existing Authentication provider
        /// </summary>
        /// <param name="contextId">The database connection context.</param> 
        /// <param name="providerId">ID of existing provider.</param>
        /// <param name="result">The operation result info</param> 
        void DeleteAuthenticationProvider (int contextId, int providerId, ref MethodResult result);
        
        
        /// <summary>
        /// Deletes an existing Authentication providers
        /// </summary>
        /// <param name="contextId">The database connection context.</param> 
        /// <param name="result">The operation result info</param> 
        void DeleteAllAuthenticationProviders (int contextId, ref MethodResult result);
        
        /// <summary>
        /// request a new database transaction context, and return the localized context identifier.
        /// </summary> 
        /// <param name="result">The operation result info</param> 
        /// <returns> >= 0, database context must be used in all database calls</returns>
        int CreateTransactionContext (ref MethodResult result);
        
        /// <summary>
        /// Destroys the transaction context- the database handle is destroyed within this call.
        /// </summary> 
        /// <param name="contextId">The database connection context.</param> 
        /// <param name="result">The operation result info</param> 
        void DestroyTransactionContext (int contextId, ref MethodResult result);
        
        /// <summary>
        /// Commits all outstanding changes in the transaction context to the user database.
        /// Always throws an Exception, if context id is invalid.
        /// </summary>
        /// <param name="contextId">The database connection context.</param> 
        /// <param name="result">The operation result info</param> 
        void CommitTransactionContext (int contextId, ref MethodResult result);
        
        /// <summary>
        /// Rolls back all modifications in the database context to the last submit, or creation instance of the context.
        /// </summary>
        /// <param name="contextId">The database connection context.</param>
        /// <param name="result">The operation result info</param>
        void RollbackTransactionContext (int contextId, ref MethodResult result); 


    }
}
