/*
 * Plain injected class that manages one reusable loading widget. On first use, Open creates the
 * widget from a Resources prefab. Each open sets a random localized tip and, after an optional
 * delay, attaches the widget to the canvas that holds the given object. A hidden MenuUtil object
 * runs the delays. Showing arms a 10 second timeout, and Close, reached from either path, destroys
 * the MenuUtil to cancel pending delays, then hides and detaches the widget.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace net.fendenor.mobile.evliya
{
	public class LoadingWidgetManager
	{
		GameObject _loadingWidget = null;
		GameObject _loadingWidgetPrefab = null;
		Text _loadingWidfetInfoText = null;
		MenuUtil _menuUtil = null;

		/// <summary>
		/// Localization keys; one is picked at random for each open.
		/// </summary>
		string[] _infoStrings = new string[] {
											  "LOADING_WIDGET_INFO_FACEBOOK",
											  "LOADING_WIDGET_INFO_ACHIEVEMENT_REWARD",
											  "LOADING_WIDGET_INFO_TIMED_ACHIEVEMENT",
											  "LOADING_WIDGET_INFO_ACHIEVEMENT_RELOAD",
											  "LOADING_WIDGET_INFO_UPGRADE_BOOSTER",
											  "LOADING_WIDGET_INFO_MAGNET",
											  "LOADING_WIDGET_INFO_AXE",
											  "LOADING_WIDGET_INFO_WINGO",
											  "LOADING_WIDGET_INFO_ROLL",
											  "LOADING_WIDGET_INFO_ELIXIR",
											  "LOADING_WIDGET_INFO_BUTTON_SETTINGS",
											  "LOADING_WIDGET_INFO_START_BOOSTER",
											  "LOADING_WIDGET_INFO_CHARACTER"};

		[Inject]
		public net.fendenor.mobile.localization.ILocalizationManager localizationManager { get ; set ; }
		
		public void OpenLoadingWidget(GameObject childObject, float delay = 0.5f)
		{
			if (_loadingWidget == null) 
			{
				CreateLoadingWidget();
			}
			// The default delay is 0.5 s, and closing within it cancels the show, so short loads
			// never flash the widget.
			ShowLoadingWidgetAfterDelay(childObject, delay);
		}

		public void CloseLoadingWidget ()
		{
			if (_menuUtil != null) 
			{
				// Stopping the coroutines cancels both a pending show and the timeout.
				_menuUtil.StopAllCoroutines ();
				GameObject.Destroy(_menuUtil.gameObject);
			}

			if (_loadingWidget != null) 
			{
				_loadingWidget.SetActive (false);
				// Detached from the canvas so the widget is not destroyed along with that canvas.
				_loadingWidget.transform.SetParent (null, false);
			}
		}

		void ShowLoadingWidgetAfterDelay(GameObject childObject, float delay)
		{
			if (localizationManager != null && _loadingWidfetInfoText != null) 
			{
				// Random.Range with int bounds excludes the maximum, so any of the 13 keys can be
				// chosen.
				_loadingWidfetInfoText.text = localizationManager.GetLocalizedString(_infoStrings[UnityEngine.Random.Range(0,_infoStrings.Length)]);
			}
			if (delay > 0) 
			{
				GetMenuUtil ().DelayForDuration (delay, () => 
				{
					AddLoadingWidget (MenuUtil.FindParentCanvasTransform (childObject));
				});
			} 
			else 
			{
				AddLoadingWidget (MenuUtil.FindParentCanvasTransform (childObject));
			}
		}

		void AddLoadingWidget (Transform parentTransform)
		{
			if (_loadingWidget != null) 
			{
				_loadingWidget.SetActive(true);
				_loadingWidget.transform.SetParent (parentTransform, false);
				// Each show re-arms a 10 second close.
				SetTimeOut ();
			}
		}

		void CreateLoadingWidget()
		{
			if (_loadingWidgetPrefab == null) 
			{
				_loadingWidgetPrefab = Resources.Load("MenuElements/LoadingWidget") as GameObject;
			}
			_loadingWidget = (GameObject)GameObject.Instantiate(_loadingWidgetPrefab);
			_loadingWidfetInfoText = _loadingWidget.GetComponentInChildren<Text>();
		}

		void SetTimeOut ()
		{
			GetMenuUtil ().DelayForDuration (10.0f, () => 
			{
				CloseLoadingWidget ();
			});
		}

		MenuUtil GetMenuUtil ()
		{
			if (_menuUtil == null) 
			{
				// Created on first need, and again after Close has destroyed the previous one.
				GameObject menuUtilObject = new GameObject();
				menuUtilObject.name = "MenuUtil";
				_menuUtil = menuUtilObject.AddComponent<net.fendenor.mobile.evliya.MenuUtil>();
			}
			return _menuUtil;
		}
	}
}
