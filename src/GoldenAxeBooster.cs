/*
 * Golden-axe booster of type GOLDEN_AXE. It returns itself to its injected pool when collected or
 * recycled. Its name and description come from the localization manager, and its pool-preparation
 * hooks do nothing.
 */
using System;
using UnityEngine;
using strange.extensions.mediation.impl;

namespace net.fendenor.mobile.evliya
{
	public class GoldenAxeBooster : Booster
	{
		public override Type type {
			get { return Type.GOLDEN_AXE; }
		}

		[Inject]
		public IObjectPool<GoldenAxeBooster> objectPool { get; set; }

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
				return localizationManager.GetLocalizedString("AxeBooster");
			}
		}
		
		public override string boosterDescription {
			get {
				return localizationManager.GetLocalizedString("AxeBoosterDescription");
			}
		}
	}
}
