/*
 * A persistent singleton that plays one-shot sound effects at the main camera's position, at
 * volume 0.5 or muted according to the stored effect setting. Only the first instance loads the
 * button click clip from Resources, and later copies destroy themselves.
 */
using UnityEngine;

public class EffectMusicController : MonoBehaviour {
	private static EffectMusicController instance;
	
	private GameObject cameraTemp;

	private AudioSource audioSrc;
	
	private AudioClip buttonAudioClip;
	
	public static EffectMusicController Instance{
		get{
			if(instance==null){
				instance = FindObjectOfType(typeof(EffectMusicController)) as EffectMusicController;
				if(instance==null){
					instance = new GameObject("AudioController").AddComponent<EffectMusicController>();
				}
			}
			return instance;
		}
	}
	
	void Awake () {
		// This runs before the duplicate check, so even a copy that is about to be destroyed looks
		// up the camera.
		cameraTemp=GameObject.FindGameObjectWithTag("MainCamera");
		
		if(instance==null){
			instance = this;
			DontDestroyOnLoad(gameObject);
			
			buttonAudioClip=Resources.Load("button_click") as AudioClip;
		
		
		}else if(instance!=this){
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
			CheckSoundEffectState ();
		}
	}

	public void Play(AudioClip clip){
		if(camera==null){
			cameraTemp=GameObject.FindGameObjectWithTag("MainCamera");
		}
		gameObject.transform.position=cameraTemp.transform.position;
		// PlayOneShot lets effects overlap on the single source without replacing its clip.
		audioSrc.PlayOneShot(clip);
	}
	
	public void Stop(){
		audioSrc.Stop();
	}

	public void PlayButtonAudio(){
		if(camera==null){
			cameraTemp=GameObject.FindGameObjectWithTag("MainCamera");
		}
		gameObject.transform.position=cameraTemp.transform.position;
		
		audioSrc.PlayOneShot(buttonAudioClip);
	}
	
	public void CheckSoundEffectState(){
		if(PlayerPrefsController.Instance.soundEffectState==AudioState.turnOn){
			// Setup applies this only when it adds the source, so changing the setting has no
			// effect on volume until this method is called again.
			audioSrc.volume=0.5f;
		}else{
			audioSrc.volume=0f;
		}
	}
}
