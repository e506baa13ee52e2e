/*
 * Abstract base for pooled thrown weapons: OnThrow records the thrower's collider and launch
 * speed, while subclasses define pool preparation and self-recycling.
 */
using UnityEngine;
using System;
using strange.extensions.mediation.impl;
using Object = System.Object;

namespace net.fendenor.mobile.evliya
{
    public abstract class Weapon : View, IPoolable
    {
        public AudioClip hitClip;
        protected Collider2D _throwerCollider;
        protected float _initialSpeed;
        public int damage = 1;

        public abstract void PrepareForPool();

        public abstract void PrepareForReuse();

        /// <summary>
        /// Overrides should call base so the thrower is recorded; TrashCan compares against
        /// _throwerCollider to ignore hits on its thrower.
        /// </summary>
        public virtual void OnThrow(Collider2D throwerCollider, float initialSpeed)
        {
            _throwerCollider = throwerCollider;
            _initialSpeed = initialSpeed;
        }

        public abstract void RecycleSelf();

        #region IPoolable implementation

        public bool isPooled { get; set; }

        #endregion
    }
}
