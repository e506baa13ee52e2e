/*
 * Dispatches the spawn signal when the injected new level is BONUS and does nothing otherwise.
 */
using strange.extensions.command.impl;
using UnityEngine;
using strange.extensions.signal.impl;


namespace net.fendenor.mobile.evliya {
	public class LevelChangedCommand : Command {

		[Inject]
		public Level newLevel { get; set; }
		[Inject]
		public SpawnFiravuniceSignal spawnFiravunSignal { get; set; }			
	

		public override void Execute() {
			if (newLevel == Level.BONUS) {
				spawnFiravunSignal.Dispatch();
			}
		}


	}
}
