using UnityEngine;

namespace net.fendenor.mobile.evliya
{
    /// <summary>
    /// Keeps one generic popup and reuses it, moving it to the canvas of whichever scene asks for
    /// it.
    /// </summary>
    public class PopupManager
    {
        private GameObject genericPopupPrefab;

        private GameObject genericPopup;


        public GenericPopup GetGenericPopup(GameObject childObject)
        {
            // if not created before, create instance of the popup object
            if (genericPopup == null)
            {
                // Created again if the previous instance was destroyed, for example when its scene
                // unloaded.
                CreateGenericPopup();
            }
            //set the current active state for before setting the canvas as parent
            genericPopup.SetActive(false);

            // set new parent according to new scene
            genericPopup.transform.SetParent(MenuUtil.FindParentCanvasTransform(childObject), false);

            GenericPopup genericPopupComponenet = genericPopup.GetComponent<GenericPopup>();
            genericPopupComponenet.ClearPopup();

            return genericPopupComponenet;
        }

        private void CreateGenericPopup()
        {
            if (genericPopupPrefab == null)
            {
                genericPopupPrefab = Resources.Load("MenuElements/GenericPopup") as GameObject;
            }
            genericPopup = (GameObject)Object.Instantiate(genericPopupPrefab);
        }
    }
}
