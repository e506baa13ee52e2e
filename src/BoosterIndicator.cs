/*
 * Shows one collected booster in the HUD with its icon, remaining count, a radial duration fill
 * and a use button. The container calls SetBooster right after instantiating it, which is before
 * Unity runs Start, so Start can already read activeBooster. After that, the collected, activated
 * and expired signals update the count, timer and button, but only for this indicator's booster
 * type. When the booster expires with no count left, the callback given to SetBooster runs and the
 * indicator destroys itself.
 */
using System;
using System.Collections;
using net.fendenor.mobile.localization;
using UnityEngine;
using UnityEngine.UI;

namespace net.fendenor.mobile.evliya
{
	public class BoosterIndicator : strange.extensions.mediation.impl.View
	{
		public Image icon;
		public Image duration;
		public Button useButton;
		public Text useButtonText;
		public Image countImage;
		public Text countText;

		/// <summary>
		/// Set only through SetBooster, and read by Start and every signal handler.
		/// </summary>
		public BoosterBehaviour.ActiveBooster activeBooster
		{
			get;
			private set;
		}

		[Inject]
		public BoosterCollectedSignal boosterCollectedSignal { get; set; }

		[Inject]
		public BoosterActivatedSignal boosterActivatedSignal { get; set; }

		[Inject]
		public BoosterExpiredSignal boosterExpiredSignal { get; set; }

		[Inject]
		public BoosterUseButtonPressedSignal boosterUseButtonPressed { get; set; }
		
		[Inject]
		public ILocalizationManager localizationManager{ get; set; }

		/// <summary>
		/// Invoked just before self-destruction so the owner can drop this indicator from its list.
		/// </summary>
		private Action _callback;

		protected override void Start()
		{
			base.Start();
			boosterCollectedSignal.AddListener (OnBoosterCollect);
			boosterActivatedSignal.AddListener (OnBoosterActive);
			boosterExpiredSignal.AddListener (OnBoosterExpire);
			countImage.gameObject.SetActive (true);
			countText.text = activeBooster.count.ToString ("N0");
			useButtonText.text = localizationManager.GetLocalizedString ("USE_BUTTON_TEXT");
			// Hides the use button if the booster is already running or is of ROLL type.
			if (activeBooster.isEnabled || activeBooster.type == Collectible.Type.ROLL) {
				useButton.gameObject.SetActive (false);
			}
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			if (boosterCollectedSignal != null)
			{
				boosterCollectedSignal.RemoveListener (OnBoosterCollect);
			}
			if (boosterActivatedSignal != null)
			{
				boosterActivatedSignal.RemoveListener (OnBoosterActive);
			}
			if (boosterExpiredSignal != null)
			{
				boosterExpiredSignal.RemoveListener (OnBoosterExpire);
			}
		}

		public void SetBooster(BoosterBehaviour.ActiveBooster newBooster, Action callback){
			activeBooster = newBooster;
			_callback = callback;
			if (activeBooster.isEnabled) {
				StartCoroutine (AnimateProgress (activeBooster.remainingTime));
			}
		}

		public void UseBoosterButtonClicked(){
			boosterUseButtonPressed.Dispatch (activeBooster);
		}

		/// <summary>
		/// Moves the fill from 1 toward 0 over animationDuration seconds of frame time. The ratio
		/// is taken before each subtraction, so 10 seconds at 0.5 seconds per frame gives 1, 0.95,
		/// 0.9 and so on, until remainingTime drops below zero.
		/// </summary>
		private IEnumerator AnimateProgress(float animationDuration){
			useButton.gameObject.SetActive (false);
			float remainingTime = animationDuration;
			while (remainingTime >= 0) {
				float ratio = remainingTime / animationDuration;
				remainingTime -= Time.deltaTime;
				duration.fillAmount = ratio;
				yield return null;
			}
			// Ends empty, or full again when charges remain.
			duration.fillAmount = 0;
			if (activeBooster.count > 0) {
				duration.fillAmount = 1f;
			}
		}

		private void OnBoosterCollect(BoosterBehaviour.ActiveBooster newBooster){
			// Events for other types are ignored, and the count shown is the incoming booster's.
			if (newBooster.type == activeBooster.type) {
				countText.text = newBooster.count.ToString ("N0");
				countImage.gameObject.SetActive (true);
			}
		}

		private void OnBoosterActive(BoosterBehaviour.ActiveBooster newBooster){
			if (newBooster.type == activeBooster.type) {
				if (activeBooster.count < 1) {
					countImage.gameObject.SetActive (false);
				} else {
					countText.text = activeBooster.count.ToString ("N0");
					countImage.gameObject.SetActive (true);
				}
				// Stops any running countdown first, so two coroutines never write the fill at
				// once.
				StopAllCoroutines ();
				StartCoroutine (AnimateProgress (activeBooster.remainingTime));
			}
		}

		private void OnBoosterExpire(BoosterBehaviour.ActiveBooster booster){
			if (activeBooster.type == booster.type) {
				// With no charges left, the owner is notified and the object is destroyed.
				// Otherwise the fill resets to full and the use button shows again.
				if (activeBooster.count <= 0) {
					_callback ();
					Destroy (gameObject);
				} else {
					StopAllCoroutines ();
					duration.fillAmount = 1f;
					useButton.gameObject.SetActive (true);
				}
			}
		}
	}
}
