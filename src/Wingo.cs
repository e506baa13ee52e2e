/*
 * Flying booster that can carry the hero. The first time it becomes visible while not running, it
 * moves up one level in the hierarchy and runs WingoStateLoop. It first drifts until it is no more
 * than 1.46715 units ahead of the hero, then flies at player speed for up to idleDuration. After
 * that it either carries a held hero until WingoBoosterOverSignal releases them and flies off, or
 * drifts out of view if it was never collected. Either way it then pools itself. Meanwhile
 * FixedUpdate adds a sine bob, and up or down swipes move a carried flight between three heights.
 */
using System;
using System.Collections;
using UnityEngine;
using strange.extensions.mediation.impl;

namespace net.fendenor.mobile.evliya
{
	public class Wingo : Booster
	{
		public Transform feet;
		public GameObject particleSystemObject;
		public AudioClip flyClip;

		/// <summary>
		/// Places the held player 0.89 units left of the feet.
		/// </summary>
		private Vector3 _playerOffset = new Vector3(-0.89f, 0f, 0f);
		/// <summary>
		/// The world heights a carried flight can settle on. Swipes step between neighbouring
		/// entries.
		/// </summary>
		private float[] _flyPositionsY = new float[] { 1.84f, 4.67f, 7.31f };
		public float oscillationSpeed = 100;
		public float oscillationRange = 0.5f;
		public float idleDuration = 6;
		public float verticalFlyDuration = 0.2f;

		private Transform _player = null;
		private int _flyIndex = 0;
		private bool _isVisible = false;
		private bool _isActive = false;
		private float _previousOscillation = 0;
		private float _oscillationAngle = 0;

		public override Type type {
			get { return Type.WINGO; }
		}
		
		[Inject]
		public IObjectPool<Wingo> objectPool { get; set; }

		[Inject]
		public GameProgressData gameProgressData { get; set; }

		[Inject]
		public WingoBoosterOverSignal wingoBoosterOverSignal { get; set; }

		[Inject]
		public SwipeSignal swipeSignal { get; set; }

		[Inject]
		public UISoundManager uiSoundManager { get; set; }

		protected override void Start()
		{
			base.Start();
			wingoBoosterOverSignal.AddListener(OnWingoBoosterOver);
			swipeSignal.AddListener(OnSwipe);
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			// The signals can be unset on an object that was never injected.
			if(wingoBoosterOverSignal != null)
				wingoBoosterOverSignal.RemoveListener(OnWingoBoosterOver);
			if(swipeSignal != null)
				swipeSignal.RemoveListener(OnSwipe);
		}

		private void FixedUpdate()
		{
			// Only the change in the sine offset is applied, so the bob adds to other movement
			// instead of overwriting y. At speed 100 and a 0.02 fixed step, the angle grows 2
			// degrees per step, making a cycle about 3.6 seconds long.
			float newOscillation = Mathf.Sin(_oscillationAngle * Mathf.Deg2Rad) * oscillationRange;
			transform.position += new Vector3(0, newOscillation - _previousOscillation, 0);
			_previousOscillation = newOscillation;
			_oscillationAngle += oscillationSpeed * Time.fixedDeltaTime;
			if (_oscillationAngle > 360)
			{
				_oscillationAngle = 0;
			}
		}
		
		void OnBecameVisible() 
		{
			// Both flags keep a second state loop from starting while one is running.
			if (!_isVisible && !_isActive)
			{
				_isVisible = true;
				// Reparenting to the grandparent lets the Wingo move on its own, independent of
				// its former parent.
				transform.parent = transform.parent.parent;
				StartCoroutine(WingoStateLoop());
			}
		}
		
		void OnBecameInvisible() 
		{
			_isVisible = false;
		}
		
		private void OnWingoBoosterOver()
		{
			ReleasePlayer();
		}

		private void OnSwipe(SwipeDirection direction)
		{
			// Swipes only matter while a player is held.
			if (_player == null)
			{
				return;
			}
			if (direction == SwipeDirection.Up)
			{
				// Steps stop at the top and bottom heights, and directions other than up and down
				// are ignored.
				if (_flyIndex >= _flyPositionsY.Length - 1)
				{
					return;
				}
				_flyIndex++;
			}
			else if (direction == SwipeDirection.Down)
			{
				if (_flyIndex <= 0)
				{
					return;
				}
				_flyIndex--;
			}
			else
			{
				return;
			}
			StartCoroutine(FlyToPositionY(_flyPositionsY[_flyIndex], verticalFlyDuration));
		}

		/// <summary>
		/// Searches for the height nearest the current y. At y 5.5 the distances are 3.66, 0.83 and
		/// 1.81, so the result is index 1.
		/// </summary>
		private int ClosestFlyPositionIndex()
		{
			float minDistance = 999f;
			int flyPositionIndex = 0;
			
			for (int i = 0; i < _flyPositionsY.Length; ++i)
			{
				float distance = Mathf.Abs(transform.position.y - _flyPositionsY[i]);
				if (distance < minDistance)
				{
					minDistance = distance;
					flyPositionIndex = i;
				}
			}

			return flyPositionIndex;
		}

		public void Hold(Transform player)
		{
			_player = player;
			// Snaps the player to the feet plus the offset. FlyWithPlayer repeats this on every
			// fixed step.
			_player.position = new Vector3(feet.position.x, feet.position.y, _player.position.z) + _playerOffset;
		}

		public void ReleasePlayer()
		{
			_player = null;
		}

		private IEnumerator WingoStateLoop()
		{
			_isActive = true;
			yield return StartCoroutine(ApproachPlayer(gameProgressData.hero.transform));
			yield return StartCoroutine(FlyIdle(idleDuration));
			// _player is non-null here only if Hold ran, as OnCollect does, and no release has
			// happened yet.
			if (_player != null)
			{
				yield return StartCoroutine(FlyWithPlayer());
				yield return StartCoroutine(FlyAway());
			}
			else
			{
				yield return StartCoroutine(LeaveScene());
			}
			_isActive = false;
			// _isActive is cleared before pooling so that a reused Wingo can start a new loop.
			objectPool.PoolReusable(this);
		}

		private IEnumerator ApproachPlayer(Transform player)
		{
			while (transform.position.x > player.position.x + 1.46715f)
			{
				transform.position += new Vector3(gameProgressData.playerSpeed * 0.6f, 0, 0) * Time.fixedDeltaTime;
				yield return new WaitForFixedUpdate();
			}
		}

		private IEnumerator FlyIdle(float duration)
		{
			float timeElapsed = 0;
			// Idling ends early once a player is held or the Wingo leaves view.
			while(timeElapsed < duration && _player == null && _isVisible)
			{
				transform.position += new Vector3(gameProgressData.playerSpeed, 0, 0) * Time.fixedDeltaTime;
				timeElapsed += Time.fixedDeltaTime;
				yield return new WaitForFixedUpdate();
			}
		}

		private IEnumerator FlyWithPlayer()
		{
			// Sound plays only when UI audio is on, but it is stopped after the release either
			// way.
			if(uiSoundManager.playAudio)
				audio.Play();
			particleSystemObject.SetActive(true);
			// Runs until ReleasePlayer, triggered by WingoBoosterOverSignal, clears _player.
			while (_player != null)
			{
				transform.position += new Vector3(gameProgressData.playerSpeed * 2, 0, 0) * Time.fixedDeltaTime;
				_player.position = new Vector3(feet.position.x, feet.position.y, _player.position.z) + _playerOffset;
				yield return new WaitForFixedUpdate();
			}
			audio.Stop();
			particleSystemObject.SetActive(false);
		}

		private IEnumerator FlyAway()
		{
			while (_isVisible)
			{
				transform.position += new Vector3(gameProgressData.playerSpeed * 2, 0, 0) * Time.fixedDeltaTime;
				yield return new WaitForFixedUpdate();
			}
		}

		private IEnumerator LeaveScene()
		{
			// With the collider off, the Wingo can no longer be collected while it leaves.
			collider2D.enabled = false;
			while (_isVisible)
			{
				transform.position += new Vector3(gameProgressData.playerSpeed * 0.5f, 0, 0) * Time.fixedDeltaTime;
				yield return new WaitForFixedUpdate();
			}
		}

		private IEnumerator FlyToPositionY(float newY, float duration)
		{
			float initialY = transform.position.y;
			float timeElapsed = 0;
			while (timeElapsed < duration)
			{
				// Interpolates linearly over elapsed fixed time. With a duration of 0.2 and a 0.02
				// step this takes about 10 steps, and the final line then lands exactly on newY.
				float tNormalized = timeElapsed / duration;
				float currentY = Mathf.Lerp(initialY, newY, tNormalized);
				transform.position = new Vector3(transform.position.x, currentY, transform.position.z);
				timeElapsed += Time.fixedDeltaTime;
				yield return new WaitForFixedUpdate();
			}
			transform.position = new Vector3(transform.position.x, newY, transform.position.z);
		}

		public override void OnCollect()
		{
			// If the hero is already flying, the Wingo goes straight back to the pool. Otherwise
			// it disables its collider, holds the hero and moves to the nearest height.
			if (gameProgressData.hero.stateController.currentState.type != State.StateType.FLY)
			{
				collider2D.enabled = false;
				Hold(gameProgressData.hero.transform);
				int closestPositionIndex = ClosestFlyPositionIndex();
				StartCoroutine(FlyToPositionY(_flyPositionsY[closestPositionIndex], verticalFlyDuration));
				// Setting the index here makes later swipes step from the height just chosen.
				_flyIndex = closestPositionIndex;
			}
			else
			{
				objectPool.PoolReusable(this);
			}
		}

		public override void PrepareForPool()
		{
		}
		
		public override void PrepareForReuse()
		{
			// Clears the flags that OnBecameVisible and the state loop check. It also re-enables
			// the collider turned off by OnCollect or LeaveScene.
			_player = null;
			_isVisible = false;
			_isActive = false;
			collider2D.enabled = true;
		}
		
		public override void RecycleSelf()
		{
			objectPool.PoolReusable(this);
		}
		
		public override string boosterName {
			get {
				return localizationManager.GetLocalizedString("WingoBooster");
			}
		}
		
		public override string boosterDescription {
			get {
				return localizationManager.GetLocalizedString("WingoBoosterDescription");
			}
		}
	}
}
