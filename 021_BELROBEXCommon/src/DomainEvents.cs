using System;
using System.Collections.Generic;
using System.Linq;

namespace BELROBEX.Common
{
    /// <summary>
    /// In-process domain events: objects register themselves, and a raised event is handed to
    /// every registered object implementing IDomainEventHandler&lt;T&gt; for the event's type (or a
    /// type it derives from or implements), in the order they registered, on the raising thread.
    /// A single-action event goes no further once a handler reports (true) that it handled it.
    /// </summary>
    public static class DomainEvents
    {
        private static readonly List<object> handlers = new List<object>();

        public static void Register(object handler)
        {
            lock (handlers)
            {
                if (!handlers.Contains(handler))
                    handlers.Add(handler);
            }
        }

        public static void Unregister(object handler)
        {
            lock (handlers)
            {
                handlers.Remove(handler);
            }
        }

        public static void Raise<T>(T domainEvent) where T : IDomainEvent
        {
            Raise((IDomainEvent)domainEvent);
        }

        public static void Raise(IDomainEvent domainEvent)
        {
            List<object> registered;
            lock (handlers)
            {
                registered = handlers.ToList();
            }
            foreach (var handler in registered)
            {
                foreach (var handlerInterface in handler.GetType().GetInterfaces())
                {
                    if (handlerInterface.IsGenericType && handlerInterface.GetGenericTypeDefinition() == typeof(IDomainEventHandler<>) &&
                        handlerInterface.GetGenericArguments()[0].IsInstanceOfType(domainEvent))
                    {
                        object handled = handlerInterface.GetMethod("Handle").Invoke(handler, new object[] { domainEvent });
                        if (domainEvent is ISingleActionDomainEvent && Equals(handled, true))
                            return;
                    }
                }
            }
        }
    }
}
