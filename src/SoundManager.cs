/*
 * Keeps the music and sound switches, saving both through PlayerPrefsX. The field volumes is the
 * music target: 1 when music is on, 0 when it is off. Each new track starts silent and fades to
 * that target. The toggles also update the sprites on SettingManager.instance.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour 
{
	public bool MusicOn ;			//背景音乐开关
	public bool SoundOn ;			//游戏音效开关
	public AudioSource BgMusic;		//背景音乐
	public AudioSource GameSound;	//游戏音效
	public AudioClip ButtonSound ;	//按钮音效

	/// <summary>
	/// Target music volume, 0 or 1, matching MusicOn.
	/// </summary>
	private int volumes = 0;

	public static SoundManager instance ;

	void Awake ()
	{
		instance = this ;
		MusicOn = PlayerPrefsX.GetBool("MusicOn" , true) ;
		SoundOn = PlayerPrefsX.GetBool("SoundOn" , true) ;
		if(MusicOn)
		{
			volumes = 1 ;
		}
		// The track starts at volume 0 and, after a 0.2 s delay, fades to volumes over 0.2 s.
		PlayBGMusic(BgMusic.clip) ;
	}

	//播放游戏内音效
	public void PlayGameSound(AudioClip clipName)
	{
		if(SoundOn)
		{
			GameSound.clip = clipName ;
			GameSound.Play() ;
		}
	}

	/// <summary>
	/// Stops the clip whatever the state of SoundOn.
	/// </summary>
	public void StopGameSound()
	{
		if(GameSound.isPlaying)
		{
			GameSound.Stop() ;
		}
	}

	//播放背景音乐
	public void PlayBGMusic(AudioClip clipName)
	{
		BgMusic.Stop() ;
		BgMusic.volume = 0 ;
		BgMusic.clip = clipName ;
		BgMusic.Play() ;
		iTween.AudioTo(BgMusic.gameObject , iTween.Hash("volume" , volumes , "time" , 0.2f , "delay" , 0.2f)) ;
	}
	/// <summary>
	/// Does nothing while music is off. Otherwise it fades to the given level, for example 0.3 in
	/// ConfirmSelect and 1 when the select screen opens.
	/// </summary>
	public void ChangePlayBGMusicVolumes(float volume)
	{
		if(volumes != 0)
		{
			iTween.AudioTo(BgMusic.gameObject , iTween.Hash("volume" , volume , "time" , 0.3f , "delay" , 0.1f)) ;
		}
	}

	//	播放声音
	public void PlayAudioClip(AudioClip clipName)
	{
		if(SoundOn)
		{
			tk2dUIAudioManager.Instance.Play(clipName) ;
		}
	}

	//转换音乐播放状态
	public void SwichMusicState()
	{
		if(MusicOn)
		{
			MusicOn = false ;
			volumes = 0 ;
			PlayerPrefsX.SetBool("MusicOn" , false) ;
			iTween.AudioTo(BgMusic.gameObject , iTween.Hash("volume" , volumes , "time" , 0.3f , "delay" , 0.2f)) ;
			SettingManager.instance.MusicButtonSprite.SetSprite("musicOff") ;
		}
		else
		{
			MusicOn = true ;
			volumes = 1 ;
			PlayerPrefsX.SetBool("MusicOn",true) ;
			iTween.AudioTo(BgMusic.gameObject , iTween.Hash("volume" , volumes , "time" , 0.3f , "delay" , 0.2f)) ;
			SettingManager.instance.MusicButtonSprite.SetSprite("musicOn") ;
		}
	}

	//转换音效播放状态
	public void SwichSoundState()
	{
		if(SoundOn)
		{
			SoundOn = false ;
			PlayerPrefsX.SetBool("SoundOn",false) ;
			SettingManager.instance.SoundButtonSprite.SetSprite("soundOff") ;
		}
		else
		{
			SoundOn = true ;
			PlayerPrefsX.SetBool("SoundOn",true) ;
			SettingManager.instance.SoundButtonSprite.SetSprite("soundOn") ;
		}
	}
	public void PlayButtonSound()
	{
		PlayAudioClip(ButtonSound) ;
	}
}
