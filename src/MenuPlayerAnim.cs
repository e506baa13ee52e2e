/*
 * Places this object horizontally on Start, using the screen's world width and the right panel's
 * share of the two panels' preferred widths.
 */
using UnityEngine;
using UnityEngine.UI;

namespace net.fendenor.mobile.evliya
{
	public class MenuPlayerAnim : MonoBehaviour
	{
		public GameObject rightPanel = null;
		public GameObject leftPanel = null;

		void Start ()
		{
			LayoutElement rightPanelLayout = rightPanel.GetComponent<LayoutElement> ();
			LayoutElement leftPanelLayout = leftPanel.GetComponent<LayoutElement> ();
			Transform tr = this.gameObject.transform;
			float screenWidth = FindScreenWidth ();
			float rightPanelRatio = rightPanelLayout.preferredWidth / (rightPanelLayout.preferredWidth + leftPanelLayout.preferredWidth);
			float ratioWidth = (screenWidth / 2) * rightPanelRatio;
			// Example: a world width of 16 and preferred widths of 300 right and 700 left give a
			// ratio of 0.3, ratioWidth 2.4 and x = 8 - 2.4 + 0.3 = 5.9.
			float newPositionX = ((screenWidth / 2) - ratioWidth) + (ratioWidth / 8);
			tr.position = new Vector3(newPositionX, tr.position.y, tr.position.z);
		}

		float FindScreenWidth ()
		{
			// Treats the main camera as orthographic: visible height is twice orthographicSize,
			// and width is that height times the aspect ratio.
			float height = Camera.main.orthographicSize * 2.0f;
			float ratio = (float)(Screen.width) / Screen.height;
			float width = height * ratio;
			return width;
		}
	}
}
