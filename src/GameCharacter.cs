/*
 * Describes a playable character with two upgradeable features, life and axe. Each is a nested
 * Feature whose level runs from 0 up to the gap between its default and maximum value. The current
 * value is the default plus the level, and the upgrade price is looked up by level in a fixed
 * three-entry list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using MiniJSON;

namespace net.fendenor.mobile.evliya {
	[Serializable]
	public class GameCharacter {
		public Feature life { get; private set; }
		public Feature axe { get; private set; }

		public Type type { get; private set; }
		public bool isCurrentCharacter { get; private set; }

		public GameCharacter(Type iType, int defaultLife, int defaultAxe, int maxLife, int maxAxe, bool iIsCurrentCharacter) {
			type = iType;
			isCurrentCharacter = iIsCurrentCharacter;

			life = new Feature(Feature.Type.LIFE, defaultLife, maxLife);
			axe = new Feature(Feature.Type.AXE, defaultAxe, maxAxe);
		}

		[Serializable]
		public class Feature {
			public enum Type {
				LIFE,
				AXE,
			}

			public Feature(Type iType, int iDefaultValue, int iMaxValue) {
				type = iType;
				defaultValue = iDefaultValue;
				maxValue = iMaxValue;
				level = 0;
				// For example, default 3 and max 5 give a max level of 2, so values 3 through 5
				// are reachable.
				_maxLevel = maxValue - defaultValue;
			}

			public int defaultValue { get; private set; }
			public int maxValue { get; private set; }
			public int level { get; private set; }
			public Type type { get; private set; }
			
			public string price {
				// Levels past the last index reuse the final entry: level 0 gives "5000g", and
				// level 2 and above all give "25p".
				get { return _prices[Mathf.Clamp(level, 0, _prices.Length -1)]; }
			}

			public int currentValue {
				get { return defaultValue + level;}
			}

			public bool reachedMaxLevel {
				// SetLevel never lets level pass _maxLevel, so this turns true exactly when the
				// level sits at the cap.
				get { return level >= _maxLevel; }
			}
			
			public void SetLevel(int newLevel) {
				level = Mathf.Clamp(newLevel, 0, _maxLevel);
			}
			
			private int _maxLevel;
			private string[] _prices = new string[]{"5000g", "15000g", "25p"};
			public List<string> GetPriceList() {
				return new List<string>(_prices);
			}
		}
		
		public enum Type {
			EVLIYA_CELEBI
		}
	}
}
