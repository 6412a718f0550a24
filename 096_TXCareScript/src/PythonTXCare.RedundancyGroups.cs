/*
 * Exposes static commands for IronPython scripts that drive TXCare redundancy, network-monitor
 * groups, shared-resource reports and the GUI through service clients. Redundancy and
 * shared-resource commands share one pattern: a public method hands a lambda to Try, and a private
 * overload of the same name fills the MethodResult by ref, merges each service call's outcome with
 * AddErrorCodes and ends with Report. Group commands instead call Context.StartScript themselves
 * and go on only when it succeeds and the context is authenticated. They then convert address
 * strings with GetAddress, call an out-result overload that wraps one service call, Report, print
 * a blank line, and pass any exception message to Context.ReportError. GUI members forward
 * straight to Gui and leave reporting to the caller, while calls to MasterBootDaemon,
 * NetworkConfigurator and NetworkMonitor all pass Context.Cookie.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using BELROBEX;
using BELROBEX.Common;
using BELROBEX.ElementManager;

namespace TXCare_Script
    {
    /// <summary>
    /// This class is used in IronPython scripts to make WCF Calls.
    /// </summary>
    public static partial class PythonTXCare
        {
        #region Redundancy

        #region CreateTXCareRedundancy

        /// <summary>
        /// Used to create TXCare redundancy. The text "(LAN).(DCN).(NODE)" should be used for the redundant port IP-addresses.
        /// </summary>
        public static void CreateTXCareRedundancy(string masterLanIpAddress, string masterDcnIpAddress, string masterNodeIpAddress, string redundantLanIpAddress, string redundantDcnIpAddress, string redundantNodeIpAddress, string masterBackupDcnIpAddress, string masterBackupNodeIpAddress, string redundantBackupDcnIpAddress, string redundantBackupNodeIpAddress)
            {
            // The lambda receives the MethodResult that Try supplies, and the private overload
            // below fills it by ref, so all outcome handling stays inside that overload.
            Try(result => CreateTXCareRedundancy(masterLanIpAddress, masterDcnIpAddress, masterNodeIpAddress, redundantLanIpAddress, redundantDcnIpAddress, redundantNodeIpAddress, masterBackupDcnIpAddress, masterBackupNodeIpAddress, redundantBackupDcnIpAddress, redundantBackupNodeIpAddress, ref result));
            }

        /// <summary>
        /// Sets up redundancy in two dependent steps: it first configures the redundant boot daemon
        /// with the redundant addresses, then stores the master addresses. The second step only
        /// runs if the first succeeded.
        /// </summary>
        static void CreateTXCareRedundancy(string masterLanIpAddress, string masterDcnIpAddress, string masterNodeIpAddress, string redundantLanIpAddress, string redundantDcnIpAddress, string redundantNodeIpAddress, string masterBackupDcnIpAddress, string masterBackupNodeIpAddress, string redundantBackupDcnIpAddress, string redundantBackupNodeIpAddress, ref MethodResult result)
            {
            // Reused for both service calls, so after the second call it holds only that call's
            // outcome, not the first one's.
            MethodResult tempResult;

            // Bundles the five master-side addresses; the backup DCN and backup node addresses are
            // optional script arguments but are always copied into the object.
            IPAddresses masterAddress = new IPAddresses { LANIpAddress = masterLanIpAddress, DCNIpAddress = masterDcnIpAddress, NodeIpAddress = masterNodeIpAddress, BackupDCNIpAddress = masterBackupDcnIpAddress, BackupNodeIpAddress = masterBackupNodeIpAddress };
            IPAddresses redundantAddress = new IPAddresses { LANIpAddress = redundantLanIpAddress, DCNIpAddress = redundantDcnIpAddress, NodeIpAddress = redundantNodeIpAddress, BackupDCNIpAddress = redundantBackupDcnIpAddress, BackupNodeIpAddress = redundantBackupNodeIpAddress };

            // The redundant side must be configured before the master addresses are written; if
            // this fails, the master addresses are left untouched.
            MasterBootDaemon.ConfigureRedundantBootDaemon(redundantAddress, Context.Cookie, out tempResult);
            if (tempResult.Success)
                {
                // Passing true marks the supplied addresses as those of the master, matching the
                // master parameters of this command.
                MasterBootDaemon.ChangeRedundancyIPAddresses(true, masterAddress, Context.Cookie, out tempResult);
                }
            // Merges whichever result came last: the configure failure if step one failed,
            // otherwise the outcome of the address change.
            result.AddErrorCodes(tempResult);

            // All ten raw argument strings are reported in parameter order, so the report shows
            // exactly what the script passed, whatever the outcome.
            Report("CreateTXCareRedundancy", new string[]
                                                { masterLanIpAddress, masterDcnIpAddress, masterNodeIpAddress, redundantLanIpAddress, redundantDcnIpAddress, redundantNodeIpAddress, masterBackupDcnIpAddress, masterBackupNodeIpAddress, redundantBackupDcnIpAddress, redundantBackupNodeIpAddress }, result);
            }

        #endregion

        #region DeleteTXCareRedundancy

        /// <summary>
        /// Used to Delete TXCare redundancy.
        /// </summary>
        public static void DeleteTXCareRedundancy()
            {
            // Same Try-and-ref pattern as the other redundancy commands; no arguments are needed
            // because the cookie identifies the session.
            Try(result => DeleteTXCareRedundancy(ref result));
            }

        /// <summary>
        /// Removes the redundant boot daemon in a single service call and reports its outcome; null
        /// is passed to Report because the command takes no arguments.
        /// </summary>
        static void DeleteTXCareRedundancy(ref MethodResult result)
            {
            MethodResult tempResult;
            // The cookie is the only input; the service decides which redundancy setup belongs to
            // the session.
            MasterBootDaemon.RemoveRedundantBootDaemon(Context.Cookie, out tempResult);
            result.AddErrorCodes(tempResult);

            Report("DeleteTXCareRedundancy", null, result);
            }

        #endregion

        #region ChangeRedundancyIPAddresses

        /// <summary>
        /// Used to change the redundancy IP-addresses.
        /// </summary>
        /// <param name="master">Define if the actual TXCare will be master or switch role after the change IP-addresses. True = Master; False = Redundant</param>
        public static void ChangeRedundancyIPAddresses(string master, string lanIpAddress, string dcnIpAddress, string nodeIpAddress, string backupDcnIpAddress, string backupNodeIpAddress)
            {
            // The master flag arrives as a string from the script and is only converted inside the
            // private overload, so a conversion exception surfaces through Try.
            Try(result => ChangeRedundancyIPAddresses(master, lanIpAddress, dcnIpAddress, nodeIpAddress, backupDcnIpAddress, backupNodeIpAddress, ref result));

            }
        /// <summary>
        /// Writes one set of redundancy addresses, with the flag choosing whether this TXCare keeps
        /// the master role or switches to redundant after the change.
        /// </summary>
        static void ChangeRedundancyIPAddresses(string master, string lanIpAddress, string dcnIpAddress, string nodeIpAddress, string backupDcnIpAddress, string backupNodeIpAddress, ref MethodResult result)
            {
            MethodResult tempResult;
            // A missing flag defaults to master: null or "" yields true without calling ToBool,
            // while any other text is converted by ToBool.
            bool tempMaster = string.IsNullOrEmpty(master) || ToBool(master);

            // Only the five values of one side are sent; which side they belong to is decided by
            // tempMaster.
            IPAddresses changedAddress = new IPAddresses { LANIpAddress = lanIpAddress, DCNIpAddress = dcnIpAddress, NodeIpAddress = nodeIpAddress, BackupNodeIpAddress = backupNodeIpAddress, BackupDCNIpAddress = backupDcnIpAddress };
            MasterBootDaemon.ChangeRedundancyIPAddresses(tempMaster, changedAddress, Context.Cookie, out tempResult);
            result.AddErrorCodes(tempResult);

            // Reports the original master string rather than the converted bool, so an empty flag
            // shows as empty in the report even though true was used.
            Report("ChangeRedundancyIPAddresses", new string[] { master, lanIpAddress, dcnIpAddress, nodeIpAddress, backupDcnIpAddress, backupNodeIpAddress }, result);
            }

        #endregion

        #region PrintRedundancyIPAddresses

        /// <summary>
        /// Used to print redundancy IP-addresses to console.
        /// </summary>
        public static void PrintRedundancyIPAddresses()
            {
            // Read-only command that follows the same Try-and-ref pattern as the other redundancy
            // commands.
            Try(result => PrintRedundancyIPAddresses(ref result));
            }

        /// <summary>
        /// Fetches both address sets in one call and prints ten labelled lines, master first and
        /// then redundant, each in LAN, DCN, Node, Backup DCN, Backup Node order.
        /// </summary>
        static void PrintRedundancyIPAddresses(ref MethodResult result)
            {
            MethodResult tempResult;
            IPAddresses tempMaster, tempRedundant;
            // Both address sets come back through out parameters of a single call, so master and
            // redundant values are read together.
            MasterBootDaemon.GetRedundancyIPAddresses(out tempMaster, out tempRedundant, Context.Cookie, out tempResult);
            // The error codes are merged before printing, and the printing below runs regardless
            // of whether the call succeeded.
            result.AddErrorCodes(tempResult);

            //Write to console
            System.Console.WriteLine("Master LAN IP-Address : {0}", tempMaster.LANIpAddress);
            System.Console.WriteLine("Master DCN IP-Address : {0}", tempMaster.DCNIpAddress);
            System.Console.WriteLine("Master Node IP-Address : {0}", tempMaster.NodeIpAddress);
            System.Console.WriteLine("Master Backup DCN IP-Address : {0}", tempMaster.BackupDCNIpAddress);
            System.Console.WriteLine("Master Backup Node IP-Address : {0}", tempMaster.BackupNodeIpAddress);
            // The redundant block repeats the master labels with a "Redundant" prefix so both
            // sides line up when read together.
            System.Console.WriteLine("Redundant LAN IP-Address : {0}", tempRedundant.LANIpAddress);
            System.Console.WriteLine("Redundant DCN IP-Address : {0}", tempRedundant.DCNIpAddress);
            System.Console.WriteLine("Redundant Node IP-Address : {0}", tempRedundant.NodeIpAddress);
            System.Console.WriteLine("Redundant Backup DCN IP-Address : {0}", tempRedundant.BackupDCNIpAddress);
            System.Console.WriteLine("Redundant Backup Node IP-Address : {0}", tempRedundant.BackupNodeIpAddress);

            // No arguments are reported because the command takes none; the merged result decides
            // what Report shows.
            Report("PrintRedundancyIPAddresses", null, result);
            }

        #endregion

        #region SwitchOver

        /// <summary>
        /// Used to switchover to the other TXCare.
        /// </summary>
        /// <remarks>Will initiate a reboot process!</remarks>
        public static void SwitchOver()
            {
            // The remarks warn that this triggers a reboot, so scripts should expect the session
            // to end after calling it.
            Try(result => SwitchOver(ref result));
            }

        /// <summary>
        /// Asks the boot daemon to hand over to the other TXCare in one call and reports its
        /// outcome with no arguments.
        /// </summary>
        static void SwitchOver(ref MethodResult result)
            {
            MethodResult tempResult;
            MasterBootDaemon.SwitchOver(Context.Cookie, out tempResult);
            result.AddErrorCodes(tempResult);

            Report("SwitchOver", null, result);
            }

        #endregion

        #endregion

        #region Networkmonitor

        #region PrintGroup

        /// <summary>
        /// Prints the name, database id, connection state, alarm state and member elements of one
        /// group, one labelled line each, via WriteLineToConsole with the label as second argument.
        /// </summary>
        static void PrintGroup(GroupData group)
            {
            WriteToConsoleExtensions.WriteLineToConsole(group.GroupAddress.ToString(), "Name");
            WriteToConsoleExtensions.WriteLineToConsole(group.DatabaseId.ToString(), "Database Id");
            // The raw state value is cast to the ConnectionState.Values enum so the printed text
            // is the enum member name instead of a number.
            WriteToConsoleExtensions.WriteLineToConsole(((ConnectionState.Values)group.ConnectionState.Value).ToString(), "Connection State");
            // Same cast technique for the alarm state, using AlarmStateProperty.Values.
            WriteToConsoleExtensions.WriteLineToConsole(((AlarmStateProperty.Values)group.AlarmState.Value).ToString(), "Alarm State");
            // Element addresses are joined with ", ", e.g. two elements A and B print as "A, B",
            // and a group with no elements prints an empty value.
            WriteToConsoleExtensions.WriteLineToConsole(string.Join(", ", group.ElementAddresses.Select(elementAddress => elementAddress.ToString())), "Elements");
            }

        /// <summary>
        /// Print all groups of the TXCare to console.
        /// </summary>
        public static void PrintAllGroups()
            {
            // The catch block below turns any exception, including one from StartScript, into a
            // reported error instead of letting it reach the script.
            try
                {
                MethodResult tempResult;
                // StartScript must run first; its result gates everything else, and if it fails or
                // the context is not authenticated the method prints and reports nothing.
                Context.StartScript(out tempResult);
                if (tempResult.Success && Context.IsAuthenticated)
                    {
                    List<GroupData> tempGroups;
                    // tempResult is overwritten here, so from now on it reflects the group query,
                    // not the script start.
                    tempGroups = GetAllGroups(out tempResult);

                    // Groups are printed only on success; on failure the list is skipped but the
                    // failure is still reported below.
                    if (tempResult.Success)
                        {
                        // Each group is followed by a blank line so consecutive groups stay
                        // visually separated.
                        foreach (var groupData in tempGroups)
                            {
                            PrintGroup(groupData);
                            System.Console.WriteLine();
                            }
                        }
                    // Reported whether or not the query succeeded, with no arguments because the
                    // command takes none.
                    Report("PrintAllGroups", null, tempResult);
                    System.Console.WriteLine();
                    }
                }
            catch (System.Exception e)
                {
                // Only the message is passed on, so the exception type and stack trace are not
                // reported.
                Context.ReportError(e.Message);
                }
            }

        /// <summary>
        /// Returns all groups of the TXCare, with name and address.
        /// </summary>
        public static List<GroupData> GetAllGroups(out MethodResult result)
            {
            // Returns the service's list directly; callers must check result.Success before using
            // it, as PrintAllGroups does.
            return NetworkConfigurator.GetAllGroups(Context.Cookie, out result);
            }

        /// <summary>
        /// Print a specific group to console.
        /// </summary>
        public static void PrintGroup(string groupAddress)
            {
            // Same StartScript-and-authentication gate and exception handling as PrintAllGroups,
            // but for one group.
            try
                {
                MethodResult tempResult;
                Context.StartScript(out tempResult);
                if (tempResult.Success && Context.IsAuthenticated)
                    {
                    GroupData tempGroup;
                    // The address string is parsed with GetAddress and only its Name is sent,
                    // because GetGroup looks groups up by name.
                    tempGroup = GetGroup(GetAddress(groupAddress).Name, out tempResult);

                    // The group is printed only when the lookup succeeded; the report below runs
                    // in both cases.
                    if (tempResult.Success)
                        {
                        PrintGroup(tempGroup);
                        System.Console.WriteLine();
                        }

                    // Reports the address string as the script gave it, not the extracted name.
                    Report("PrintGroup", new string[] { groupAddress }, tempResult);
                    System.Console.WriteLine();
                    }
                }
            catch (System.Exception e)
                {
                Context.ReportError(e.Message);
                }

            }

        /// <summary>
        /// Returns a group of the TXCare.
        /// </summary>
        public static GroupData GetGroup(string groupName, out MethodResult result)
            {
            // Looks a group up by its name; the result must be checked before the returned data is
            // used.
            return NetworkConfigurator.GetGroup(groupName, Context.Cookie, out result);
            }

        #endregion

        #region CreateGroup

        /// <summary>
        /// Create a group for the TXCare.
        /// </summary>
        public static void CreateGroup(string groupName)
            {
            // Creates a group with no owning group; the gate, reporting and exception handling
            // match the other group commands.
            try
                {
                MethodResult tempResult;
                Context.StartScript(out tempResult);
                if (tempResult.Success && Context.IsAuthenticated)
                    {
                    // Calls the out-result overload, which overwrites tempResult with the creation
                    // outcome reported next.
                    CreateGroup(groupName, out tempResult);
                    Report("CreateGroup", new string[] { groupName }, tempResult);
                    System.Console.WriteLine();
                    }
                }
            catch (System.Exception e)
                {
                Context.ReportError(e.Message);
                }
            }

        /// <summary>
        /// Create a group for the TXCare.
        /// </summary>
        public static void CreateGroup(string groupName, out MethodResult result)
            {
            // Null is passed for the owning group and for the third argument, so this creates the
            // group without a parent.
            NetworkConfigurator.CreateGroup(groupName, null, null, Context.Cookie, out result);
            }

        /// <summary>
        /// Create a group for the TXCare.
        /// </summary>
        public static void CreateGroup(string groupName, string owningGroupAddress)
            {
            // Variant that places the new group under an owning group given as an address string.
            try
                {
                MethodResult tempResult;
                Context.StartScript(out tempResult);
                if (tempResult.Success && Context.IsAuthenticated)
                    {
                    // The owning group's string is parsed with GetAddress before the call; a parse
                    // exception is caught below and reported.
                    CreateGroup(groupName, GetAddress(owningGroupAddress), out tempResult);
                    Report("CreateGroup", new string[] { groupName, owningGroupAddress }, tempResult);
                    System.Console.WriteLine();
                    }
                }
            catch (System.Exception e)
                {
                Context.ReportError(e.Message);
                }
            }

        /// <summary>
        /// Create a group for the TXCare.
        /// </summary>
        public static void CreateGroup(string groupName, Address owningGroupAddress, out MethodResult result)
            {
            // Same call as the parentless overload, but with the owning group's address filled in;
            // the third argument stays null.
            NetworkConfigurator.CreateGroup(groupName, owningGroupAddress, null, Context.Cookie, out result);
            }

        #endregion

        #region RenameGroup

        /// <summary>
        /// Rename a group of the TXCare.
        /// </summary>
        public static void RenameGroup(string groupAddress, string newGroupName)
            {
            // Renames the group at a given address; the gate, reporting and exception handling
            // match the other group commands.
            try
                {
                MethodResult tempResult;
                Context.StartScript(out tempResult);
                if (tempResult.Success && Context.IsAuthenticated)
                    {
                    // The group is identified by address, not by name, so the new name can be
                    // anything the service accepts.
                    RenameGroup(GetAddress(groupAddress), newGroupName, out tempResult);
                    Report("RenameGroup", new string[] { groupAddress, newGroupName }, tempResult);
                    System.Console.WriteLine();
                    }
                }
            catch (System.Exception e)
                {
                Context.ReportError(e.Message);
                }
            }

        /// <summary>
        /// Rename a group of the TXCare.
        /// </summary>
        public static void RenameGroup(Address groupAddress, string newGroupName, out MethodResult result)
            {
            // Renaming goes through NetworkMonitor, whereas creating and reading groups use
            // NetworkConfigurator.
            NetworkMonitor.RenameGroup(groupAddress, newGroupName, Context.Cookie, out result);
            }

        #endregion

        #region DeleteGroup

        /// <summary>
        /// Delete a group of the TXCare.
        /// </summary>
        public static void DeleteGroup(string groupAddress, string deleteChildGroups, string moveGroupElementsToRootGroups)
            {
            // Deletes a group using two options that arrive as strings and are parsed here, so bad
            // option text ends in the catch block.
            try
                {
                MethodResult tempResult;
                Context.StartScript(out tempResult);
                if (tempResult.Success && Context.IsAuthenticated)
                    {
                    // bool.Parse accepts only "true" or "false" in any case, with optional
                    // surrounding whitespace; Enum.Parse is case-sensitive here and accepts a
                    // GroupElementMoveMode member name or number. Any other text throws and is
                    // reported as an error.
                    DeleteGroup(GetAddress(groupAddress), bool.Parse(deleteChildGroups), (GroupElementMoveMode)System.Enum.Parse(typeof(GroupElementMoveMode), moveGroupElementsToRootGroups), out tempResult);
                    // Only the group address is reported; the two option strings are not included.
                    Report("DeleteGroup", new string[] { groupAddress }, tempResult);
                    System.Console.WriteLine();
                    }
                }
            catch (System.Exception e)
                {
                Context.ReportError(e.Message);
                }
            }

        /// <summary>
        /// Delete a group of the TXCare.
        /// </summary>
        /// <param name="groupAddress">Adress of group to delete</param>
        /// <param name="deleteChildGroups">Delete also child groups</param>
        /// <param name="groupElementMoveMode">Move gorup elements to root groups depending on their connection state or always</param>
        public static void DeleteGroup(Address groupAddress, bool deleteChildGroups, GroupElementMoveMode groupElementMoveMode, out MethodResult result)
            {
            // Passes both options through unchanged; whether child groups go and where elements
            // move is decided by the service.
            NetworkMonitor.DeleteGroup(groupAddress, deleteChildGroups, groupElementMoveMode, Context.Cookie, out result);
            }

        #endregion

        #region AddGroupElement

        /// <summary>
        /// Adds a element to a group.
        /// </summary>
        public static void AddGroupElement(string groupAddress, string elementAddress)
            {
            // Adds one element to one group; both strings must parse with GetAddress before the
            // service is called.
            try
                {
                MethodResult tempResult;
                Context.StartScript(out tempResult);
                if (tempResult.Success && Context.IsAuthenticated)
                    {
                    // Both addresses are converted before the call, so a bad element address stops
                    // the command even when the group address is valid.
                    AddGroupElement(GetAddress(groupAddress), GetAddress(elementAddress), out tempResult);
                    Report("AddGroupElement", new string[] { groupAddress, elementAddress }, tempResult);
                    System.Console.WriteLine();
                    }
                }
            catch (System.Exception e)
                {
                Context.ReportError(e.Message);
                }
            }

        /// <summary>
        /// Adds a element to a group.
        /// </summary>
        public static void AddGroupElement(Address groupAddress, Address elementAddress, out MethodResult result)
            {
            // Membership changes go through NetworkMonitor with the session cookie.
            NetworkMonitor.AddGroupElement(groupAddress, elementAddress, Context.Cookie, out result);
            }

        #endregion

        #region RemoveGroupElement

        /// <summary>
        /// Removes a element from a group.
        /// </summary>
        public static void RemoveGroupElement(string groupAddress, string elementAddress)
            {
            // Mirror of AddGroupElement that removes the element instead; the same gate, parsing
            // and reporting apply.
            try
                {
                MethodResult tempResult;
                Context.StartScript(out tempResult);
                if (tempResult.Success && Context.IsAuthenticated)
                    {
                    // As with adding, both addresses are parsed before anything is sent.
                    RemoveGroupElement(GetAddress(groupAddress), GetAddress(elementAddress), out tempResult);
                    Report("RemoveGroupElement", new string[] { groupAddress, elementAddress }, tempResult);
                    System.Console.WriteLine();
                    }
                }
            catch (System.Exception e)
                {
                Context.ReportError(e.Message);
                }
            }

        /// <summary>
        /// Removes a element from a group.
        /// </summary>
        public static void RemoveGroupElement(Address groupAddress, Address elementAddress, out MethodResult result)
            {
            // Takes already parsed addresses, so other code can call it without string conversion.
            NetworkMonitor.RemoveGroupElement(groupAddress, elementAddress, Context.Cookie, out result);
            }
        #endregion        
        #endregion

        #region Shared Resource
        /// <summary>
        /// Prints the shared resource determination process of the port or card..
        /// </summary>
        /// <param name="address">Address of the port or card  to print.</param>
        public static void PrintSharedResourceStatus(string address)
            {
            // Same Try-and-ref pattern as the redundancy commands.
            Try(result => PrintSharedResourceStatus(address, ref result));
            }

        /// <summary>
        /// Lists the shared resources of one port or card: per resource a usage line, then optional
        /// calculation lines and remarks, or a single "none found" line.
        /// </summary>
        static void PrintSharedResourceStatus(string address, ref MethodResult result)
            {
            MethodResult tempResult;

            // Unlike the group commands, the address is parsed with Address.FromString and the
            // service is reached through Context.WcfNetworkConfiguratorClient.
            var sharedResourcesForAddress = Context.WcfNetworkConfiguratorClient.GetSharedResources(Address.FromString(address), Context.Cookie, out tempResult);
            result.AddErrorCodes(tempResult);

            // A null list and an empty list are treated the same and both lead to the "No shared
            // resources found" message.
            if (sharedResourcesForAddress != null && sharedResourcesForAddress.Count > 0)
                {
                WriteToConsoleExtensions.WriteLineToConsole(string.Format("Internal resources for {0}: ", address));

                foreach (var sharedResource in sharedResourcesForAddress)
                    {
                    // With Name "X", ResourceCount 3, ResourceMaxUsage 8 and Unit "ch", this
                    // prints " - X: used 3 / 8 ch".
                    WriteToConsoleExtensions.WriteLineToConsole(string.Format(" - {0}: used {1} / {2} {3}", sharedResource.Name, sharedResource.ResourceCount, sharedResource.ResourceMaxUsage, sharedResource.Unit));
                    // The "Calculation:" header is printed only when there are extra info lines,
                    // each then indented by six spaces.
                    if (sharedResource.ExtraInfo != null && sharedResource.ExtraInfo.Count > 0)
                        {
                        WriteToConsoleExtensions.WriteLineToConsole("     Calculation: ");
                        foreach (var line in sharedResource.ExtraInfo)
                            {
                            WriteToConsoleExtensions.WriteLineToConsole(string.Format("      {0}", line));
                            }
                        }
                    // Remarks get their own header and the same six-space indent, after the
                    // calculation lines.
                    if (sharedResource.Remarks != null && sharedResource.Remarks.Count > 0)
                        {
                        WriteToConsoleExtensions.WriteLineToConsole("     ! Remarks: ");
                        foreach (var line in sharedResource.Remarks)
                            {
                            WriteToConsoleExtensions.WriteLineToConsole(string.Format("      {0}", line));
                            }
                        }
                    }
                System.Console.WriteLine();
                }
            else
                {
                // Printed whenever nothing was returned, including when the service call failed
                // and left the list empty or null.
                WriteToConsoleExtensions.WriteLineToConsole(string.Format("No shared resources found for {0}", address));
                }

            // The report runs on every path, with the merged service result and the address as
            // given.
            Report("PrintInternalResourceStatus", new string[] { address }, result);
            }
        #endregion       

        #region Gui

        /// <summary>
        /// Show miniapps in GUI.
        /// </summary>
        /// <param name="miniapps">List of miniapps to show</param>
        public static void GuiShowMiniapps(List<string> miniapps, out MethodResult result)
            {
            // Forwards to Gui and leaves checking and reporting of result to the caller.
            Gui.GuiShowMiniapps(miniapps, out result);
            }

        /// <summary>
        /// Get all opened element list ids for a specified miniapp.
        /// </summary>
        /// <param name="miniApp">Miniapp to get element list ids for: "EL".</param>
        /// <param name="result">Tells if the operation was successfull or not.</param>
        /// <returns>List of opened element list ids.</returns>
        public static List<int> GetNumbersForMiniApp(string miniApp, out MethodResult result)
            {
            // Returns the ids the GUI reports for the given miniapp; the documented value is "EL".
            return Gui.GetNumbersForMiniApp(miniApp, out result);
            }

        /// <summary>
        /// Close all miniapps in GUI.
        /// </summary>
        /// <param name="excludeMiniapps">Miniapps to exclude from closing</param>
        public static void GuiCloseAllMiniapps(List<string> excludeMiniapps, out MethodResult result)
            {
            // The excluded miniapps stay open while every other miniapp is closed by the GUI.
            Gui.GuiCloseAllMiniapps(excludeMiniapps, out result);
            }

        /// <summary>
        /// Open or close the GUI servers.
        /// </summary>
        /// <param name="start">True, open, False, close.</param>
        public static void StopStartServers(bool start, out MethodResult result)
            {
            // The same call both opens and closes the servers; the bool picks which.
            Gui.StopStartServers(start, out result);
            }

        /// <summary>
        /// Connect to GUI.
        /// </summary>
        /// <param name="result">Tells if the operation was successful or not.</param>
        public static void ConnectToGui(out MethodResult result)
            {
            // Connecting is done by a Ping call, so success here only means the GUI answered it.
            Gui.Ping(Guid.Empty, out result);
            }

        /// <summary>
        /// Get the GUI server state, True = Opened, False = Closed.
        /// </summary>
        /// <param name="result">Tells if the operation was successfull or not.</param>
        /// <returns>True if opened, False if closed.</returns>
        public static String ServersState(out MethodResult result)
            {
            // Returns whatever state string Gui supplies, so callers compare text rather than a
            // bool.
            return Gui.ServersState(out result);
            }

        /// <summary>
        /// Internal pass-through to Gui that is not exposed to scripts.
        /// </summary>
        internal static String GetGuiState(out MethodResult result)
            {
            return Gui.GetGuiState(out result);
            }

        /// <summary>
        /// Internal pass-through that returns the names of the miniapps the GUI reports as open.
        /// </summary>
        internal static List<String> GetOpenedMiniApps(out MethodResult result)
            {
            return Gui.GetOpenedMiniApps(out result);
            }

        /// <summary>
        /// Internal pass-through that asks the GUI to save user settings, with the outcome in
        /// result.
        /// </summary>
        internal static void GuiSaveUserSettings(out MethodResult result)
            {
            Gui.SaveUserSettings(out result);
            }

        /// <summary>
        /// Forwards the database name unchanged to the GUI's database selection.
        /// </summary>
        public static void SelectDatabase(string dbName, out MethodResult result)
            {
            Gui.SelectDatabase(dbName, out result);
            }

        #endregion
        }
    }
