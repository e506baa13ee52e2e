/*
 * Injected view that watches 2D trigger entries. A collider with a BonusTrigger dispatches true
 * for an entrance or false for an exit, and a collider tagged FiravuniceTrigger dispatches the
 * spawn signal.
 */
using System;
using UnityEngine;
using strange.extensions.mediation.impl;

namespace net.fendenor.mobile.evliya
{
	public class BonusTracker : View
	{
		[Inject]
		public PlayerIsInsideBonusSignal playerIsInsideBonusSignal{ get; set; }

		[Inject]
		public SpawnFiravuniceSignal spawnFiravuniceSignal{ get; set; }

		private void OnTriggerEnter2D (Collider2D collider)
		{
            BonusTrigger bonusTrigger = collider.GetComponent<BonusTrigger>();
            // The BonusTrigger component takes precedence, and the tag is checked only when that
            // component is absent.
            if (bonusTrigger != null) {
                switch (bonusTrigger.type) {
                    case BonusTrigger.Type.ENTRACE:
                        playerIsInsideBonusSignal.Dispatch(true);
                        break;
                    case BonusTrigger.Type.EXIT:
                        playerIsInsideBonusSignal.Dispatch(false);
                        break;
                    default:
                        break;
                }
            }
            else if (collider.CompareTag("FiravuniceTrigger")) {
                spawnFiravuniceSignal.Dispatch();
            }
		}
	}
}
