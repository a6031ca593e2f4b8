/*
 * Lets a list of key/value pairs, which Unity can serialize, be read as a Dictionary. GetTable
 * builds the dictionary from the list on its first call and returns the cached one afterwards.
 */
using UnityEngine;
using System.Collections.Generic;
using Serialize;

namespace Serialize {

	[System.Serializable]
	public class TableBase<TKey, TValue, Type> where Type : KeyAndValue<TKey, TValue> {
	
		[SerializeField]
		private List<Type> list;

		private Dictionary<TKey, TValue> table;

		public  Dictionary<TKey, TValue> GetTable() {

			// Built only once, so later edits to the list do not appear in the returned table.
			if(table == null) {
				table = ConvertListToDictionary(list);
			}

			return table;
		}

		public List<Type> GetList() {

			return list;
		}

		//Listからdictionaryに変換
		private static Dictionary<TKey, TValue> ConvertListToDictionary(List<Type> list){
			
			Dictionary<TKey, TValue> dic = new Dictionary<TKey, TValue>();

			foreach(KeyAndValue<TKey, TValue> pair in list){

				// Dictionary.Add throws on a duplicate key, so keys in the list must be unique.
				dic.Add(pair.Key, pair.Value);
			}
			return dic;
		}
	}

	[System.Serializable]
	public class KeyAndValue<TKey, TValue> {

		public TKey Key;
		public TValue Value;

		public KeyAndValue (TKey key, TValue value) {
			this.Key = key;
			this.Value = value;
		}

		public KeyAndValue (KeyValuePair<TKey, TValue> pair) {
			this.Key = pair.Key;
			this.Value = pair.Value;
		}
	}
}
