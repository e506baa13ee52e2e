using UnityEngine;

namespace net.fendenor.mobile.evliya
{
	/// <summary>
	/// The menu scene's context; it starts the app.
	/// </summary>
	public class EvliyaMenuContext : MainContext
	{
		public EvliyaMenuContext(MonoBehaviour view) : base(view) {
		}

		public override void Launch() {
			injectionBinder.GetInstance<AppDidStartSignal>().Dispatch();
		}
	}
}
