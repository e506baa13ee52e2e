/*
 * Recycles instances of one prefab. The constructor creates a named container under the first
 * context's view and fills the queue with maxPoolSize instances. GetReusable dequeues an object,
 * or instantiates one when the queue is empty, and activates it. PoolReusable deactivates the
 * object and parks it under the container. The isPooled flag stops an object from being queued
 * twice, and once DestoryPool has run the pool can't be used again.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using strange.extensions.context.impl;
using strange.extensions.mediation.impl;

namespace net.fendenor.mobile.evliya
{
	public class ObjectPool<T> : IObjectPool<T> where T : MonoBehaviour, IPoolable
	{
		private GameObject _prefab;
		private Transform _poolContainer;
		private Queue<T> _pooledObjects = new Queue<T>();
		
		public int maxPoolSize {
			get;
			private set;
		}
		
		public ObjectPool(GameObject prefab, int maxPoolSize){
			this.maxPoolSize = maxPoolSize;
			_prefab = prefab;
			CreatePoolContainer();
			CreateNewObjects(this.maxPoolSize);
		}
		
		public T GetReusable(){
			T reusable;
			if(_pooledObjects.Count == 0){
				// An empty queue doesn't block: a fresh instance is made at the origin, and
				// maxPoolSize limits only how many objects wait in the queue.
				GameObject instance = UnityEngine.Object.Instantiate(_prefab,Vector3.zero,Quaternion.identity) as GameObject;
				reusable = instance.GetComponent<T>();
			} else {
				reusable = _pooledObjects.Dequeue();
				reusable.gameObject.SetActive(true);
			}
			View view = reusable.GetComponent<View>();
			if(view!=null){
				if(!view.registeredWithContext){
					((MVCSContext)Context.firstContext).AddView(view);
				}	
			}
			
			reusable.PrepareForReuse();
			reusable.isPooled = false;
			return reusable;
		}
		
		public void PoolReusable(T reusable){
			if(!reusable.isPooled){
				// When the queue is full the object is destroyed instead; with maxPoolSize 3 and
				// four objects returned, the fourth is destroyed.
				if(_pooledObjects.Count < maxPoolSize){
					reusable.PrepareForPool();
					reusable.isPooled = true;
					reusable.transform.parent = _poolContainer;
					reusable.gameObject.SetActive(false);
					_pooledObjects.Enqueue(reusable);
				} else {
					UnityEngine.Object.Destroy(reusable.gameObject);
				}
			}
		}
		
		public void DestoryPool(){
			_prefab = null;
			_pooledObjects = null;
			UnityEngine.Object.Destroy(_poolContainer.gameObject);
		}
		
		private void CreatePoolContainer(){
			GameObject go = new GameObject();
			_poolContainer = go.transform;
			_poolContainer.parent = (Context.firstContext.GetContextView() as GameObject).transform;
			_poolContainer.name = typeof(T).ToString() + " Pool";
		}
		
		private void CreateNewObjects(int amount){
			for (int i = 0; i < amount; i++) {
				GameObject go = UnityEngine.Object.Instantiate(_prefab,_prefab.transform.position,Quaternion.identity) as GameObject;
				PoolReusable(go.GetComponent<T>());
			}
		}
	}
}
