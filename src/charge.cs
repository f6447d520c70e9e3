/*
 * Runs a charging game in which the player holds two buttons (or the A and D keys) together to
 * fill a battery and must let go before it passes 100%. While both are held, Update fills the
 * charge; on release it scores the round, and initbattery then resets the battery. Four rounds win
 * the game, and overfilling triggers the overload effects and then GameOver.
 */
using UnityEngine;
using System.Collections;

public class charge : MonoBehaviour {
	public tk2dUIItem button1;
	public tk2dUIItem button2;
	public GameObject hand;
	public tk2dTextMesh charggenubtext;
	public GameObject chargeshow;
	
	public GameObject lingtning1;
	public GameObject lingtning2;
	public GameObject kuangzi;
	//声音
	public AudioClip WaterSound;
	public AudioClip BoomSound;
	
	/// <summary>
	/// True from Start until GameStart, between rounds, and after the game ends; button presses are
	/// ignored while it is set.
	/// </summary>
	bool lockbutton;
	
	string failintroduce;
	
	bool button1pressed = false;
	bool button2pressed = false;
	/// <summary>
	/// Charge of the current round as a fraction, where 1 is 100%.
	/// </summary>
	float chargenub = 0f;
	float totalchargenub = 0f;
	
	/// <summary>
	/// Round number, starting at 1; the game is won once it passes 4.
	/// </summary>
	int chargestage;
	
	bool hascount = false;
	
	/// <summary>
	/// Seconds to fill from 0 to 100%. The first round takes 2 s, and later rounds take a random
	/// 0.8 to 1.6 s.
	/// </summary>
	float chargespeed = 2f;

	void OnEnable(){
		button1.OnDown += button1down;
		button2.OnDown += button2down;
		button1.OnUp += button1up;
		button2.OnUp += button2up;
		GameEventManager.GameStart += GameStart;
		GameEventManager.GameOver +=GameOver;
	}
	
	void OnDisable(){
		button1.OnDown -= button1down;
		button2.OnDown -= button2down;
		button1.OnUp -= button1up;
		button2.OnUp -= button2up;
		GameEventManager.GameStart -= GameStart;
		GameEventManager.GameOver -=GameOver;
	}
	
	void GameStart(){
		lockbutton = false;
	}
	
	void GameOver(){
		DataManager.Instance.FailIntroduce = failintroduce;
	}


	// Use this for initialization
	void Start () {
		lockbutton = true;
		
		chargestage = 1;
		
		hascount = false;
		chargenub = 0f;
		
		chargespeed = 2f;
	}
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.A)){
			this.button1down();
		}
		if(Input.GetKeyDown(KeyCode.D)){
			this.button2down();
		}
		
		if(Input.GetKeyUp(KeyCode.A)){
			this.button1up();
		}
		if(Input.GetKeyUp (KeyCode.D)){
			this.button2up();
		}
		
		
		
		if(button1pressed && button2pressed){
			// With chargespeed 2 at 60 fps, each frame adds about 0.0083, which is 0.83%.
			chargenub += Time.deltaTime / chargespeed;
			charggenubtext.text = (chargenub * 100f).ToString("N1") + "%";
			chargeshow.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(0.0f, 0.0f, chargenub, 1f);
			// From the second round on, the hand moves in once when the charge passes 40%;
			// hascount keeps this from repeating.
			if(chargestage >= 2 && chargenub > 0.4f && !hascount){
				iTween.MoveTo(hand, new Vector3(1.0f, hand.transform.position.y, hand.transform.position.z), 0.2f);
				hascount = true;
			}
			if(chargenub > 1f && !lockbutton){
				fail_ChargeMuch();
			}
		}else{
			// Releasing either button ends the round. Setting lockbutton here keeps the
			// still-positive chargenub from being counted again on later frames.
			if(chargenub > 0f && !lockbutton){
				totalchargenub += chargenub;
				lockbutton = true;
				button1pressed = false;
				button2pressed = false;
				
				Grade.Instance.ShowGrade(chargenub * 100f);
				
				iTween.MoveTo(hand, new Vector3(5.0f, hand.transform.position.y, hand.transform.position.z), 0.2f);
				chargestage ++;
				
				chargespeed = Random.Range(0.8f, 1.6f);
				
				if(chargestage > 4){
					StartCoroutine(wingame());
				}else{
					StartCoroutine(initbattery());
				}
			}
		}
	}
	
	/// <summary>
	/// After one second, empties the battery display and unlocks input for the next round.
	/// </summary>
	IEnumerator initbattery(){
		yield return new WaitForSeconds(1f);
		chargenub = 0f;
		charggenubtext.text = (chargenub * 100f).ToString("N1") + "%";
		lockbutton = false;
		
		hascount = false;
		
		chargeshow.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(0.0f, 0.0f, chargenub, 1f);
	}
	
	
	
	void chargetoomuch(){
		lingtning1.SetActive(true);
		lingtning2.SetActive(true);
		
		// The overload effects are a three-second rotation shake on kuangzi and the text, plus
		// fast ping-pong scaling on both lightning objects.
		Hashtable hasht = new Hashtable();
		hasht.Add("time", 3f);
		hasht.Add("amount", new Vector3(0.0f, 0.0f, 8.0f));
		iTween.ShakeRotation(kuangzi, hasht);
		iTween.ShakeRotation(charggenubtext.gameObject, hasht);
		
		
		Hashtable hasht1 = new Hashtable();
		hasht1.Add("easetype", iTween.EaseType.linear);
		hasht1.Add("looptype", iTween.LoopType.pingPong);
		hasht1.Add("time", 0.08f);
		hasht1.Add("scale", new Vector3(1.2f, 1.2f, 1f));
		iTween.ScaleTo(lingtning2, hasht1);
		
		
		Hashtable hasht2 = new Hashtable();
		hasht2.Add("easetype", iTween.EaseType.linear);
		hasht2.Add("looptype", iTween.LoopType.pingPong);
		hasht2.Add("time", 0.05f);
		hasht2.Add("scale", new Vector3(1.1f, 1.2f, 1f));
		iTween.ScaleTo(lingtning1, hasht2);
	}
	
	/// <summary>
	/// Two seconds after the overload, stops those tweens and restores rotation and scale.
	/// </summary>
	IEnumerator stopani(){
		yield return new WaitForSeconds(2f);
		iTween.Stop(lingtning1);
		iTween.Stop(lingtning2);
		iTween.Stop(charggenubtext.gameObject);
		iTween.Stop(kuangzi);
		kuangzi.transform.eulerAngles = new Vector3(0f, 0f, 0f);
		lingtning1.transform.localScale = new Vector3(1f, 1f, 1f);
		lingtning2.transform.localScale = new Vector3(1f, 1f, 1f);
		charggenubtext.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
		charggenubtext.gameObject.transform.eulerAngles = new Vector3(0f, 0f, 0f);
		
	}
	
	void button1down(){
		if(!lockbutton){
			SoundManager.instance.PlayButtonSound();
			SoundManager.instance.PlayGameSound(WaterSound);
			button1pressed = true;
		}
	}
	
	/// <summary>
	/// Starts the water sound only if nothing is playing, whereas button1down always plays it.
	/// Releasing either button stops it.
	/// </summary>
	void button2down(){
		if(!lockbutton){
			SoundManager.instance.PlayButtonSound();
			if(!SoundManager.instance.GameSound.isPlaying){
				SoundManager.instance.PlayGameSound(WaterSound);
			}
			button2pressed = true;
		}
	}
	
	void button1up(){
		button1pressed = false;
		SoundManager.instance.StopGameSound();
	}
	
	void button2up(){
		button2pressed = false;
		SoundManager.instance.StopGameSound();
	}
	
	IEnumerator wingame(){
		lockbutton = true;
		print("你赢了");
		
		yield return new WaitForSeconds(1f);
		
		GameEventManager.TriggerGameFinish();
		// The score is the summed charge times 25, so four rounds at 0.9 give 3.6 × 25 = 90.
		DataManager.Instance.SaveScore(totalchargenub * 25f);
	}
	
	void fail_ChargeMuch(){
		SoundManager.instance.PlayAudioClip(BoomSound);
		
		print("冲爆了");
		
		chargetoomuch ();
		
		StartCoroutine(stopani ());
		
		// Locking input stops the overload check from firing again and keeps the release branch
		// from scoring this round.
		lockbutton = true;
		button1pressed = false;
		button2pressed = false;
		
		iTween.MoveTo(hand, new Vector3(5.0f, hand.transform.position.y, hand.transform.position.z), 0.2f);
		
		chargenub = 1f;
		charggenubtext.text = (chargenub * 100f).ToString("N1") + "%";
		failintroduce = "哎呦，充爆了…"; 
		
		StartCoroutine(waitover());
	}

	IEnumerator waitover(){
		yield return new WaitForSeconds(1f);
		GameEventManager.TriggerGameOver();
	}
	
}
