/// <summary>
/// Holds the shared game state, which starts as PLAYING, its enum default.
/// </summary>
public static class Master
{
	public static eGameState GameState;
}
