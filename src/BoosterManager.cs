/*
 * Loads each booster's level from the data service, or starts every booster at level 1 when
 * nothing is stored, then applies those levels to the Booster component on each booster prefab
 * loaded from Resources. The loaded components are kept in the same order as the name array and
 * supply the prices and levels handed out as ImprovableItems. SetBoosterLevel changes only the
 * in-memory dictionary, and Save writes it back and queues a background write. PostConstruct has
 * to run first, because it builds both collections.
 */
using System.Collections.Generic;
using UnityEngine;
using strange.extensions.mediation.impl;

namespace net.fendenor.mobile.evliya
{
	public class BoosterManager : EvliyaService
	{
		private string[] _boosterNames = new string[]{
			"Magnet",
			"Double Score",
			"Shield",
			"Golden Axe",
			"Wingo",
			"Roll"
		};

		private Dictionary<string, int> _boosterLevels;
		private List<Booster> _boosterList;
		private string _boosterLevelsDSK = "boosterLevels_dsk";

		[Inject]
		public IDataService dataService {
			get;
			set;
		}

		[PostConstruct]
		public void PostConstruct ()
		{
			if(didPostConstructed)
				return;

			didPostConstructed = true;

			// A stored dictionary is used as it is, so any name in the array that is missing from
			// it makes the indexer in SetLevelsToBoosterPrefabs throw KeyNotFoundException.
			_boosterLevels = dataService.GetValue(_boosterLevelsDSK) == null? 
				CreateBoosterLevelDictinonary() : (Dictionary<string, int>)dataService.GetValue(_boosterLevelsDSK);

			SetLevelsToBoosterPrefabs();
		}

		private Dictionary<string,int> CreateBoosterLevelDictinonary(){

			Dictionary<string,int> dict = new Dictionary<string, int>();
			foreach(string boosterName in _boosterNames){
				dict.Add(boosterName,1);
			}

			return dict;
		}

		private void SetLevelsToBoosterPrefabs(){
			_boosterList = new List<Booster>();

			foreach(string boosterName in _boosterNames){

				// Each path is the folder plus the name, for example
				// "GameElements/Collectibles/Shield", so every entry in the name array must match
				// a prefab asset name.
				string prefabPath = "GameElements/Collectibles/" + boosterName;
				GameObject prefab = (GameObject)Resources.Load(prefabPath);
				Booster booster = prefab.GetComponent<Booster>();
				booster.SetBoosterLevel(_boosterLevels[boosterName]);
				_boosterList.Add(booster);
			}
		}

		public void SetBoosterLevel(string boosterName,int boosterLevel){
			_boosterLevels[boosterName] = boosterLevel;
		}

		public List<ImprovableItem> GetBoosterImprovableItemList(){

			List<ImprovableItem> list = new List<ImprovableItem>();
			foreach(Booster item in _boosterList){
				// The component's own level is passed without change, unlike the character items,
				// which add 1.
				ImprovableItem improvableItem = new ImprovableItem(item.description.prices,item.level);
				list.Add(improvableItem);
			}

			return list;
		}

		public void Save(){
			dataService.SetValue(_boosterLevelsDSK,_boosterLevels);
			dataService.SaveAsync();
		}

	}
}
