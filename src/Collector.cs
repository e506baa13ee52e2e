/*
 * Picks up collectibles by 2D trigger. When a collider carrying a Collectible enters, the
 * Collectible's OnCollect runs first and then CollectibleCollectedSignal is dispatched with it.
 * LimitCollection restricts pickups to the given types until ClearLimit is called, and other
 * collectibles are ignored.
 */
using System.Collections.Generic;
using UnityEngine;
using strange.extensions.mediation.impl;
using net.fendenor.mobile.evliya;

namespace net.fendenor.mobile.evliya
{
	public class Collector : View
	{
		[Inject]
		public CollectibleCollectedSignal collectibleCollectedSignal { get; set; }

		private List<Collectible.Type> _onlyCollectTypes;
		private bool _limitCollections;

		public void LimitCollection(Collectible.Type[] types)
		{
			_onlyCollectTypes = new List<Collectible.Type>(types);
			_limitCollections = true;
		}

		public void ClearLimit()
		{
			_limitCollections = false;
			_onlyCollectTypes = null;
		}

		private void OnTriggerEnter2D(Collider2D collider)
		{
			Collectible collectible = collider.gameObject.GetComponent<Collectible>();
			
			if (collectible)
			{
				// _limitCollections is tested first, so the null list left by ClearLimit is never
				// read.
				if (_limitCollections && !_onlyCollectTypes.Contains(collectible.type))
				{
					return;
				}
				collectible.OnCollect();
				collectibleCollectedSignal.Dispatch(collectible);
			}
		}
	}
}
