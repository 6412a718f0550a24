/*
 * Detaches every delegate from an event handler passed by reference; a null handler is left alone.
 */
using System;

namespace BELROBEX.GuiRD
{
	public static class EventHandlerExtensions
	{
		public static void RemoveHandlers(ref EventHandler eventHandler)
		{
			if (eventHandler == null)
				return;

			foreach (var del in eventHandler.GetInvocationList())
			{
				eventHandler -= (EventHandler)del;
			}
		}
	}
}
