/*
 * Runs the settings panel. The settings button opens and closes the button panel, moving it to
 * 1.05 above or below the settings button's y over 0.6 s and swapping the child sprite. The music
 * and sound buttons call SoundManager's toggles directly, and those toggles set this class's
 * sprites through its static instance. Start matches the sprites to SoundManager's current state.
 */
using UnityEngine;

public class SettingManager : MonoBehaviour 
{

	/// <summary>
	/// True while the panel is raised; each press of the settings button flips it.
	/// </summary>
	bool isOpen = false;
	public tk2dUIItem SettingButton;
	public tk2dUIItem MusicButton ;
	public tk2dUIItem SoundButton ;
	public tk2dUIItem FeedBackButton ;
	public tk2dSprite MusicButtonSprite ;
	public tk2dSprite SoundButtonSprite ;
	public GameObject ButtonPanel ;

	public static SettingManager instance ;

	void Awake ()
	{
		instance = this ;
	}

	void Start ()
	{
		if(SoundManager.instance.MusicOn)
		{
			MusicButtonSprite.SetSprite("musicOn") ;
		}
		else
		{
			MusicButtonSprite.SetSprite("musicOff") ;
		}
		if(SoundManager.instance.SoundOn)
		{
			SoundButtonSprite.SetSprite("soundOn") ;
		}
		else
		{
			SoundButtonSprite.SetSprite("soundOff") ;
		}
	}
	
	/// <summary>
	/// Subscribes SoundManager methods directly, so SoundManager.instance must already be set when
	/// this object is enabled.
	/// </summary>
	void OnEnable()
	{
		SettingButton.OnDown += ButtonPanelMove ;
		MusicButton.OnDown += SoundManager.instance.SwichMusicState ;
		SoundButton.OnDown += SoundManager.instance.SwichSoundState ;
		FeedBackButton.OnDown += FeedBack ;
	}	

	void OnDisable()
	{
		SettingButton.OnDown -= ButtonPanelMove ;
		MusicButton.OnDown -= SoundManager.instance.SwichMusicState ;
		SoundButton.OnDown -= SoundManager.instance.SwichSoundState ;
		FeedBackButton.OnDown -= FeedBack ;
	}

	private void FeedBack()
	{
		EasySDK.CallFeedBack();
	}
	/// <summary>
	/// Plays the button sound, then raises or lowers the panel by 1.05 from the button's y
	/// according to isOpen.
	/// </summary>
	void ButtonPanelMove ()
	{
		SoundManager.instance.PlayButtonSound() ;
		if(!isOpen)
		{
			isOpen = true ;
			transform.GetChild(0).GetComponent<tk2dSprite>().SetSprite("settingOn") ;
			iTween.MoveTo(ButtonPanel , new Vector3(ButtonPanel.transform.position.x ,SettingButton.transform.position.y + 1.05f , ButtonPanel.transform.position.z) , 0.6f) ;
		}
		else
		{
			isOpen = false ;
			transform.GetChild(0).GetComponent<tk2dSprite>().SetSprite("settingOff") ;
			iTween.MoveTo(ButtonPanel , new Vector3(ButtonPanel.transform.position.x ,SettingButton.transform.position.y - 1.05f , ButtonPanel.transform.position.z) , 0.6f) ;
		}
	}
}
