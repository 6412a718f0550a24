using System;
using System.Collections.Generic;
using System.ServiceModel;
using BELROBEX.Common;
using Xunit;

namespace BELROBEX.Tests.Servers
{
    /// <summary>
    /// The servers' NotificationHandler (042): a client whose callback failed is disabled, and is
    /// told again once it subscribes again with its guid, as a client does after reconnecting.
    /// </summary>
    public class NotificationHandlerTests
    {
        public interface ICounterCallback
        {
            void CountersAdded(string counter);
        }

        private class Handler : NotificationHandler<ICounterCallback>
        {
            public override void ChangeSubscription(NotificationProfile profile, SubscriptionType type)
            {
            }
        }

        private class Client : ICounterCallback
        {
            public bool Fails;
            public readonly List<string> Told = new List<string>();

            public void CountersAdded(string counter)
            {
                if (Fails)
                {
                    throw new CommunicationException("channel faulted");
                }
                Told.Add(counter);
            }
        }

        private class CountersAdded : ICallbackData<ICounterCallback>
        {
            private readonly string counter;

            public CountersAdded(string counter)
            {
                this.counter = counter;
            }

            public void DoCallback(ICounterCallback callback)
            {
                callback.CountersAdded(counter);
            }

            public ICallbackData<ICounterCallback> DeepCopy(bool clear)
            {
                return new CountersAdded(counter);
            }

            public void Clear()
            {
            }
        }

        [Fact]
        public void AClientDisabledAfterAFailedCallbackIsToldAgainOnceItSubscribesAgain()
        {
            var handler = new Handler();
            var guid = Guid.NewGuid();
            NotificationHandler<ICounterCallback>.AddStaticClient(new Client { Fails = true }, guid);
            handler.AddClient(guid);
            handler.DoCallback(new CountersAdded("lost"));

            var reconnected = new Client();
            NotificationHandler<ICounterCallback>.AddStaticClient(reconnected, guid);
            handler.DoCallback(new CountersAdded("rx-bytes"));

            Assert.Equal(new[] { "rx-bytes" }, reconnected.Told);
        }
    }
}
