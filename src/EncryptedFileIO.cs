/*
 * Turns an object graph into bytes with BinaryFormatter, optionally passes them through the
 * injected IEncryption, and replaces the file at the given path with the result; loading reverses
 * these steps. The two-argument overloads default to encryption, so a file must be read with the
 * same setting it was written with. Errors in either direction are logged and not rethrown, and a
 * failed load returns null, which the data service treats as no saved data.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using strange.extensions.mediation.impl;

namespace net.fendenor.mobile.evliya {
	public class EncryptedFileIO : IFileIO {
		

		[Inject]
		public IEncryption encryption {
			get;
			set;
		}

		public void Save (string filePath, object data)
		{
			Save (filePath, data, true);
		}
		
		public void Save (string filePath, object data, bool encrypt)
		{
			try {
				byte[] serializedBytes = Serialize (data);
				if (encrypt) {
					byte[] encryptedBytes = encryption.Encrypt (serializedBytes);
					// Any existing file is deleted before the new bytes are written to the path.
					if (File.Exists (filePath)) {
						File.Delete (filePath);
					}
					File.WriteAllBytes (filePath, encryptedBytes);
				} else {
					if (File.Exists (filePath)) {
						File.Delete (filePath);
					}
					File.WriteAllBytes (filePath, serializedBytes);
				}
			} catch (Exception e) {
				Debug.LogError ("Could not save data file " + e.Message);
			}
		}
		
		public object Load (string filePath)
		{
			return Load (filePath, true);
		}
		
		public object Load (string filePath, bool encrypt)
		{
			object obj = null;
			
			try {
				byte[] encryptedBytes = File.ReadAllBytes (filePath);
				if (encrypt) {
					byte[] decryptedBytes = encryption.Decrypt (encryptedBytes);
					obj = Deserialize (decryptedBytes);
				} else {
					obj = Deserialize (encryptedBytes);
				}
			} catch (Exception e) {
				Debug.LogError ("Could not load data file " + e.Message);
			}
			
			return obj;
		}
		
		private byte[] Serialize (object data)
		{
			using (MemoryStream ms = new MemoryStream()) {
				BinaryFormatter bf = new BinaryFormatter ();
				bf.Serialize (ms, data);
				// Serialize leaves the stream positioned at the end, so it is rewound before the
				// whole stream is copied into an array of exactly its length.
				ms.Position = 0;
				byte[] bytes = new byte[ms.Length];
				ms.Read(bytes, 0, (int)ms.Length);
				return bytes;
			}
		}
		
		private object Deserialize (byte[] bytes)
		{
			// A truncated or wrongly decrypted buffer makes Deserialize throw, and Load catches
			// that and returns null.
			using (MemoryStream ms = new MemoryStream (bytes)) {
				BinaryFormatter bf = new BinaryFormatter ();
				return bf.Deserialize (ms);
			}
		}
	}
}
