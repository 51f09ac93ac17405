/*
 * Tests NotifyingList and NotifyingConcurrentBag through their interfaces by recording each
 * CollectionChanged event and checking its action, index and items against the contents. The list
 * tests share one event log that the handler from Observed fills. xUnit builds a new test class
 * instance for each test, so every test starts with an empty log.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Plugin.SEM.Interfaces;
using Plugin.SEM.Interfaces.DataStructures;
using Xunit;

namespace Plugin.SEM.Tests
{
    public class NotifyingListTests
    {
        private readonly List<NotifyCollectionChangedEventArgs> events = new List<NotifyCollectionChangedEventArgs>();

        /// <summary>
        /// The handler is attached after construction, so the starting items raise no events and
        /// the log holds only the test's own changes.
        /// </summary>
        private INotifyingList<T> Observed<T>(params T[] items)
        {
            INotifyingList<T> list = new NotifyingList<T>(items);
            list.CollectionChanged += (sender, e) => events.Add(e);
            return list;
        }

        [Fact]
        public void EveryChangeRaisesItsEventAtItsIndex()
        {
            var list = Observed<string>();
            list.Add("a");
            list.Insert(0, "b");
            list.AddRange(new[] { "c", "d" });
            list.Remove("c");
            list.RemoveAt(0);
            Assert.Equal(new[] { "a", "d" }, list);
            list.Clear();

            Assert.Equal(new[] { NotifyCollectionChangedAction.Add, NotifyCollectionChangedAction.Add, NotifyCollectionChangedAction.Add,
                NotifyCollectionChangedAction.Remove, NotifyCollectionChangedAction.Remove, NotifyCollectionChangedAction.Reset }, events.Select(e => e.Action).ToArray());
            // Removals are checked by OldStartingIndex and the other actions by NewStartingIndex.
            // Trace: Add "a" at 0. Insert "b" at 0 gives [b, a]. AddRange puts c and d from index
            // 2. Remove finds "c" at 2. RemoveAt(0) drops "b". Clear is a Reset with index -1.
            Assert.Equal(new[] { 0, 0, 2, 2, 0, -1 }, events.Select(e => e.Action == NotifyCollectionChangedAction.Remove ? e.OldStartingIndex : e.NewStartingIndex));
            Assert.Equal(new[] { "c", "d" }, events[2].NewItems.Cast<string>());
            Assert.Equal("c", events[3].OldItems[0]);
            Assert.Equal("b", events[4].OldItems[0]);
            Assert.Empty(list);
        }

        [Fact]
        public void ReplacingByIndexRaisesReplaceWithTheOldItem()
        {
            var list = Observed(1, 2);
            list[1] = 5;
            Assert.Equal(new[] { 1, 5 }, list);
            // Setting an item by index raises one Replace event, not a Remove followed by an Add.
            var e = Assert.Single(events);
            Assert.Equal(NotifyCollectionChangedAction.Replace, e.Action);
            Assert.Equal(new object[] { 5 }, e.NewItems.Cast<object>());
            Assert.Equal(new object[] { 2 }, e.OldItems.Cast<object>());
            Assert.Equal(1, e.NewStartingIndex);
        }

        [Fact]
        public void FailedChangesRaiseNothing()
        {
            var list = Observed(1, 2);
            // Removing an absent item returns false. A bad index throws
            // ArgumentOutOfRangeException. Neither raises an event or changes the list.
            Assert.False(list.Remove(3));
            Assert.Throws<ArgumentOutOfRangeException>(() => list.RemoveAt(2));
            Assert.Throws<ArgumentOutOfRangeException>(() => list[2] = 0);
            Assert.Empty(events);
            Assert.Equal(new[] { 1, 2 }, list);
        }

        [Fact]
        public void SafeListIsACopyThatTheListCanChangeUnder()
        {
            var list = Observed(1, 2);
            var copy = list.ToSafeList();
            // Adding to the list while enumerating the copy is allowed because ToSafeList returns
            // a separate List that the list's changes do not touch.
            foreach (var item in copy)
                list.Add(item);
            Assert.Equal(new[] { 1, 2 }, copy);
            Assert.Equal(new[] { 1, 2, 1, 2 }, list);
        }
    }

    public class NotifyingConcurrentBagTests
    {
        [Fact]
        public void OnlyItemsThatReallyMoveRaiseEvents()
        {
            INotifyingConcurrentBag<int> bag = new NotifyingConcurrentBag<int>();
            var seen = new List<Tuple<NotifyCollectionChangedAction, int, int>>();
            // Each record holds the action, the moved item and the Count read inside the handler.
            // A count of 1 after the first add shows the event is raised after the bag has
            // changed.
            bag.CollectionChanged += (sender, e) => seen.Add(Tuple.Create(e.Action, (int)(e.NewItems ?? e.OldItems)[0], bag.Count));

            Assert.True(bag.IsEmpty);
            // On an empty bag, take and peek return false and raise no event.
            Assert.False(bag.TryTake(out _));
            Assert.False(bag.TryPeek(out _));
            Assert.Empty(seen);

            bag.Add(1);
            Assert.True(bag.TryAdd(2));
            Assert.Equal(2, bag.Count);
            Assert.False(bag.IsEmpty);
            Assert.Equal(new[] { 1, 2 }, bag.ToArray().OrderBy(x => x));
            // Peek neither removes an item nor raises an event. The bag's order is not fixed, so
            // the test only checks that the next take returns the peeked item.
            Assert.True(bag.TryPeek(out var peeked));
            Assert.Equal(2, bag.Count);
            Assert.True(bag.TryTake(out var taken));
            Assert.Equal(peeked, taken);
            Assert.Equal(1, bag.Count);

            Assert.Equal(new[] { Tuple.Create(NotifyCollectionChangedAction.Add, 1, 1), Tuple.Create(NotifyCollectionChangedAction.Add, 2, 2),
                Tuple.Create(NotifyCollectionChangedAction.Remove, taken, 1) }, seen);
        }
    }
}
