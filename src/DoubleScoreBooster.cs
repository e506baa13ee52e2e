/*
 * Double-score booster of type DOUBLE_SCORE. It returns itself to its injected pool both when
 * collected and when recycled. Its name and description come from the localization manager, and
 * its pool-preparation hooks do nothing.
 */
using System;
using UnityEngine;
using strange.extensions.mediation.impl;

namespace net.fendenor.mobile.evliya
{
	public class DoubleScoreBooster : Booster
	{
		public override Type type {
			get { return Type.DOUBLE_SCORE; }
		}

		[Inject]
		public IObjectPool<DoubleScoreBooster> objectPool { get; set; }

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
				return localizationManager.GetLocalizedString("DoubleBooster");
			}
		}

		public override string boosterDescription {
			get {
				return localizationManager.GetLocalizedString("DoubleBoosterDescription");
			}
		}
	}
}
