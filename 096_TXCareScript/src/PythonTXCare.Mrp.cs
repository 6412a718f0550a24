using System;
using BELROBEX;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Wizard;

namespace TXCare_Script
{
    public static partial class PythonTXCare
    {
        private static MRPDataHandler GetMRPDataHandler()
        {
            // Every call creates a new MRP handler, which replaces any MRP wizard in progress.
            return CreateDataHandlerOfType<MRPDataHandler>(MRPWizard.WizardType);
        }

        /// <summary>
        /// Creates new MRP protocol. Name of the protocol should be given as input parameter.
        /// <para>
        /// WizardStep of handler is set to CreateProtocol.
        /// In this step we set the name.
        /// </para>
        /// </summary>
        /// <param name="protocol">The name of MRP protocol to be created.</param>
        /// <example>
        /// $$TX
        /// CreateMRP("5002-ring")
        /// $$End
        /// </example>
        public static void CreateMRP(String protocol)
        {
            try
            {
                var result = MethodResult.OK;
                CreateMRP(protocol, ref result);
            }
            catch (Exception e)
            {
                Context.ReportError(e.Message);
            }
        }

        /// <summary>
        /// Creates new MRP protocol. Name of the protocol should be given as input parameter.
        /// <para>
        /// WizardStep of handler is set to CreateProtocol.
        /// In this step we set the name.
        /// </para>
        /// </summary>
        /// <param name="name">The name of MRP protocol to be created.</param>
        /// <param name="result">Result of executing the command.</param>
        internal static void CreateMRP(String name, ref MethodResult result)
        {
            Context.StartScript(out result);
            if (result.Success && Context.IsAuthenticated)
            {
                var mrpHandler = GetMRPDataHandler();
                mrpHandler.WizardStep = RingProtectionWizardStep.CreateRingProtection;
                mrpHandler.Name = name;
                // Only the local wizard data is stored here; nothing is sent to the service at
                // this step.
                Context.WizardData = mrpHandler.WizardData;
                Report("CreateMRP", new String[] { name }, result);
            }
        }

        /// <summary>
        /// Retrieves address of MRP instance.
        /// </summary>
        /// <param name="address">Address of MRP Instance.</param>
        /// <param name="result">Result of executing the action.</param>
        public static MRPDataHandler RetrieveMRPInstance(Address address, ref MethodResult result)
        {
            var mrpHandler = GetMRPDataHandler();
            mrpHandler.WizardStep = RingProtectionWizardStep.RetrieveRingProtection;
            mrpHandler.CreatedProtocol = address;
            // Two service round trips: RetrieveProperties loads the ring, then ExecuteCommit. The
            // handler is reloaded after each step so it matches the service's state. The second
            // step is skipped if the first one fails, so the failure reaches the caller.
            Context.WizardData = NetworkConfigurator.TakeWizardStep(Context.WizardData, Context.Cookie, out result);
            mrpHandler.LoadWizardData(Context.WizardData);
            if (result.Success)
            {
                mrpHandler.WizardStep = RingProtectionWizardStep.CreateRingProtection;
                Context.WizardData = NetworkConfigurator.TakeWizardStep(Context.WizardData, Context.Cookie, out result);
                mrpHandler.LoadWizardData(Context.WizardData);
            }
            return mrpHandler;
        }

        /// <summary>
        /// Prints MRP instance.
        /// </summary>
        /// <param name="address">Address of MRP Instance.</param>
        /// <example>
        /// $$TX
        /// PrintMRP("10.1.2.3/15/1")
        /// $$End
        /// </example>
        public static void PrintMRP(String address)
        {
            Try(result => PrintMRP(address, ref result));
        }

        /// <summary>
        /// Prints MRP instance.
        /// <para>
        /// WizardStep of handler is set to RetrieveProperties.
        /// Command is executed by calling ExecuteCommand method on nc.
        /// </para>
        /// </summary>
        /// <param name="protocolAddress">Address of MRP instance.</param>
        /// <param name="result">Result of executing the action.</param>
        internal static void PrintMRP(String protocolAddress, ref MethodResult result)
        {
            Context.StartScript(out result);
            if (result.Success && Context.IsAuthenticated)
            {
                try
                {
                    // The retrieval outcome is reported before the instance is printed; printing
                    // still runs after a failed retrieval.
                    RetrieveMRPInstance(GetAddress(protocolAddress), ref result);
                    Report("PrintMRPInstance", new String[] { protocolAddress }, result);
                    ReportMRPInstance(Context.WizardData);
                }
                catch (Exception e)
                {
                    Context.ReportError(e.Message);
                }
            }
        }

        private static void ReportMRPInstance(WCFWizardData wizardData)
        {
            MRPDataHandler mrpHandler = GetDataHandlerOfType<MRPDataHandler>(wizardData);
            Console.WriteLine("Name: " + mrpHandler.Name);
            // The printout assumes at least two inserted ports; fewer throws, and the exception is
            // caught and reported by PrintMRP.
            Console.WriteLine("Selected PortCombination: " + mrpHandler.InsertedPorts[0].ToString() + ", " + mrpHandler.InsertedPorts[1].ToString());
            Console.WriteLine("Selected Service: " + mrpHandler.SelectedServiceAddress.ToString());
            // Port-based rings show a VLAN ID, others show their data services; exactly one of the
            // two is printed.
            if (mrpHandler.IsPortBased)
            {
                Console.WriteLine("Vlan ID: " + mrpHandler.VlanId);
            }
            if (!mrpHandler.IsPortBased)
            {
                Console.WriteLine("Data Services: " + mrpHandler.DataServices.ToCommaSeparatedString());
            }
            Console.WriteLine("Involved Nodes: " + mrpHandler.NodesOfInterest.ToCommaSeparatedString());
            Console.WriteLine("Involved Cards: " + mrpHandler.CardsOfInterest.ToCommaSeparatedString());
            Console.WriteLine();
        }

        /// <summary>
        /// Modifies the MRP instance on given address.
        /// <para>
        /// WizardStep of handler is set to RetrieveProperties.
        /// Command is executed by calling ExecuteCommand method on nc.
        /// The wizard is executed and wizard step of handler is set to ModifyParameters.
        /// Command is executed once again by calling ExecuteCommit method on nc.
        /// Since parameters are data fields they will be loaded automatically on second
        /// ExecuteCommand method call.
        /// Afterwards collections CardProperties, NodeProperties and PortProperties
        /// should be updated manually
        /// </para>
        /// </summary>
        /// <param name="protocolAddress">Address of MRP instance.</param>
        /// <example>
        /// $$TX
        /// ModifyMRP("10.0.2.36/15/1")
        /// $$End
        /// </example>
        public static void ModifyMRP(String protocolAddress)
        {
            try
            {
                ModifyMRP(NetworkConfigurator, GetAddress(protocolAddress), out var result);
            }
            catch (Exception e)
            {
                Context.ReportError(e.Message);
            }
        }

        /// <summary>
        /// Modifies the MRP instance on given address.
        /// <para>
        /// WizardStep of handler is set to RetrieveProperties.
        /// Command is executed by calling ExecuteCommand method on nc.
        /// The wizard is executed and wizard step of handler is set to ModifyParameters.
        /// Command is executed once again by calling ExecuteCommit method on nc.
        /// Since parameters are data fields they will be loaded automatically on second
        /// ExecuteCommand method call.
        /// Afterwards collections CardProperties, NodeProperties and PortProperties
        /// should be updated manually
        /// </para>
        /// </summary>
        /// <param name="nc">Network configurator.</param>
        /// <param name="protocolAddress">Address of MRP instance.</param>
        /// <param name="result">Result of executing the action.</param>
        internal static void ModifyMRP(IWCFNetworkConfigurator nc, Address protocolAddress, out MethodResult result)
        {
            Context.StartScript(out result);
            if (result.Success && Context.IsAuthenticated)
            {
                try
                {
                    MRPDataHandler mrpHandler = GetMRPDataHandler();
                    mrpHandler.WizardStep = RingProtectionWizardStep.RetrieveRingProtection;
                    mrpHandler.CreatedProtocol = protocolAddress;
                    // Retrieves the existing ring first, so the handler holds current values
                    // before it switches to ModifyParameters for later script edits.
                    Context.WizardData = nc.TakeWizardStep(Context.WizardData, Context.Cookie, out result);
                    mrpHandler.LoadWizardData(Context.WizardData);
                    mrpHandler.WizardStep = RingProtectionWizardStep.ModifyRingProtection;
                    // The modified step is kept locally in Context.WizardData; nothing is
                    // committed to the service here.
                    Context.WizardData = mrpHandler.WizardData;
                    Report("ModifyMRP", new String[] { protocolAddress.ToString() }, result);
                }
                catch (Exception e)
                {
                    Context.ReportError(e.Message);
                }
            }
        }


        /// <summary>
        /// Deletes MRP protocol on given address.
        /// The address of MRPprotocol is given as input parameter.
        /// </summary>
        /// <param name="protocolAddress">Address of MRP instance.</param>
        /// <example>
        /// $$TX
        /// DeleteMRP("10.0.2.36/15/1")
        /// $$End
        /// </example>
        public static void DeleteMRP(String protocolAddress)
        {
            try
            {
                var result = MethodResult.OK;
                DeleteMRP(GetAddress(protocolAddress), ref result);
            }
            catch (Exception e)
            {
                Context.ReportError(e.Message);
            }
        }

        /// <summary>
        /// Deletes MRP protocol on given address.
        /// The address of MRPprotocol is given as input parameter.
        /// </summary>
        /// <param name="protocolAddress">Address of MRP instance.</param>
        /// <param name="result">Result of executing the action.</param>
        internal static void DeleteMRP(Address protocolAddress, ref MethodResult result)
        {
            // Deletion calls the service directly without a wizard, and the service result
            // replaces the one from StartScript.
            Context.StartScript(out result);
            if (result.Success && Context.IsAuthenticated)
            {
                NetworkConfigurator.DeleteProtocol(protocolAddress, Context.Cookie, out result);
                Report("DeleteMRP", new String[] { protocolAddress.ToString() }, result);
            }
        }

        /// <summary>
        /// Sets the name of MRP protocol. Wizard from which the
        /// MRPProtocol is created has to be called with
        /// <see cref="PythonTXCare.CreateMRP(String)"/>.
        /// </summary>
        /// <param name="protocolName">Name of MRP protocol.</param>
        /// <example>
        /// $$TX
        /// SetNameMRP("5002-ring")
        /// $$End
        /// </example>
        public static void SetNameMRP(String protocolName)
        {
            try
            {
                SetNameMRP(protocolName, out var result);
            }
            catch (Exception e)
            {
                Context.ReportError(e.Message);
            }
        }

        /// <summary>
        /// Sets the name of MRP protocol. Wizard from which the
        /// MRPProtocol is created has to be called with
        /// <see cref="PythonTXCare.CreateMRP(String)"/>.
        /// </summary>
        /// <param name="protocolName">Name of MRP protocol.</param>
        /// <param name="result">Result of executing the action.</param>
        internal static void SetNameMRP(String protocolName, out MethodResult result)
        {
            Context.StartScript(out result);
            if (result.Success && Context.IsAuthenticated)
            {
                // Sets the name on the MRP handler already in the current wizard data, which must
                // come from CreateMRP or ModifyMRP.
                GetDataHandlerOfType<MRPDataHandler>().Name = protocolName;
                Report("SetNameMRP", new String[] { protocolName }, result);
            }
        }

        /// <summary>
        /// Inserts port combination.
        /// <para>
        /// When this method is called it is already known if the protocol will be ipved.
        /// If it is port based the number of ports will be 2 if not then 3.
        /// </para>
        /// </summary>
        /// <param name="firstPortAddress">Address of first port.</param>
        /// <param name="secondPortAddress">Address of second port.</param>
        /// <example>
        /// $$TX
        /// InsertPortCombinationMRP("/Subnet=Slovenia-01/Node=AD-6-HW007-1/Port=5","/Subnet=Slovenia-01/Node=AD-6-HW007-2/Port=5")
        /// $$End
        /// </example>
        public static void InsertPortCombinationMRP(String firstPortAddress, String secondPortAddress)
        {
            try
            {
                var result = MethodResult.OK;
                // Both addresses are parsed before the call; if either fails to parse, nothing is
                // inserted and the error is reported.
                InsertPortCombinationMRP(GetAddress(firstPortAddress), GetAddress(secondPortAddress), ref result);
            }
            catch (Exception e)
            {
                Context.ReportError(e.Message);
            }
        }
    }
}
