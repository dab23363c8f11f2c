/// <summary>
/// Kinds of game data.
/// </summary>
public enum DataType { BestWaveCount, StarsCount, DefeatedEnemies, DefeatedBoss }
