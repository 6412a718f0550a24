using BELROBEX.BootDaemon.Database;
using BELROBEX.BootDaemon.Util;
using BELROBEX.CodeGeneration;
using BELROBEX.Common;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BELROBEX.BootDaemon.Models
{
	public class EndPointClient : EndPoint, IDisposable
	{
		private IWCFServer client;
		private Task pingThread;
		private CancellationTokenSource cts = new CancellationTokenSource();

		private int pingInterval;
		private int defaultPingInterval;
		private int pingIntervalMultiplier;
		private int pingIntervalMultiplierCounter;
		private int failCount;
		private bool stopSent;

		public int MaxFails { get; set; }
		public int ProcessId { private get; set; }

		public EndPointClient(string contract, string addressHost, int port, string suffix)
		{
			this.Contract = contract;
			this.AddressHost = addressHost;
			this.AddressPort = port;
			this.Suffix = suffix;
			this.client = new WCFServerClient(contract);
			this.ChangeEndpoint(addressHost, port, suffix);
			this.Status = Status.Unknown;
			pingIntervalMultiplier = DbAccess.GetPingIntervalMultiplier();
			pingIntervalMultiplierCounter = pingIntervalMultiplier;
		}

		public EndPointClient(IWCFServer client, EndPoint endPoint = null) :
			base(endPoint)
		{
			this.client = client;
			this.Status = Status.Unknown;
			pingIntervalMultiplier = DbAccess.GetPingIntervalMultiplier();
			pingIntervalMultiplierCounter = pingIntervalMultiplier;
		}

		~EndPointClient()
		{
			this.Dispose(false);
		}

		public void StartPinging(int maxFails)
		{
			this.MaxFails = maxFails;
			this.pingThread = Task.Factory.StartNew(this.PingLoop, cts.Token);
		}

		private void PingLoop()
		{
			defaultPingInterval = pingInterval = DbAccess.GetPingInterval();
			while (!cts.IsCancellationRequested)
			{
				this.Ping();
				Thread.Sleep(pingInterval);
			}
		}

		private void Ping()
		{
			MethodResult result;
			client.Ping(System.Guid.Empty, out result);

			if (result.Success)
			{
				if (this.Status != Status.Started)
				{							
					Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "EP: Pinging {0} succeeded, was {1}", this.DisplayName, this.Status);
				}

				this.Status = Status.Started;					
				// Any success clears the count, so MaxFails limits consecutive failures only.
				failCount = 0;

				// The counter starts equal to the multiplier, so the connection check runs on the
				// first successful ping and then every multiplier+1 successes. With a multiplier
				// of 3, it runs on successes 1, 5, 9 and so on.
				if (pingIntervalMultiplierCounter >= pingIntervalMultiplier)
				{
					pingIntervalMultiplierCounter = 0;

					client.CheckWCFConnections(out result);
					if (!result.Success)
					{
						Logging.Write(KnownTracer.BootDaemon, TracingLevel.Warning, "EP {0} detected a WCF communication error : {1}",
							this.DisplayName, result.ToString());
					}
				}
				else
				{
					pingIntervalMultiplierCounter++;
				}
			}
			else
			{
				// Once Stop was sent, a failed ping of a program whose process has ended makes the
				// endpoint Stopped. Failures count toward MaxFails only once the status is known.
				// While it is still Unknown, a failed ping just checks whether the process with
				// ProcessId is still alive.
				if (this.stopSent && !ProcessHelper.ProcessIsAlive(ProcessId))
				{
					this.Status = Status.Stopped;
				}
				else if (this.Status != Status.Unknown)
				{
					this.failCount++;

					// The first failure after being reachable is a warning. Later failures are
					// errors.
					TracingLevel level = this.Status == Status.Started ? TracingLevel.Warning : TracingLevel.Error;
					Logging.Write(KnownTracer.BootDaemon, level, result.Errors[0].ErrorText);
					Logging.Write(KnownTracer.BootDaemon, TracingLevel.Error, "EP: Pinging {0} failed, was {1}, {2}/{3} failures allowed", this.DisplayName, this.Status, this.failCount, this.MaxFails);

					if (this.failCount >= this.MaxFails)
					{
						Logging.Write(KnownTracer.BootDaemon, TracingLevel.Error, "EP: {0} changed status to unreachable", this.DisplayName, this.Status, this.failCount, this.MaxFails);
						this.Status = Status.Unreachable;
						pingInterval = defaultPingInterval;
					}
				}
				else if (!ProcessHelper.ProcessIsAlive(ProcessId)) // Wait for new process to start
				{
					this.Status = Status.Stopped;
				}
			}
		}

        public void ChangeEndpoint(string ipAddress, int port, string suffix)
		{
			WCFServerClient wcfClent = this.client as WCFServerClient;
			if (wcfClent != null)
			{
				MethodResult result = MethodResult.OK;
				wcfClent.ChangeEndpointAddress(ipAddress, port, suffix, ref result);
				// Address fields are read back from the client's URI, so they hold what the client
				// actually uses. Suffix becomes the absolute path.
				Uri uri = wcfClent.EndpointAddressUri;
				this.AddressHost = uri.Host;
				this.AddressPort = uri.Port;
				this.Suffix = uri.AbsolutePath;
			}
		}

		/// <summary>
		/// A plain copy of the endpoint's data, as it is sent over WCF.
		/// </summary>
		public EndPoint AsEndPoint()
		{
			return new EndPoint(this);
		}

		public void SwitchServer(int componentId, string ipAddress, int port)
		{
			MethodResult result;
			client.SwitchServer(componentId, ipAddress, port, out result);
		}


		/// <summary>
		/// Stop will notify the endpoint that it should shutdown.  The component on
		/// the endpoint will stop running once it's done with the operations it's working on.
		/// </summary>
		/// <param name="result">if there was an error notifying the endpoint that it should stop,
		/// then the resulting error(s) from that request;  could also be a communications problem
		/// with the endpoint</param>
		public void Stop(int killTimeout, ref MethodResult result)
		{
			this.Status = Status.Stopping;
			this.stopSent = true;
			MethodResult result2;
			client.Stop(out result2);

			if (result2.Success)
			{
				// A successful Stop marks the endpoint unreachable without waiting for pings to
				// fail.
				this.Status = Status.Unreachable;
			}
			else
			{
				result.AddErrorCode(result2.ErrorCodes);
			}
			// This shortens the interval set by PingLoop. For example, 5000 ms becomes 1000 ms. It
			// goes back to the default once MaxFails consecutive failures mark the endpoint
			// unreachable.
			this.pingInterval = defaultPingInterval / 5; //Increase pinging to handle SCM response to kill
		}


		/// <summary>
		/// Determines if this instance has already been disposed.
		/// </summary>
		public bool IsDisposed { get; protected set; }

		/// <summary>
		/// Frees up any resources being used by this instance.
		/// Try to avoid dependencies on object fields that might have already
		/// been disposed.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!this.IsDisposed)
			{
				if (this.pingThread != null)
				{
					// Cancelling only ends the loop at its next check. The current ping and sleep
					// still finish, and nothing waits for the task.
					this.cts.Cancel();
					this.pingThread = null;
				}

				IsDisposed = true;
			}
		}

		/// <summary>
		/// Frees up any resources being used by this instance.
		/// </summary>
		public void Dispose()
		{
			this.Dispose(true);
		}
	}
}
