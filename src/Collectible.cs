using System;
using UnityEngine;
using strange.extensions.mediation.impl;

namespace net.fendenor.mobile.evliya
{
	public abstract class Collectible : View, IPoolable
	{
		public AudioClip collectClip;
		
		// do not edit or reorder this dude
		public enum Type
		{
			COIN,
			MAGNET,
			GOLDEN_AXE,
			SHIELD,
			DOUBLE_SCORE,
			WINGO,
			ROLL,
			LIFE
		}

		public abstract Type type { get; }

		public abstract void OnCollect();

		public abstract void PrepareForPool();

		public abstract void PrepareForReuse();

		public abstract void RecycleSelf();

		#region IPoolable implementation

		public bool isPooled { get; set; }

		#endregion
	}
}
