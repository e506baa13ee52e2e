/*
 * Captures one game's end statistics from GameProgressData's level progress and serializes them
 * with MiniJSON. The result is a nested object: game ID and FPS figures at the top, meters, kills
 * and gold under "game_result", and each level slice's own dictionary in a "patterns" list.
 */
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

namespace net.fendenor.mobile.evliya {
	public class GameEndData {
		GameProgressData _gameProgressData;
		private int _goldCollected;
        private int _metersRun;
        private int _enemyKilled;
        private List<LevelSliceProgress> _levelSliceProgresses;
        private float _averageFPS;
        private float _minFPS;

		public GameEndData(GameProgressData progressData) {
			_gameProgressData = progressData;
			_goldCollected = _gameProgressData.levelProgressData.goldCollected;
			_metersRun = _gameProgressData.levelProgressData.metersRun;
			_enemyKilled = _gameProgressData.levelProgressData.enemyKilled;
			// Copies the list so slices added to the progress data later are left out, though the
			// elements themselves are not cloned.
			_levelSliceProgresses = new List <LevelSliceProgress>(_gameProgressData.levelProgressData.levelSliceProgresses);

			_averageFPS = _gameProgressData.levelProgressData.averageFPS;
			_minFPS = _gameProgressData.levelProgressData.minFPS;
		}
			
		/// <summary>
		/// The game ID is read from the progress data when this runs, not captured in the
		/// constructor like the other values.
		/// </summary>
		public string toJSON() {
			List<IDictionary> levelSliceProgJson = new List<IDictionary>();

			foreach(LevelSliceProgress levelSliceProg in _levelSliceProgresses) {
				levelSliceProgJson.Add(levelSliceProg.toJSONDictionary());
			}

			var gameResultDict = new Dictionary<string, object>() {
				{"meter", _metersRun},
				{"enemy", _enemyKilled},
				{"gained_gold", _goldCollected}
			};

			Dictionary<string, object> gameEnd = new Dictionary<string, object>() {
				{"gameID", _gameProgressData.gameUUID},
				{"min_fps", _minFPS},
				{"avg_fps", _averageFPS},
				{"game_result", gameResultDict},
				{"patterns", levelSliceProgJson}
			};

			return Json.Serialize(gameEnd);
		}
	}
}
