/*
 * Magnet booster of type MAGNET. It returns itself to its injected pool when collected or
 * recycled. Its name and description come from the localization manager, and its pool-preparation
 * hooks do nothing.
 */
using System;
using UnityEngine;
using strange.extensions.mediation.impl;

namespace net.fendenor.mobile.evliya
{
	public class MagnetBooster : Booster
	{
		public override Type type
		{
			get { return Type.MAGNET; }
		}
		
		[Inject]
		public IObjectPool<MagnetBooster> objectPool { get; set; }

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
				return localizationManager.GetLocalizedString("MagnetBooster");
			}
		}
		
		public override string boosterDescription {
			get {
				return localizationManager.GetLocalizedString("MagnetBoosterDescription");
			}
		}
	}
}
