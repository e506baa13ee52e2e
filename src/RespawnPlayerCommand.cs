/*
 * Puts the hero back at a set height, signals the respawn and makes the hero immortal for its
 * immortalDuration.
 */
namespace net.fendenor.mobile.evliya
{
	using UnityEngine;

	public class RespawnPlayerCommand : strange.extensions.command.impl.Command {
		[Inject]
		public GameProgressData gameProgressData	{ get; set; }
		
		[Inject]
		public PlayerDidRespawnSignal playerDidRespawnSignal { get; set; }

		public override void Execute() {
			Hero hero = gameProgressData.hero;
			
			// put him powerful as you will
			CircleCollider2D heroCollider = hero.GetComponent<CircleCollider2D> ();
			// Height of the hero's origin above its collider's bottom, e.g. center y -0.2 and
			// radius 0.5 give 0.7.
			float heroColliderHeight = -heroCollider.center.y + heroCollider.radius;
			float powerboostHeightAmount = 0.35f;
			float halfPlatformStopHeight = 0.05f;
			
			// A stored positive playerPositonY wins; otherwise the computed height is used, e.g.
			// 0.7 + 0.35 + 0.05 = 1.1.
			float heroHeight = hero.playerPositonY > 0f ? hero.playerPositonY : heroColliderHeight + powerboostHeightAmount + halfPlatformStopHeight;
			hero.transform.position = new Vector3(hero.transform.position.x, heroHeight, hero.transform.position.z);
			
			// The signal is sent after repositioning and before immortality starts.
			playerDidRespawnSignal.Dispatch ();
			hero.BecomeImmortal (hero.immortalDuration);
		}
	}
}
