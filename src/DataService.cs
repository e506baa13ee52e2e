/*
 * Keeps all game data in one Hashtable and saves it to a single file under the persistent data
 * path through the injected IFileIO. Setting, saving and loading share one static lock, so a
 * background save queued by SaveAsync never overlaps a write to the table; GetValue reads without
 * taking it. Load runs once after construction and replaces the table only when the file yields
 * data, so a missing or unreadable file leaves the table empty.
 */
using System;
using System.Threading;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using strange.extensions.mediation.impl;

namespace net.fendenor.mobile.evliya {

	public class DataService : EvliyaService, IDataService {
		
		private static object _writeLock = new object ();
		private string filePath;
		private string fileName = "CelebiData.dat";
		
		Hashtable _values = new Hashtable();

		public DataService(){
			filePath = Application.persistentDataPath + "/" + fileName;
		}

		[Inject]
		public IFileIO fileIO {
			get;
			set;
		}

		[PostConstruct]
		public void InitialLoad(){
			if(didPostConstructed)
				return;
			didPostConstructed = true;
			Load();
		}
		
		/// <summary>
		/// Hashtable.Add throws on a duplicate key, so an existing entry is removed first. Waits for a
		/// running write, which reads the same table.
		/// </summary>
		public void SetValue(object key, object value){
			lock (_writeLock) {
				if(_values.ContainsKey(key))
					_values.Remove(key);

				_values.Add(key,value);
			}
		}
		
		public object GetValue(object key){
			return _values[key];
		}
		
		public void Save(){
			lock (_writeLock) {
				fileIO.Save(filePath,_values);
			}
		}
		
		public void SaveAsync(){
			// The write runs later on a pool thread, so a value set after this call may or may not
			// be included in it.
			ThreadPool.QueueUserWorkItem(SaveWithLock);
		}

		private void SaveWithLock(System.Object stateInfo){
			lock (_writeLock) {
				fileIO.Save(filePath,_values);
			}
		}
		
		public void Load(){
			lock (_writeLock) {
				// A file that deserializes to anything other than a Hashtable throws
				// InvalidCastException here.
				Hashtable loadedData = (Hashtable)fileIO.Load(filePath);
				if(loadedData != null){
					_values = loadedData;
				}
			}
		}
	}
}
