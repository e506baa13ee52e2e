/*
 * Coin collectible of type COIN, drawn by a SpriteRenderer. Collecting or recycling returns it to
 * its injected pool. PrepareForPool clears any magnet pull on its MagneticMaterial and leaves the
 * GoldAnimator it joined on becoming visible. PrepareForReuse restores the unrotated sprite cached
 * in Awake. From Start it listens to ConfigurationChangedSignal, so a change to any configuration
 * other than HIGH puts the coin back to that still frame.
 */
using System;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace net.fendenor.mobile.evliya
{
	public class Gold : Collectible
	{
		public int currentSpriteIndex = 0;
		public bool animateReverse = false;

		public override Type type
		{
			get { return Type.COIN; }
		}

		[Inject]
		public IObjectPool<Gold> objectPool { get; set; }

		[Inject]
		public ConfigurationChangedSignal configurationChangedSignal { get; set; }

		private Sprite _initialSprite;
		private GoldAnimator _goldAnimator;
		public SpriteRenderer spriteRenderer { get; private set; }

		protected override void Awake()
		{
			base.Awake();
			spriteRenderer = GetComponent<SpriteRenderer>();
			// Cached so reuse and configuration changes can restore the first frame.
			_initialSprite = spriteRenderer.sprite;
		}

		protected override void Start()
		{
			base.Start();
			configurationChangedSignal.AddListener(OnConfigurationChange);
		}

		public override void OnCollect()
		{
			objectPool.PoolReusable(this);
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			// A coin that never left its pool was never injected.
			if (configurationChangedSignal != null)
				configurationChangedSignal.RemoveListener(OnConfigurationChange);
		}
		
		void OnBecameVisible() 
		{
			// The scene's animator spins the coins that can be seen.
			_goldAnimator = FindObjectOfType<GoldAnimator>();
			if (_goldAnimator != null)
				_goldAnimator.RegisterGold(this);
		}

		private void OnConfigurationChange(Configuration newConfig)
		{
			if (newConfig == Configuration.HIGH) { return; }
			transform.eulerAngles = Vector3.zero;
			spriteRenderer.sprite = _initialSprite;
		}

		public override void PrepareForPool()
		{
			// Without this reset a reused coin would resume moving toward the magnet that last
			// attracted it.
			GetComponent<MagneticMaterial>().ResetState();
			if (_goldAnimator != null)
				_goldAnimator.UnregisterGold(this);
		}

		public override void PrepareForReuse()
		{
			transform.eulerAngles = Vector3.zero;
			spriteRenderer.sprite = _initialSprite;
		}

		public override void RecycleSelf()
		{
			objectPool.PoolReusable(this);
		}
	}

}
