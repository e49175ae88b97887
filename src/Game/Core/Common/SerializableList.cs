/*
 * Wrappers that let Unity serialize a list and a dictionary. The dictionary is stored as two
 * parallel lists, keys and values, matched by index. In edit mode every operation works on those
 * lists directly. In play mode the first access copies them into a Dictionary, and from then on
 * all reads and writes go to that dictionary.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Game.Core.Asset;

namespace Game.Core.Common
{
    [Serializable]
    public class SerializableDoubleListOfString : SerializableDoubleList<string>
    {
    }

    /// <summary>
    /// Thin wrapper over a serialized List&lt;T&gt;. List returns the wrapped list itself, so
    /// changes made through it are saved too.
    /// </summary>
    [Serializable]
    public class SerializableDoubleList<T>
    {
        [SerializeField]
        private List<T> _list = new List<T>();

        public T this[int i]
        {
            get { return this._list[i]; }
            set { this._list[i] = value; }
        }

        public List<T> List { get { return _list; } }
        public int Count { get { return _list.Count; } }

        public void Add(T item)
        {
            this._list.Add(item);
        }

        public void Clear()
        {
            this._list.Clear();
        }

        public bool Contains(T item)
        {
            return this._list.Contains(item);
        }

        public bool Remove(T item)
        {
            return this._list.Remove(item);
        }
    }



    [Serializable]
    public class SerializableDicOfStringString : SerializableDicBase<string, string>
    {

    }
    [Serializable]
    public class SerializableDicOfStringStringList : SerializableDicBase<string, SerializableDoubleListOfString>
    {

    }
    [Serializable]
    public class SerializableDicOfStringAssetBundleInfo : SerializableDicBase<string, AssetBundleInfo>
    {

    }

    [Serializable]
    public class SerializableDicOfStringInt : SerializableDicBase<string, int>
    {

    }

    [Serializable]
    public abstract class SerializableDicBase<TKey, TValue> : IEnumerable<KeyValuePair<TKey, TValue>>
    {
        System.Collections.IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Null until ConvertRealDic first runs in play mode; after that it is built once and
        /// reused.
        /// </summary>
        private Dictionary<TKey, TValue> _realDic;

        /// <summary>
        /// Parallel lists: the key at index i belongs to the value at index i. In a player build
        /// both are cleared and set to null once the dictionary is built.
        /// </summary>
        [SerializeField]
        private List<TKey> _keys = new List<TKey>();
        [SerializeField]
        private List<TValue> _values = new List<TValue>();

        /// <summary>
        /// A missing key throws in both modes. In play mode the dictionary throws
        /// KeyNotFoundException; in edit mode IndexOf returns -1, so _values[-1] throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public TValue this[TKey key]
        {
            get
            {
                if (Application.isPlaying)
                {
                    ConvertRealDic();
                    return this._realDic[key];
                }
                else
                {
                    int index = this._keys.IndexOf(key);
                    TValue value = this._values[index];
                    return value;
                }
            }
            // Adds the key when it is absent and overwrites its value otherwise, the same in both
            // modes.
            set
            {
                if (Application.isPlaying)
                {
                    ConvertRealDic();
                    this._realDic[key] = value;
                }
                else
                {
                    if (this._keys.Contains(key))
                    {
                        int index = this._keys.IndexOf(key);
                        this._values[index] = value;
                    }
                    else
                    {
                        this._keys.Add(key);
                        this._values.Add(value);
                    }
                }
            }
        }

        public ICollection<TKey> Keys
        {
            get
            {
                if (Application.isPlaying)
                {
                    ConvertRealDic();
                    return this._realDic.Keys;
                }
                else
                {
                    return this._keys;
                }
            }
        }
        public ICollection<TValue> Values
        {
            get
            {
                if (Application.isPlaying)
                {
                    ConvertRealDic();
                    return this._realDic.Values;
                }
                else
                {
                    return this._values;
                }
            }
        }

        /// <summary>
        /// In edit mode the count is the length of the shorter list, so 3 keys with 2 values count
        /// as 2.
        /// </summary>
        public int Count
        {
            get
            {
                if (Application.isPlaying)
                {
                    ConvertRealDic();
                    return this._realDic.Count;
                }
                else
                {
                    return Math.Min(this._keys.Count, this._values.Count);
                }
            }
        }

        public bool ContainsKey(TKey key)
        {
            if (Application.isPlaying)
            {
                ConvertRealDic();
                return this._realDic.ContainsKey(key);
            }
            else
            {
                return this._keys.Contains(key);
            }
        }

        public bool ContainsValue(TValue value)
        {
            if (Application.isPlaying)
            {
                ConvertRealDic();
                return this._realDic.ContainsValue(value);
            }
            else
            {
                return this._values.Contains(value);
            }
        }

        /// <summary>
        /// Builds the dictionary only once per object and only in play mode. A key repeated in the
        /// lists keeps its last value, because the indexer overwrites. The lists must hold at least
        /// as many values as keys, or _values[i] throws. In the editor the lists are kept but no
        /// longer updated, so changes made while playing do not reach them.
        /// </summary>
        public void ConvertRealDic()
        {
            if (Application.isPlaying && this._realDic == null)
            {
                this._realDic = new Dictionary<TKey, TValue>();
                for (int i = 0; i < this._keys.Count; i++)
                {
                    this._realDic[this._keys[i]] = this._values[i];
                }
                if (!Application.isEditor)
                {
                    this._keys.Clear();
                    this._keys = null;
                    this._values.Clear();
                    this._values = null;
                }
            }
        }

        /// <summary>
        /// In play mode, the real dictionary is built first and then cleared, so old data does not
        /// return on a later access.
        /// </summary>
        public void Clear()
        {
            if (Application.isPlaying)
            {
                ConvertRealDic();
                if (this._realDic != null)
                {
                    this._realDic.Clear();
                }
            }
            else
            {
                this._keys.Clear();
                this._values.Clear();
            }
        }

        /// <summary>
        /// A duplicate key throws ArgumentException in both modes: from Dictionary.Add in play
        /// mode, and from the explicit check in edit mode.
        /// </summary>
        public void Add(TKey key, TValue value)
        {
            if (Application.isPlaying)
            {
                ConvertRealDic();
                this._realDic.Add(key, value);
            }
            else
            {
                if (this._keys.Contains(key))
                {
                    throw new ArgumentException(string.Format("Have same key = {0}", key));
                }
                this._keys.Add(key);
                this._values.Add(value);
            }
        }

        /// <summary>
        /// Edit mode removes the key and its value at the same index, which keeps the lists
        /// aligned.
        /// </summary>
        public bool Remove(TKey key)
        {
            if (Application.isPlaying)
            {
                ConvertRealDic();
                return this._realDic.Remove(key);
            }
            else
            {
                if (!this._keys.Contains(key))
                {
                    return false;
                }

                int index = this._keys.IndexOf(key);
                this._keys.RemoveAt(index);
                this._values.RemoveAt(index);
                return true;
            }
        }

        /// <summary>
        /// Edit-mode enumeration pairs keys and values by index and stops at the end of the shorter
        /// list. Play-mode enumeration walks the dictionary, so changing the dictionary during the
        /// loop throws.
        /// </summary>
        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            if (Application.isPlaying)
            {
                ConvertRealDic();
                foreach (var item in this._realDic)
                {
                    yield return item;
                }
            }
            else
            {
                IEnumerator<TKey> key = this._keys.GetEnumerator();
                IEnumerator<TValue> value = this._values.GetEnumerator();
                while (key.MoveNext() && value.MoveNext())
                {
                    yield return new KeyValuePair<TKey, TValue>(key.Current, value.Current);
                }
            }
        }
    }
}
