/*
 * Runs a prize wheel. Clicking start draws gifttype from 1 to 100, and that value chooses the spin
 * speed and later the prize shown and awarded. FixedUpdate turns the pointer by spinspeed.
 * stoppointer starts the decay after 2 s and plays the box and smoke effects on its own clock.
 * When the speed drops below 0.1, DecreaseSpeed opens the gift panel. Clicking getgift shrinks the
 * panel and applies the reward to PlayerPrefs. It then either shrinks and destroys the wheel or,
 * for draws 70 to 99, resets it for another spin.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class TurnTable : MonoBehaviour 
{
	public tk2dSprite pointer;	
	public tk2dUIItem start;
	private float  spinspeed;
	private bool beginDecreaseSpeed;
	
	public GameObject sendgiftpanel;
	public GameObject turntableepanel;
	public GameObject turntablegameobject;
	public tk2dSprite giftsprite;
	public tk2dUIItem getgift;
	private int gifttype;
	
	public GameObject boxeffect;
	public GameObject smokeeffect;
	/// <summary>
	/// The handlers are added on each enable.
	/// </summary>
	void OnEnable()
	{
		start.OnClick+=Startt;
		getgift.OnClick+=getgiftt;
	}
	void Start () 
	{
		iTween.ScaleTo(gameObject,new Vector3(1,1,1),1);
		gifttype = 0;
		spinspeed = 0;
		beginDecreaseSpeed = false;
		TitleSceneControl.isDialogOn = true;
	}
	
	void FixedUpdate () 
	{
		Spinpointer();
		DecreaseSpeed();
	}
	private void Spinpointer()
	{
		// The pointer turns spinspeed degrees per physics step, and the negative z makes it turn
		// clockwise.
		pointer.transform.Rotate(0,0,-spinspeed);
	}
	
	private void Startt ()
	{
		// Startt, setgiftwindow and getgiftt share the same bands: 1–45 (45%), 46–52 (7%), 53–56
		// (4%), 57–58 (2%), 59 (1%), 60–69 (10%), 70–99 (30%) and 100 (1%). The three if-chains
		// must stay in step.
		gifttype = UnityEngine.Random.Range(1,101);
		if(gifttype<46)
		{
			spinspeed = 5.6f;
		}
		else if(gifttype<53)
		{
			spinspeed = 4.65f;
		}
		else if(gifttype<57)
		{
			spinspeed = 4.95f;
		}
		else if(gifttype<59)
		{
			spinspeed = 5.25f;
		}
		else if(gifttype<60)
		{
			spinspeed = 5.9f;
		}
		else if(gifttype<70)
		{
			spinspeed = 6.2f;
		}
		else if(gifttype<100)
		{
			spinspeed = 6.5f;
		}
		else if(gifttype<101)
		{
			spinspeed = 6.8f;
		}
		start.gameObject.SetActive(false);
		StartCoroutine(stoppointer());
	} 
	
	private IEnumerator stoppointer ()
	{
		yield return new WaitForSeconds(2f);
		beginDecreaseSpeed = true;
		yield return new WaitForSeconds(4.5f);
		boxeffect.GetComponent<tk2dSpriteAnimator>().Play("Box");
		yield return new WaitForSeconds(0.5f);
		smokeeffect.SetActive(true);
		smokeeffect.GetComponent<tk2dSpriteAnimator>().Play("smoke");
		yield return new WaitForSeconds(1.5f);
		smokeeffect.SetActive(false);
	}
	
	private void DecreaseSpeed ()
	{
		if(beginDecreaseSpeed)
		{
			// The speed decays 2% per physics step. From 5.6 it falls below 0.1 after 200 steps,
			// which is 4 s at a 0.02 s fixed step, and the pointer turns roughly 280° during the
			// decay.
			spinspeed*=0.98f;
			if(spinspeed <0.1f )
			{
				spinspeed = 0;
				beginDecreaseSpeed = false;
				// The collider is re-enabled here, but the start button stays inactive until
				// getgiftt reactivates it for draws 70 to 99.
				start.collider.enabled = true;
				setgiftwindow();
			}
		}
	}
	private void setgiftwindow()
	{
		// The panel starts at zero scale and is shown before it grows to full size over 0.5 s.
		sendgiftpanel.transform.localScale = new Vector3(0,0,0);
		sendgiftpanel.SetActive(true);
		iTween.ScaleTo(sendgiftpanel,new Vector3(1,1,1),0.5f);
		if(gifttype<46)
		{
			giftsprite.SetSprite("a");
			getgift.transform.GetChild(0).GetComponent<tk2dSprite>().SetSprite(46);
		}
		else if(gifttype<53)
		{
			giftsprite.SetSprite("b");
			getgift.transform.GetChild(0).GetComponent<tk2dSprite>().SetSprite(46);
		}
		else if(gifttype<57)
		{
			giftsprite.SetSprite("c");
			getgift.transform.GetChild(0).GetComponent<tk2dSprite>().SetSprite(46);
		}
		else if(gifttype<59)
		{
			giftsprite.SetSprite("d");
			getgift.transform.GetChild(0).GetComponent<tk2dSprite>().SetSprite(46);
		}
		else if(gifttype<60)
		{
			giftsprite.SetSprite("e");
			getgift.transform.GetChild(0).GetComponent<tk2dSprite>().SetSprite(46);
		}
		else if(gifttype<70)
		{
			giftsprite.SetSprite("f");
			getgift.transform.GetChild(0).GetComponent<tk2dSprite>().SetSprite(7);
		}
		else if(gifttype<100)
		{
			giftsprite.SetSprite("g");
			getgift.transform.GetChild(0).GetComponent<tk2dSprite>().SetSprite(7);
		}
		else if(gifttype<101)
		{
			giftsprite.SetSprite("h");
			getgift.transform.GetChild(0).GetComponent<tk2dSprite>().SetSprite(46);
		}
	}
	private void getgiftt()
	{
		TitleSceneControl.isDialogOn = false;
		
		// iTween takes named arguments here. After the 0.5 s shrink it calls HideSendGiftPanel by
		// name on this object.
		Hashtable args=new Hashtable();
		args.Add("time",0.5f);
		args.Add("oncomplete","HideSendGiftPanel");
		args.Add("oncompletetarget",gameObject);
		args.Add("scale",new Vector3 (0,0,0));
		iTween.ScaleTo(sendgiftpanel,args);
		
		if(gifttype<46)
		{
			TurnTableMove();
			// A missing manualvalue key reads as 20, so the first award of +1 stores 21; maxhealth
			// also defaults to 20 and keys defaults to 0.
			PlayerPrefs.SetInt("manualvalue",PlayerPrefs.GetInt("manualvalue",20)+1);
		}
		else if(gifttype<53)
		{
			TurnTableMove();
			PlayerPrefs.SetInt("manualvalue",PlayerPrefs.GetInt("manualvalue",20)+2);
		}
		else if(gifttype<57)
		{
			TurnTableMove();
			PlayerPrefs.SetInt("manualvalue",PlayerPrefs.GetInt("manualvalue",20)+5);
		}
		else if(gifttype<59)
		{
			TurnTableMove();
			PlayerPrefs.SetInt("maxhealth",PlayerPrefs.GetInt("maxhealth",20)+1);
		}
		else if(gifttype<60)
		{
			TurnTableMove();
			PlayerPrefs.SetInt("maxhealth",PlayerPrefs.GetInt("maxhealth",20)+2);
		}
		else if(gifttype<70)
		{
			// Draws 60 to 69 close the wheel without changing any stored value.
			TurnTableMove();
		}
		else if(gifttype<100)
		{
			// Draws 70 to 99 keep the wheel open: the pointer returns to 0°, start is shown again,
			// and the box animation stops on a fixed sprite, ready for another spin.
			pointer.transform.eulerAngles = new Vector3(0,0,0);
			TitleSceneControl.isDialogOn = true;
			turntableepanel.SetActive(true);
			start.gameObject.SetActive(true);
			boxeffect.GetComponent<tk2dSpriteAnimator>().Stop();
			boxeffect.GetComponent<tk2dSprite>().SetSprite(37);
		}
		else if(gifttype<101)
		{
			TurnTableMove();
			PlayerPrefs.SetInt("keys",PlayerPrefs.GetInt("keys",0)+1);
		}
			
	}
	
	/// <summary>
	/// iTween calls this by its name string, so renaming it breaks the callback.
	/// </summary>
	private void HideSendGiftPanel()
	{
		sendgiftpanel.SetActive(false);
		
	}
	
	private void TurnTableMove()
	{
		Hashtable args=new Hashtable();
		// The wheel shrinks to zero with an ease-in-back over 0.5 s, and then DestroySelf removes
		// it.
		args.Add("easeType",iTween.EaseType.easeInBack);
		args.Add("time",0.5f);
		args.Add("oncomplete","DestroySelf");
		args.Add("oncompletetarget",gameObject);
		args.Add("scale",new Vector3 (0,0,0));
		iTween.ScaleTo(gameObject,args);
	}
	
	private void DestroySelf()
	{
		Destroy(gameObject);
	}
}
