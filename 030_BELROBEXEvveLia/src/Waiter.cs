/*
 * Polls a condition on a background thread every sleepTime milliseconds, then runs the action
 * once, either directly or through the WPF UI dispatcher. Each waiter sits in a shared static
 * list, under its lock, until its action returns.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;

namespace BELROBEX.EvveLia
{
	public class Waiter
	{
		private static readonly List<Waiter> waiters = new List<Waiter>();

		private Thread waitThread;
		private Action action;
		private bool invokeOnUi;
		private int sleepTime;
		private Func<bool> condition;

		public static void WaitFor(Func<bool> condition, Action action, bool invokeOnUi = true, int sleepTime = 100)
		{
			var waiter = new Waiter
			{
				action = action,
				invokeOnUi = invokeOnUi,
				sleepTime = sleepTime,
				condition = condition
			};
			waiter.waitThread = new Thread(waiter.Wait) {IsBackground = true};
			lock (waiters)
			{
				waiters.Add(waiter);
			}

			waiter.waitThread.Start();
		}

		private void Wait()
		{
			while (!condition())
			{
				Thread.Sleep(sleepTime);
			}

			if (invokeOnUi)
			{
				// Dispatcher.Invoke blocks this thread until the action completes on the UI
				// thread.
				Application.Current.Dispatcher.Invoke(action);
			}
			else
			{
				action();
			}

			lock (waiters)
			{
				waiters.Remove(this);
			}
		}
	}
}
