/*
 * A single flashing effect. Instance finds an existing Shine or creates one, and Awake destroys
 * any extra copy. Start hides the four sprites. StartShine moves the effect to the origin, keeping
 * its z, grows the explosion to scale 4 over 0.6 s, and starts two endless loops that each swap a
 * sprite pair every 0.1 s.
 */
using UnityEngine;
using System.Collections;

public class Shine : MonoBehaviour 
{
	private static Shine instance = null;
	
	public Transform bg1 ;
	public Transform bg2 ;
	public Transform S1 ;
	public Transform S2 ;
	public Transform exploer ;


	public static Shine Instance
	{
		get
		{
			if(instance == null)
			{
				instance = FindObjectOfType(typeof(Shine)) as Shine;
				if(instance == null)
				{
					instance = new GameObject("Shine").AddComponent<Shine>();
				}
			}
			return instance;
		}
	}
	
	void Awake()
	{
		if(instance == null)
		{
			instance = this;
		}
		else if(instance != this)
		{
			Destroy(gameObject);
			return;
		}
	}
	
	void Start ()
	{
		bg1.gameObject.renderer.enabled = false ;
		bg2.gameObject.renderer.enabled = false ;
		S1.gameObject.renderer.enabled = false ;
		S2.gameObject.renderer.enabled = false ;
	}
	
	public void StartShine()
	{
		gameObject.transform.position = new Vector3(0,0,transform.position.z) ;
		iTween.ScaleTo(exploer.gameObject , iTween.Hash("scale" , new Vector3(4,4,4) , "time" , 0.6f)) ;
		ChangPic(bg1 , bg2) ;
		ChangPic(S1 , S2) ;
	}
	
	public void ChangPic(Transform pic1 , Transform pic2)
	{
		StartCoroutine(PlayChangePic(pic1 , pic2)) ;
	}

	/// <summary>
	/// The loop never exits; it runs until the coroutine is stopped or the object is destroyed.
	/// Calling StartShine again starts more loops on the same pairs.
	/// </summary>
	IEnumerator PlayChangePic( Transform pic1 , Transform pic2)
	{
		while(true)
		{
			pic1.gameObject.renderer.enabled = true ;
			pic2.gameObject.renderer.enabled = false ;
			yield return new WaitForSeconds(0.1f) ;
			pic1.gameObject.renderer.enabled = false ;
			pic2.gameObject.renderer.enabled = true ;
			yield return new WaitForSeconds(0.1f) ;
		}
	}
}
