/*
 * A list of inventory entries that passes every IList member straight to a private List. It
 * behaves like a plain List<IDictionaryElement> with no extra checks, so null items and duplicates
 * are accepted as List accepts them. The script loaders add parsed lines to it and query it with
 * LINQ through GetEnumerator.
 */
using ScriptApplier.MapConfig.Interface;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ScriptApplier.MapConfig
{
    public class DictionaryMap : IList<IDictionaryElement>
    {
        private List<IDictionaryElement> _this;

        public DictionaryMap()
        {
            _this = new List<IDictionaryElement>();
        }

        public IDictionaryElement this[int index]
        {
            get
            {
                return _this[index];
            }
            set
            {
                _this[index] = value;
            }
        }

        public int Count
        {
            get
            {
                return _this.Count;
            }
        }

        /// <summary>
        /// Always false, because Add, Insert, Remove, Clear and the indexer setter all change the
        /// wrapped list.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        public void Add(IDictionaryElement item)
        {
            _this.Add(item);
        }

        public void Clear()
        {
            _this.Clear();
        }

        public bool Contains(IDictionaryElement item)
        {
            return _this.Contains(item);
        }

        public void CopyTo(IDictionaryElement[] array, int arrayIndex)
        {
            _this.CopyTo(array, arrayIndex);
        }

        public IEnumerator<IDictionaryElement> GetEnumerator()
        {
            return _this.GetEnumerator();
        }

        public int IndexOf(IDictionaryElement item)
        {
            return _this.IndexOf(item);
        }

        public void Insert(int index, IDictionaryElement item)
        {
            _this.Insert(index, item);
        }

        public bool Remove(IDictionaryElement item)
        {
            return _this.Remove(item);
        }

        public void RemoveAt(int index)
        {
            _this.RemoveAt(index);
        }

        /// <summary>
        /// Returns the same list enumerator as the generic version, so non-generic iteration sees
        /// the same order.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _this.GetEnumerator();
        }
    }
}
