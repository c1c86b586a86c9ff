// LevelData.gameMode: the wheel is Vertical (0), the flat grid 1.
public static class GameMode {
	public const int Vertical = 0;
}
