/*
 * Tab bar button that swaps its background, icon and hover/press sprites between the selected and
 * unselected looks. It also shows a count badge, the parent of countText, only while the button is
 * unselected and the count is nonzero. SetCount stores the count so a later DeselectButton can
 * bring the badge back.
 */
namespace net.fendenor.mobile.evliya
{
    using UnityEngine;
    using UnityEngine.UI;

    public class TabBarButton : MonoBehaviour
    {
        public Image backgroundImage, iconImage;
        public Text countText;
        public bool isButtonActive = false;

        public Sprite defaultIcon, selectedIcon, defaultStateSprite, selectedStateSprite, highlightedPressedStateSprite;

        /// <summary>
        /// Last value passed to SetCount; DeselectButton reads it to decide whether the badge
        /// shows.
        /// </summary>
        private int _count = 0;

        public void SelectButton()
        {
            backgroundImage.sprite = selectedStateSprite;
            iconImage.sprite = selectedIcon;
            SpriteState spriteState = new SpriteState();
            // Highlight and press both reuse the selected sprite, so the selected tab keeps its
            // look when touched.
            spriteState.highlightedSprite = spriteState.pressedSprite = selectedStateSprite;
            Button button = gameObject.GetComponent<Button>();
            button.spriteState = spriteState;
            isButtonActive = true;
            if (countText != null) {
                countText.transform.parent.gameObject.SetActive(false);
            }
        }

        public void DeselectButton()
        {
            backgroundImage.sprite = defaultStateSprite;
            iconImage.sprite = defaultIcon;
            SpriteState spriteState = new SpriteState();
            spriteState.highlightedSprite = spriteState.pressedSprite = highlightedPressedStateSprite;
            Button button = gameObject.GetComponent<Button>();
            button.spriteState = spriteState;
            isButtonActive = false;

            if (countText != null) {
                // For example, SetCount(3) while selected hides the badge, and deselecting then
                // shows it with "3".
                countText.transform.parent.gameObject.SetActive(_count != 0);
            }
        }

        /// <summary>
        /// The count is stored even when countText is null.
        /// </summary>
        public void SetCount(int count) {
            _count = count;
            if (countText != null){
                countText.text = count.ToString();
                if (isButtonActive) {
                    countText.transform.parent.gameObject.SetActive(false);
                }
                else {
                    countText.transform.parent.gameObject.SetActive(count != 0);
                }
            }
        }
    }
}
