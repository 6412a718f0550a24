/*
 * Moves polled elements between a main and a retry poller based on each poll result: a failure on
 * the main poller sends the element to retry, and a success on the retry poller brings it back.
 * RegisterElementPollers must run before ReportResult, which compares the reporting thread's owner
 * with the two registered pollers and throws for any other owner.
 */
using System;
using BELROBEX.Common;

namespace BELROBEX.ElementManager
{
	public class ElementPollerManager : IElementPollerManager
	{
		public IElementPoller MainPoller { get; private set; }
		public IElementPoller RetryPoller { get; private set; }

		public void RegisterElementPollers(IElementPoller mainPoller, IElementPoller retryPoller)
		{
			this.MainPoller = mainPoller;
			this.RetryPoller = retryPoller;
			this.MainPoller.NamePrefix = "Main";
			this.RetryPoller.NamePrefix = "Retry";
		}
		
		public void ReportResult(IPollerThread pollerThread, IPolledElement element, MethodResult result)
		{
			// A null element, a null SnmpManager or StopPolling true all return here, because the
			// null-conditional chain yields null and null != false.
			if (element?.SnmpManager?.StopPolling != false)
			{
				return;
			}

			if (pollerThread.Owner == this.MainPoller)
			{
				if (!result.Success)
				{
					this.MovePolledElement(element, this.MainPoller, this.RetryPoller);
				}
			}
			else if (pollerThread.Owner == this.RetryPoller)
			{
				if (result.Success)
				{
					this.MovePolledElement(element, this.RetryPoller, this.MainPoller);
				}
			}
			else
			{
				throw new ArgumentException($"ReportResult: unknown pollerThread {pollerThread}", nameof(pollerThread));
			}
		}
		
		private void MovePolledElement(IPolledElement element, IElementPoller from, IElementPoller to)
		{
			Logging.Write(KnownTracer.ElementPoller, TracingLevel.Information, $"Moving element {element}: {from.NamePrefix} --> {to.NamePrefix}");

			// If any step fails, the element is removed from to and put back on from, then the
			// exception is rethrown.
			try
			{
				from.RemoveElement(element);
				to.AddElement(element);
				to.ConnectElements(new[] {element});
			}
			catch (Exception ex)
			{
				Logging.Write(KnownTracer.ElementManager, TracingLevel.Error, $"Moving element {element} failed: {ex}");
				to.RemoveElement(element);
				from.AddElement(element);
				from.ConnectElements(new[] {element});
				throw;
			}
		}
	}
}
