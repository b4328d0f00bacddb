using UnityEngine;
using System;
using System.Collections.Generic;

namespace Hive.GameCenter
{
    /// <summary>
    /// Stores each item in both a list (for order and index) and a dictionary (for identifier
    /// lookup). Every mutator must keep the two in step.
    /// </summary>
    public abstract class GameCenterObjectsCollection<T> where T : GcObject
    {

        protected Dictionary<string, T> _dictionary = new Dictionary<string, T>();
        protected List<T> _list = new List<T>();



        protected internal GameCenterObjectsCollection()
        {
        }


        /// <summary>
        /// The amount of contained objects (achievements or leaderboards).
        /// </summary>
        public int Count { get { return _list.Count; } }



        /// <summary>
        /// It returns 'TRUE' if the current collection contains an object with same 'Identifier' as the argument (or null in case the passed one is invalid).
        /// </summary>
        public bool Contains(T item)
        {
            if (item == null)
            {
                return false;
            }
            return Contains(item.Identifier);
        }

        /// <summary>
        /// It returns 'TRUE' if the current collection contains an object with corresponding identifier.
        /// </summary>
        public bool Contains(string identifier)
        {
            // Dictionary.ContainsKey throws on a null identifier.
            return _dictionary.ContainsKey(identifier);
        }

        /// <summary>
        /// It returns index of the element with same 'Identifier' as the argument (or -1 in case the passed one is invalid or does't exist in the list).
        /// </summary>
        public int IndexOf(T item)
        {
            if (item == null)
            {
                return -1;
            }

            return IndexOf(item.Identifier);
        }

        /// <summary>
        /// It returns index of the element with corresponding 'identifier' argument. It returns -1 if failed the search.
        /// </summary>
        public int IndexOf(string identifier)
        {
            // A linear scan over the list, which matches the dictionary key through the same
            // Identifier.
            for (int i = 0; i < _list.Count; i++)
            {
                if (_list[i].Identifier == identifier)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// It looks for element with corresponding 'identifier' argument. It returns null if failed the search.
        /// </summary>
        public T Find(string identifier)
        {
            T item = null;
            return _dictionary.TryGetValue(identifier, out item) ? item : null;
        }

        /// <summary>
        /// It looks for coresponding elements using 'identifiers' as an argument. It returns an empty  collection in case of fail.
        /// </summary>
        public T[] Find(string[] identifiers)
        {
            // Unknown identifiers are skipped silently. Results come back in the order of the
            // requested identifiers.
            List<T> list = new List<T>();
            {
                if (identifiers != null)
                {
                    for (int i = 0; i < identifiers.Length; i++)
                    {
                        T item = null;
                        if (_dictionary.TryGetValue(identifiers[i], out item))
                        {
                            list.Add(item);
                        }
                    }
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// It looks for achievement using 'suffix' argument. In case the current social network returns 'Identifier' in format: 'domain.suffix', it's useful to find achievements by last part of the string
        /// (for example: "com.package.achievement.winner" ==> "winner").
        /// </summary>
        public T FindBySuffix(string suffix)
        {
            if (string.IsNullOrEmpty(suffix))
            {
                return null;
            }
            // Only the last dot-separated segment of the argument is compared. For example,
            // "a.b.winner" matches an item with id "x.winner". A trailing dot leaves an empty
            // suffix, which returns null.
            int pos = suffix.LastIndexOf('.');
            if (pos >= 0)
            {
                suffix = suffix.Substring(pos + 1);
            }
            if (string.IsNullOrEmpty(suffix))
            {
                return null;
            }
            for (int i = 0; i < _list.Count; i++)
            {
                string id = _list[i].Identifier;
                pos = id.LastIndexOf('.');
                if (pos >= 0)
                {
                    id = id.Substring(pos + 1);
                }
                if (id == suffix)
                {
                    // Returns the first match in list order. Several ids may share a suffix.
                    return _list[i];
                }
            }
            return null;
        }

        /// <summary>
        /// It adds an item to the end of the collection. 
        /// </summary>
        /// <exception cref="InvalidOperationException"></exception>
        public void Add(T item)
        {
            // Mutation is allowed only before Start. After Start this throws
            // InvalidOperationException.
            GameCenter.AssertStarted(false, true);
            
            if (item == null) {
                throw new NullReferenceException("Failed to add item. Argument is null.");
            }
            // Identifiers must be unique. A duplicate throws instead of replacing the existing
            // item.
            if (Contains(item.Identifier)) {
                throw new InvalidOperationException("Failed to add item '" + item.Identifier + "'. It's already exists in the collection.");
            }
            _dictionary.Add(item.Identifier, item);
            _list.Add(item);
        }

        /// <summary>
        /// Removes the first occurrence of a specific 'item' from the collection.
        /// </summary>
        /// <returns>
        /// 'TRUE' if 'item' was successfully removed; otherwise, 'FALSE'.
        /// </returns>
        /// <exception cref="InvalidOperationException"></exception>
        public bool Remove(T item)
        {
            GameCenter.AssertStarted(false, true);
            
            if (item == null) {
                throw new NullReferenceException("Failed to remove item. Argument is null.");
            }
            // Matched by Identifier rather than by reference, so an equal-id copy removes the
            // stored item.
            int index = IndexOf(item);
            if (index < 0) {
                return false;
            }
            string id = _list[index].Identifier;
            _list.RemoveAt(index);
            _dictionary.Remove(id);
            return true;
        }

        /// <summary>
        /// Removes the first occurrence of a specific 'item' (with corresponding 'identifier') from the collection.
        /// </summary>
        /// <returns>
        /// 'TRUE' if an item with corresponding 'identifier' was successfully removed; otherwise, 'FALSE'.
        /// </returns>
        /// <exception cref="InvalidOperationException"></exception>
        public bool Remove(string identifier)
        {
            GameCenter.AssertStarted(false, true);

            int index = IndexOf(identifier);
            if (index < 0)
            {
                return false;
            }
            _list.RemoveAt(index);
            _dictionary.Remove(identifier);
            return true;
        }

        /// <summary>
        /// Removes the item at position 'index'.
        /// </summary>
        /// <exception cref="InvalidOperationException"></exception>
        public void RemoveAt(int index)
        {
            GameCenter.AssertStarted(false, true);
            
            // An index out of range throws from the list before anything is changed.
            string id = _list[index].Identifier;
            _list.RemoveAt(index);
            _dictionary.Remove(id);
        }

        /// <summary>
        /// Removes all items.
        /// </summary>
        /// <exception cref="InvalidOperationException"></exception>
        public void Clear()
        {
            GameCenter.AssertStarted(false, true);
            
            _list.Clear();
            _dictionary.Clear();
        }

        public T this[int index]
        {
            get { return _list[index]; }
        }

        public T this[string identifier]
        {
            // Throws KeyNotFoundException for an unknown id. Use Find to get null instead.
            get { return _dictionary[identifier]; }
        }



        /// <summary>
        /// Copy items to an array and returns it.
        /// </summary>
        public T[] ToArray()
        {
            return _list.ToArray();
        }
    }
}
