/*
 * Runs the player character: state changes from the injected state controller become calls on the
 * hero's run, jump, roll, shoot, magnet, shield and particle components. World-interactor,
 * weapon-target and booster events feed damage and booster effects. Each frame, Update compares
 * grounding and vertical velocity with values cached on the previous frame to dispatch grounded
 * and apex signals. It then corrects fall-through, records achievement actions, toggles one-way
 * platform colliders and refreshes the cache. Damage lowers life through a clamped setter, and
 * reaching zero only dispatches a signal; respawn, roll and fly behaviour follow when the
 * controller reports the matching state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using strange.extensions.signal.impl;
using UnityEngine;

namespace net.fendenor.mobile.evliya
{
	public class Hero : Character
	{	
		// Signals 
		[Inject]
		public StateChangedSignal stateChangedSignal { get; set; }

		[Inject]
		public GroundedChangedSignal groundedChangedSignal { get; set; }

		[Inject]
		public VerticalVelocityBelowZeroSignal verticalVelocityBelowZeroSignal { get; set; }

		[Inject]
		public SlideEndSignal slideEndSignal { get; set; }

		[Inject]
		public PlayerLifeZeroSignal playerLifeZeroSignal { get; set; }

		[Inject]
		public PlayerDidPerformActionSignal playerDidPerformActionSignal { get; set; }

		[Inject]
		public WingoBoosterOverSignal wingoBoosterOverSignal { get; set; }
		
		[Inject]
		public PlayerDidFallDownSignal playerDidFallDownSignal {get; set;}

		[Inject]
		public CollectibleCollectedSignal collectibleCollectedSignal {get; set;}

		[Inject]
		public PlayerLostLifeSignal playerLostLifeSignal { get; set; }

		[Inject]
		public ShowEndGamePopupsSignal showEndGamePopupsSignal { get; set; }

		[Inject]
		public ConfigurationChangedSignal configurationChangedSignal { get; set; }
		
		[Inject]
		public IStateController stateController { get; set; }

		[Inject]
		public GameProgressData gameProgressData { get; set; }

		[Inject]
		public UISoundManager uiSoundManager { get; set; }
		
		[Inject]
		public CharacterManager characterManager { get; set; }
		
		// Exposed public properties
		public LayerMask groundLayer {
			get {return _groundLayer;}
		}

		/// <summary>
		/// Filled from the current character's life value in Start, lowered only through
		/// SetCurrentLife, which never lets it drop below zero, and refilled on respawn.
		/// </summary>
		public int currentLife { get; private set; }
		/// <summary>
		/// Set when the die animation ends or the roll booster runs out, and cleared on roll start
		/// and respawn; while true it also cuts short any run-speed lerp in SetRunSpeedInDuration.
		/// </summary>
		public bool isDead {get; set;}

		public BoosterBehaviour boosters {get; private set;}
		public RunBehaviour runScript {get; private set;}

		public float speedIncreaseIntervalInSec = 30f;
		public float speedIncreaseStep = 0.5f;

		// Timings
		public float immortalDuration = 6f;
		public float wingoImmortalDuration = 2f;

		public float slideDuration = 0.6f;

		public GameObject immortalGroundPrefab;

		public SpriteRenderer shadow;
		public GameObject rollParticleObject;

		public AudioClip hitWallClip;

		// Attributes
		private int _minLife, _maxLife;

		// Components
		private JumpBehaviour _jumpScript;
		private WorldInteractor _worldInteractor;
		private ShootBehaviour _shootScript;
		private AnimationBehaviour _animationScript;
		private ParticleSystem _particleSystem;
		private CircleCollider2D _circleCollider;
		private Magnet _magnetScript;
		private Shield _shieldScript;
		private Collector _collectorScript;
		private RollBehaviour _rollScript;
		private AudioBehaviour _audioScript;
		private GoldCollectionParticleSystem _goldCollectionParticleSystemScript;

		// Cache
		private bool _cacheIsGrounded;
		private Vector2 _cacheVelocity = Vector2.zero;

		private Vector3 _previousPosition = Vector3.zero;

		/// <summary>
		/// Achievement actions waiting to be reported, keyed by the obstacle or enemy transform the
		/// hero jumped over or slid under; one entry per transform, the latest action wins, and the
		/// map is flushed when the RUN state begins.
		/// </summary>
		private Dictionary<Transform, Achievement.Action> _actionOverInteractables = new Dictionary<Transform, Achievement.Action>();
		private float _initialRunSpeed;

		private bool _isImmortal;
		private ImmortalGround _immortalGround;

		/// <summary>
		/// Run speed saved by StopRunningImmediately or StopRunningGradually and written back to
		/// the run behaviour by OnRespawn; it stays at zero until one of them runs.
		/// </summary>
		private float _previousRunSpeed;

		/// <summary>
		/// Maps an interactable's tag to the achievement target reported for it; it holds only the
		/// Obstacle and Enemy tags, which are the only tags CheckInteractableForAction records.
		/// </summary>
		private Dictionary<string, Achievement.Target> achievementTargetDic;
		private Sprite _sprite;

		#region MonoBehaviour methods

		/// <summary>
		/// Combined with the ground layer for the achievement raycasts, so those rays can stop on
		/// platforms as well as on obstacles and enemies.
		/// </summary>
		[SerializeField]
		LayerMask _interactablesLayer;

		/// <summary>
		/// Injection must already have filled the signal and data properties here, since they are
		/// used at once; subscribing to the world interactor, boosters and weapon target here
		/// routes hits and booster events from the first frame on.
		/// </summary>
		protected override void Awake ()
		{
			base.Awake();

			isDead = false;

			// Registers this hero for other code reading gameProgressData; OnDestroy sets it back
			// to null.
			gameProgressData.hero = this;
			
			stateChangedSignal.AddListener(OnStateChange);
			collectibleCollectedSignal.AddListener(OnCollect);
			configurationChangedSignal.AddListener(OnConfigurationChange);

			_particleSystem = GetComponentInChildren<ParticleSystem>();
			_sprite = GetComponent<SpriteRenderer>().sprite;

			// Component setup
			runScript = GetComponent<RunBehaviour>();
			_jumpScript = GetComponent<JumpBehaviour>();
			_shootScript = GetComponent<ShootBehaviour>();
			_animationScript = GetComponent<AnimationBehaviour>();
			_circleCollider = GetComponent<CircleCollider2D>();
			_magnetScript = GetComponentInChildren<Magnet>();
			_shieldScript = GetComponentInChildren<Shield>();
			_collectorScript = GetComponentInChildren<Collector>();
			_rollScript = GetComponentInChildren<RollBehaviour>();
			_audioScript = GetComponent<AudioBehaviour>();
			_goldCollectionParticleSystemScript = GetComponentInChildren<GoldCollectionParticleSystem>();

			boosters = GetComponent<BoosterBehaviour>();

			// World Interaction setup
			_worldInteractor = GetComponentInChildren<WorldInteractor>();
			_worldInteractor.OnHitObstacle += OnHitObstacle;
			_worldInteractor.OnHitEnemy += OnHitEnemy;
			_worldInteractor.OnHitKarga += OnHitKarga;

			_shootScript.shooterInteractorCollider = _worldInteractor.collider2D;

			// Boosters setup
			boosters.OnBoosterActivated += HandleOnBoosterActivated;
			boosters.OnBoosterDeactivated += HandleOnBoosterDeactivated;

			GetComponentInChildren<WeaponTarget>().OnHit += OnHitByWeapon;

			achievementTargetDic = new Dictionary<string, Achievement.Target>();
			achievementTargetDic.Add("Obstacle",Achievement.Target.OBSTACLE);
			achievementTargetDic.Add("Enemy",Achievement.Target.ENEMY);

			rigidbody2D.interpolation = RigidbodyInterpolation2D.None;
		}

		/// <summary>
		/// Runs after the Awake calls, so the jump behaviour has already computed its gravity. Life
		/// starts full: with a character life value of 3, _maxLife and currentLife are both 3 and
		/// _minLife is 0.
		/// </summary>
		protected override void Start ()
		{
			base.Start();

			_minLife = 0;
			_maxLife = characterManager.currentCharacter.life.currentValue;
			currentLife = _maxLife;

			gravity = _jumpScript.gravity;

			_initialRunSpeed = runScript.runSpeed;
			
			gameProgressData.playerSpeedIncreaseRatio = 1f;

			// Caching before interaction starts keeps the first Update from comparing against
			// default values.
			UpdateCache();
			_worldInteractor.StartInteracting();
		}

		[Inject]
		public SpawnKargaSignal spawnKargaSignal {get; set;}

		/// <summary>
		/// Change detection here relies on the cache from the previous frame, so UpdateCache must
		/// stay the last call; moving it earlier would make every comparison see no change.
		/// </summary>
		void Update ()
		{
			if(_cacheIsGrounded != isGrounded) {
				groundedChangedSignal.Dispatch(isGrounded);
			}

			// Fires once when the hero stops rising: last frame's vertical velocity was positive
			// and this frame's is zero or negative, e.g. 0.3 then -0.1.
			if(_cacheVelocity.y > 0f) {
				if(rigidbody2D.velocity.y <= 0f) {
					verticalVelocityBelowZeroSignal.Dispatch();
				}
			}

			// Special case to check when dropping off of a platform to fall
			if(isGrounded && stateController.currentState.type != State.StateType.RUN 
				&& stateController.currentState.type != State.StateType.SLIDE) {

				// Unlike the change check above, this fires on every frame the hero is grounded in
				// any state other than RUN or SLIDE, so a state that missed the change edge still
				// hears about landing.
				groundedChangedSignal.Dispatch(isGrounded);
			}

			if(_jumpScript.isJumping && isGrounded) {
				_jumpScript.JumpEnded();
			}

			// Fall correction runs first so the platform colliders are toggled against the
			// corrected position.
			PerformLowFPSCorrection();
			PerformActionCheck();
			DisableUpperPlatformCollider();
			EnableLowerPlatformCollider();
			UpdateCache();
		}

		protected override void OnDestroy() {
			base.OnDestroy();
			stateChangedSignal.RemoveListener(OnStateChange);
			collectibleCollectedSignal.RemoveListener(OnCollect);
			configurationChangedSignal.RemoveListener(OnConfigurationChange);

			gameProgressData.hero = null;
		}

		/// <summary>
		/// Turns the first ground platform within 20 units above the hero into a trigger so the
		/// hero can rise through it; EnableLowerPlatformCollider makes it solid again once it is
		/// underneath.
		/// </summary>
		void DisableUpperPlatformCollider()
		{
			Platform platformAbove = GetPlatformAbove();
			if(platformAbove) {
				platformAbove.collider2D.isTrigger = true;
			}
		}

		/// <summary>
		/// Makes the ground platform within 1 unit below solid again once the feet are above a
		/// point 0.2 below its position: feet at 1.0 and a platform at 1.1 give 1.2 &gt; 1.1, so it
		/// turns solid. The platform being jumped down through is skipped; when a different
		/// platform below turns solid, the jump-down record is cleared.
		/// </summary>
		void EnableLowerPlatformCollider()
		{
			Platform platformBelow = GetPlatformBelow();
			if(platformBelow) {
				if(_jumpDownPlatform == null) {
					if(_feetPositionY + 0.2f > platformBelow.transform.position.y) {
						platformBelow.collider2D.isTrigger = false;
					}
				} else if (_jumpDownPlatform != platformBelow) {
					if(_feetPositionY + 0.2f > platformBelow.transform.position.y) {
						platformBelow.collider2D.isTrigger = false;
						_jumpDownPlatform = null;
					}
				}
			}
		}
		
		/// <summary>
		/// Checks on the previous state run first: leaving RUN clears the run particles, and
		/// leaving SLIDE may end the slide effect before the new state's setup runs. The shadow
		/// shows only in RUN and SLIDE.
		/// </summary>
		void OnStateChange(State newState)
		{
			if(stateController.previousState.type == State.StateType.RUN) {
				_particleSystem.Clear();
			}

			if(stateController.previousState.type == State.StateType.SLIDE) {
				SlideEnded();
			}

			if(stateController.currentState.type == State.StateType.RUN || stateController.currentState.type == State.StateType.SLIDE) {
				shadow.enabled = true;
			} else {
				shadow.enabled = false;
			}

			switch(newState.type)
			{
				case State.StateType.IDLE:
					runScript.StopRunning();
					break;
				case State.StateType.RUN:
					FireInteractableActionsIfAny();
					// Entering RUN from DIE or ROLL counts as a respawn, which restores life and
					// the saved run speed before running starts again; pending jump or slide
					// achievements are reported first.
					if(stateController.previousState.type == State.StateType.DIE || stateController.previousState.type == State.StateType.ROLL) {
						OnRespawn();
					} 

					runScript.StartRunning();
					break;
				case State.StateType.JUMP:
					_jumpScript.Jump();
					playerDidPerformActionSignal.Dispatch(Achievement.Action.JUMP, Achievement.Target.NONE);
					break;
				case State.StateType.DOUBLE_JUMP:
					_jumpScript.Jump();
					playerDidPerformActionSignal.Dispatch(Achievement.Action.DOUBLE_JUMP, Achievement.Target.NONE);
					break;
				case State.StateType.JUMP_DOWN:
					// Only a platform within 1 unit below becomes a trigger; with none there,
					// nothing changes and no achievement is reported. The platform stays
					// remembered so EnableLowerPlatformCollider does not turn it solid while the
					// hero falls through it.
					_jumpDownPlatform = GetPlatformBelow();
					if(_jumpDownPlatform != null) {
						_jumpDownPlatform.collider2D.isTrigger = true;
						playerDidPerformActionSignal.Dispatch(Achievement.Action.JUMP_DOWN, Achievement.Target.NONE);
					}
					break;
				case State.StateType.SLIDE:
					Slide();
					playerDidPerformActionSignal.Dispatch(Achievement.Action.SLIDE, Achievement.Target.NONE);
					break;
				// Flying stops running, gravity and physics contact; hits that still arrive in FLY
				// are ignored by the hit handlers, except that OnHitEnemy kills the enemy.
				case State.StateType.FLY:
					runScript.StopRunning();
					isGravityEnabled = false;
					rigidbody2D.velocity = Vector2.zero;
					collider2D.enabled = false;
					break;
				case State.StateType.FALL:
					// Only a fall that follows FLY restores running, gravity and the collider; a
					// fall from a jump leaves them as they are.
					if(stateController.previousState.type == State.StateType.FLY) {
						runScript.StartRunning();
						isGravityEnabled = true;
						collider2D.enabled = true;
					}
					break;
				// Roll clears active boosters, stops world interaction and physics, turns off the
				// magnet and hands movement to RollBehaviour, then starts the roll booster, whose
				// end later brings up the end-game popups.
				case State.StateType.ROLL:
					boosters.DisableAllBoosters(true);
					Camera.main.GetComponent<CameraSlowFollow>().trackingEnabled = true;
					isDead = false;
					runScript.StopRunning();
					_worldInteractor.StopInteracting();
					_collectorScript.LimitCollection(new Collectible.Type[1]);
					_magnetScript.Enable(false);
					isGravityEnabled = false;
					rigidbody2D.velocity = Vector2.zero;
					collider2D.enabled = false;
					rollParticleObject.SetActive(true);
					_rollScript.StartRolling();
					boosters.ActivateRollBooster();
					break;
				case State.StateType.DIE:
					_collectorScript.LimitCollection(new Collectible.Type[1]);
					boosters.DisableAllBoosters(false);
					break;
			}
		}

		#endregion
		
		/// <summary>
		/// Ignored while flying; otherwise the hit costs 2 life and, with forceDie set, gets
		/// through an active shield.
		/// </summary>
		void OnHitObstacle(Obstacle obstacle)
		{	
			if(stateController.currentState.type == State.StateType.FLY) {
				return;
			}

			// A SHORT obstacle, or any obstacle hit in the air, plays the enemy-hit animation;
			// only other obstacle types hit on the ground play the obstacle-hit animation.
			if(obstacle.type == Obstacle.Type.SHORT || !isGrounded) {
				_animationScript.animator.SetBool("didHitEnemy", true);
				_animationScript.animator.SetBool("didHitObstacle", false);
			} else {
				_animationScript.animator.SetBool("didHitEnemy", false);
				_animationScript.animator.SetBool("didHitObstacle", true);
			}

			audio.PlayOneShot(hitWallClip);
			TakeDamage(obstacle.transform.localPosition, 2, true);
		}

		void OnHitEnemy(Enemy enemy)
		{	
			if(stateController.currentState.type == State.StateType.FLY) {
				// Passing the enemy's own current life as damage means the flying hero takes no
				// damage while the enemy loses all its life.
				enemy.TakeDamage(enemy.currentLife); // instantly kill
				return;
			}

			_animationScript.animator.SetBool("didHitEnemy", true);
			_animationScript.animator.SetBool("didHitObstacle", false);

			TakeDamage(enemy.transform.localPosition,enemy.damage, false);
		}

		void OnHitKarga(Transform kargaTransform)
		{
			if(stateController.currentState.type == State.StateType.FLY) {
				return;
			}

			_animationScript.animator.SetBool("didHitEnemy", true);
			_animationScript.animator.SetBool("didHitObstacle", false);

			// Damage equals the hero's current life, so a hit always brings life to zero unless
			// the shield blocks it; the karga's world position is converted into the current level
			// slice's local space for the lost-life signal.
			TakeDamage(gameProgressData.currentLevelSlice.transform.InverseTransformPoint(kargaTransform.position),currentLife, false);
		}

		/// <summary>
		/// Called when the die animation finishes; the popup signal gets true here, while the roll
		/// booster ending sends false.
		/// </summary>
		void OnDieAnimationEnd()
		{	
			isDead = true;

			showEndGamePopupsSignal.Dispatch(true);
		}

		/// <summary>
		/// Refills life and lifts the collection limit set by DIE or ROLL; the roll-specific steps
		/// undo what the ROLL case turned off.
		/// </summary>
		void OnRespawn() {
			currentLife = _maxLife;
			isDead = false;
			_collectorScript.ClearLimit();

			if(stateController.previousState.type == State.StateType.ROLL) {
				_worldInteractor.StartInteracting();
				_magnetScript.Disable();
				isGravityEnabled = true;
				rigidbody2D.velocity = Vector2.zero;
				collider2D.enabled = true;
				rollParticleObject.SetActive(false);
				_rollScript.StopRolling();
			}

			// Written back before StartRunning so running resumes at the speed saved when the hero
			// stopped.
			runScript.runSpeed = _previousRunSpeed;
			runScript.StartRunning();
			Camera.main.GetComponent<CameraSlowFollow>().trackingEnabled = true;
		}

		void OnCollect(Collectible collectible) {
			audio.PlayOneShot(collectible.collectClip);
		}

		void UpdateCache()
		{
			_cacheIsGrounded = isGrounded;
			_cacheVelocity = rigidbody2D.velocity;
			_previousPosition = transform.position;
		}

		/// <summary>
		/// Touching a collider tagged FallTrigger stops running and deals the hero's full current
		/// life with forceDie, so the shield cannot save a fall; the position sent is the hero's
		/// own, in the level slice's local space.
		/// </summary>
		void OnCollisionEnter2D(Collision2D collision)
		{
			if(collision.gameObject.CompareTag("FallTrigger")) {
				_animationScript.animator.SetBool("didHitEnemy", true);
				_animationScript.animator.SetBool("didHitObstacle", false);

				runScript.StopRunning();
				playerDidFallDownSignal.Dispatch();
				TakeDamage(
					gameProgressData.currentLevelSlice.transform.InverseTransformPoint(transform.position), 
					currentLife, true);
			}
		}

		// calls via animation events
		void FootDown()
		{
			if(_particleSystem.enableEmission) {
				_particleSystem.Emit(1);
			}

			_audioScript.OnFootDown();
		}

		/// <summary>
		/// The camera's death animation gets the run speed before StopRunningImmediately saves it
		/// and stops the run, so both use the speed the hero died at.
		/// </summary>
		void OnDieBackwards() {
			Camera.main.GetComponent<CameraSlowFollow>().trackingEnabled = false;
			Camera.main.GetComponent<CameraSlowFollow>().PlayDeathAnimation(runScript.runSpeed);

			StopRunningImmediately();
		}

		void OnConfigurationChange(Configuration newConfig) {
			
		}

		/// <summary>
		/// Ground level is fixed at 0, so jumping down is allowed only when the pivot is more than
		/// one sprite height above it, e.g. height 1.28 needs y above 1.28.
		/// </summary>
		public bool CanJumpDown()
		{
			float groundLevelY = 0f;
			return transform.position.y > groundLevelY + height;
		}

		void HandleOnBoosterActivated(Collectible.Type type)
		{	
			switch(type)
			{
				case Collectible.Type.MAGNET:
					_magnetScript.Enable(true);
					break;
				case Collectible.Type.SHIELD:
					_shieldScript.Activate();
					break;
				case Collectible.Type.GOLDEN_AXE:
					_shootScript.shootGoldenAxe = true;
					break;
			}
		}

		void HandleOnBoosterDeactivated(Collectible.Type type)
		{
			switch(type)
			{
				case Collectible.Type.MAGNET:
					_magnetScript.Disable();
					break;
				case Collectible.Type.SHIELD:
					_shieldScript.Deactivate();
					break;
				case Collectible.Type.GOLDEN_AXE:
					_shootScript.shootGoldenAxe = false;
					break;
				case Collectible.Type.WINGO:
					// When the wingo booster ends, the hero gets wingoImmortalDuration seconds of
					// immortality, 2 by default.
					wingoBoosterOverSignal.Dispatch();

					BecomeImmortal(wingoImmortalDuration);
					break;
				case Collectible.Type.ROLL:
					// When the roll booster runs out, the hero is marked dead without ending the
					// game, and the popups get false, unlike the true sent after the die
					// animation.
					gameProgressData.didGameEnd = false;
					isDead = true;

					showEndGamePopupsSignal.Dispatch(false);
					break;
			}
		}

		/// <summary>
		/// Membership is tested with a freshly built ROLL entry, so the match relies on how
		/// ActiveBooster compares for equality; unlike HasDoubleScoreBooster, isEnabled is not
		/// checked.
		/// </summary>
		public bool HasRollBooster() {
			var rollBooster = new BoosterBehaviour.ActiveBooster(Collectible.Type.ROLL);
			return boosters.activeBoosters.Contains(rollBooster);
		}

		public bool HasDoubleScoreBooster()
		{
			foreach (BoosterBehaviour.ActiveBooster booster in boosters.activeBoosters)
			{
				if(booster.type == Collectible.Type.DOUBLE_SCORE && booster.isEnabled)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Places the hero just above a platform at y = platform y + (radius - collider center y) +
		/// 0.35 + 0.05; with center y -0.5, radius 0.4 and a platform at 2, that is 2 + 0.9 + 0.35
		/// + 0.05 = 3.3.
		/// </summary>
		void ResetPlayerPositionToPlatform(Transform platform)
		{
			float centerToReal = -_circleCollider.center.y + _circleCollider.radius;
			float platformHeight = 0.35f;
			const float extra = 0.05f;

			transform.position = new Vector3(transform.position.x, 
				platform.position.y + centerToReal + platformHeight + extra, 
				transform.position.z);
		}

		// platform that hero is on
        Platform _platformBelow;

		/// <summary>
		/// A fast fall over a long frame can carry the hero past a platform in one step. During
		/// FALL or JUMP_DOWN, the platform found on the previous frame is checked before the new
		/// search, because once the hero is below it, the downward ray can no longer find it.
		/// </summary>
		void PerformLowFPSCorrection() {
			// if falling down or jumping down	
			if(stateController.currentState.type == State.StateType.FALL || stateController.currentState.type == State.StateType.JUMP_DOWN) {

				// if passed below through platform
				float playerBottomPoint = transform.position.y + _circleCollider.center.y;
				// The bottom point here is the pivot plus the collider center's y offset; dropping
				// below the remembered platform's position snaps the hero back onto it with zero
				// vertical speed.
				if(_platformBelow != null && playerBottomPoint < _platformBelow.transform.position.y) {

					// reset player position
					ResetPlayerPositionToPlatform(_platformBelow.transform);

					// reset player falling velocity
					rigidbody2D.velocity = new Vector2(rigidbody2D.velocity.x, 0f);
				}
			
				// Searches 10 units down instead of the default 1, so a platform is still
				// remembered while the hero is well above it.
				_platformBelow = GetPlatformBelow(10f);
			} else {
				_platformBelow = null;
			}
		}

		void StopRunningImmediately() {
			_previousRunSpeed = runScript.runSpeed;
			runScript.StopRunning();
		}

		/// <summary>
		/// Eases the run speed to zero over duration seconds, then writes the starting speed back
		/// to the run behaviour before stopping it, so the behaviour keeps its old speed value
		/// while stopped.
		/// </summary>
		void StopRunningGradually(float duration) {
			_previousRunSpeed = runScript.runSpeed;

			float initialRunSpeed = runScript.runSpeed;

			StartCoroutine(SetRunSpeedInDuration(0, duration, delegate {
				runScript.runSpeed = initialRunSpeed;
				runScript.StopRunning();
			}));
		}

		/// <summary>
		/// Coroutine that lerps run speed once per frame; from 8 to 0 over 1 second, it reaches 4
		/// at 0.5 seconds. It ends early if isDead turns true, but either way it finishes by
		/// setting newSpeed and calling completion.
		/// </summary>
		IEnumerator SetRunSpeedInDuration(float newSpeed, float duration, Action completion) {
			float timeElapsed = 0;
			float initialSpeed = runScript.runSpeed;

			while(timeElapsed < duration && !isDead) {
				float tNormalized = timeElapsed / duration;
				runScript.runSpeed = Mathf.Lerp(initialSpeed, newSpeed, tNormalized);
				timeElapsed += Time.deltaTime;
				yield return null;
			}

			runScript.runSpeed = newSpeed;
			completion();
		}

		/// <summary>
		/// Repeated calls while already immortal are ignored, so an earlier timer is not extended;
		/// world-interactor hits stay off until BecomeMortal runs via Invoke after duration
		/// seconds.
		/// </summary>
		public void BecomeImmortal (float duration) {
			if(!_isImmortal) {
				InstantiateImmortalGround();
				_worldInteractor.StopInteracting();
				animation.Play("Respawn");
				Invoke("BecomeMortal", duration);
				_isImmortal = true;
			}
		}

		public void BecomeMortal () {
			if(_isImmortal) {
				Destroy(_immortalGround.gameObject);
				_worldInteractor.StartInteracting();
				// Rewinds the Respawn clip and samples it before stopping, so the hero is left in
				// the clip's first pose rather than wherever playback was cut off.
				animation["Respawn"].time = 0;
				animation.Sample();
				animation.Stop();
				_isImmortal = false;
			}
		}

		/// <summary>
		/// The ground spawns at the hero's x and world y 0 and is parented to the hero's parent, so
		/// it does not follow the hero's transform; it receives the player transform instead.
		/// </summary>
		void InstantiateImmortalGround() {
			GameObject immortalGround = Instantiate(immortalGroundPrefab, new Vector3(transform.position.x, 0f, 0f), Quaternion.identity) as GameObject;
			immortalGround.transform.parent = transform.parent;
			_immortalGround = immortalGround.GetComponent<ImmortalGround>();
			_immortalGround.player = transform;
		}

		void Throw() {
			_shootScript.Shoot();		
		}

		/// <summary>
		/// Ignored while flying; otherwise it deals the weapon's damage, which an active shield
		/// blocks because forceDie stays false, and it plays the weapon's hit clip either way.
		/// </summary>
		void OnHitByWeapon (Weapon weapon) {	
			if(stateController.currentState.type == State.StateType.FLY) {
				return;
			}
		
			_animationScript.animator.SetBool("didHitEnemy", true);
			_animationScript.animator.SetBool("didHitObstacle", false);

			TakeDamage(gameProgressData.currentLevelSlice.transform.InverseTransformPoint(weapon.transform.position),weapon.damage, false);
			audio.PlayOneShot(weapon.hitClip);
		}

		/// <summary>
		/// While jumping, double-jumping or falling right after either, this looks down for
		/// something jumped over; while sliding, it looks up for something slid under.
		/// </summary>
		void PerformActionCheck() {
			if(
				stateController.currentState.type == State.StateType.JUMP || 
				(stateController.currentState.type == State.StateType.FALL && stateController.previousState.type == State.StateType.JUMP)

			) {
				CheckInteractableForAction(Achievement.Action.JUMP, -Vector2.up);
			}

			if(
				stateController.currentState.type == State.StateType.DOUBLE_JUMP ||
				(stateController.currentState.type == State.StateType.FALL && stateController.previousState.type == State.StateType.DOUBLE_JUMP)
			
			) {
				CheckInteractableForAction(Achievement.Action.DOUBLE_JUMP, -Vector2.up);
			}

			if(stateController.currentState.type == State.StateType.SLIDE) {
				CheckInteractableForAction(Achievement.Action.SLIDE, Vector2.up);
			}
		}

		void CheckInteractableForAction(Achievement.Action action,Vector2 checkDirection) {
			// Only the first hit within 20 units counts, so a platform between the hero and an
			// obstacle blocks the record; tags other than Obstacle or Enemy are ignored, matching
			// the keys of achievementTargetDic.
			RaycastHit2D hit = Physics2D.Raycast(transform.position, checkDirection, 20.0f,_groundLayer | _interactablesLayer);
			if(hit.collider != null) {
				if(hit.transform.CompareTag("Obstacle") || hit.transform.CompareTag("Enemy")) {
					// Remove and then Add replaces the earlier action, so a JUMP recorded earlier
					// over the same transform becomes DOUBLE_JUMP.
					if(_actionOverInteractables.ContainsKey(hit.transform)) {
						_actionOverInteractables.Remove(hit.transform);
					}

					_actionOverInteractables.Add(hit.transform,action);
				}
			}
		}

		void FireInteractableActionsIfAny() {
			if (_actionOverInteractables.Count > 0) {


				foreach(Transform tr in _actionOverInteractables.Keys) {
					// if over still exists
					if(tr != null) {
						// Transforms destroyed since they were recorded compare equal to null and
						// are skipped.
						playerDidPerformActionSignal.Dispatch(_actionOverInteractables[tr], achievementTargetDic[tr.tag]);
					}
				}

				_actionOverInteractables.Clear();
			}
		}
		#region Health and Respawn methods
		
		/// <summary>
		/// Damage applies unless the shield is active, and forceDie goes through the shield. Life
		/// is clamped, so overkill still ends at exactly zero: life 1 and damage 2 give -1, clamped
		/// to 0, which equals _minLife and triggers Die. Vibration is skipped while rolling.
		/// </summary>
		void TakeDamage(Vector2 hitterPosition, int damage, bool forceDie = false)
		{
			// if not immune
			if(!_shieldScript.isActive || forceDie) {
				animation.Play("TakeHit");
				playerLostLifeSignal.Dispatch(damage, hitterPosition);

				SetCurrentLife(currentLife - damage);
				if(stateController.currentState.type != State.StateType.ROLL) {
					uiSoundManager.Vibrate();
				}

				if(currentLife == _minLife) {
					Die();
				}
			}
		}

		/// <summary>
		/// Clamps only from below; nothing here caps life at _maxLife.
		/// </summary>
		public void SetCurrentLife(int newLife) {

			// limit the value
			if(newLife < _minLife) {
				newLife = _minLife;
			}

			currentLife = newLife;
		}

		/// <summary>
		/// Sets the enemy-hit animation flags at once, while the life-zero signal waits for the
		/// given seconds.
		/// </summary>
		public void Die(float seconds)
		{
			StartCoroutine(DieAfterSeconds(seconds));
			_animationScript.animator.SetBool("didHitEnemy", true);
			_animationScript.animator.SetBool("didHitObstacle", false);
		}

		void Die()
		{
			playerLifeZeroSignal.Dispatch();
		}

		IEnumerator DieAfterSeconds (float seconds)
		{
			yield return new WaitForSeconds(seconds);
			
			Die();
		}
		#endregion Health and Respawn methods
		
		/// <summary>
		/// Turns the run dust into a denser, faster, larger slide burst; SlideEnded sets emission,
		/// speed and size back to 5, 2 and 1.
		/// </summary>
		void Slide()
		{		
			_particleSystem.Play();
			_particleSystem.emissionRate = 50f;
			_particleSystem.startSpeed = 6f;
			_particleSystem.startSize = 3f;
		}

		// Calls via animation event
		void SlideStarted()
		{
			_audioScript.OnSlide();
		}

		/// <summary>
		/// Called when leaving SLIDE. With slideDuration 0.6, a new slide that began 0.4 seconds
		/// earlier keeps the burst alive, while one that began 0.7 seconds earlier lets it reset.
		/// </summary>
		void SlideEnded()
		{
			// this way it does not take into account a new slide action that is initiated
			// at the end of the previous one, hence keeping the effect alive
			if(stateController.currentState.type != State.StateType.SLIDE 
				|| (Time.time - ((stateController.currentState as SlideState).startTime)) > slideDuration) {

				slideEndSignal.Dispatch();
				
				_particleSystem.Stop();
				_particleSystem.Clear();
				_particleSystem.emissionRate = 5f;
				_particleSystem.startSpeed = 2f;
				_particleSystem.startSize = 1f;
			}
		}

		#region World interaction methods

		Platform GetPlatformAbove(float distance = 20f) {
			Vector3 raycastOrigin = transform.position;
			return GetPlatformWithRaycast(raycastOrigin, Vector2.up, distance);
		}

		/// <summary>
		/// Casts 1 unit down by default from the bottom of the sprite, shifted sideways by the
		/// collider center's x; the debug ray starts 0.2 higher than the real cast.
		/// </summary>
		Platform GetPlatformBelow(float distance = 1f) {
			// hero bottom + circle center x
			Vector3 raycastOrigin = transform.position - 
				new Vector3(0, height /2, 0) + new Vector3(_circleCollider.center.x, 0, 0);

			Debug.DrawRay(raycastOrigin + new Vector3(0, 0.2f, 0), -Vector3.up);

			return GetPlatformWithRaycast(raycastOrigin, -Vector2.up, distance);
		}

		/// <summary>
		/// Returns the Platform component on the first ground-layer hit, or null when nothing is
		/// hit or the hit object has no Platform.
		/// </summary>
		Platform GetPlatformWithRaycast(Vector2 raycastOrigin, Vector2 raycastDirection, float distance) {
			RaycastHit2D platformHit = Physics2D.Raycast(raycastOrigin, raycastDirection, distance, _groundLayer);
			if(platformHit.collider != null) {
				return platformHit.transform.GetComponent<Platform>();
			}

			return null;
		}

		/// <summary>
		/// Feet level for re-solidifying platforms: with y 2, center y -0.3 and radius 0.4, it is 2
		/// - 0.3 - 0.2 = 1.5.
		/// </summary>
		float _feetPositionY {
			get {
				return transform.position.y + _circleCollider.center.y - _circleCollider.radius / 2f;
			}
		}

		public float playerPositonY {
			get {
				return transform.position.y;
			}
		}

		/// <summary>
		/// Sprite rect height in pixels divided by 100, so 128 pixels give 1.28 units.
		/// </summary>
		public float height {
			get {
				return _sprite.rect.height / 100;
			}
		}

		/// <summary>
		/// Platform the hero is dropping through; it is set on JUMP_DOWN and cleared once another
		/// platform below turns solid.
		/// </summary>
		Platform _jumpDownPlatform;
		#endregion World interaction methods

	}
}
