/*
 * Moves its object toward the Magnet given to AttractedBy on each LateUpdate. The speed starts at
 * initialSpeed and grows by acceleration every frame, and the player's speed is added on top.
 * ResetState, which also runs on every OnEnable, ends the pull.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

namespace net.fendenor.mobile.evliya
{
	public class MagneticMaterial : View
	{
		public float initialSpeed = 5.0f;
		
		public float acceleration = 0.2f;

		private Magnet _magnet;
		private bool _isAttracted;
		private float _actualSpeed;

		[Inject]
		public GameProgressData gameProgressData { get; set; }
		
		void LateUpdate()
		{
			if (!_isAttracted)
			{
				return;
			}
			transform.position = Vector3.MoveTowards(transform.position, _magnet.transform.position, Time.deltaTime * (_actualSpeed + gameProgressData.playerSpeed));
			// Acceleration is added per frame, not per second: with 5.0 and 0.2, the base speed
			// after 10 frames is 7.0.
			_actualSpeed += acceleration;
		}

		public void AttractedBy(Magnet magnet)
		{
			if (_isAttracted)
			{
				return;
			}
			_magnet = magnet;
			_actualSpeed = initialSpeed;
			_isAttracted = true;
		}

		public void ResetState()
		{
			_actualSpeed = 0;
			_isAttracted = false;
			_magnet = null;
		}

		void OnEnable()
		{
			ResetState();
		}
	}
}
