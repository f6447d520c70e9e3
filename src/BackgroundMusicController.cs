/*
 * Keeps one persistent, looping background-music source alive across scene loads, reachable
 * through a lazily resolved static Instance. Awake keeps the first copy and destroys any later one
 * before Setup runs. Play swaps clips only when a different clip is asked for. Volume follows the
 * player's stored music setting, and the last on-volume is cached in a field.
 */
using UnityEngine;

public class BackgroundMusicController : MonoBehaviour {
	
	private static BackgroundMusicController instance;
	private AudioSource audioSrc;
	private float volume;
	
	public static BackgroundMusicController Instance{
		get{
			if(instance==null){
				// An existing scene object is used first; otherwise a new GameObject is created,
				// and its Awake then registers it as the instance.
				instance = FindObjectOfType(typeof(BackgroundMusicController)) as BackgroundMusicController;
				if(instance==null){
					instance = new GameObject("BackgroundMusicController").AddComponent<BackgroundMusicController>();
				}
			}
			return instance;
		}
	}
	
	void Awake () {
		if(instance==null){
			instance = this;
			DontDestroyOnLoad(gameObject);
		}else if(instance!=this){
			// A duplicate, such as one placed in a reloaded scene, removes itself and skips Setup.
			Destroy(gameObject);
			return;
		}
		
		Setup();
	}
	
	void Setup () {
		if(audioSrc==null){
			audioSrc = gameObject.GetComponent<AudioSource>();
		}
		
		if(audioSrc==null){
			audioSrc = gameObject.AddComponent<AudioSource>();
			audioSrc.playOnAwake = false;
			audioSrc.loop = true;
			// Volume is applied from the stored setting only when the source was just added here.
			CheckBGMusicState();
		}
	}

	public void Play(AudioClip clip){
		
		if(!audio.isPlaying){
			ChangePositionAndLoud();
			audioSrc.clip = clip;
			audioSrc.Play();
		}else{
			 ChangePositionAndLoud();
			 // When the requested clip is already playing, it carries on from its current position
			 // instead of restarting.
			 if(audio.clip!=clip){
				audioSrc.Stop();
				audioSrc.clip = clip;
				audioSrc.Play();
			 }
		}
		
	}
	
	public void ChangePositionAndLoud(){
		GameObject camera=GameObject.FindGameObjectWithTag("MainCamera");
		gameObject.transform.position=camera.transform.position;
		if(PlayerPrefsController.Instance.bgMusicState==AudioState.turnOn){
		   if(Application.loadedLevelName=="GameScene")
			   audioSrc.volume=0.4f;
		   else
			   audioSrc.volume=0.4f;
		   volume=audioSrc.volume;
		}
	}

	public void ChangePosition(){
		GameObject camera=GameObject.FindGameObjectWithTag("MainCamera");
		gameObject.transform.position=camera.transform.position;
	}
	
	public void CheckBGMusicState(){
		if(PlayerPrefsController.Instance.bgMusicState==AudioState.turnOn){
			// A zero cached volume means none has been stored yet, so 0.3 is used.
			if(volume==0)
				audioSrc.volume=0.3f;
			else
				audioSrc.volume=volume;
		}else{
			audioSrc.volume=0f;
		}
	}

}
