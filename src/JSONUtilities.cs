/*
 * Extension method that turns a Vector2 into a dictionary with "x" and "y" float entries, ready
 * for JSON serialization.
 */
using System.Collections.Generic;
using UnityEngine;

public static class JSONUtilities {

    public static Dictionary<string, float> toJSONDictionary(this Vector2 vector) {
        var jsonDictionary = new Dictionary<string, float>();
        jsonDictionary.Add("x", vector.x);
        jsonDictionary.Add("y", vector.y);
        return jsonDictionary;
    }
}
