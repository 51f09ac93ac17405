/*
 * Holds alignment-trigger thresholds, a thread-safe notifying list, a serializable auto-function
 * descriptor and the fixed catalogue of those descriptors. NotifyingList locks its inner list for
 * each change and raises CollectionChanged only after the lock is released, so handlers may read
 * or change the list again. AutoFunctionInfo counts two entries as equal by class name and display
 * name alone. The static catalogue builds two ordered lists from shared descriptor instances. Both
 * lists reuse the same objects, so with IsReference each descriptor is written once when they are
 * serialized together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Plugin.SEM.Interfaces
{
    /// <summary>
    /// Brief alignment is done dependent on whether slice count since last brief alignment is greater than NumberOfCutsToDoBriefAlignments
    /// or time since last brief alignment is greater than NumberOfMinutesToDoBriefAlignments
    /// </summary>
    public class BriefAlignmentTriggerSettings
    {
        public bool DoBriefAlignmentsAfterSeveralSlices;
        public int NumberOfCutsToDoBriefAlignments;
        public bool DoBriefAlignmentsAfterSeveralMinutes;
        public int NumberOfMinutesToDoBriefAlignments;
    }

    /// <summary>
    /// Purpose: Events are invoked upon adding, removing, moving and clearing. Used in OnlineOverviewWindow to update source-tilt etc.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class NotifyingList<T> : INotifyingList<T>
    {
        /// <summary>
        /// The inner list is both the storage and the lock object; every method that changes it
        /// locks on it.
        /// </summary>
        private List<T> list;
        public int Count { get { return list.Count; } }
        public bool IsReadOnly { get { return false; } }
        public T this[int index]
        {
            get { lock (list) { return list[index]; } }
            // The event is raised outside the lock so handlers can touch the list again without
            // deadlock; a Replace event passes the new item, the replaced one and the index.
            set { T oldItem; lock (list) { oldItem = list[index]; list[index] = value; } OnCollectionChanged(new System.Collections.Specialized.NotifyCollectionChangedEventArgs(System.Collections.Specialized.NotifyCollectionChangedAction.Replace, value, oldItem, index)); }
        }

        public NotifyingList()
        {
            list = new List<T>();
        }

        /// <summary>
        /// The List&lt;T&gt; constructor copies the given items, so later changes to the argument
        /// do not reach this list.
        /// </summary>
        public NotifyingList(IList<T> collection)
        {
            list = new List<T>(collection);
        }

        public event System.Collections.Specialized.NotifyCollectionChangedEventHandler CollectionChanged;
        /// <summary>
        /// oldCount is the start index of the new block. For example, 3 existing items plus 2 added
        /// raise one Add event with those 2 items at index 3. ToList gives handlers a copy of the
        /// added items, and an empty range still raises an event.
        /// </summary>
        public void AddRange(IList<T> itemsToAdd)
        {
            int oldCount;
            lock (list) { oldCount = list.Count; list.AddRange(itemsToAdd); }
            OnCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedAction.Add, itemsToAdd.ToList(), oldCount);
        }

        public int IndexOf(T item)
        {
            return list.IndexOf(item);
        }

        /// <summary>
        /// If the index is past Count, List.Insert throws inside the lock, so no event is raised.
        /// </summary>
        public void Insert(int index, T item)
        {
            lock (list) { list.Insert(index, item); }
            OnCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedAction.Add, item, index);
        }

        /// <summary>
        /// Reading this[index] takes the same lock again; Monitor locks are re-entrant, so this
        /// does not deadlock. A bad index throws before anything is removed, so no event fires.
        /// </summary>
        public void RemoveAt(int index)
        {
            T item;
            lock (list) { item = this[index]; list.RemoveAt(index); }
            OnCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedAction.Remove, item, index);
        }

        public void Add(T item)
        {
            // Captures the count inside the same lock as the add, as AddRange does, so the event's
            // index is where the item really landed.
            int index;
            lock (list) { index = list.Count; list.Add(item); }
            OnCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedAction.Add, item, index);
        }

        /// <summary>
        /// A Reset event carries no items, so handlers must re-read the contents, for example
        /// through ToSafeList. It is raised even when the list was already empty.
        /// </summary>
        public void Clear()
        {
            lock (list) { list.Clear(); }
            OnCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedAction.Reset);
        }

        public bool Contains(T item)
        {
            return list.Contains(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            lock (list) list.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Only the first matching item is removed. The index is found and used inside one lock,
        /// and the event fires only when something was removed.
        /// </summary>
        public bool Remove(T item)
        {
            int index = -1;
            lock (list)
            {
                index = list.IndexOf(item);
                if (index >= 0)
                    list.RemoveAt(index);
            }
            if (index >= 0)
            {
                OnCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedAction.Remove, item, index);
                return true;
            }
            return false;
        }

        /// <summary>
        /// This enumerates the live list; if another call changes it during the loop, List&lt;T&gt;
        /// throws InvalidOperationException. That is why ToSafeList exists.
        /// </summary>
        public IEnumerator<T> GetEnumerator() { return list.GetEnumerator(); }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return list.GetEnumerator();
        }

        /// <summary>
        /// returns a copy of the list, so that consuming loops will be safe against invoked events (changing the list during loop)
        /// </summary>
        public List<T> ToSafeList()
        {
            lock (list)
            {
                return list.ToList();
            }
        }

        private void OnCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedAction action)
        {
            OnCollectionChanged(new System.Collections.Specialized.NotifyCollectionChangedEventArgs(action));
        }

        private void OnCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedAction action, T item, int index)
        {
            OnCollectionChanged(new System.Collections.Specialized.NotifyCollectionChangedEventArgs(action, item, index));
        }

        private void OnCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedAction action, System.Collections.IList items, int startIndex)
        {
            OnCollectionChanged(new System.Collections.Specialized.NotifyCollectionChangedEventArgs(action, items, startIndex));
        }

        /// <summary>
        /// Copying the delegate to a local means a handler that unsubscribes between the null check
        /// and the call cannot cause a null invoke.
        /// </summary>
        private void OnCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            var changed = CollectionChanged;
            if (changed != null)
                changed.Invoke(this, e);
        }
    }

    /// <summary>
    /// similar as - but to serialize better - as IAutoFunction.FunctionInfo:
    /// - with IsReference to greatly reduce file-size when serializing list of these objects
    /// </summary>
    [DataContract(IsReference = true)]
    public class AutoFunctionInfo
    {
        /// <summary>
        /// The private setters still work with DataContractSerializer, which fills data members
        /// directly without calling the constructor.
        /// </summary>
        [DataMember]
        public string ClassName { get; private set; }
        [DataMember]
        public string DisplayName { get; private set; }
        [DataMember]
        public int Order { get; private set; }

        public AutoFunctionInfo(string className, string displayName, int order)
        {
            this.ClassName = className;
            this.DisplayName = displayName;
            this.Order = order;
        }

        /// <summary>
        /// Order is ignored here. focusInfo and focusAfterLensAlignmentInfo share a class name but
        /// differ in display name, so they are unequal. sourceTiltInfo and sourceTiltMapsInfo share
        /// a display name but differ in class name, so they are unequal too.
        /// </summary>
        public override bool Equals(object obj)
        {
            AutoFunctionInfo o = obj as AutoFunctionInfo;
            return o != null && o.ClassName == ClassName && o.DisplayName == DisplayName;
        }

        /// <summary>
        /// The hash uses the same two fields as Equals, so equal objects hash the same. A null
        /// field is skipped, so two descriptors with both fields null hash to 13.
        /// </summary>
        public override int GetHashCode()
        {
            int hashCode = 13;
            if (ClassName != null)
                hashCode = hashCode * 7 + ClassName.GetHashCode();
            if (DisplayName != null)
                hashCode = hashCode * 7 + DisplayName.GetHashCode();

            return hashCode;
        }
    }

    /// <summary>
    /// Order runs 1 to 13. Several entries reuse one class name under different display names, for
    /// example AutoFocus_VolumeScope at orders 3, 5, 8 and 11, and Equals keeps them distinct.
    /// </summary>
    public static class AutofunctionsHelper
    {
        public static readonly AutoFunctionInfo sourceTiltInfo = new AutoFunctionInfo("AutoSourceTilt_VolumeScope", "Source Tilt", 1);
        public static readonly AutoFunctionInfo contrastBrightnessInfo = new AutoFunctionInfo("AutoContrastBrightness_GainOffsetMaxContrast", "Contrast Brightness", 2);
        public static readonly AutoFunctionInfo focusInfo = new AutoFunctionInfo("AutoFocus_VolumeScope", "Focus", 3);
        public static readonly AutoFunctionInfo lensAlignmentInfo = new AutoFunctionInfo("AutoLensAlignment_VolumeScope", "Lens Alignment", 4);
        public static readonly AutoFunctionInfo focusAfterLensAlignmentInfo = new AutoFunctionInfo("AutoFocus_VolumeScope", "Focus After Lens Alignment", 5);
        public static readonly AutoFunctionInfo stigmatorCenteringInfo = new AutoFunctionInfo("AutoStigmatorCentering_VolumeScope", "Stigmator Centering", 6);
        public static readonly AutoFunctionInfo stigmatorInfo = new AutoFunctionInfo("AutoStigmator_OngEtAl_General", "Stigmator", 7);
        public static readonly AutoFunctionInfo focusAfterStigmatorInfo = new AutoFunctionInfo("AutoFocus_VolumeScope", "Focus After Stigmator", 8);
        public static readonly AutoFunctionInfo roughPositionAlignmentInfo = new AutoFunctionInfo("PositionAlignment", "Rough Position Alignment", 9);
        public static readonly AutoFunctionInfo finalContrastBrightnessInfo = new AutoFunctionInfo("AutoContrastBrightness_GainOffsetMaxContrast", "Final Contrast Brightness", 10);
        public static readonly AutoFunctionInfo finalFocusInfo = new AutoFunctionInfo("AutoFocus_VolumeScope", "Final Focus", 11);
        public static readonly AutoFunctionInfo finePositionAlignmentInfo = new AutoFunctionInfo("PositionAlignment", "Fine Position Alignment", 12);
        public static readonly AutoFunctionInfo positionAlignmentInfo = new AutoFunctionInfo("PositionAlignment", "Position Alignment", 13);

        /// <summary>
        /// Each Maps entry keeps the display name and order of its VolumeScope counterpart and
        /// changes only the class name.
        /// </summary>
        public static readonly AutoFunctionInfo sourceTiltMapsInfo = new AutoFunctionInfo("AutoSourceTilt_Maps", "Source Tilt", 1);
        public static readonly AutoFunctionInfo focusMapsInfo = new AutoFunctionInfo("AutoFocus_Maps", "Focus", 3);
        public static readonly AutoFunctionInfo focusAfterLensAlignmentMapsInfo = new AutoFunctionInfo("AutoFocus_Maps", "Focus After Lens Alignment", 5);
        public static readonly AutoFunctionInfo stigmatorCenteringMapsInfo = new AutoFunctionInfo("AutoStigmatorCentering_Maps", "Stigmator Centering", 6);
        public static readonly AutoFunctionInfo focusAfterStigmatorMapsInfo = new AutoFunctionInfo("AutoFocus_Maps", "Focus After Stigmator", 8);
        public static readonly AutoFunctionInfo finalFocusMapsInfo = new AutoFunctionInfo("AutoFocus_Maps", "Final Focus", 11);

        /// <summary>
        /// All 13 descriptors are listed in ascending Order, 1 through 13.
        /// </summary>
        public static readonly List<AutoFunctionInfo> availableSbfiAFs = new List<AutoFunctionInfo>() { sourceTiltInfo, contrastBrightnessInfo, focusInfo, lensAlignmentInfo, focusAfterLensAlignmentInfo,
                stigmatorCenteringInfo, stigmatorInfo, focusAfterStigmatorInfo, roughPositionAlignmentInfo, finalContrastBrightnessInfo, finalFocusInfo, finePositionAlignmentInfo, positionAlignmentInfo};

        /// <summary>
        /// Ten entries: the position alignments (orders 9, 12, 13) are absent. The
        /// contrast-brightness, lens-alignment, stigmator and final contrast-brightness entries are
        /// the same instances used in the list above.
        /// </summary>
        public static readonly List<AutoFunctionInfo> availableMapsAFs = new List<AutoFunctionInfo>() { sourceTiltMapsInfo, contrastBrightnessInfo, focusMapsInfo,
            lensAlignmentInfo, focusAfterLensAlignmentMapsInfo, stigmatorCenteringMapsInfo, stigmatorInfo, focusAfterStigmatorMapsInfo, finalContrastBrightnessInfo, finalFocusMapsInfo};
    }

    /// <summary>
    /// Fixed identity values exposed as static readonly fields.
    /// </summary>
    public static class PluginGuidHolder
    {
        public static readonly Guid Guid = new Guid("{bb3b6396-7dbc-41da-810a-32b583f4d214}");
        public static readonly string ShortName = "SEM";
    }
}
