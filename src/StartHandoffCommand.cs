/*
 * A command whose Execute body is empty, so running it changes nothing.
 */
using strange.extensions.command.impl;

namespace net.fendenor.mobile.evliya {
	public class StartHandoffCommand : Command {

		public override void Execute()
		{

		}
	}
}
