/*
 * Stores numbered items in a dictionary keyed by each item's Number, so a number is held at most
 * once and is found directly by the indexer or Contains(int). Add and Remove pass the affected
 * item to optional callbacks, and the ICollection Clear passes every removed item to the remove
 * callback in the same way.
 */
namespace Brivato.EKKR
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Runtime.Serialization;
    using Helpers;

    [DataContract(Name = "IndexedCollection", Namespace = "http://ekka.com.ua/petrol")]
    [DebuggerDisplay("{Count} items")]
    public class IndexedCollection<T> : IIndexedCollection<T>, ICollection<T> where T : INumbered
    {
        private readonly Action<T> onAdded;
        private readonly Action<T> onRemoved;

        /// <summary>
        /// Only this dictionary is a data member, so serialization carries the items but not the
        /// callbacks.
        /// </summary>
        [DataMember] private readonly IDictionary<int, T> items = new Dictionary<int, T>();

        public IndexedCollection(Action<T> onAdded = null, Action<T> onRemoved = null)
        {
            this.onAdded = onAdded;
            this.onRemoved = onRemoved;
        }

        public T this[int number]
        {
            get { return items[number]; }
        }

        #region IIndexedCollection<T> Members

        public void Add(T item)
        {
            // Dictionary.Add throws ArgumentException for a number already present before the
            // callback line is reached, so onAdded only sees items that were stored.
            items.Add(item.Number, item);
            onAdded.InvokeIfNotNull(item);
        }

        #endregion

        /// <summary>
        /// This constructor does not chain to the other one, so both callbacks stay null and
        /// loading the values raises no notifications; a repeated number throws as in Add.
        /// </summary>
        public IndexedCollection(IEnumerable<T> values)
        {
            foreach (var item in values)
            {
                Add(item);
            }
        }

        public int Count
        {
            get { return items.Count; }
        }

        public bool Contains(int number)
        {
            return items.ContainsKey(number);
        }

        #region IEnumerable<T> Members

        public IEnumerator<T> GetEnumerator()
        {
            return items.Values.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return items.Values.GetEnumerator();
        }

        #endregion

        #region ICollection<T> Members

        void ICollection<T>.Clear()
        {
            if (onRemoved == null)
            {
                items.Clear();
            }
            else
            {
                // The values are copied first because the live Values view is empty after Clear;
                // the callbacks then run with the collection already empty.
                var toRemove = items.Values.ToArray();
                items.Clear();

                foreach (var i in toRemove)
                {
                    onRemoved(i);
                }
            }
        }

        bool ICollection<T>.Contains(T item)
        {
            // Unlike Contains(int), this scans every value with Equals, so it can return false for
            // an item whose number is present.
            return this.Any(a => item.Equals(a));
        }

        void ICollection<T>.CopyTo(T[] array, int arrayIndex)
        {
            items.Values.CopyTo(array, arrayIndex);
        }

        bool ICollection<T>.IsReadOnly
        {
            get { return false; }
        }

        public bool Remove(T item)
        {
            // Removal goes by Number alone: another object with the same number removes the stored
            // one, and the callback receives the argument rather than the stored item.
            var r = items.Remove(item.Number);
            if (r && onRemoved != null)
            {
                onRemoved(item);
            }
            return r;
        }

        #endregion
    }
}
