/*
 * A command whose Execute body is empty, so running it has no effect.
 */
using strange.extensions.command.impl;

namespace net.fendenor.mobile.evliya {
	public class StopHandoffCommand : Command {

		public override void Execute()
		{
		}
	}
}
