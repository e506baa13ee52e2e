/*
 * Restores normal time scale and unpauses audio, reversing those two steps of PauseGameCommand.
 */
namespace net.fendenor.mobile.evliya
{
	using UnityEngine;

	public class ResumeGameCommand : strange.extensions.command.impl.Command {

		public override void Execute() {
			Time.timeScale = 1f;
			AudioListener.pause = false;
		}
	}
}
