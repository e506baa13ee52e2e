/*
 * Small UI helpers: a frame-based callback delay, lookup of the Canvas a UI object belongs to, and
 * greying buttons out by lowering their image alpha. DelayForDuration needs a live MenuUtil
 * component because it runs a coroutine on it; the other helpers are static.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

namespace net.fendenor.mobile.evliya
{
    public class MenuUtil : MonoBehaviour
    {		
        public MenuUtil ()
        {
        }	
        
        
        public void DelayForDuration(float retardDuration, Action callback)
        {
            StartCoroutine(Delayer(retardDuration, callback));
        }
        
        
        /// <summary>
        /// Elapsed time is counted by adding Time.deltaTime once per frame, so the callback runs on
        /// the first frame at which the total reaches retardDuration. With a zero or negative
        /// duration the loop never runs, and the callback fires synchronously inside
        /// StartCoroutine.
        /// </summary>
        private IEnumerator Delayer(float retardDuration, Action callback)
        {
            float currentDuration = 0.0f;
            
            while (currentDuration < retardDuration) 
            {
                currentDuration += Time.deltaTime;
                yield return null;
            }
            
            if (callback != null) 
            {
                callback.Invoke();
            }
            
            callback = null;
        }
        
        
        #region Find Stuff
        
        public static Transform FindParentCanvasTransform(GameObject childObject)
        {
            Canvas parentCanvas = FindParentCanvas(childObject);
            
            if (parentCanvas != null) 
            {
                return parentCanvas.gameObject.transform;
            }
            
            return null;
        }
        
        
        /// <summary>
        /// Prefers the nearest Canvas on childObject or its ancestors. If childObject is null or
        /// has none, it falls back to the first screen-space-overlay Canvas in the order
        /// FindObjectsOfType returns them, and returns null when there is none.
        /// </summary>
        public static Canvas FindParentCanvas(GameObject childObject)
        {
            if (childObject != null) 
            {
                Canvas canvas = childObject.GetComponentInParent<Canvas>();
                
                if (canvas != null) 
                {
                    return canvas;
                }
            }
            
            Canvas[] allCanvasObjects = FindObjectsOfType<Canvas>();
            
            if (allCanvasObjects != null && allCanvasObjects.Length > 0) 
            {
                foreach (Canvas canvas in allCanvasObjects) 
                {
                    if (canvas.renderMode == RenderMode.ScreenSpaceOverlay) 
                    {
                        return canvas;
                    }
                }
            }
            
            return null;
        }
        
        
        #endregion
        
        
        #region Button Disable
        /// <summary>
        /// Keeps the image's RGB and sets alpha to 0.5 for the disabled look; EnableButton restores
        /// alpha to 1. Both expect an Image component on the button's own GameObject.
        /// </summary>
        public static void DisableButton(Button button)
        {
            if (button != null) 
            {
                button.interactable = false;
                
                Color currImageColor = button.GetComponent<Image>().color;
                
                Color optionColor = new Color(currImageColor.r, currImageColor.g, currImageColor.b, 0.5f);
                button.GetComponent<Image>().color = optionColor;
            }
        }
        
        public static void EnableButton(Button button)
        {
            if (button != null) 
            {
                button.interactable = true;
                
                Color currImageColor = button.GetComponent<Image>().color;
                
                Color optionColor = new Color(currImageColor.r, currImageColor.g, currImageColor.b, 1.0f);
                button.GetComponent<Image>().color = optionColor;
            }
        }
        #endregion

        /// <summary>
        /// Returns false unconditionally, so callers always take the non-iPad path.
        /// </summary>
        public static Boolean IsDeviceIPad() 
        {
            return false;
        }
    }
}
