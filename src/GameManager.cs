/// <summary>
/// Holds the one game state that all scenes share.
/// </summary>
public static class GameManager
{
	public static GameAA AA = new GameAA();
}
