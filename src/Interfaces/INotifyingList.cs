using System.Collections.Generic;
using System.Collections.Specialized;

namespace Plugin.SEM.Interfaces
{
    /// <summary>
    /// A list that raises CollectionChanged on every change; implemented by NotifyingList.
    /// </summary>
    public interface INotifyingList<T> : IList<T>, INotifyCollectionChanged
    {
        void AddRange(IList<T> itemsToAdd);

        List<T> ToSafeList();
    }
}
