/*
 * Main menu canvas that configures the ad service on Start and maps the Escape key to closing an
 * open purchase view or, when none is open, asking to quit.
 */
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

namespace net.fendenor.mobile.evliya
{
	public class MenuCanvas : View
	{
		public GameObject goldPurchaseView = null;
		public GameObject potionPurchaseView = null;

        [Inject]
        public PopupManager popupManager { get; set; }

        [Inject]
        public AdColonyService adColonyService { get; set; }

		protected override void Start ()
		{
			base.Start ();
			adColonyService.Configure ();
		}

		void Update ()
		{
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				// The gold view is checked first, so one press closes only one view.
				if(goldPurchaseView.activeSelf)
				{
					goldPurchaseView.SetActive (false);
				}
				else if(potionPurchaseView.activeSelf)
				{
					potionPurchaseView.SetActive (false);
				}
				else
				{
					ShowGameQuitPopup();
				}
			}
		}

		void ShowGameQuitPopup ()
		{
			// The popup's red button is given a red sprite and an action that quits the
			// application.
			GenericPopup gp = popupManager.GetGenericPopup(gameObject);
			gp.mainTextKey = "GET_OUT_GAME";
			gp.redButtonTextKey = "QUIT_GAME";
			gp.mainButton.SetActive (true);
			gp.closeButton.SetActive (true);
			gp.mainButton.GetComponent<Image>().sprite = gp.redButtonSprite;
			gp.redButtonAction = () => 
			{
				Application.Quit();
			};
			gp.SetBackgroundPanelActive (true);
			gp.ShowPopup ();
		}
	}
}
