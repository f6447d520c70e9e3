/// <summary>
/// The four game events: init when a level is created from the demo, start after ready-go,
/// over when a mini-game is lost and finish when it is won. Triggering with no subscriber does
/// nothing.
/// </summary>
public static class GameEventManager
{
	public delegate void GameEvent();

	public static event GameEvent GameInit, GameStart, GameOver, GameFinish;

	public static void TriggerGameInit()
	{
		if(GameInit != null)
		{
			GameInit();
		}
	}

	public static void TriggerGameStart()
	{
		if(GameStart != null)
		{
			GameStart();
		}
	}

	public static void TriggerGameOver()
	{
		if(GameOver != null)
		{
			GameOver();
		}
	}

	public static void TriggerGameFinish()
	{
		if(GameFinish != null)
		{
			GameFinish();
		}
	}
}
