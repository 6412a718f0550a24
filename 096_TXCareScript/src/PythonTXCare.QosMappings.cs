/*
 * Exposes QoS and IGMP snooping configuration as static script commands that drive server-side
 * wizards through the shared Context. Most commands come in two overloads. A string overload
 * parses its text arguments and forwards them with a throwaway MethodResult. A typed overload
 * calls Context.StartScript and goes on only when that succeeds and the session is authenticated;
 * it then edits wizard data through a data handler, writes the handler's WizardData back into
 * Context.WizardData and reports the outcome. The retrieve, modify and create commands open a
 * wizard this way: create a handler, choose a step, send Context.WizardData and Context.Cookie to
 * TakeWizardStep, load the reply, and then move the handler to its create step. Exceptions are
 * mostly turned into Context.ReportError messages rather than rethrown.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.CpuQos;
using BELROBEX.NetworkConfigurator.IGMPSnooping;
using BELROBEX.NetworkConfigurator.UserQos;
using System;
using System.Collections.Generic;



namespace TXCare_Script
{
    public static partial class PythonTXCare
    {
        #region UserQos

        /// <summary>
        /// Clears all the port specific settings (actually submits an empty userqos port settings object)
        /// </summary>
        public static void ClearAllPortSettings(ref BELROBEX.Common.MethodResult result)
        {

            try
            {
                // StartScript replaces result through its out parameter, so whatever the caller
                // passed in is discarded, and every later step depends on result.Success from
                // here.
                Context.StartScript(out result);
                if (result.Success)
                {
                    // When the session is not authenticated, nothing is changed or reported, and
                    // result keeps the StartScript outcome.
                    if (Context.IsAuthenticated)
                    {
                        BELROBEX.NetworkConfigurator.UserQos.IUserQosWizardDataHandler dataHandler = GetDataHandlerOfType<BELROBEX.NetworkConfigurator.UserQos.UserQosWizardDataHandler>();
                        // Assigning a new empty dictionary drops every per-port entry in one step
                        // instead of clearing addresses one by one.
                        dataHandler.UserQosPorts = new Dictionary<Address, UserQosPortProperty>();
                        // Copying the handler's WizardData into Context.WizardData makes the edit
                        // visible to later commands that read Context.WizardData, such as the
                        // TakeWizardStep round trips below.
                        Context.WizardData = dataHandler.WizardData;
                        // Unlike the other commands, this report passes result as text and has no
                        // argument list.
                        Report(nameof(ClearAllPortSettings), result.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is reported. Result is not updated here, so it
                // reflects StartScript and any call that finished before the exception.
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Sets the preferred priority mapping of all interfaces of a PIP, PCP or BVM
        /// </summary>
        /// <param name="address">The address of the PIP, PCP, BVM</param>
        /// <param name="value">The new value</param>
        public static void SetPreferredPriorityMapping(string address, string value)
        {
            // This MethodResult is only a slot for the ref argument and is never returned, so a
            // script caller learns the outcome only through Report or ReportError.
            BELROBEX.Common.MethodResult result = new BELROBEX.Common.MethodResult();
            // Enum.Parse is case-sensitive and also accepts a numeric string, so "2" parses even
            // if no member has that value. An unknown name throws ArgumentException, which escapes
            // to the caller because the parsing and GetAddress run outside the typed overload's
            // try.
            SetPreferredPriorityMapping(GetAddress(address), (UserQos.PreferedPriorityMapping) Enum.Parse(typeof(UserQos.PreferedPriorityMapping), value), ref result);
        }

        /// <summary>
        /// Sets the preferred priority mapping of all interfaces of a PIP, PCP or BVM
        /// </summary>
        /// <param name="address">The address of the PIP, PCP, BVM</param>
        /// <param name="value">The new value</param>
        public static void SetPreferredPriorityMapping(BELROBEX.Common.Address address, UserQos.PreferedPriorityMapping value, ref BELROBEX.Common.MethodResult result)
        {
            try
            {
                Context.StartScript(out result);

                if (result.Success)
                {
                    if (Context.IsAuthenticated)
                    {
                        IUserQosWizardDataHandler dataHandler = GetDataHandlerOfType<UserQosWizardDataHandler>();
                        // The handler may add errors to result. The report below carries that
                        // result whether or not the change succeeded, unless the handler throws.
                        dataHandler.SetPreferredPriorityMapping(address, value, ref result);
                        Context.WizardData = dataHandler.WizardData;
                        // The arguments are reported as text, for example the address string and
                        // the enum member name.
                        Report(nameof(SetPreferredPriorityMapping), new string[] { address.ToString(), value.ToString() }, result);
                    }
                }
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Sets the Queue scheduler algorithm of all interfaces of a PCP, BVM
        /// </summary>
        /// <param name="address">The address of the PCP, BVM</param>
        /// <param name="value">The new value</param>
        public static void SetQueueSchedulerAlgorithm(string address, string value)
        {
            BELROBEX.Common.MethodResult result = new BELROBEX.Common.MethodResult();
            // Parsing follows the same rules as SetPreferredPriorityMapping: an enum name or
            // number is accepted, and any parse error reaches the script caller.
            SetQueueSchedulerAlgorithm(GetAddress(address), (UserQos.QueueSchedulerAlgorithm) Enum.Parse(typeof(UserQos.QueueSchedulerAlgorithm), value), ref result);
        }

        /// <summary>
        /// Sets the Queue scheduler algorithm of all interfaces of a PCP, BVM
        /// </summary>
        /// <param name="address">The address of the PCP, BVM</param>
        /// <param name="value">The new value</param>
        public static void SetQueueSchedulerAlgorithm(BELROBEX.Common.Address address, UserQos.QueueSchedulerAlgorithm value, ref BELROBEX.Common.MethodResult result)
        {
            try
            {
                Context.StartScript(out result);

                if (result.Success)
                {
                    if (Context.IsAuthenticated)
                    {
                        IUserQosWizardDataHandler dataHandler = GetDataHandlerOfType<UserQosWizardDataHandler>();
                        dataHandler.SetQueueSchedulerAlgorithm(address, value, ref result);
                        Context.WizardData = dataHandler.WizardData;
                        Report(nameof(SetQueueSchedulerAlgorithm), new string[] { address.ToString(), value.ToString() }, result);
                    }
                }
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Sets the priority mapping of cos to queue of a BVM
        /// </summary>
        /// <param name="address"></param>
        /// <param name="cosValue"></param>
        /// <param name="priorityValue"></param>
        public static void SetCos2IntPrioMapping(string address, string cosValue, string priorityValue)
        {
            BELROBEX.Common.MethodResult result = new BELROBEX.Common.MethodResult();
            // byte.Parse accepts only 0 to 255: "256" and "-1" throw OverflowException and "abc"
            // throws FormatException, all before any wizard code runs. Any narrower limit on CoS
            // values is left to the handler.
            SetCos2IntPrioMapping(GetAddress(address), byte.Parse(cosValue), byte.Parse(priorityValue), ref result);
        }

        /// <summary>
        /// Sets the priority mapping of cos to queue of a BVM
        /// </summary>
        /// <param name="address"></param>
        /// <param name="cosValue"></param>
        /// <param name="priorityValue"></param>
        public static void SetCos2IntPrioMapping(Address address, byte cosValue, byte priorityValue, ref BELROBEX.Common.MethodResult result)
        {
            try
            {
                Context.StartScript(out result);

                if (result.Success)
                {
                    if (Context.IsAuthenticated)
                    {
                        IUserQosWizardDataHandler dataHandler =
                            GetDataHandlerOfType<UserQosWizardDataHandler>();
                        // The handler maps one CoS value to one internal priority per call, so a
                        // full table takes one call per CoS value.
                        dataHandler.SetCos2IntPrioMapping(address, cosValue, priorityValue, ref result);
                        Context.WizardData = dataHandler.WizardData;
                        Report(nameof(SetCos2IntPrioMapping), new string[] { address.ToString(), cosValue.ToString(), priorityValue.ToString() }, result);
                    }
                }
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Sets the weight of all queues
        /// </summary>
        /// <param name="address"></param>
        /// <param name="queue"></param>
        /// <param name="weight"></param>
        public static void SetQueueWeight(string address, string queue, string weight)
        {
            BELROBEX.Common.MethodResult result = new BELROBEX.Common.MethodResult();
            // Queue and weight are both bytes, so a weight text such as "300" fails during
            // parsing, outside any try.
            SetQueueWeight(GetAddress(address), byte.Parse(queue), byte.Parse(weight), ref result);
        }

        /// <summary>
        /// Sets the weight of all queues
        /// </summary>
        /// <param name="address"></param>
        /// <param name="queue"></param>
        /// <param name="weight"></param>
        public static void SetQueueWeight(Address address, byte queue, byte weight, ref BELROBEX.Common.MethodResult result)
        {
            try
            {
                Context.StartScript(out result);

                if (result.Success)
                {
                    if (Context.IsAuthenticated)
                    {
                        IUserQosWizardDataHandler dataHandler = GetDataHandlerOfType<UserQosWizardDataHandler>();
                        // Each call sets the weight of the one queue passed in.
                        dataHandler.SetQueueWeight(address, queue, weight, ref result);
                        Context.WizardData = dataHandler.WizardData;
                        Report(nameof(SetQueueWeight), new string[] { address.ToString(), queue.ToString(), weight.ToString() }, result);
                    }
                }
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Sets the priority mapping of dscp to queue of a BVM
        /// </summary>
        /// <param name="address"></param>
        /// <param name="dscpValue"></param>
        /// <param name="priorityValue"></param>
        public static void SetDscp2IntPrioMapping(
            string address,
            string dscpValue,
            string priorityValue)
        {
            BELROBEX.Common.MethodResult result = new BELROBEX.Common.MethodResult();
            // The DSCP text only has to fit a byte here; any tighter range is not checked in this
            // method.
            SetDscp2IntPrioMapping(GetAddress(address), byte.Parse(dscpValue), byte.Parse(priorityValue), ref result);
        }

        /// <summary>
        /// Sets the priority mapping of dscp to queue of a BVM
        /// </summary>
        /// <param name="address"></param>
        /// <param name="dscpValue"></param>
        /// <param name="priorityValue"></param>
        public static void SetDscp2IntPrioMapping(Address address, byte dscpValue, byte priorityValue, ref BELROBEX.Common.MethodResult result)
        {
            try
            {
                Context.StartScript(out result);

                if (result.Success)
                {
                    if (Context.IsAuthenticated)
                    {
                        IUserQosWizardDataHandler dataHandler = GetDataHandlerOfType<UserQosWizardDataHandler>();
                        dataHandler.SetDscp2IntPrioMapping(address, dscpValue, priorityValue, ref result);
                        Context.WizardData = dataHandler.WizardData;
                        Report(nameof(SetDscp2IntPrioMapping), new string[] { address.ToString(), dscpValue.ToString(), priorityValue.ToString() }, result);
                    }
                }
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Sets the priority mapping of vlanid to queue of a BVM
        /// </summary>
        /// <param name="address"></param>
        /// <param name="vlanId"></param>
        /// <param name="priorityValue"></param>
        public static void SetVlanId2IntPrioMapping(
            string address,
            string vlanId,
            string priorityValue)
        {
            BELROBEX.Common.MethodResult result = new BELROBEX.Common.MethodResult();
            // Int16.Parse takes -32768 to 32767, so "4095" parses while "40000" throws
            // OverflowException; negative IDs pass parsing and go on to the handler.
            SetVlanId2IntPrioMapping(GetAddress(address), Int16.Parse(vlanId), byte.Parse(priorityValue), ref result);
        }

        /// <summary>
        /// Sets the priority mapping of vlanid to queue of a BVM
        /// </summary>
        /// <param name="address"></param>
        /// <param name="vlanId"></param>
        /// <param name="priorityValue"></param>
        public static void SetVlanId2IntPrioMapping(Address address, Int16 vlanId, byte priorityValue, ref BELROBEX.Common.MethodResult result)
        {
            try
            {
                Context.StartScript(out result);

                if (result.Success)
                {
                    if (Context.IsAuthenticated)
                    {
                        IUserQosWizardDataHandler dataHandler = GetDataHandlerOfType<UserQosWizardDataHandler>();
                        dataHandler.SetVlanId2IntPrioMapping(address, vlanId, priorityValue, ref result);
                        Context.WizardData = dataHandler.WizardData;
                        Report(nameof(SetVlanId2IntPrioMapping), new string[] { address.ToString(), vlanId.ToString(), priorityValue.ToString() }, result);
                    }
                }
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Sets the priority-to-queue mapping
        /// </summary>
        /// <param name="address"></param>
        /// <param name="priority"></param>
        /// <param name="queue"></param>
        public static void SetIntPrio2QueueMapping(
            string address,
            string priority,
            string queue)
        {
            BELROBEX.Common.MethodResult result = new BELROBEX.Common.MethodResult();
            // Priority and queue are both parsed as bytes, so each must be 0 to 255.
            SetIntPrio2QueueMapping(GetAddress(address), byte.Parse(priority), byte.Parse(queue), ref result);
        }

        /// <summary>
        /// Sets the priority-to-queue mapping
        /// </summary>
        /// <param name="address"></param>
        /// <param name="priority"></param>
        /// <param name="queue"></param>
        public static void SetIntPrio2QueueMapping(Address address, byte priority, byte queue, ref BELROBEX.Common.MethodResult result)
        {
            try
            {
                Context.StartScript(out result);

                if (result.Success)
                {
                    if (Context.IsAuthenticated)
                    {
                        IUserQosWizardDataHandler dataHandler = GetDataHandlerOfType<UserQosWizardDataHandler>();
                        // Each call maps one internal priority to one queue.
                        dataHandler.SetIntPrio2QueueMapping(address, priority, queue, ref result);
                        Context.WizardData = dataHandler.WizardData;
                        Report(nameof(SetIntPrio2QueueMapping), new string[] { address.ToString(), priority.ToString(), queue.ToString() }, result);
                    }
                }
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        #endregion

        #region CpuQos

        /// <summary>
        /// Modifies the system CPU QoS settings
        /// </summary>
        public static void ModifyCpuQosSettings()
        {
            try
            {
                BELROBEX.Common.MethodResult result = BELROBEX.Common.MethodResult.OK;
                // This overload uses the class's NetworkConfigurator; its try only catches what
                // escapes the inner overload's own handler.
                ModifyCpuQosSettings(NetworkConfigurator, ref result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Modifies the system CPU QoS settings
        /// </summary>
        public static void ModifyCpuQosSettings(BELROBEX.IWCFNetworkConfigurator nc, ref BELROBEX.Common.MethodResult result)
        {
            try
            {
                result = BELROBEX.Common.MethodResult.OK;
                // StartScript replaces the OK set just above through the out parameter.
                Context.StartScript(out result);

                if (result.Success)
                {
                    if (Context.IsAuthenticated)
                    {
                        // A new CpuQos handler is created rather than fetched, so the wizard
                        // starts again from the retrieve step.
                        CpuQosWizardDataHandler dataHandler = CreateDataHandlerOfType<CpuQosWizardDataHandler>(CpuQosWizard.WizardType);
                        // Order: choose the retrieve step, do the server round trip, load the
                        // reply, and only then switch to create. That way the create step starts
                        // from the retrieved settings.
                        dataHandler.CpuQosWizardStep = CpuQosWizardStep.RetreiveCpuQos;
                        // Both Context.WizardData and result are replaced by the reply, so the
                        // StartScript result is overwritten here.
                        Context.WizardData = nc.TakeWizardStep(Context.WizardData, Context.Cookie, out result);
                        dataHandler.LoadWizardData(Context.WizardData);
                        // Leaving the handler at the create step and writing its data back gives
                        // Context the retrieved settings in create state, which is the state the
                        // CpuQos setters below then edit.
                        dataHandler.CpuQosWizardStep = CpuQosWizardStep.CreateCpuQos;
                        Context.WizardData = dataHandler.WizardData;
                        // Null is passed as the argument list because this command takes no
                        // values.
                        Report(nameof(ModifyCpuQosSettings), null, result);
                    }
                }
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }


        /// <summary>
        /// Prints the CPU QoS settings to the screen
        /// </summary>
        public static void PrintCpuQosSettings()
        {
            try
            {
                BELROBEX.Common.MethodResult result;
                // The result is declared without a value because StartScript assigns it through
                // its out parameter.
                Context.StartScript(out result);

                if (result.Success)
                {
                    if (Context.IsAuthenticated)
                    {
                        // RetrieveCpuQos does its own round trip and replaces result with the
                        // server's answer.
                        ICpuQosWizardDataHandler dataHandler = RetrieveCpuQos(ref result);

                        // The report is written before the settings, so the report line appears
                        // above the card listing.
                        Report(nameof(PrintCpuQosSettings), new string[] { string.Empty }, result);

                        // Printing reads the handler's loaded data. Unlike the modify path, the
                        // handler stays at the retrieve step and Context.WizardData holds the raw
                        // reply.
                        ReportCpuQosSettings(dataHandler);
                    }
                }
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Writes every card in CpuQosCards to the console in this order: total and MAC-move
        /// limits, per-queue rate limits, then egress and ingress protocol mappings, with blank
        /// lines between blocks. An empty card dictionary prints a single blank line.
        /// </summary>
        private static void ReportCpuQosSettings(ICpuQosWizardDataHandler dataHandler)
        {
            Console.WriteLine("");

            foreach (KeyValuePair<Address, CpuQosCardProperty> item in dataHandler.CpuQosCards)
            {
                Console.WriteLine("Card: {0}", item.Key);
                Console.WriteLine("Max Rate: {0}", item.Value.MaxRate);
                Console.WriteLine("Max Burst: {0}", item.Value.MaxBurst);
                Console.WriteLine("Mac Move Max Rate: {0}", item.Value.MacMoveMaxRate);
                Console.WriteLine("Mac Move Max Burst: {0}", item.Value.MacMoveMaxBurst);
                Console.WriteLine("Mac Move Queue: {0}", item.Value.MacMoveQueue);
                Console.WriteLine("");

                Console.WriteLine("Queue Rate Limit Mapping:");
                // Keys are queue numbers. Item1 is printed as max rate and Item2 as max burst, so
                // an entry 3 → (1000, 50) prints "Queue: 3", "Max Rate: 1000", "Max Burst: 50".
                foreach (KeyValuePair<byte, Tuple<int, int>> queueRateLimitMapping in item.Value.RateLimit2QueueMapping)
                {
                    Console.WriteLine("");
                    Console.WriteLine("Queue: {0}", queueRateLimitMapping.Key);
                    Console.WriteLine("Max Rate: {0}", queueRateLimitMapping.Value.Item1);
                    Console.WriteLine("Max Burst: {0}", queueRateLimitMapping.Value.Item2);
                }

                Console.WriteLine("");
                Console.WriteLine("Protocol Egress Queue Mapping:");
                // The key pairs a protocol with a priority type. The value's Item1 is printed as
                // the priority value and Item2 as the queue.
                foreach (KeyValuePair<Tuple<CpuQos.Protocols, CpuQos.PriorityType>, Tuple<int, int>> protocolEgressQueueMapping in item.Value.ProtocolEgressQueueMapping)
                {
                    Console.WriteLine("");
                    Console.WriteLine("Protocol Type: {0}", protocolEgressQueueMapping.Key.Item1.ToString());
                    Console.WriteLine("Priority Type: {0}", protocolEgressQueueMapping.Key.Item2.ToString());
                    Console.WriteLine("Priority Value: {0}", protocolEgressQueueMapping.Value.Item1);
                    Console.WriteLine("Queue: {0}", protocolEgressQueueMapping.Value.Item2);
                }

                Console.WriteLine("");
                Console.WriteLine("Protocol Ingress Queue Mapping:");
                // Ingress mapping sends each protocol straight to a queue number, with no priority
                // part.
                foreach (KeyValuePair<CpuQos.Protocols, int> protocolIngessQueueMapping in item.Value.ProtocolIngressQueueMapping)
                {
                    Console.WriteLine("");
                    Console.WriteLine("Protocol: {0}", protocolIngessQueueMapping.Key.ToString());
                    Console.WriteLine("Queue: {0}", protocolIngessQueueMapping.Value);
                }

                Console.WriteLine("");
            }
        }

        /// <summary>
        /// Performs the retrieve step of the CpuQos Wizard
        /// 
        /// (Needed to receive information on CpuQos-settings)
        /// </summary>
        public static ICpuQosWizardDataHandler RetrieveCpuQos(ref BELROBEX.Common.MethodResult result)
        {
            // Neither StartScript nor the authentication check is called here; PrintCpuQosSettings
            // does both before calling this method. There is no try and the class's
            // NetworkConfigurator is always used, so round-trip errors go to the caller.
            CpuQosWizardDataHandler dataHandler = GetCpuQosDataHandler();
            dataHandler.CpuQosWizardStep = CpuQosWizardStep.RetreiveCpuQos;
            // Result is an out argument of TakeWizardStep, so the caller's value is replaced by
            // the server's.
            Context.WizardData = NetworkConfigurator.TakeWizardStep(Context.WizardData, Context.Cookie, out result);
            dataHandler.LoadWizardData(Context.WizardData);

            return dataHandler;
        }

        /// <summary>
        /// Creates a new handler bound to the CpuQos wizard type; ModifyCpuQosSettings makes the
        /// same call directly.
        /// </summary>
        private static CpuQosWizardDataHandler GetCpuQosDataHandler()
        {
            return CreateDataHandlerOfType<CpuQosWizardDataHandler>(CpuQosWizard.WizardType);
        }

        /// <summary>
        /// Sets the total rate limit for the specified card
        /// </summary>
        public static void SetTotalRateLimit(
            string address,
            string maxRate,
            string maxBurst)
        {
            BELROBEX.Common.MethodResult result = new BELROBEX.Common.MethodResult();
            // int.Parse accepts the full Int32 range. Rate is parsed first and burst second,
            // matching the typed overload's order.
            SetTotalRateLimit(GetAddress(address), int.Parse(maxRate), int.Parse(maxBurst), ref result);
        }

        /// <summary>
        /// Sets the total rate limit for the specified card
        /// </summary>
        public static void SetTotalRateLimit(Address address, int maxRate, int maxBurst, ref BELROBEX.Common.MethodResult result)
        {
            try
            {
                Context.StartScript(out result);

                if (result.Success)
                {
                    if (Context.IsAuthenticated)
                    {
                        ICpuQosWizardDataHandler dataHandler = GetDataHandlerOfType<CpuQosWizardDataHandler>();
                        // The handler takes burst before rate, so the arguments are swapped
                        // relative to this method's parameters; keep that order when editing. The
                        // report below still lists rate first.
                        dataHandler.SetMaxBurstMaxRate(address, maxBurst, maxRate, ref result);
                        Context.WizardData = dataHandler.WizardData;
                        Report(nameof(SetTotalRateLimit), new string[] { address.ToString(), maxRate.ToString(), maxBurst.ToString() }, result);
                    }
                }

            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Sets the queue rate limit for the specified card
        /// </summary>
        public static void SetQueueRateLimit(
            string address,
            string queue,
            string maxRate,
            string maxBurst)
        {
            BELROBEX.Common.MethodResult result = new BELROBEX.Common.MethodResult();
            // The queue must parse as a byte, while both limits parse as int.
            SetQueueRateLimit(GetAddress(address), byte.Parse(queue), int.Parse(maxRate), int.Parse(maxBurst), ref result);
        }

        /// <summary>
        /// Sets the queue rate limit for the specified card
        /// </summary>
        public static void SetQueueRateLimit(Address address, byte queue, int maxRate, int maxBurst, ref BELROBEX.Common.MethodResult result)
        {
            try
            {
                Context.StartScript(out result);

                if (result.Success)
                {
                    if (Context.IsAuthenticated)
                    {
                        ICpuQosWizardDataHandler dataHandler = GetDataHandlerOfType<CpuQosWizardDataHandler>();
                        // Each call sets the rate and burst of one queue on the given card.
                        dataHandler.SetRateLimit2QueueMapping(address, queue, maxRate, maxBurst, ref result);
                        Context.WizardData = dataHandler.WizardData;
                        Report(nameof(SetQueueRateLimit), new string[] { address.ToString(), queue.ToString(), maxRate.ToString(), maxBurst.ToString() }, result);
                    }
                }

            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Sets the protocol ingress queue mapping
        /// </summary>
        public static void SetProtocolIngressQueueMapping(
            string address,
            string protocol,
            string queue)
        {
            BELROBEX.Common.MethodResult result = new BELROBEX.Common.MethodResult();
            // The queue is parsed as ushort and then widened to int, so "-1" or "70000" fails in
            // parsing even though the typed overload takes any int. The protocol name is passed on
            // as raw text.
            SetProtocolIngressQueueMapping(GetAddress(address), protocol, ushort.Parse(queue), ref result);
        }

        /// <summary>
        /// Sets the protocol ingress queue mapping
        /// </summary>
        public static void SetProtocolIngressQueueMapping(Address address, string protocol, int queue, ref BELROBEX.Common.MethodResult result)
        {
            try
            {
                Context.StartScript(out result);

                if (result.Success)
                {
                    if (Context.IsAuthenticated)
                    {
                        ICpuQosWizardDataHandler dataHandler = GetDataHandlerOfType<CpuQosWizardDataHandler>();
                        // The handler receives the protocol as a string and decides what it
                        // matches.
                        dataHandler.SetProtocolIngressQueueMapping(address, protocol, queue, ref result);
                        Context.WizardData = dataHandler.WizardData;
                        Report(nameof(SetProtocolIngressQueueMapping), new string[] { address.ToString(), protocol, queue.ToString() }, result);
                    }
                }

            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Sets the protocol egress queue mapping
        /// </summary>
        public static void SetProtocolEgressQueueMapping(string address, string protocol, string priorityType, string priority, string queue)
        {
            BELROBEX.Common.MethodResult result = new BELROBEX.Common.MethodResult();
            // Priority parses as short (-32768 to 32767) and queue as ushort (0 to 65535), and
            // both widen to int. Protocol and priority type stay text.
            SetProtocolEgressQueueMapping(GetAddress(address), protocol, priorityType,
                short.Parse(priority), ushort.Parse(queue), ref result);
        }

        /// <summary>
        /// Sets the protocol egress queue mapping
        /// </summary>
        public static void SetProtocolEgressQueueMapping(
            Address address,
            string protocol,
            string priorityType,
            int priority,
            int queue,
            ref BELROBEX.Common.MethodResult result)
        {
            try
            {
                Context.StartScript(out result);

                if (result.Success)
                {
                    if (Context.IsAuthenticated)
                    {
                        ICpuQosWizardDataHandler dataHandler = GetDataHandlerOfType<CpuQosWizardDataHandler>();
                        // The handler receives protocol and priority type as text together with
                        // the numeric priority and queue.
                        dataHandler.SetProtocolEgressQueueMapping(address, protocol, priorityType, priority, queue, ref result);
                        Context.WizardData = dataHandler.WizardData;
                        Report(nameof(SetProtocolEgressQueueMapping), new string[] { address.ToString(), protocol, priorityType, priority.ToString(), queue.ToString() }, result);
                    }
                }

            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Sets the queue to which mac move packages will be mapped
        /// </summary>
        public static void SetQueueMacMove(
            string address,
            string queue)
        {
            BELROBEX.Common.MethodResult result = new BELROBEX.Common.MethodResult();
            // short.Parse limits the queue text to -32768 to 32767, even though the typed overload
            // takes int.
            SetQueueMacMove(GetAddress(address), short.Parse(queue), ref result);
        }

        /// <summary>
        /// Sets the queue to which mac move packages will be mapped
        /// </summary>
        public static void SetQueueMacMove(Address address, int queue, ref BELROBEX.Common.MethodResult result)
        {
            try
            {
                Context.StartScript(out result);

                if (result.Success)
                {
                    if (Context.IsAuthenticated)
                    {
                        ICpuQosWizardDataHandler dataHandler = GetDataHandlerOfType<CpuQosWizardDataHandler>();
                        // Only the MAC-move queue of the given card is changed.
                        dataHandler.SetMacMoveQueue(address, queue, ref result);
                        Context.WizardData = dataHandler.WizardData;
                        Report(nameof(SetQueueMacMove), new string[] { address.ToString(), queue.ToString() }, result);
                    }
                }

            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Sets the mac move rate limit
        /// </summary>
        public static void SetMacMoveRateLimit(
            string address,
            string maxRate,
            string maxBurst)
        {
            BELROBEX.Common.MethodResult result = new BELROBEX.Common.MethodResult();
            // Both limits parse as short, so a rate of "40000" throws OverflowException here even
            // though an int would hold it; the typed overload accepts larger values.
            SetMacMoveRateLimit(GetAddress(address), short.Parse(maxRate), short.Parse(maxBurst), ref result);
        }

        /// <summary>
        /// Sets the mac move rate limit
        /// </summary>
        public static void SetMacMoveRateLimit(Address address, int maxRate, int maxBurst, ref BELROBEX.Common.MethodResult result)
        {
            try
            {
                Context.StartScript(out result);

                if (result.Success)
                {
                    if (Context.IsAuthenticated)
                    {
                        ICpuQosWizardDataHandler dataHandler = GetDataHandlerOfType<CpuQosWizardDataHandler>();
                        // Here the order is rate then burst, unlike SetMaxBurstMaxRate in
                        // SetTotalRateLimit.
                        dataHandler.SetRateLimitMacMove(address, maxRate, maxBurst, ref result);
                        Context.WizardData = dataHandler.WizardData;
                        Report(nameof(SetMacMoveRateLimit), new string[] { address.ToString(), maxRate.ToString(), maxBurst.ToString() }, result);
                    }
                }

            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Clears the settings of a given module (slot/linecard)
        /// </summary>
        public static void ClearModuleSettings(string address)
        {
            BELROBEX.Common.MethodResult result = new BELROBEX.Common.MethodResult();
            // The address text goes through GetAddress outside any try, so a bad address reaches
            // the caller.
            ClearModuleSettings(GetAddress(address), ref result);
        }

        /// <summary>
        /// Clears the settings of a given module (slot/linecard)
        /// </summary>
        public static void ClearModuleSettings(Address address, ref BELROBEX.Common.MethodResult result)
        {
            try
            {
                Context.StartScript(out result);

                if (result.Success)
                {
                    if (Context.IsAuthenticated)
                    {
                        ICpuQosWizardDataHandler dataHandler = GetDataHandlerOfType<CpuQosWizardDataHandler>();
                        // Clearing goes through the handler and, like the setters, only changes
                        // the wizard data that is then written back to Context.
                        dataHandler.ClearModuleSettings(address, ref result);
                        Context.WizardData = dataHandler.WizardData;
                        Report(nameof(ClearModuleSettings), new string[] { address.ToString() }, result);
                    }
                }
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }
        #endregion

        #region IGMPSnooping

        /// <summary>
        /// Create a IGMPSnooping protocol
        /// </summary>
        public static void CreateIGMPSnooping(string vlanAddress)
        {
            try
            {
                // This string overload's try covers GetAddress, so a bad VLAN address is reported
                // instead of thrown, unlike the QoS string overloads.
                BELROBEX.Common.MethodResult result = BELROBEX.Common.MethodResult.OK;
                CreateIGMPSnooping(GetAddress(vlanAddress), ref result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Create a IGMPSnooping protocol
        /// </summary>
        public static void CreateIGMPSnooping(Address vlanAddress, ref BELROBEX.Common.MethodResult result)
        {
            // Routes to the overload that takes the configurator, passing the class's
            // NetworkConfigurator.
            CreateIGMPSnooping(vlanAddress, NetworkConfigurator, ref result);
        }

        /// <summary>
        /// Create a IGMPSnooping protocol
        /// </summary>
        public static void CreateIGMPSnooping(Address vlanAddress, BELROBEX.IWCFNetworkConfigurator nc, ref BELROBEX.Common.MethodResult result)
        {
            try
            {
                result = BELROBEX.Common.MethodResult.OK;
                // StartScript replaces the OK set just above.
                Context.StartScript(out result);

                if (result.Success)
                {
                    if (Context.IsAuthenticated)
                    {
                        //start the wizard and check if the vlan is on this card
                        IgmpSnoopingWizardDataHandler dataHandler = CreateDataHandlerOfType<IgmpSnoopingWizardDataHandler>(IgmpSnoopingWizard.WizardType);
                        // The VLAN is set on the handler before the first round trip so the
                        // request refers to it.
                        dataHandler.SelectedVLAN = vlanAddress;
                        dataHandler.IgmpSnoopingWizardStep = IgmpSnoopingWizardStep.GetAvailableVLANsStep;
                        // First round trip; once loaded, the handler's AvailableVLans holds the
                        // VLANs the check below looks the address up in.
                        Context.WizardData = nc.TakeWizardStep(Context.WizardData, Context.Cookie, out result);
                        dataHandler.LoadWizardData(Context.WizardData);

                        //check if the vlan is available for this card
                        if (!dataHandler.AvailableVLans.ContainsKey(vlanAddress))
                        {
                            // If the VLAN is missing, a virtualLanNotFound error is added to
                            // result, reported, and the method returns. Context.WizardData then
                            // keeps the reply from the first step.
                            result.AddErrorCode(new BELROBEX.Common.NCMethodResult(BELROBEX.Common.NCErrorCode.virtualLanNotFound));
                            Report(nameof(CreateIGMPSnooping), null, result);
                            return;
                        }

                        // A fresh handler is created for the second step and SelectedVLAN is set
                        // on it again; the first handler is no longer used.
                        dataHandler = CreateDataHandlerOfType<IgmpSnoopingWizardDataHandler>(IgmpSnoopingWizard.WizardType);
                        dataHandler.SelectedVLAN = vlanAddress;
                        dataHandler.IgmpSnoopingWizardStep = IgmpSnoopingWizardStep.GetCardsAndPortsForSnoopingModeStep;
                        // Second round trip; its result replaces the result of the first.
                        Context.WizardData = nc.TakeWizardStep(Context.WizardData, Context.Cookie, out result);
                        dataHandler.LoadWizardData(Context.WizardData);

                        // Ends at the create step, with the loaded card and port data written back
                        // to Context.
                        dataHandler.IgmpSnoopingWizardStep = IgmpSnoopingWizardStep.CreateIGMPSnooping;
                        Context.WizardData = dataHandler.WizardData;

                        Report(nameof(CreateIGMPSnooping), null, result);
                    }
                }

            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Opens a modify wizard for a selected protocol
        /// </summary>
        public static void ModifyIGMPSnooping(string protocolAddress)
        {
            try
            {
                BELROBEX.Common.MethodResult result = new BELROBEX.Common.MethodResult();
                // The try here also catches exceptions from the typed overload, which has no try
                // of its own.
                ModifyIGMPSnooping(GetAddress(protocolAddress), ref result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Opens a modify wizard for a selected protocol
        /// </summary>
        public static void ModifyIGMPSnooping(Address protocolAddress, ref BELROBEX.Common.MethodResult result)
        {
            // This overload has no try, so when it is called directly, errors from StartScript or
            // the round trip reach the caller.
            Context.StartScript(out result);

            if (result.Success)
            {
                if (Context.IsAuthenticated)
                {
                    IgmpSnoopingWizardDataHandler dataHandler = CreateDataHandlerOfType<IgmpSnoopingWizardDataHandler>(IgmpSnoopingWizard.WizardType);
                    // The protocol address goes into CreatedProtocol before the retrieve step, so
                    // the round trip refers to that existing protocol.
                    dataHandler.CreatedProtocol = protocolAddress;
                    //select the protocol
                    dataHandler.IgmpSnoopingWizardStep = IgmpSnoopingWizardStep.RetreiveIGMPSnooping;
                    // This uses the class's NetworkConfigurator; there is no overload that takes
                    // another configurator, unlike CreateIGMPSnooping.
                    Context.WizardData = NetworkConfigurator.TakeWizardStep(Context.WizardData, Context.Cookie, out result);
                    dataHandler.LoadWizardData(Context.WizardData);
                    // Modify mode is set after the reply is loaded. The handler then moves to the
                    // same create step that CreateIGMPSnooping ends on, now for editing.
                    dataHandler.ModifyMode = true;
                    //finally go to the mode-step
                    dataHandler.IgmpSnoopingWizardStep = IgmpSnoopingWizardStep.CreateIGMPSnooping;
                    Context.WizardData = dataHandler.WizardData;

                    Report(nameof(ModifyIGMPSnooping), null, result);
                }
            }
        }

        /// <summary>
        /// Deletes the IGMPSnooping-protocol with the given address.
        /// </summary>
        public static void DeleteIGMPSnooping(string address)
        {
            try
            {
                BELROBEX.Common.MethodResult result = new BELROBEX.Common.MethodResult();
                // The caught exceptions include those from GetAddress and from the typed overload,
                // which has no try.
                DeleteIGMPSnooping(GetAddress(address), ref result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Deletes the IGMPSnooping-protocol with the given address.
        /// </summary>
        public static void DeleteIGMPSnooping(BELROBEX.Common.Address address, ref BELROBEX.Common.MethodResult result)
        {
            // As with ModifyIGMPSnooping, there is no try; the string overload catches.
            Context.StartScript(out result);

            if (result.Success)
            {
                if (Context.IsAuthenticated)
                {
                    // Deletion is a direct server call with no wizard: Context.WizardData is not
                    // touched, and result comes from DeleteProtocol.
                    NetworkConfigurator.DeleteProtocol(address, Context.Cookie, out result);
                    Report(nameof(DeleteIGMPSnooping), new string[] { address.ToString() }, result);
                }
            }
        }

        /// <summary>
        /// Sets the current igmp-snooping mode on the given bvm
        /// </summary>
        /// <param name="value">the string representation of the value, possible values can be evaluated using GetIGMPSnoopingModes</param>
        /// <param name="address">address of the bvm of which the igmp mode should be otherwise set</param>
        public static void SetIGMPSnoopingMode(string address, string value)
        {
            BELROBEX.Common.MethodResult result = new BELROBEX.Common.MethodResult();
            // Enum.Parse runs before the typed overload and outside any try, so an unknown mode
            // name throws to the caller. Modes that the typed overload refuses still parse here.
            BELROBEX.NetworkConfigurator.IGMPSnooping.IGMPSnoopingMode mode = (BELROBEX.NetworkConfigurator.IGMPSnooping.IGMPSnoopingMode)Enum.Parse(typeof(BELROBEX.NetworkConfigurator.IGMPSnooping.IGMPSnoopingMode), value);
            SetIGMPSnoopingMode(GetAddress(address), mode, ref result);
        }



        /// <summary>
        /// Sets the current igmp-snooping mode on the given bvm
        /// </summary>
        /// <param name="value">the string representation of the value, possible values can be evaluated using GetIGMPSnoopingModes</param>
        /// <param name="address">address of the bvm of which the igmp mode should be otherwise set</param>
        public static void SetIGMPSnoopingMode(Address address, BELROBEX.NetworkConfigurator.IGMPSnooping.IGMPSnoopingMode value, ref BELROBEX.Common.MethodResult result)
        {
            try
            {
                Context.StartScript(out result);

                if (result.Success)
                {
                    if (Context.IsAuthenticated)
                    {
                        IgmpSnoopingWizardDataHandler dataHandler = GetDataHandlerOfType<IgmpSnoopingWizardDataHandler>();
                        // Calculation, NotApplicable and NotSupported parse as modes but are
                        // refused. The ArgumentException is caught by this method's own catch and
                        // reported, the handler is never called, and result keeps the StartScript
                        // success. For example, value "NotSupported" gives an error report and no
                        // change.
                        if (value == BELROBEX.NetworkConfigurator.IGMPSnooping.IGMPSnoopingMode.Calculation
                             || value == BELROBEX.NetworkConfigurator.IGMPSnooping.IGMPSnoopingMode.NotApplicable
                            || value == BELROBEX.NetworkConfigurator.IGMPSnooping.IGMPSnoopingMode.NotSupported)
                        {
                            throw new ArgumentException();
                        }
                        dataHandler.SetIGMPSnoopingMode(address, value, ref result);
                        Context.WizardData = dataHandler.WizardData;
                        Report(nameof(SetIGMPSnoopingMode), new string[] { address.ToString(), value.ToString() }, result);
                    }
                }

            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Enables IGMPSnooping on a PIB or PIP.
        /// </summary>
        /// <param name="value">the string representation of the v</param>
        /// <param name="address">address of the bvm of which the igmp mode should be otherwise set</param>
        public static void SetIGMPSnoopingEnabled(
            string address,
            string value)
        {
            BELROBEX.Common.MethodResult result = new BELROBEX.Common.MethodResult();
            // bool.Parse accepts "true" or "false" in any letter case, with surrounding white
            // space; "1" or "yes" throw FormatException, which is not caught here.
            SetIGMPSnoopingEnabled(GetAddress(address), bool.Parse(value), ref result);
        }

        /// <summary>
        /// Enables IGMPSnooping on a PIB or PIP.
        /// </summary>
        /// <param name="value">the string representation of the v</param>
        /// <param name="address">address of the bvm of which the igmp mode should be otherwise set</param>
        public static void SetIGMPSnoopingEnabled(Address address, bool value, ref BELROBEX.Common.MethodResult result)
        {
            try
            {
                Context.StartScript(out result);

                if (result.Success)
                {
                    if (Context.IsAuthenticated)
                    {
                        IgmpSnoopingWizardDataHandler dataHandler = GetDataHandlerOfType<IgmpSnoopingWizardDataHandler>();
                        // The flag is set for the given address through the handler and written
                        // back like the other setters.
                        dataHandler.SetIGMPSnoopingEnabled(address, value, ref result);
                        Context.WizardData = dataHandler.WizardData;
                        Report(nameof(SetIGMPSnoopingEnabled), new string[] { address.ToString(), value.ToString() }, result);
                    }
                }

            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Method that allows setting the IGMP-Snooping property which processes the IGMP reports at the configured level.
        /// </summary>
        public static void SetIGMPSnoopingReportProcessConfigLevel(string address, string value)
        {
            // This string overload wraps parsing in its try, so a bad address or level name is
            // reported instead of thrown.
            try
            {
                BELROBEX.Common.MethodResult result = new BELROBEX.Common.MethodResult();
                // Forwards the parsed address and level with a new MethodResult to the typed
                // overload.
                SetIGMPSnoopingReportProcessConfigLevel(
                    GetAddress(address),
                    (BELROBEX.NetworkConfigurator.IGMPSnooping.IGMPSnoopingReportProcessConfigLevel)Enum.Parse(
                        typeof(BELROBEX.NetworkConfigurator.IGMPSnooping.IGMPSnoopingReportProcessConfigLevel),
                        value),
                    ref result);
            }
            catch (Exception e)
            {
                Context.ReportError(e.Message);
            }
        }

        #endregion

    }
}
