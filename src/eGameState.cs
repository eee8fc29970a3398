/// <summary>
/// Level.Update runs the current step only while PLAYING, the zero default.
/// </summary>
public enum eGameState
{
	PLAYING,
	GAMEOVER,
	COMPLETED
}
