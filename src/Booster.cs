/*
 * Shared base for the booster collectibles. A level from 1 to 5 picks the duration and price from
 * per-level lists in the serialized Description. Subclasses supply their localized name and
 * description through localizationManager, which is looked up from the first context's injection
 * binder on every read.
 */
using System;
using System.Collections.Generic;
using strange.extensions.context.impl;
using net.fendenor.mobile.localization;
using UnityEngine;

namespace net.fendenor.mobile.evliya
{
	public abstract class Booster : Collectible
	{
		public int level;
		public AudioClip activeClip;
		public Description description;

		[Serializable]
		public class Description
		{
			public Sprite iconSprite;
			public List<string> prices = new List<string>();
			public List<int> durations = new List<int>();
		}

		private int _minLevel = 1;
		private int _maxLevel = 5;

		public abstract string boosterName { get; }

		public abstract string boosterDescription { get; }

		public int duration
		{
			get
			{ 
				// Level 1 reads index 0, and levels past the end of the list reuse its last entry:
				// level 5 with three durations reads index 2. The list must hold at least one
				// entry.
				return description.durations[Mathf.Clamp(level - 1, 0, description.durations.Count - 1)];
			}
		}

		public string price
		{
			get
			{
				return description.prices[Mathf.Clamp(level - 1, 0, description.prices.Count - 1)];
			}
		}

		public ILocalizationManager localizationManager
		{
			get
			{
				return (Context.firstContext as MVCSContext).injectionBinder.GetInstance<ILocalizationManager>();
			}
		}

		public bool IsBoosterAtMaxLevel()
		{
			return level == _maxLevel;
		}

		/// <summary>
		/// Sets the booster level.
		/// </summary>
		/// <returns>The level for booster, returns the clamped level.</returns>
		/// <param name="newLevel">New level.</param>
		public int SetBoosterLevel(int newLevel)
		{
			// Out-of-range requests are pulled into 1..5, so 7 becomes 5 and 0 becomes 1.
			level = Mathf.Clamp(newLevel, _minLevel, _maxLevel);
			return level;
		}
	}

}
