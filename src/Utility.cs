/*
 * Computes the main camera's orthographic half-width from the screen aspect ratio.
 */
using UnityEngine;

public class Utility {

    public static float orthographicWidth
    {
        get
        {
            float aspect = (float)Screen.width / (float)Screen.height;
            return Camera.main.orthographicSize * aspect;
        }
    }

}
