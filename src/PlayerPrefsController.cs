/// <summary>
/// The saved music and sound switches, read from the "MusicOn" and "SoundOn" prefs that
/// SoundManager keeps, so both stay in agreement.
/// </summary>
public class PlayerPrefsController
{
	static PlayerPrefsController instance;

	public static PlayerPrefsController Instance
	{
		get
		{
			if(instance == null)
			{
				instance = new PlayerPrefsController();
			}
			return instance;
		}
	}

	public AudioState bgMusicState
	{
		get { return PlayerPrefsX.GetBool("MusicOn", true) ? AudioState.turnOn : AudioState.turnOff; }
	}

	public AudioState soundEffectState
	{
		get { return PlayerPrefsX.GetBool("SoundOn", true) ? AudioState.turnOn : AudioState.turnOff; }
	}
}
