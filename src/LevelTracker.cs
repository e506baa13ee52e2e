/*
 * Reports level progress from trigger contacts: entering a level slice announces the slice,
 * preceded by a level change when its level differs from the current one, while a
 * LevelChanger-tagged collider without a slice requests a level change.
 */
using UnityEngine;
using strange.extensions.signal.impl;
using strange.extensions.mediation.impl;

namespace net.fendenor.mobile.evliya
{
	public class LevelTracker : View
	{
		[Inject] public LevelChangedSignal levelChangedSignal {get; set;}
		[Inject] public ChangeLevelSignal changeLevelSignal {get; set;}
		[Inject] public PlayerEnteredLevelSliceSignal playerEnteredLevelSliceSignal {get; set;}
		[Inject] public GameProgressData gameProgressData {get; set;}

		void OnTriggerEnter2D(Collider2D collider)
		{
			LevelSlice levelSlice = collider.GetComponent<LevelSlice>();

			if(levelSlice != null)
			{
				if(gameProgressData.currentLevel != levelSlice.level) {
					levelChangedSignal.Dispatch(levelSlice.level);
				}

				playerEnteredLevelSliceSignal.Dispatch(levelSlice);
			}
			else if (collider.CompareTag("LevelChanger"))
			{
				changeLevelSignal.Dispatch();
			}
		}
	}
}
