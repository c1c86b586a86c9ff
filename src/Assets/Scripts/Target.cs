// A level's goal, as LevelData.targetMode holds it.
public enum Target {
    /// <summary>
    /// Score comes first, so it is the default (0) value of a Target field.
    /// </summary>
    Score,
    Clear,
    BED,
    Collect
}
