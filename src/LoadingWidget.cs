/*
 * Shows a loading overlay half a second after it is requested and hides it again after ten seconds
 * unless it is closed earlier. The prefab is loaded once and instantiated once. On each show it is
 * reparented under the canvas of the requesting object. A separate MenuUtil object runs both
 * delays and is destroyed on close.
 */
using System;
using UnityEngine;

namespace net.fendenor.mobile.evliya {
	public class LoadingWidget {
		private GameObject loadingWidget;
		private GameObject loadingWidgetPrefab;
		private MenuUtil menuUtil;

		public void OpenLoadingWidget(GameObject childObject) {
			if (loadingWidget == null) {
				CreateLoadingWidget();
			}
			ShowLoadingWidgetAfterDelay (childObject);
		}

		public void CloseLoadingWidget() {
			if (menuUtil != null) {
				// Stopping the coroutines cancels a pending show or timeout, so a close within the
				// 0.5 s delay keeps the widget from appearing.
				menuUtil.StopAllCoroutines();
			}
			if (loadingWidget != null) {
				loadingWidget.SetActive(false);
				// Detaching from the canvas means destroying that canvas does not take the widget
				// with it.
				loadingWidget.transform.SetParent(null, false);
			}
			if (menuUtil != null) {
				UnityEngine.Object.Destroy(menuUtil.gameObject);
			}
		}

		private void ShowLoadingWidgetAfterDelay (GameObject childObject) {
			if (menuUtil == null) {
				GameObject go = new GameObject();
				go.name = "MenuUtil";
				menuUtil = go.AddComponent<MenuUtil>();
			}
			menuUtil.DelayForDuration (0.5f, () =>
			                           {
				AddLoadingWidget(MenuUtil.FindParentCanvasTransform(childObject));
			});
		}

		private void AddLoadingWidget(Transform parentTransform) {
			if (loadingWidget != null) {
				loadingWidget.SetActive(true);
				loadingWidget.transform.SetParent(parentTransform, false);
				// Each show starts its own ten-second timeout, and that timeout ends by calling
				// CloseLoadingWidget.
				SetTimeOut();
			}
		}

		private void CreateLoadingWidget() {
			if (loadingWidgetPrefab == null) {
				loadingWidgetPrefab = Resources.Load("MenuElements/LoadingWidget") as GameObject;
			}
			loadingWidget = (GameObject) UnityEngine.Object.Instantiate(loadingWidgetPrefab);
		}

		private void SetTimeOut () {
			menuUtil.DelayForDuration (10f, () =>
			                           {
				CloseLoadingWidget();
			});
		}
	}
}
