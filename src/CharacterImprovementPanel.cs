/*
 * Fills the life and axe improvement views from the current character at Start, handing both of
 * them the same gold and potion purchase views.
 */
using UnityEngine;
using UnityEngine.UI;

namespace net.fendenor.mobile.evliya
{
	public class CharacterImprovementPanel : strange.extensions.mediation.impl.View
	{
		public CharacterImprovementView lifeImprovement;
		public CharacterImprovementView axeImprovement;
		public InAppPurchaseView goldPurchaseView;
		public InAppPurchaseView potionPurchaseView;

		[Inject]
		public CharacterManager characterManager { get; set; }

		protected override void Start()
		{
			base.Start();
			lifeImprovement.SetView (characterManager.currentCharacter.life, goldPurchaseView, potionPurchaseView);
			axeImprovement.SetView (characterManager.currentCharacter.axe, goldPurchaseView, potionPurchaseView);
		}
	}
}
