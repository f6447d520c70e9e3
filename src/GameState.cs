/// <summary>
/// Two states, Runing and Pause, for whether the game runs.
/// </summary>
public enum GameState
{
	Runing,
	Pause
}
