using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Plugin.SEM.Interfaces.DataStructures
{
    /// <summary>
    /// A concurrent bag that raises CollectionChanged on every add and take; implemented by
    /// NotifyingConcurrentBag.
    /// </summary>
    public interface INotifyingConcurrentBag<T> : IProducerConsumerCollection<T>, IReadOnlyCollection<T>, INotifyCollectionChanged
    {
        void Add(T item);

        bool TryPeek(out T result);

        bool IsEmpty { get; }

        /// <summary>
        /// Hides ICollection.Count and IReadOnlyCollection.Count, so a caller holding this
        /// interface reads Count without ambiguity.
        /// </summary>
        new int Count { get; }
    }
}
