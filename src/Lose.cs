/*
 * Plays the lose sequence by chaining iTween completion callbacks. The background and first figure
 * scale in; the first figure is then replaced by the second while the out sprite pops to 1.5 and
 * back to 1. Finally a Lose_boy prefab is spawned and this object destroys itself.
 */
using UnityEngine;

public class Lose : MonoBehaviour {

	public Transform man1;
	public Transform man2;
	public Transform outTexture;
	public Transform bg;
	public AudioClip shaoziSound;
	public AudioClip OutSound;
	// Use this for initialization
	void Start () {
		
		GameLose();
	}
	
	void GameLose()
	{
		bg.gameObject.renderer.enabled = true;
		// The background scales in after a 0.3 s delay, running alongside the first figure's
		// animation.
		iTween.ScaleTo(bg.gameObject,iTween.Hash("scale",new Vector3(1f,1f,1f),"time",0.2f,"delay",0.3f,"oncompletetarget",gameObject));
		
		ShowMan1();
	}
	void ShowMan1()
	{
		SoundManager.instance.PlayAudioClip(shaoziSound);
		man1.gameObject.renderer.enabled = true;
		iTween.ScaleTo(man1.gameObject,iTween.Hash("scale",new Vector3(1f,1f,1f),"time",0.3f,"oncomplete","ShowManAndOut","oncompletetarget",gameObject));
	}
	
	void ShowManAndOut()
	{
		SoundManager.instance.PlayAudioClip(OutSound);
		man1.gameObject.renderer.enabled = false;
		man2.gameObject.renderer.enabled = true;
		outTexture.gameObject.renderer.enabled = true;
		iTween.ScaleTo(outTexture.gameObject,iTween.Hash("scale",new Vector3(1.5f,1.5f,1.5f),"time",0.2f,"oncomplete","OutChangeSmall","oncompletetarget",gameObject));
	}
	
	void OutChangeSmall()
	{
		iTween.ScaleTo(outTexture.gameObject,iTween.Hash("scale",new Vector3(1f,1f,1f),"time",0.2f,"oncomplete","ExectNextFunction","oncompletetarget",gameObject));
	}
	
	void ExectNextFunction()
	{
		// The prefab is spawned at z -0.2 before ShowFailText is called on LoseBoy.Instance.
		Instantiate(Resources.Load("Lose_boy") as GameObject,new Vector3(0,0,-0.2f),Quaternion.identity);
		LoseBoy.Instance.ShowFailText();
		Destroy(gameObject);
	}
}
