/*
 * Builds a game-start analytics record as a JSON string with MiniJSON. It includes the player's
 * facebook service id, the run UUID, the app version, current gold and potion counts, and a nested
 * map with 1 or 0 for each of five booster types found in boostersBought. The values are read from
 * GameProgressData when toJSON is called, so boosters bought before the run must already be in
 * that list.
 */
using System;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

namespace net.fendenor.mobile.evliya
{
	public class GameStartData
	{
		private GameProgressData _gameProgressData;
		
		public GameStartData(GameProgressData progressData)
		{
			this._gameProgressData = progressData;
		}
		
		public string toJSON()
		{
			// Contains only tests whether a type is present, so buying the same booster twice
			// still reports 1.
			bool boughtMagnet = this._gameProgressData.boostersBought.Contains(Collectible.Type.MAGNET);
			bool boughtGoldenAxe = this._gameProgressData.boostersBought.Contains(Collectible.Type.GOLDEN_AXE);
			bool boughtShield = this._gameProgressData.boostersBought.Contains(Collectible.Type.SHIELD);
			bool boughtDoubleScore = this._gameProgressData.boostersBought.Contains(Collectible.Type.DOUBLE_SCORE);
			bool boughtWingo = this._gameProgressData.boostersBought.Contains(Collectible.Type.WINGO);
			Dictionary<string, object> boosters = new Dictionary<string, object>
			{
				{
					"magnet",
					boughtMagnet ? 1 : 0
				},
				{
					"golden_axe",
					boughtGoldenAxe ? 1 : 0
				},
				{
					"shield",
					boughtShield ? 1 : 0
				},
				{
					"2x",
					boughtDoubleScore ? 1 : 0
				},
				{
					"wingo",
					boughtWingo ? 1 : 0
				}
			};
			Dictionary<string, object> gameStart = new Dictionary<string, object>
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
					boosters
				}
			};
			return Json.Serialize(gameStart);
		}
	}
}
