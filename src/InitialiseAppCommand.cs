/*
 * Sets the target frame rate to 60 when the app starts.
 */
namespace net.fendenor.mobile.evliya
{
	using UnityEngine;
	public class InitialiseAppCommand : strange.extensions.command.impl.Command {

		public override void Execute () {
			Application.targetFrameRate = 60;
		}
	}
}
