/*
 * Configurable popup whose texts come from localization keys and whose two buttons run
 * caller-supplied actions; callers set keys, actions and visibility, then call ShowPopup.
 */
using strange.extensions.mediation.impl;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace net.fendenor.mobile.evliya
{
	public class GenericPopup : View
	{
		public Text mainText = null;
		public Text redButtonText = null;
		public GameObject closeButton = null;
		public GameObject mainButton = null;
		public GameObject backgroundPanel = null;
		public string mainTextKey;
		public string redButtonTextKey;
		public Action redButtonAction;
		public Action closeButtonAction;
		public Sprite redButtonSprite = null;
		public Sprite greenButtonSprite = null;

		[Inject]
		public net.fendenor.mobile.localization.ILocalizationManager localizationManager { get; set; }

		protected override void Start ()
		{
			base.Start ();
			SetTextsAccordingToKeys ();
		}
		
		public void RedButtonPressed ()
		{
			if(redButtonAction != null)
			{
				redButtonAction ();
			}
			// The action runs at most once because it is cleared after the call, and the popup
			// stays open.
			redButtonAction = null;
		}

		void SetTextsAccordingToKeys ()
		{
			if (localizationManager != null) 
			{
				// Empty keys leave the current text untouched, so after ClearPopup the previous
				// texts remain.
				if (!string.IsNullOrEmpty (mainTextKey)) 
				{
					mainText.text = localizationManager.GetLocalizedString (mainTextKey);
				}
			
				if (!string.IsNullOrEmpty (redButtonTextKey)) 
				{
					redButtonText.text = localizationManager.GetLocalizedString (redButtonTextKey);
				}
			}
		}

		public void ClearPopup()
		{
			mainTextKey = string.Empty;
			redButtonTextKey = string.Empty;
			redButtonAction = null;
			closeButtonAction = null;
		}

		public void ShowPopup()
		{
			// Keys set after Start, as callers do just before showing, are applied here.
			SetTextsAccordingToKeys ();
			gameObject.SetActive(true);
		}

		public void CloseButtonPressed ()
		{
			if(closeButtonAction != null)
			{
				closeButtonAction();
			}
			// Unlike the red button, closing destroys the whole popup object.
			closeButtonAction = null;
			Destroy(gameObject);
		}

		public void PrepareForErrorPopup()
		{
			closeButton.SetActive (true);
			mainButton.SetActive (false);
			SetBackgroundPanelActive (true);
			mainText.alignment = TextAnchor.LowerCenter;
		}

		public void SetBackgroundPanelActive (bool isActive)
		{
			backgroundPanel.SetActive (isActive);
		}
	}
}
