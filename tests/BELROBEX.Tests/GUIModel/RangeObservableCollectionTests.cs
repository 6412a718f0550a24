using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using BELROBEX.GUIModel;
using Xunit;

namespace BELROBEX.Tests
{
    public class RangeObservableCollectionTests
    {
        [Fact]
        public void AddRangeReportsOneAddAtTheEndAndSuppressedChangesEndInOneReset()
        {
            var collection = new RangeObservableCollection<int> { 1, 2, 3 };
            var events = new List<NotifyCollectionChangedEventArgs>();
            collection.CollectionChanged += (sender, e) => events.Add(e);

            collection.AddRange(new[] { 4, 5 });

            NotifyCollectionChangedEventArgs added = Assert.Single(events);
            Assert.Equal(NotifyCollectionChangedAction.Add, added.Action);
            Assert.Equal(3, added.NewStartingIndex);
            Assert.Equal(new[] { 4, 5 }, added.NewItems);
            Assert.Equal(new[] { 1, 2, 3, 4, 5 }, collection);

            events.Clear();
            collection.SuppressNotifications = true;
            collection.Add(6);
            collection.RemoveAt(0);
            collection.SuppressNotifications = false;

            Assert.Equal(NotifyCollectionChangedAction.Reset, Assert.Single(events).Action);
            Assert.Equal(new[] { 2, 3, 4, 5, 6 }, collection);
        }

        [Fact]
        public void AddRangeOfASequenceThatMakesNewItemsReportsTheItemsThatWereAdded()
        {
            var collection = new RangeObservableCollection<object>();
            var events = new List<NotifyCollectionChangedEventArgs>();
            collection.CollectionChanged += (sender, e) => events.Add(e);

            collection.AddRange(Enumerable.Range(0, 2).Select(i => new object()));

            Assert.Equal(collection, Assert.Single(events).NewItems.Cast<object>());
        }
    }
}
