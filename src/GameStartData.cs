using System;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

namespace net.fendenor.mobile.evliya
{
	/// <summary>
	/// Analytics record sent when a game starts.
	/// </summary>
	public class GameStartData
	{
		private GameProgressData _gameProgressData;
		
		public GameStartData(GameProgressData progressData)
		{
			this._gameProgressData = progressData;
		}
		
		public string toJSON()
		{
			// Each booster is reported as 1 if bought before the start, else 0; buying one twice
			// still gives 1.
			bool flag = this._gameProgressData.boostersBought.Contains(Collectible.Type.MAGNET);
			bool flag2 = this._gameProgressData.boostersBought.Contains(Collectible.Type.GOLDEN_AXE);
			bool flag3 = this._gameProgressData.boostersBought.Contains(Collectible.Type.SHIELD);
			bool flag4 = this._gameProgressData.boostersBought.Contains(Collectible.Type.DOUBLE_SCORE);
			bool flag5 = this._gameProgressData.boostersBought.Contains(Collectible.Type.WINGO);
			Dictionary<string, object> dictionary = new Dictionary<string, object>
			{
				{
					"magnet",
					(!flag) ? 0 : 1
				},
				{
					"golden_axe",
					(!flag2) ? 0 : 1
				},
				{
					"shield",
					(!flag3) ? 0 : 1
				},
				{
					"2x",
					(!flag4) ? 0 : 1
				},
				{
					"wingo",
					(!flag5) ? 0 : 1
				}
			};
			Dictionary<string, object> obj = new Dictionary<string, object>
			{
				{
					"fb_id",
					this._gameProgressData.player.facebookService.id
				},
				{
					"gameID",
					this._gameProgressData.gameUUID
				},
				{
					"app_version",
					BundleVersion.bundleVersion
				},
				{
					"current_gold",
					this._gameProgressData.player.GetGoldAmount()
				},
				{
					"current_immortality",
					this._gameProgressData.player.GetPotionAmount()
				},
				{
					"boosters",
					dictionary
				}
			};
			return Json.Serialize(obj);
		}
	}
}
