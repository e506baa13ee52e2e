/// <summary>
/// Abstract base declaring only DestoryPools, which every concrete subclass must implement.
/// </summary>
public abstract class LevelPrefabs {

    public abstract void DestoryPools();
}
