/*
 * Gives a character a jump set by its height and total time: Jump sets an upward start velocity,
 * and the gravity property supplies the matching downward acceleration, recomputed whenever
 * duration or height changes. isJumping stays true until the owner calls JumpEnded.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

namespace net.fendenor.mobile.evliya
{
	[RequireComponentNicelyAttribute(typeof(Rigidbody2D))]
	[RequireComponentNicelyAttribute(typeof(Character))]
	public class JumpBehaviour : EvliyaBaseView
	{	
		[SerializeField]
		private float _duration = 1; // in seconds
		[SerializeField]
		private float _height = 5; // single jump height

		private bool _isJumping;

		private Vector3 _gravity = Vector3.zero;

		public float duration {
			get {return _duration;}
			set {
				_duration = value;
				_gravity = GravityVectorWithTimeAndHeight(_duration, _height);
			}
		}

		public float height {
			get {return _height;}
			set {
				_height = value;
				_gravity = GravityVectorWithTimeAndHeight(_duration, _height);
			}
		}

		public Vector3 gravity {
			get {return _gravity;}
		}

		public bool isJumping {get {return _isJumping;}}

		protected override void Awake()
		{
			base.Awake();
			_gravity = GravityVectorWithTimeAndHeight(_duration, _height);
		}

		public void Jump()
		{	
			float jumpStartVelocity = StartVelocityWithTimeAndHeight(_duration, _height);

			rigidbody2D.velocity = new Vector2(0, jumpStartVelocity);

			_isJumping = true;
		}

		public void JumpEnded() {
			_isJumping = false;
		}

		/// <summary>
		/// With start velocity 4h/T and gravity 8h/T², the apex comes at T/2 and peaks at h; the
		/// defaults h=5 and T=1 give velocity 20 and gravity -40, peaking at 5 after 0.5 seconds.
		/// </summary>
		public static Vector3 GravityVectorWithTimeAndHeight(float jumpDuration, float jumpHeight)
		{
			return new Vector3(0f, jumpHeight * 8f / Mathf.Pow(jumpDuration, 2f), 0f) * -1f;
		}

		public static float StartVelocityWithTimeAndHeight(float jumpDuration, float jumpHeight)
		{
			return (jumpHeight * 4f) / jumpDuration;
		}

	}
}
