/*
 * Collects parsed log files and ignored action names, then replays every remaining logged message
 * to its endpoint in time order. Run merges the commands of all files, sorts them by time and
 * drops those whose action ends in an ignored name. It sends each remaining command through a
 * NetTcp channel cached per endpoint address. AddLogfile and AddIgnoredActions must be called
 * before Run; the caches exist only during one Run, and the factories are closed once all messages
 * are sent.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace WCFTest
{
    public class WcfReplayer
    {
        private List<WcfLogFile> logfiles;
        private List<string> ignoredActions;
        /// <summary>
        /// Both caches are keyed by the endpoint address string, so log files that share an address
        /// share one channel.
        /// </summary>
        private Dictionary<string, ChannelFactory> cachedChannelFactories;
        private Dictionary<string, IUniversalOneWay> cachedClients;

        public WcfReplayer()
        {
            logfiles = new List<WcfLogFile>();
            ignoredActions = new List<string>();
        }

        public void AddLogfile(string filePath, string endpointAddress)
        {
            var file = new WcfLogFile(filePath, endpointAddress);
            logfiles.Add(file);
        }

        public void AddIgnoredActions(IEnumerable<string> ignoredActions)
        {
            this.ignoredActions.AddRange(ignoredActions);
        }

        public void Run()
        {
            try
            {
                cachedChannelFactories = new Dictionary<string, ChannelFactory>();
                cachedClients = new Dictionary<string, IUniversalOneWay>();

                var sortedCommands = GetSortedCommands();
                Console.WriteLine("Found {0} ServiceLevelSendRequests in {1} logfiles...", sortedCommands.Count, logfiles.Count);
                sortedCommands = FilterCommands(sortedCommands);
                Console.WriteLine("{0} ServiceLevelSendRequests left after filtering...", sortedCommands.Count);

                var counter = 0;
                foreach (var command in sortedCommands)
                {
                    ReplayCommand(command);
                    counter++;
                    Console.WriteLine("[{0}/{1}]\t{2}", counter, sortedCommands.Count, command);
                }

                foreach (var cachedChannelFactory in cachedChannelFactories.Values)
                {
                    cachedChannelFactory.Close();
                }

                cachedClients.Clear();
                cachedChannelFactories.Clear();
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception while replaying: {0}", ex);
            }
        }

        private List<LoggedWcfCommand> GetSortedCommands()
        {
            var commands = new List<LoggedWcfCommand>();

            foreach (var wcfLogFile in logfiles)
            {
                commands.AddRange(wcfLogFile.Commands);
            }

            // Sorts with LoggedWcfCommand.CompareTo, i.e. by log time across all files. List.Sort
            // is not stable, so commands with equal times may change order.
            commands.Sort();

            return commands;
        }

        private bool IsIgnoredCommand(LoggedWcfCommand command)
        {
            var isIgnored = false;
            foreach (var ignoredAction in ignoredActions)
            {
                // A name matches only as the last path segment, e.g. ignoring Ping drops Svc/Ping
                // but not Svc/DoPing.
                if (command.Message.Headers.Action.EndsWith("/" + ignoredAction))
                {
                    isIgnored = true;
                    break;
                }
            }

            return isIgnored;
        }

        private List<LoggedWcfCommand> FilterCommands(IEnumerable<LoggedWcfCommand> commands)
        {
            var filteredCommands = new List<LoggedWcfCommand>();
            foreach (var command in commands)
            {
                if (!IsIgnoredCommand(command))
                {
                    filteredCommands.Add(command);
                }
            }
            return filteredCommands;
        }

        private Message ReplayCommand(LoggedWcfCommand command)
        {
            IUniversalOneWay proxy = null;
            if (cachedClients.ContainsKey(command.Endpoint))
            {
                proxy = cachedClients[command.Endpoint];
            }
            else
            {
                // The first use of an address builds an unsecured TCP binding with Int32.MaxValue
                // size and quota limits and a one-hour send timeout.
                var nbt = new NetTcpBinding(SecurityMode.None)
                              {
                                  MaxReceivedMessageSize = 2147483647,
                                  SendTimeout = new TimeSpan(1, 0, 0),
                                  ReaderQuotas =
                                      {
                                          MaxStringContentLength = Int32.MaxValue,
                                          MaxArrayLength = Int32.MaxValue,
                                          MaxDepth = Int32.MaxValue,
                                      }
                              };

                var factory = new ChannelFactory<IUniversalOneWay>(nbt, new EndpointAddress(command.Endpoint));
                foreach (var operation in factory.Endpoint.Contract.Operations)
                {
                    // Changes to the contract description are made before Open, since the
                    // factory's description is fixed once it opens.
                    operation.Behaviors.Remove<System.ServiceModel.Description.DataContractSerializerOperationBehavior>();
                }

                factory.Open();
                proxy = factory.CreateChannel();

                cachedClients.Add(command.Endpoint, proxy);
                cachedChannelFactories.Add(command.Endpoint, factory);
            }

            var msg = command.Message;
            // The To header is overwritten with the replay address, so the message is addressed to
            // the new endpoint rather than the one where it was logged.
            msg.Headers.To = new Uri(command.Endpoint);

            // A Message can be sent only once, so each loaded command can be replayed a single
            // time.
            return proxy.ProcessMessage(msg);
        }
    }
}
