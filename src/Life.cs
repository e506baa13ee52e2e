/*
 * Extra-life collectible of type LIFE that goes back to its injected pool on collect or recycle.
 * Its pool-preparation hooks are empty.
 */
using System;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace net.fendenor.mobile.evliya
{
	public class Life : Collectible
	{
		public override Type type
		{
			get { return Type.LIFE; }
		}

		[Inject]
		public IObjectPool<Life> objectPool { get; set; }

		public override void OnCollect()
		{
			objectPool.PoolReusable(this);
		}

		public override void PrepareForPool()
		{
		}

		public override void PrepareForReuse()
		{
		}

		public override void RecycleSelf()
		{
			objectPool.PoolReusable(this);
		}
	}

}
