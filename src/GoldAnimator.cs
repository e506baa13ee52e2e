using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace net.fendenor.mobile.evliya 
{
	//Attach this script to one of the root objects in a scene , then set the public variable values in editor. Size of the Array is the number of Sprites U will use in animation, and bind all the sprites IN ORDER. 
	
	//And finally , add the prefab you created to the other objects that you want animation and it will cycle your sprites all by itself.
	
	public class GoldAnimator : strange.extensions.mediation.impl.View 
	{
		public Sprite[] goldAnimationSprites; //choose sprites
		public float interval = 0.1f; //and set time between frames. 
		
		List<Gold> _registeredGoldsList = new List<Gold>();
		Gold[] _registeredGoldsArray = new Gold[0];
		
		protected override void Start()
		{
			base.Start();
			StartCoroutine (AnimationLoop());
		}
		
		/// <summary>
		/// One coroutine steps every registered gold each interval. It walks frames forward to the
		/// end, then backward from frame 8 down to 0, so the sprite array needs at least 9 entries.
		/// </summary>
		IEnumerator AnimationLoop(){
			
			while (true){
				if (_registeredGoldsArray.Length > 0){
					foreach(Gold gold in _registeredGoldsArray){
						
						gold.spriteRenderer.sprite = goldAnimationSprites [gold.currentSpriteIndex];
						
						if (!gold.animateReverse){
							//animate forward
							gold.currentSpriteIndex++;
							if(gold.currentSpriteIndex >= goldAnimationSprites.Length){
								// Restarts at 8 rather than at the last frame, and mirrors the
								// gold so the reverse pass reads as the far side of the spin.
								gold.currentSpriteIndex = 8;
								gold.animateReverse = true;
								
								//flip around the gold on y-axis to hide the transition between the reverse frame and normal frame
								gold.transform.eulerAngles = new Vector3(0, 180, 0);
							}
						}
						else{
							//animate backwards
							gold.currentSpriteIndex--;
							if(gold.currentSpriteIndex <= 0)
							{
								gold.currentSpriteIndex = 0;
								gold.animateReverse = false;
								
								//flip back around the gold on y-axis to hide the transition between the reverse frame and normal frame
								gold.transform.eulerAngles = Vector3.zero;
							}
						}
					}
				}
				
				yield return new WaitForSeconds(interval);
			}
		}
		
		public void RegisterGold(Gold gold){
			// Duplicate registrations are ignored. A new gold starts at frame 0, animating
			// forward.
			if (!_registeredGoldsList.Contains(gold)){
				gold.currentSpriteIndex = 0;
				gold.animateReverse = false;
				_registeredGoldsList.Add(gold);
				// The loop iterates over this array copy, so registering or unregistering during a
				// frame does not change the collection being looped.
				_registeredGoldsArray = _registeredGoldsList.ToArray();
			}
		}
		
		public void UnregisterGold(Gold gold){
			if (_registeredGoldsList.Contains(gold)){
				_registeredGoldsList.Remove(gold);
				_registeredGoldsArray = _registeredGoldsList.ToArray();
			}
		} 
	}
}
