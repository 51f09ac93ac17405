/*
 * Wraps a ConcurrentBag behind a single lock. It raises CollectionChanged with Add or Remove when
 * items go in through Add or TryAdd, or come out through TryTake. The event is raised while the
 * lock is held, so other threads calling into the bag wait until the handlers return. Apart from
 * Add, TryPeek, Count, IsEmpty and the event, the members are explicit interface implementations,
 * reachable only through the interfaces.
 */
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;


namespace Plugin.SEM.Interfaces.DataStructures
{
    public class NotifyingConcurrentBag<T> : INotifyingConcurrentBag<T>
    {

        private readonly ConcurrentBag<T> concurrentBag;
        /// <summary>
        /// This lock guards every operation and is also exposed as SyncRoot, so callers can lock it
        /// to group several calls together.
        /// </summary>
        private readonly object locker = new object();

        public NotifyingConcurrentBag()
        {
            concurrentBag = new ConcurrentBag<T>();
        }

        public NotifyingConcurrentBag(IEnumerable<T> collection)
        {
            concurrentBag = new ConcurrentBag<T>(collection);
        }

        #region IEnumerable

        IEnumerator IEnumerable.GetEnumerator()
        {
            lock (locker)
            {
                // The lock is held only while the enumerator is obtained. ConcurrentBag enumerates
                // a moment-in-time snapshot, so later changes do not affect an enumeration already
                // in progress.
                return concurrentBag.GetEnumerator();
            }
        }

        IEnumerator<T> IEnumerable<T>.GetEnumerator()
        {
            lock (locker)
            {
                return concurrentBag.GetEnumerator();
            }

        }

        #endregion

        #region ICollection

        void ICollection.CopyTo(System.Array array, int index)
        {
            lock (locker)
            {
                ((ICollection)concurrentBag).CopyTo(array, index);
            }
        }

        public int Count
        {
            get
            {
                lock (locker)
                {
                    return concurrentBag.Count;
                }

            }
        }

        object ICollection.SyncRoot
        {
            get
            {
                // This returns the same object the bag locks on internally, so outside locking on
                // it serializes with every member here.
                return locker;
            }
        }

        bool ICollection.IsSynchronized
        {
            get
            {
                // This reports the inner bag's value and does not account for the lock used here.
                return ((ICollection) concurrentBag).IsSynchronized;
            }
        }

        int ICollection.Count
        {
            get
            {
                return Count;
            }
        }

        int IReadOnlyCollection<T>.Count
        {
            get
            {
                return Count;
            }
        }
        #endregion
        
        public event NotifyCollectionChangedEventHandler CollectionChanged;
        public void Add(T item)
        {
            lock (locker)
            {
                concurrentBag.Add(item);
                // The handler runs inside the lock. Monitor locks are reentrant, so a handler may
                // call back into this bag on the same thread.
                CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item));
            }
        }

        /// <summary>
        /// Tries to return an item from the bag without removing it.
        /// </summary>
        public bool TryPeek(out T result)
        {
            lock (locker)
            {
                return concurrentBag.TryPeek(out result);
            }
        }


        public  bool IsEmpty
        {
            get
            {
                lock (locker)
                {
                    return concurrentBag.IsEmpty;
                }
            }
        }

        bool IProducerConsumerCollection<T>.TryTake(out T result)
        {
            lock (locker)
            {
                var retval = concurrentBag.TryTake(out result);
                if (retval)
                {
                    // Remove is raised only when an item was actually taken. It carries the taken
                    // item.
                    CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, result));
                }
                return retval;
            }
        }

        void IProducerConsumerCollection<T>.CopyTo(T[] array, int index)
        {
            lock (locker)
            {
                concurrentBag.CopyTo(array, index);
            }
        }

        T[] IProducerConsumerCollection<T>.ToArray()
        {
            lock (locker)
            {
                return concurrentBag.ToArray();
            }
        }

        bool IProducerConsumerCollection<T>.TryAdd(T item)
        {
            lock (locker)
            {
                // Adds made through the interface also raise the Add notification, matching Add.
                var retval = ((IProducerConsumerCollection<T>)concurrentBag).TryAdd(item);
                if (retval)
                {
                    CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item));
                }
                return retval;
            }

        }

    }
}
