using System.Collections;
using UnityEngine;

namespace net.fendenor.mobile.evliya {
    /// <summary>
    /// The game and tutorial scenes' root: it creates their context with the scene's game type.
    /// </summary>
    public class EvliyaRoot : strange.extensions.context.impl.ContextView {
        public GameType gameType = GameType.GAME;

        private void Awake() {
            context = new EvliyaContext(this, gameType);
        }

        /// <summary>
        /// The run starts a frame after the scene's views have started, so the load callback's restore
        /// is applied first.
        /// </summary>
        private IEnumerator Start() {
            yield return null;
            ((EvliyaContext)context).injectionBinder.GetInstance<GameDidStartSignal>().Dispatch();
        }
    }
}
