using System;
using System.Collections.Generic;
using BELROBEX.Common.Util;

namespace BELROBEX.Common
{
    /// <summary>
    /// Test mode of the servers, read from the program's appSettings at start: "ForTestingOnly"
    /// (true/false) turns it on and "DebugNodeState" (a NodesState name) says how the network
    /// elements behave; with nodes not "on", no element is contacted.
    /// </summary>
    public static class ForTestingOnly
    {
        public enum NodesState
        {
            on,
            Offline,
            SKIP_LOAD,
            NotLoaded,
            OneLevelLoaded,
            Loaded,
        }

        public static bool IsEnabled { get; private set; }

        public static NodesState DebugNodeState { get; private set; } = NodesState.on;

        /// <summary>
        /// The nodes loaded while testing (a test node's load is only recorded).
        /// </summary>
        public static List<Address> LoadedNodes { get; } = new List<Address>();

        public static void AddLoadedNode(Address node)
        {
            lock (LoadedNodes)
            {
                LoadedNodes.AddIfNotInList(node);
            }
        }

        public static void Initialize()
        {
            AppConfig config = AppConfig.Load();
            if (config == null)
            {
                return;
            }
            bool enabled;
            IsEnabled = bool.TryParse(config.GetAppSetting("ForTestingOnly"), out enabled) && enabled;
            NodesState state;
            DebugNodeState = Enum.TryParse(config.GetAppSetting("DebugNodeState"), out state) ? state : NodesState.on;
        }
    }
}
