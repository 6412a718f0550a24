/*
 * Loads every service, grouped by service type, from the network-configurator service and builds
 * the matching model elements. OnDoWork times and fetches the grouped addresses.
 * OnRunWorkerCompleted creates a type element per group and feeds its addresses in batches of up
 * to 100 to ProcessServices. For each batch, ProcessServices fetches the wizard data on the
 * calling thread, waits for the previous batch's load task, and starts a new task that builds the
 * service elements and adds them as children. Fetching one batch therefore overlaps with building
 * the previous one, and at most one load task runs at a time.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using DevExpress.Xpf.Core;
using BELROBEX.Common;
using BELROBEX.GuiRD;

namespace BELROBEX.GUIModel
{
	public class BWGetAllServices : BackgroundWorker
	{
        readonly Cookie cookie;
		Dictionary<Address, List<Address>> serviceList;

		MethodResult result;							

		public event EventHandler BWGetAllServicesDone;

		// Constructor 
		public BWGetAllServices(Cookie cookie)
		{
			this.cookie = cookie;
		}

		protected override void OnDoWork(DoWorkEventArgs e)
		{
            Stopwatch sw = new Stopwatch();
            sw.Start();
            serviceList =  Statics.IWCF_NC.GetAllServices(cookie, out this.result);
			sw.Stop();
			Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, "Retrieve services time={0}", sw.ElapsedMilliseconds);

        }

		protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
		{
            Stopwatch sw = new Stopwatch();
            sw.Start();
            // A failed result only shows a message box. No elements are built and the done event
            // is not raised, though the elapsed time is still logged.
            if (!this.result.Success)
			{
                string message = this.result.ErrorCodes[0].SimpleCode.ToString() + "\r\n\r\n" + GuiTranslation.Translate(this.result.ErrorCodes[0].ErrorText.ToString());
				DXMessageBox.Show(Application.Current.MainWindow, message, GuiTranslation.Translate("TitleActionFailed"), MessageBoxButton.OK, MessageBoxImage.Information);
			}
            else
            {
                MethodResult tempresult = new MethodResult();

                // Shared across all types and batches, so each ProcessServices call can wait for
                // the task started before it, even when that task belongs to a previous type.
                Task modelLoadServiceElementsTask = null;

                foreach (Address serviceTypeAddress in this.serviceList.Keys)
                {
                    //create the topologyType of the service
                    ServiceType addedServiceType = Statics.ItsIModel.ModelLoadServiceTypeElement(serviceTypeAddress, serviceTypeAddress.Name + "Type", false) as ServiceType;
                    // add the services
                    if (addedServiceType != null)
                    {
                        List<Address> serviceAddresses = new List<Address>();
                        foreach (Address serviceAddress in this.serviceList[serviceTypeAddress])
                        {
                            serviceAddresses.Add(serviceAddress);
                            // Once the batch holds 100 addresses it is handed off. ProcessServices
                            // clears the list, so counting restarts from zero.
                            if (serviceAddresses.Count == 100)
                            {
                                tempresult = ProcessServices(serviceAddresses, tempresult, addedServiceType, ref modelLoadServiceElementsTask);                            
                            }
                        }

                        // Flushes the remainder. For example, 250 services give batches of 100,
                        // 100 and then 50 here, while exactly 200 leave an empty list, on which
                        // ProcessServices returns at once.
                        tempresult = ProcessServices(serviceAddresses, tempresult, addedServiceType, ref modelLoadServiceElementsTask);
                        addedServiceType.ElementChildrenLoaded = true;
                    }

                }

                // The last started task is awaited, so subscribers of the done event find every
                // service element in place.
                if (modelLoadServiceElementsTask != null)
                {
                    modelLoadServiceElementsTask.Wait();
                }

                this.OnBWGetAllServicesDone();
            }
            
            sw.Stop();
            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "Services created time={0}", sw.ElapsedMilliseconds);
        }


        /// <summary>
        /// The incoming tempresult is returned only when the batch is empty; otherwise it is
        /// replaced by the outcome of GetServicesData.
        /// </summary>
        private static MethodResult ProcessServices(List<Address> serviceAddresses, MethodResult tempresult, ServiceType addedServiceType, ref Task modelLoadServiceElementsTask)
        {
            if (serviceAddresses.Count == 0)
            {
                return tempresult;
            }

            // The copy handed to GetServicesData is unaffected by the Clear at the end, which lets
            // the caller keep filling the same list.
            List<Address> processedServiceAddresses = serviceAddresses.ToList<Address>();
            Dictionary<Address, WCFWizardData> allWizardData = null;

            allWizardData = Statics.ItsIModel.GetServicesData(processedServiceAddresses, out tempresult);

            // Waiting here, after the data fetch, lets the fetch overlap the previous load while
            // still running load tasks one at a time.
            if (modelLoadServiceElementsTask != null)
            {
                modelLoadServiceElementsTask.Wait();
            }

            // The task captures this batch's wizard data and the type element, and adds each built
            // element to the type's children.
            modelLoadServiceElementsTask = new Task(() => 
            {
                Stopwatch sw = Stopwatch.StartNew();
                foreach (IModelElement serviceElement in Statics.ItsIModel.ModelLoadServiceElements(addedServiceType, allWizardData))
                {
                    addedServiceType.AddToChildren(serviceElement, ref tempresult);
                }

                sw.Stop();
                Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "NC: end modelLoadServiceElementsTask; (time in method: {0} ms)", sw.ElapsedMilliseconds);
            }
            );
            modelLoadServiceElementsTask.Start();

            // Emptied so the caller can fill the same list with the next batch.
            serviceAddresses.Clear();
            return tempresult;
        }


		public void OnBWGetAllServicesDone()
		{
			EventHandler handler = this.BWGetAllServicesDone;
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}
	}
}
