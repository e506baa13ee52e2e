using System;
using System.Collections;
using UnityEngine;

public class Firavunice : MonoBehaviour
{
	 private Action _callback;
	 private Action _waitCallback;
	 private ParticleSystem _particleSystem;

	void Awake(){
		_particleSystem = GetComponentInChildren<ParticleSystem> ();
	}

	public void WaitFor(float duration, Action callback){
		_waitCallback = callback;
		StartCoroutine (Wait (duration));
	}

	 public void Animate (Action callback)
	 {
		renderer.enabled = true;
		_callback = callback;
		_particleSystem.Play ();
		animation.Play ();
		audio.Play ();
	 }
	 private void SpawnKargaFlock(){
		if (_callback != null)
			_callback ();
	 }
	 private void OnAnimationEnd(){
		renderer.enabled = false;
		_particleSystem.Stop ();
		_particleSystem.Clear ();
		_callback = null;
	 }

	private IEnumerator Wait(float duration){
		yield return new WaitForSeconds (duration);
		_waitCallback ();
		_waitCallback = null;
	}
}
