/*
 * Creates and tracks one BoosterIndicator per booster type as children of this object. A collected
 * signal creates an indicator only when none of that type is in the list. Each indicator gets a
 * callback that removes it from the list before it destroys itself, so a later collection of that
 * type creates a fresh one. ROLL indicators are moved back to the end of the child order whenever
 * another type is added.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace net.fendenor.mobile.evliya
{
	public class BoosterIndicatorContainer : strange.extensions.mediation.impl.View
	{
		public GameObject boosterIndicatorPrefab;
		public Booster magnetBooster;
		public Booster axeBooster;
		public Booster shieldBooster;
		public Booster wingoBooster;
		public Booster doubleBooster;
		public Booster rollBooster;

		[Inject] 
		public BoosterCollectedSignal boosterCollectedSignal { get; set; }

		/// <summary>
		/// Holds only live indicators; entries leave through the callback passed to SetBooster.
		/// </summary>
		private	List<BoosterIndicator> _boosterIndicatorList = new List<BoosterIndicator> ();

		protected override void Start() 
		{
			base.Start();
			boosterCollectedSignal.AddListener(BooterCollected);
		}
			
		protected override void OnDestroy()
		{
			base.OnDestroy();
			boosterCollectedSignal.RemoveListener(BooterCollected);
		}
			
		public void CreateBoosterIndicator(BoosterBehaviour.ActiveBooster activeBooster)
		{
			GameObject newIndicator = (GameObject)Instantiate (boosterIndicatorPrefab);
			// Passing false keeps the prefab's local position, rotation and scale under this
			// parent.
			newIndicator.transform.SetParent (this.gameObject.transform, false);
			BoosterIndicator boosterIndicatorScript = newIndicator.GetComponent<BoosterIndicator> ();
			boosterIndicatorScript.icon.sprite = GetSpriteFromBoosterType (activeBooster.type);
			// The delegate captures this indicator, so it removes exactly itself from the list.
			boosterIndicatorScript.SetBooster (activeBooster, delegate {
				RemoveBoosterIndicatorFromList(boosterIndicatorScript);
			});
			_boosterIndicatorList.Add (boosterIndicatorScript);
			// A new non-ROLL child lands last, so each ROLL indicator is detached and reattached
			// to become the last sibling again.
			if (activeBooster.type != Collectible.Type.ROLL) {
				foreach (BoosterIndicator  buttonBooster in new List<BoosterIndicator>(_boosterIndicatorList)){
					if(buttonBooster.activeBooster.type == Collectible.Type.ROLL){
						buttonBooster.transform.SetParent(null);
						buttonBooster.transform.SetParent (this.gameObject.transform);
					}
				}
			}
		}

		private void BooterCollected(BoosterBehaviour.ActiveBooster activeBooster)
		{
			// A repeat collection of a type already shown is handled by that indicator's own
			// collected listener, which updates its count.
			if (!HasIndicatorForBooster (activeBooster)) {
				CreateBoosterIndicator (activeBooster);
			}
		}

		private bool HasIndicatorForBooster(BoosterBehaviour.ActiveBooster booster)
		{
			foreach (BoosterIndicator boosterIndicator in _boosterIndicatorList)
			{
				if (boosterIndicator.activeBooster.type == booster.type)
				{
					return true;
				}
			}
			return false;
		}

		private void RemoveBoosterIndicatorFromList(BoosterIndicator boosterIndicator){
			_boosterIndicatorList.Remove (boosterIndicator);
		}

		/// <summary>
		/// Maps six types to the sprite on the matching serialized Booster; any other type yields
		/// null.
		/// </summary>
		private Sprite GetSpriteFromBoosterType(Collectible.Type type)
		{
			if (type == Collectible.Type.DOUBLE_SCORE) {
				return doubleBooster.description.iconSprite;
			}
			if (type == Collectible.Type.GOLDEN_AXE) {
				return axeBooster.description.iconSprite;
			}
			if (type == Collectible.Type.MAGNET) {
				return magnetBooster.description.iconSprite;
			}
			if (type == Collectible.Type.ROLL) {
				return rollBooster.description.iconSprite;
			}
			if (type == Collectible.Type.SHIELD) {
				return shieldBooster.description.iconSprite;
			}
			if (type == Collectible.Type.WINGO) {
				return wingoBooster.description.iconSprite;
			}
			return null;
		}
	}
}
