/*
 * Creates a fresh GameProgressData for the injected game type and binds it as a value, so later
 * injections of GameProgressData receive this instance.
 */
namespace net.fendenor.mobile.evliya
{
	using UnityEngine;
	
	public class InitialiseGameProgressCommand : strange.extensions.command.impl.Command {

		[Inject]
		public GameType gameType { get; set; }
		
		public override void Execute() {
			GameProgressData gameData = new GameProgressData(gameType);

			injectionBinder.Bind<GameProgressData>().ToValue(gameData);
		}

	}
}
