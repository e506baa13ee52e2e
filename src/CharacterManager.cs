/*
 * Restores the saved list of GameCharacter objects and picks the one flagged as current. When
 * nothing is stored, or the stored list is empty, it creates a starting character, adds it to the
 * list and saves at once. Save stores the list and queues a background write. The current
 * character's life and axe upgrades are offered as ImprovableItems.
 */
using System.Collections.Generic;
using UnityEngine;
using strange.extensions.mediation.impl;

namespace net.fendenor.mobile.evliya {

	public class CharacterManager : EvliyaService{

		public GameCharacter currentCharacter {get; private set;}
		private List<GameCharacter> _characterList;
		private string _characterListDSK = "characterList_dsk";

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

			_characterList = dataService.GetValue(_characterListDSK) == null ? 
				new List<GameCharacter>() : 
				(List<GameCharacter>)dataService.GetValue(_characterListDSK);

			
			ParseCharacterDictionary();
		}

		private void ParseCharacterDictionary(){
			if(_characterList != null && _characterList.Count > 0){
				// If several characters are flagged, the last one in the list wins; if none is
				// flagged, currentCharacter stays null.
				foreach(GameCharacter ch in _characterList){
					if(ch.isCurrentCharacter){
						currentCharacter = ch;
					}
				}
			}else{
				CreateInitialCharacter();
			}
		}

		private void CreateInitialCharacter(){
			currentCharacter = new GameCharacter(GameCharacter.Type.EVLIYA_CELEBI,5,1,8,4,true);
			_characterList.Add(currentCharacter);
			Save();
		}

		public void Save(){
			dataService.SetValue(_characterListDSK,_characterList);
			dataService.SaveAsync();
		}

		public List<ImprovableItem> GetCharacterImprovableItemList(){

			// The level is raised by one, so an axe at level 2 is offered as an item at level 3.
			ImprovableItem characterLife = new ImprovableItem(currentCharacter.life.GetPriceList(), currentCharacter.life.level + 1);
			ImprovableItem axe = new ImprovableItem(currentCharacter.axe.GetPriceList(), currentCharacter.axe.level + 1);
			List<ImprovableItem> list = new List<ImprovableItem>(){characterLife,axe};
			return list;
		}
	}
}
