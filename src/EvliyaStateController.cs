/*
 * Owns the player's current state and turns injected game signals into state transitions. Each
 * signal handler maps its signal to an EventType and passes it to the current State's
 * HandleCommand. Whenever a different State object comes back, that object becomes current, the
 * old one is kept as previousState, and StateChangedSignal is dispatched. PostConstruct must run
 * before any signal arrives, because it sets the Idle start state and subscribes the handlers. The
 * finalizer removes the same handlers again.
 */
using System;
using strange.extensions.injector.api;
using UnityEngine;

namespace net.fendenor.mobile.evliya
{
    public class EvliyaStateController : IStateController
    {
        #region Event Types

        /// <summary>
        /// These are the inputs the state machine understands. Each State subclass switches only on
        /// the values it reacts to, and every other value keeps the current state.
        /// </summary>
        public enum EventType
        {
            SceneLoad,
            GameStart,
            GameEnd,
            OnGround,
            NotOnGround,
            Tap,
            SwipeUp,
            SwipeDown,
            SwipeRight,
            SwipeLeft,
            PlayerLifeZero,
            VelocityBelowZero,
            WingoBoosterTaken,
            WingoBoosterOver,
            BounceBackOver,
            SlideEnd,
            Respawn,
            Roll,
        };

        #endregion

        #region Signals

        [Inject]
        public GameDidStartSignal gameDidStartSignal { get; set; }

        [Inject]
        public GroundedChangedSignal groundedChangedSignal { get; set; }

        [Inject]
        public TapSignal tapSignal { get; set; }

        [Inject]
        public SwipeSignal swipeSignal { get; set; }

        [Inject]
        public PlayerLifeZeroSignal playerLifeZeroSignal { get; set; }

        [Inject]
        public VerticalVelocityBelowZeroSignal velocityBelowZeroSignal { get; set; }

        [Inject]
        public CollectibleCollectedSignal collectibleCollectedSignal { get; set; }

        [Inject]
        public WingoBoosterOverSignal wingoBoosterOverSignal { get; set; }

        [Inject]
        public SlideEndSignal slideEndSignal { get; set; }

        [Inject]
        public PlayerDidRespawnSignal playerDidRespawnSignal { get; set; }

        [Inject]
        public RollPlayerSignal rollPlayerSignal { get; set; }

        [Inject]
        public StateChangedSignal stateChangedSignal { get; set; }

        #endregion

        [Inject]
        public IInjectionBinder injectionBinder { get; set; }

        /// <summary>
        /// Starts as IdleState in PostConstruct. After that it is replaced only through
        /// TriggerStateChange.
        /// </summary>
        private State _currentState;

        public State currentState
        {
            get { return _currentState; }
        }

        /// <summary>
        /// Null until the first transition. FallState and ShootBehaviour read its type, which is
        /// safe because they only do so after at least one transition has happened.
        /// </summary>
        private State _previousState;

        public State previousState
        {
            get { return _previousState; }
        }

        /// <summary>
        /// The start state must be set before registering. Otherwise the first signal would call
        /// HandleCommand on a null state.
        /// </summary>
        [PostConstruct]
        public void PostConstruct()
        {
            _currentState = injectionBinder.GetInstance<IdleState>();
            RegisterToSignals();
        }

        /// <summary>
        /// Removes the listeners that RegisterToSignals added. It runs only when the garbage
        /// collector finalizes the controller.
        /// </summary>
        ~EvliyaStateController()
        {
            UnregisterFromSignals();
        }

        /// <summary>
        /// previousState is updated before the dispatch, so listeners that read previousState see
        /// the state that was just left.
        /// </summary>
        private void TriggerStateChange(State newState)
        {
            _previousState = _currentState;
            _currentState = newState;
            stateChangedSignal.Dispatch(newState);
        }

        private void HandleOnEvent(EventType eventType)
        {
            // The check compares references. A state returns itself to mean no change. Any other
            // returned instance counts as a transition, even one of the same type.
            var newState = currentState.HandleCommand(eventType);
            if (newState != currentState)
            {
                TriggerStateChange(newState);
            }
        }

        private void OnGameStart()
        {
            HandleOnEvent(EventType.GameStart);
        }

        /// <summary>
        /// A single grounded flag becomes one of two opposite events.
        /// </summary>
        private void OnGroundedChange(bool isGrounded)
        {
            if (isGrounded)
            {
                HandleOnEvent(EventType.OnGround);
            }
            else
            {
                HandleOnEvent(EventType.NotOnGround);
            }
        }

        private void OnTap()
        {
            HandleOnEvent(EventType.Tap);
        }

        /// <summary>
        /// Only the four named directions produce events. Any other SwipeDirection value is
        /// ignored.
        /// </summary>
        private void OnSwipe(SwipeDirection direction)
        {
            if (direction == SwipeDirection.Up)
            {
                HandleOnEvent(EventType.SwipeUp);
            }
            else if (direction == SwipeDirection.Down)
            {
                HandleOnEvent(EventType.SwipeDown);
            }
            else if (direction == SwipeDirection.Right)
            {
                HandleOnEvent(EventType.SwipeRight);
            }
            else if (direction == SwipeDirection.Left)
            {
                HandleOnEvent(EventType.SwipeLeft);
            }
        }

        private void OnPlayerLifeZero()
        {
            HandleOnEvent(EventType.PlayerLifeZero);
        }

        private void OnPlayerRoll()
        {
            HandleOnEvent(EventType.Roll);
        }

        private void OnVelocityBelowZero()
        {
            HandleOnEvent(EventType.VelocityBelowZero);
        }

        /// <summary>
        /// Only Wingo collectibles affect state. All other collectible types are ignored here.
        /// </summary>
        private void OnCollect(Collectible collectible)
        {
            if (collectible.type == Collectible.Type.WINGO)
            {
                HandleOnEvent(EventType.WingoBoosterTaken);
            }
        }

        private void OnWingoBoosterOver()
        {
            HandleOnEvent(EventType.WingoBoosterOver);
        }

        private void OnSlideEnd()
        {
            HandleOnEvent(EventType.SlideEnd);
        }

        private void OnRespawn()
        {
            HandleOnEvent(EventType.Respawn);
        }

        /// <summary>
        /// Every handler here has a matching RemoveListener in UnregisterFromSignals. Add or remove
        /// them in pairs.
        /// </summary>
        private void RegisterToSignals()
        {
            gameDidStartSignal.AddListener(OnGameStart);
            groundedChangedSignal.AddListener(OnGroundedChange);
            tapSignal.AddListener(OnTap);
            playerLifeZeroSignal.AddListener(OnPlayerLifeZero);
            velocityBelowZeroSignal.AddListener(OnVelocityBelowZero);
            collectibleCollectedSignal.AddListener(OnCollect);
            wingoBoosterOverSignal.AddListener(OnWingoBoosterOver);
            swipeSignal.AddListener(OnSwipe);
            slideEndSignal.AddListener(OnSlideEnd);
            playerDidRespawnSignal.AddListener(OnRespawn);
            rollPlayerSignal.AddListener(OnPlayerRoll);
        }

        private void UnregisterFromSignals()
        {
            gameDidStartSignal.RemoveListener(OnGameStart);
            groundedChangedSignal.RemoveListener(OnGroundedChange);
            tapSignal.RemoveListener(OnTap);
            playerLifeZeroSignal.RemoveListener(OnPlayerLifeZero);
            velocityBelowZeroSignal.RemoveListener(OnVelocityBelowZero);
            collectibleCollectedSignal.RemoveListener(OnCollect);
            wingoBoosterOverSignal.RemoveListener(OnWingoBoosterOver);
            swipeSignal.RemoveListener(OnSwipe);
            slideEndSignal.RemoveListener(OnSlideEnd);
            playerDidRespawnSignal.RemoveListener(OnRespawn);
            rollPlayerSignal.RemoveListener(OnPlayerRoll);
        }
    }
}
