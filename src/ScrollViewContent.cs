/*
 * Sizes a vertical list's content rect to fit its tracked children, never smaller than the parent
 * scroll view. Additions only mark the size dirty, and Update recomputes it on the next frame.
 * Removals recompute at once.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace net.fendenor.mobile.evliya
{
    public class ScrollViewContent : MonoBehaviour
    {
        private bool _isDirty;

        public List<RectTransform> transforms = new List<RectTransform>();

        void Start()
        {
            SetContentSize();
            // Forces one more sizing pass on the first Update after Start.
            _isDirty = true;
        }

        void Update()
        {
            if (_isDirty)
            {
                _isDirty = false;
                SetContentSize();
            }
        }

        public void SetContentSize()
        {
            // set size of the content w.r.t. the scrollview
            VerticalLayoutGroup vlg = gameObject.GetComponent<VerticalLayoutGroup>();
            // Needs a VerticalLayoutGroup here and a RectTransform on the parent. Only children in
            // transforms are counted.
            RectTransform rect = gameObject.GetComponent<RectTransform>();

            float height = 0;

            height += vlg.padding.top + vlg.padding.bottom;
            height += (transforms.Count - 1) * vlg.spacing;

            foreach (RectTransform t in transforms)
            {
                height += t.rect.height;
            }

            RectTransform scrollviewRect = gameObject.transform.parent.gameObject.GetComponent<RectTransform>();
            float scrollHeight = scrollviewRect.rect.height;

            // Clamps only from below. Padding 10 and 10, spacing 5 and three 100-high children
            // give 330, which rises to 400 under a 400-high parent; y is then set to -200.
            height = Mathf.Clamp(height, scrollHeight, height);

            rect.sizeDelta = new Vector2(rect.sizeDelta.x, height);

            // adjust position accordingly as well
            rect.anchoredPosition = new Vector3(rect.anchoredPosition.x, (height / 2) * -1);
        }

        public void AddTransform(Transform newTransfrom)
        {
            // Assigning parent keeps the world position; the scale is then reset to 1.
            newTransfrom.parent = gameObject.transform;
            newTransfrom.localScale = new Vector3(1, 1, 1);
            transforms.Add(newTransfrom.GetComponent<RectTransform>());
            _isDirty = true;
        }

        public void RemoveTransform(RectTransform transform)
        {
            transforms.Remove(transform);
            SetContentSize();
        }

        public void ClearAllTransforms()
        {
            // Destroys each tracked object and empties the list, but leaves the content size as it
            // was.
            foreach (Transform transform in transforms)
            {
                Destroy(transform.gameObject);
            }
            transforms.Clear();
        }
    }
}
