/*
 * Keeps slice ID bookkeeping on a ScriptableObject asset that is loaded from Resources and cached
 * in a static instance. The static helpers hand out increasing IDs and group slice IDs by
 * difficulty in an in-memory dictionary.
 */
using System.Collections.Generic;
using UnityEngine;

namespace net.fendenor.mobile.evliya
{
public class LevelSliceSettings : ScriptableObject {

    private static LevelSliceSettings _instance;
    /// <summary>
    /// Loads lazily on first access; if the asset is missing, the field stays null and each later
    /// access tries the load again.
    /// </summary>
    private static LevelSliceSettings Instance {
        get {
            if (_instance == null) {
                _instance = LoadSettingsFromFile();
            }
            return _instance;
            }
    }

    private int _lastSliceID = 100;
    private Dictionary<int, List<int>> _sliceIDsForDifficulty = new Dictionary<int, List<int>>();

    public static LevelSliceSettings LoadSettingsFromFile() {
        return Resources.Load("LevelSliceSettings") as LevelSliceSettings;
    }

    public static int GetNewLevelSliceID() {
        // Post-increment returns the current value and then advances it, so from 100 the first
        // call yields 100 and the next yields 101.
        return Instance._lastSliceID++;
    }

    public List<int> GetSliceIDsForDifficulty(int difficultyLevel) {
        // Throws KeyNotFoundException for a difficulty that has had no IDs added; as an instance
        // method it is called on a loaded asset.
        return _sliceIDsForDifficulty[difficultyLevel];
    }

    public static void ClearSliceIDs() {
        Instance._sliceIDsForDifficulty.Clear();
    }

    public static void AddSliceIDForDifficulty(int sliceID, int difficulty) {
        List<int> sliceIDsForDifficulty;
        // The list is created the first time a difficulty appears, and the same ID can be added
        // more than once.
        if (Instance._sliceIDsForDifficulty.ContainsKey(difficulty)) {
            sliceIDsForDifficulty = Instance._sliceIDsForDifficulty[difficulty];
        }
        else {
            sliceIDsForDifficulty = new List<int>();
            Instance._sliceIDsForDifficulty[difficulty] = sliceIDsForDifficulty;
            }
        sliceIDsForDifficulty.Add(sliceID);
    }
}
}
