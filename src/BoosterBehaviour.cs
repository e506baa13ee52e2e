/*
 * Tracks the boosters the character picks up, how many of each are in stock and how long each has
 * left to run. Changes are reported through signals and C# events. OnCollect, driven by the
 * collectible signal, merges pickups into one entry per type. It activates them unless they are
 * ROLL or the game has not yet started. Update counts down enabled boosters while the game runs
 * and is not paused. ActivateRollBooster and the use button spend stock on request, and
 * DisableAllBoosters ends boosters early.
 */
using System.Collections.Generic;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace net.fendenor.mobile.evliya
{
    public class BoosterBehaviour : View
    {
        [Inject]
        public CollectibleCollectedSignal collectibleCollectedSignal { get; set; }

        [Inject]
        public BoosterCollectedSignal boosterCollectedSignal { get; set; }

        [Inject]
        public BoosterActivatedSignal boosterActivatedSignal { get; set; }

        [Inject]
        public BoosterExpiredSignal boosterExpiredSignal { get; set; }

        [Inject]
        public BoosterUseButtonPressedSignal boosterUseButtonPressed { get; set; }

        [Inject]
        public GameProgressData gameProgressData { get; set; }

        /// <summary>
        /// Holds at most one entry per type, because OnCollect matches entries by type before
        /// adding a new one.
        /// </summary>
        public List<ActiveBooster> activeBoosters { get; private set; }

        public delegate void OnBoosterActivatedHandler(Collectible.Type type);

        public event OnBoosterActivatedHandler OnBoosterActivated;

        public delegate void OnBoosterDeactivatedHandler(Collectible.Type type);

        public event OnBoosterDeactivatedHandler OnBoosterDeactivated;

        protected override void Awake()
        {
            base.Awake();
            activeBoosters = new List<ActiveBooster>();
            collectibleCollectedSignal.AddListener(OnCollect);
            boosterUseButtonPressed.AddListener(OnBoosterUseButtonPressed);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            collectibleCollectedSignal.RemoveListener(OnCollect);
            boosterUseButtonPressed.RemoveListener(OnBoosterUseButtonPressed);
        }

        public void ActivateRollBooster()
        {
            var rollBooster = new ActiveBooster(Collectible.Type.ROLL);
            // Finds the stored entry through a key that has only its type set. A ROLL entry must
            // already exist, or IndexOf returns -1 and the indexer throws.
            var rollBoosterInList = activeBoosters[activeBoosters.IndexOf(rollBooster)];
            ActivateBooster(rollBoosterInList);
        }

        private void ActivateBooster(ActiveBooster activeBooster)
        {
            activeBooster.isEnabled = true;
            // Each activation uses up one from the stock. When count is 0 at expiry, Update
            // removes the entry instead of parking it.
            activeBooster.count--;
            if (OnBoosterActivated != null)
            {
                OnBoosterActivated(activeBooster.type);
            }
            boosterActivatedSignal.Dispatch(activeBooster);
        }

        private void OnBoosterUseButtonPressed(ActiveBooster activeBooster)
        {
            if (activeBooster.type == Collectible.Type.WINGO)
            {
                // A WINGO use also puts a wingo collectible into the scene before the booster is
                // activated.
                CreateWingoBoosterOnScene();
            }
            ActivateBooster(activeBooster);
        }

        private void OnCollect(Collectible collectible)
        {
            // COIN and LIFE are not boosters and are ignored.
            if (collectible.type == Collectible.Type.COIN || collectible.type == Collectible.Type.LIFE)
            {
                return;
            }

            // This is a lookup key only: equality compares type alone, so Contains and IndexOf
            // find the stored entry of the same type.
            var booster = new ActiveBooster(collectible.type);
            ActiveBooster boosterOnList;
            if (activeBoosters.Contains(booster))
            {
                boosterOnList = activeBoosters[activeBoosters.IndexOf(booster)];
                boosterOnList.count++;
                // Picking one up while it runs restarts its timer; otherwise it turns on again
                // with its old remaining time, except ROLL, which starts only on request.
                if (boosterOnList.isEnabled)
                {
                    boosterOnList.Reset();
                }
                else if (boosterOnList.type != Collectible.Type.ROLL)
                {
                    boosterOnList.isEnabled = true;
                }
            }
            else
            {
                // The collectible must be a Booster here. Otherwise the as-cast gives null and the
                // constructor fails when it reads the type.
                Booster boosterCollectible = collectible as Booster;
                boosterOnList = new ActiveBooster(boosterCollectible);
                // && binds tighter than ||, so ROLL always starts disabled and WINGO starts
                // disabled only before the game starts.
                if (collectible.type == Collectible.Type.ROLL || collectible.type == Collectible.Type.WINGO && !gameProgressData.didGameStart)
                {
                    boosterOnList.isEnabled = false;
                }
                activeBoosters.Add(boosterOnList);
            }

            // Before the game starts, every pickup is stored and announced but never activated.
            if (!gameProgressData.didGameStart)
            {
                boosterOnList.isEnabled = false;
            }

            boosterCollectedSignal.Dispatch(boosterOnList);
            // Worked example for a new non-ROLL pickup during play: it is enabled with count 1,
            // and activation takes count to 0. A second pickup while it runs raises count to 1,
            // restarts the timer and activates it again, so count goes back to 0.
            if (boosterOnList.isEnabled)
            {
                ActivateBooster(boosterOnList);
            }
        }

        private void Update()
        {
            if (!gameProgressData.didGameStart || gameProgressData.isGamePaused)
            {
                return;
            }

            // Loops over a copy because expired entries are removed from activeBoosters inside the
            // loop.
            foreach (ActiveBooster activeBooster in new List<ActiveBooster>(activeBoosters))
            {
                if (!activeBooster.isEnabled)
                {
                    continue;
                }
                activeBooster.Step(Time.deltaTime);

                // An entry expires only once its time is below zero. With a duration of 5 it runs
                // until the summed frame times pass 5.
                if (activeBooster.remainingTime >= 0f)
                {
                    continue;
                }

                if (activeBooster.count <= 0)
                {
                    activeBoosters.Remove(activeBooster);
                }
                else
                {
                    // An entry that still has stock is rewound to its full duration and parked
                    // disabled until it is used again.
                    activeBooster.Reset();
                    activeBooster.isEnabled = false;
                }
                boosterExpiredSignal.Dispatch(activeBooster);
                if (OnBoosterDeactivated != null)
                {
                    OnBoosterDeactivated(activeBooster.type);
                }
            }
        }

        /// <summary>
        /// ROLL entries are always kept. When not rolling, a stocked entry that is enabled has its
        /// time stepped to exactly 0. Update's check is &gt;= 0, so it expires on the next unpaused
        /// frame and takes the stocked path there. Any other entry is removed at once, which
        /// includes every non-ROLL entry when isRolling is true.
        /// </summary>
        public void DisableAllBoosters(bool isRolling)
        {
            foreach (ActiveBooster activeBooster in new List<ActiveBooster>(activeBoosters))
            {
                if (activeBooster.type == Collectible.Type.ROLL)
                {
                    continue;
                }

                if (!isRolling && activeBooster.count >= 1)
                {
                    if (activeBooster.isEnabled)
                    {
                        activeBooster.Step(activeBooster.remainingTime);
                    }
                }
                else
                {
                    activeBoosters.Remove(activeBooster);
                    if (OnBoosterDeactivated != null)
                    {
                        OnBoosterDeactivated(activeBooster.type);
                    }
                    boosterExpiredSignal.Dispatch(activeBooster);
                }
            }
        }

        private void CreateWingoBoosterOnScene()
        {
            // Loads the prefab from Resources on each use and places the copy 1 unit along x from
            // the character. It goes under the character's parent, not under the character.
            GameObject wingoPrefab = Resources.Load("GameElements/Collectibles/Wingo") as GameObject;
            GameObject wingoCollectible = Instantiate(wingoPrefab) as GameObject;
            Transform wingoCollectibleTransform = wingoCollectible.transform;
            Transform characterTransform = gameObject.transform;
            wingoCollectibleTransform.position = new Vector3(characterTransform.position.x + 1f, characterTransform.position.y,characterTransform.position.z);
            wingoCollectibleTransform.parent = characterTransform.parent;
        }

        public class ActiveBooster : System.IEquatable<ActiveBooster>
        {
            /// <summary>
            /// Starts enabled with one in stock and its full duration remaining.
            /// </summary>
            public ActiveBooster(Booster booster)
            {
                // Building by booster
                type = booster.type;
                duration = booster.duration;
                remainingTime = booster.duration;
                activeClip = booster.activeClip;
                isEnabled = true;
                count = 1;
            }

            /// <summary>
            /// Leaves duration, remaining time and count at zero and isEnabled false. Used as a
            /// lookup key and as the ROLL key in ActivateRollBooster.
            /// </summary>
            public ActiveBooster(Collectible.Type type)
            {
                this.type = type;
            }

            public Collectible.Type type { get; private set; }

            public bool isEnabled { get; set; }

            public float duration { get; private set; }

            public float remainingTime { get; private set; }

            public AudioClip activeClip { get; private set; }

            public int count { get; set; }

            public void Step(float deltaTime)
            {
                remainingTime -= deltaTime;
            }

            public void Reset()
            {
                remainingTime = duration;
            }

            /// <summary>
            /// Compares type only, which is what lets List.Contains and IndexOf match a key
            /// instance to the stored entry.
            /// </summary>
            public bool Equals(ActiveBooster other)
            {
                return other.type == type;
            }
        }
    }
}
