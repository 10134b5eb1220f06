/*
 * Wraps one JSON object and gives subclasses typed reads of its keys, each falling back to 0,
 * false or an empty string when the key is absent. Nested objects are built on demand through a
 * constructor that takes a JSONNode. They stay cached by type and key until Update merges new keys
 * in and drops the cache.
 */
using Data;
using System;
using System.Collections.Generic;
using UnityEngine;
using SimpleJson;

namespace Data
{
    public class BaseData
    {
        #region Variables

        protected readonly JSONNode _data;

		/// <summary>
		/// Created on the first successful GetCached and keyed by target type plus JSON key, so the
		/// same key read as two types gives two entries.
		/// </summary>
		private Dictionary<KeyValuePair<Type, string>, object> _cache;

        #endregion

        #region Functions

        public BaseData(JSONNode data)
        {
            _data = data;
        }

        public virtual void Update(BaseData data)
        {
			// Merges rather than replaces: keys missing from the incoming data keep their old
			// values.
			foreach (string key in data._data.GetKeys())
                _data[key] = data._data[key];

			if (_cache != null)
				_cache.Clear();
        }

		protected T GetCached<T>(string name) where T : class
		{
			var key = new KeyValuePair<Type, string>(typeof(T), name);
			object value = null;
			if (_cache == null || !_cache.TryGetValue(key, out value))
			{
				// An absent key returns null without caching, so each later call checks the JSON
				// again.
				if (!_data.ContainsKey(name))
					return null;

				value = (T)Activator.CreateInstance(typeof(T), _data[name]);
				if (_cache == null)
					_cache = new Dictionary<KeyValuePair<Type, string>, object>();

				_cache[key] = value;
			}

			return (T)value;
		}

		protected void SetCached(string name, int value)
        {
            _data[name] = value;
        }

        protected int GetCachedInt(string name)
        {
            return _data.ContainsKey(name) ? _data[name].AsInt : 0;
        }

        protected uint GetCachedUInt(string name)
        {
            return _data.ContainsKey(name) ? _data[name].AsUInt : 0;
        }

        protected float GetCachedFloat(string name)
        {
            return _data.ContainsKey(name) ? _data[name].AsFloat : 0.0f;
        }

        protected bool GetCachedBool(string name)
        {
            return _data.ContainsKey(name) && _data[name].AsBool;
        }

		protected string GetCachedString(string name)
		{
			return _data.ContainsKey(name) ? _data[name].Value : string.Empty;
		}

        protected JSONNode GetJsonNode(string name)
        {
            return _data[name];
        }

        protected bool Contains(string name)
        {
            return _data.ContainsKey(name);
        }

        #endregion
    }
}
