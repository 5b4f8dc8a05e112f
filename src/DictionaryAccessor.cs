/*
 * Wraps a string-keyed dictionary of loosely typed values and reads them as typed results,
 * returning defaults for missing keys. A Hashtable is copied into a new dictionary, with its keys
 * turned into strings.
 */
using System.Collections;
using System;
using System.Collections.Generic;

public class DictionaryAccessor
	{
		private Dictionary<string, object> dict_;

		public DictionaryAccessor(Dictionary<string, object> dict)
		{
			dict_ = dict;
		}

		public DictionaryAccessor(Hashtable hash)
		{
			// Hashtable で受信する場合があり
			// その場合は ハッシュを変換したものを通す
			dict_ = HashtableToDictionary(hash);
		}

		public DictionaryAccessor()
		{
			dict_ = null;
		}

		public bool HasKey(string key)
		{
			// Throws while no dictionary is set, as after the parameterless constructor, until the
			// Dictionary property assigns one.
			return dict_.ContainsKey(key);
		}
	
		public T Get<T>(string key)
		{
			if(this.HasKey(key) == false) return default(T);
			// This is a direct cast, so a boxed value must be the exact type: a boxed long read as
			// int throws InvalidCastException.
			return (T)dict_[key];
		}

		public int GetInt(string key)
		{
			// Missing keys and null values read as an empty string and give 0. Otherwise Convert
			// accepts strings and other numeric types: "42" gives 42, and a boxed 3.7 rounds to 4.
			return (0 < this.GetString(key).Length) ? System.Convert.ToInt32(	this.Get<object>(key)		) : 0;			
		}

		public long GetLong(string key)
		{
			return (0 < this.GetString(key).Length) ? System.Convert.ToInt64(	this.Get<object>(key)		) : 0;			
		}

		public float GetFloat(string key)
		{
			return (0 < this.GetString(key).Length) ? System.Convert.ToSingle(	this.Get<object>(key)		) : 0;
		}

		public double GetDouble(string key)
		{
			return (0 < this.GetString(key).Length) ? System.Convert.ToDouble(	this.Get<object>(key)		) : 0;
		}
	
		public string GetString(string key)
		{
			return System.Convert.ToString( this.Get<object>(key)		);			
		}

		public bool GetBool(string key)
		{
			return (0 < this.GetString(key).Length) ? System.Convert.ToBoolean(	this.Get<object>(key)		) : false;
		}

		public List<T> GetList<T>(string key)
		{
			// The stored object must itself be a List<T>; a List<object> is not converted and
			// fails the cast.
			return this.Get<List<T>>(key);
		}

		public List<object> GetList(string key)
		{
			return this.Get<List<object>>(key);
		}

		public Dictionary<S, T> GetDictionary<S, T>(string key)
		{
			return this.Get<Dictionary<S,T>>(key);
		}

		public Dictionary<string, object> GetDictionary(string key)
		{
			return this.GetDictionary<string, object>(key);
		}

		public Dictionary<string, object> Dictionary
		{
			get{ return dict_; }
			set{ dict_ = value; }
		}

		private static Dictionary<string, object> HashtableToDictionary(Hashtable hash)
		{
			Dictionary<string, object> dict = new Dictionary<string, object>();
			foreach(DictionaryEntry param in hash){
				// Add throws if two keys share a string form, such as 1 and "1".
				dict.Add(param.Key.ToString(), param.Value);
			}
			return dict;
		}
	}
