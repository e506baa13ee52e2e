/*
 * A signal that carries a killed enemy's type and the level where it died.
 */
using strange.extensions.signal.impl;

namespace net.fendenor.mobile.evliya
{
    public class PlayerDidKillEnemySignal : Signal<Enemy.Type, Level>
    {

    }
}
