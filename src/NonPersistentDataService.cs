/*
 * Offers the same key/value interface as the file-backed service but keeps data only in memory, so
 * Save, SaveAsync and Load do nothing and values last only as long as this instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using strange.extensions.mediation.impl;

namespace net.fendenor.mobile.evliya {
	public class NonPersistentDataService : IDataService {
		
		Hashtable _values = new Hashtable();
		
		public void SetValue(object key, object value){
			if(_values.ContainsKey(key))
				_values.Remove(key);
			
			_values.Add(key,value);
		}
		
		public object GetValue(object key){
			// The Hashtable indexer returns null for a missing key, which callers read as nothing
			// stored.
			return _values[key];
		}
		
		public void Save(){}
		public void SaveAsync(){}
		public void Load(){}
	}
}
