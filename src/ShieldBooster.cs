using System;
using UnityEngine;
using strange.extensions.mediation.impl;

namespace net.fendenor.mobile.evliya
{
	public class ShieldBooster : Booster
	{
		public override Type type
		{
			get { return Collectible.Type.SHIELD; }
		}

		[Inject]
		public IObjectPool<ShieldBooster> objectPool { get; set; }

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
		
		public override string boosterName {
			get {
				return localizationManager.GetLocalizedString("ShieldBooster");
			}
		}
		
		public override string boosterDescription {
			get {
				return localizationManager.GetLocalizedString("ShieldBoosterDescription");
			}
		}
	}
}
