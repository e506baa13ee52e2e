/*
 * Puts the slice manager at difficulty 0 before any slices are requested.
 */
namespace net.fendenor.mobile.evliya
{
	using UnityEngine;
	public class InitialiseLevelSliceManagerCommand : strange.extensions.command.impl.Command {

		[Inject]
		public LevelSliceManager levelSliceManager { get; set; }

		public override void Execute () {
			levelSliceManager.TransitionToDifficulty(0);
		}
	}
}
