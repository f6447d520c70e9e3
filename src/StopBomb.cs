/*
 * Runs a reaction game in which four of nine bombs light one after another at random times. The
 * player must press a lit bomb's own button before its one-second fuse runs out. GameStart picks
 * the bombs and schedules their ignition with Invoke, Update burns the fuse of each lit bomb, and
 * stopexplode either defuses the bomb or ends the game. Each failure stores failintroduce before
 * GameOver is raised, so that the GameOver handler can pass the message to DataManager.
 */
using System.Collections;
using UnityEngine;

public class StopBomb : MonoBehaviour {
	public tk2dUIItem[] button;
	public tk2dTextMesh timetext;

	public GameObject explodeeffect;
	public GameObject cloud;
	
	//声音
	public AudioClip startSound;
	public AudioClip overSound;
	public AudioClip boomSound;

	Vector3[] InitPos;
	
	tk2dUIItem correctbutton = null;

	GameObject bomb1 = null;
	GameObject bomb2 = null;
	GameObject bomb3 = null;
	GameObject bomb4 = null;

	GameObject redbomb1 = null;
	GameObject redbomb2 = null;
	GameObject redbomb3 = null;
	GameObject redbomb4 = null;

	/// <summary>
	/// Ignition delays in seconds, drawn from four windows that do not overlap, so the bombs light
	/// in order.
	/// </summary>
	float starttime1;
	float starttime2;
	float starttime3;
	float starttime4;

	int nub1, nub2, nub3, nub4;

	/// <summary>
	/// Fuse time in seconds, shared by all four bombs and zeroed by reset after each defuse.
	/// </summary>
	float time = 0f;
	float totaltime = 0f;

	bool willexplode1 = false;
	bool willexplode2 = false;
	bool willexplode3 = false;
	bool willexplode4 = false;

	/// <summary>
	/// Starts true, so ignition callbacks and button presses do nothing until GameStart runs.
	/// </summary>
	bool isover = true;
	bool lockbutton = true;

	/// <summary>
	/// Frame counter for the shake: the scale widens at 10, returns at 20, and the count restarts.
	/// </summary>
	int shakerate = 0;

	string failintroduce;


	/// <summary>
	/// Number of bombs defused so far; reaching 4 wins the game.
	/// </summary>
	int stage;//游戏进行的阶段

	void OnEnable(){
		for(int i = 0; i < button.Length; i++){
			button[i].OnDownUIItem += stopexplode;
 		}
		GameEventManager.GameStart += GameStart;
		GameEventManager.GameOver +=GameOver;
		GameEventManager.GameFinish +=GameFinish;
	}

	void OnDisable(){
		for(int i = 0; i < button.Length; i++){
			button[i].OnDownUIItem -= stopexplode;
 		}
		GameEventManager.GameStart -= GameStart;
		GameEventManager.GameOver -=GameOver;
		GameEventManager.GameFinish -=GameFinish;
		if(SoundManager.instance.GameSound.isPlaying){
			SoundManager.instance.GameSound.Stop();
		}
	}

	void GameStart(){
		lockbutton = false;
		isover = false;
		willexplode1 = false;
		willexplode2 = false;
		willexplode3 = false;
		willexplode4 = false;

		starttime1 = Random.Range(0.5f, 1.5f);
		starttime2 = Random.Range(4.5f, 6.0f);
		starttime3 = Random.Range(9.0f, 10.5f);
		starttime4 = Random.Range(13.5f, 15.0f);

		time = 0f;
		totaltime = 0f;
		shakerate = 0;
		stage = 0;

		nub2 = 0;
		nub3 = 0;
		nub4 = 0;
		// Random.Range with int arguments excludes the upper bound, so the values run from 1 to 9.
		// The loops redraw until all four numbers differ.
		nub1 = Random.Range(1, 10);
		while(nub2 == 0 || nub2 == nub1){
			nub2 = Random.Range(1, 10);
		}
		while(nub3 == 0 || nub3 == nub1 || nub3 == nub2){
			nub3 = Random.Range(1, 10);
		}
		while(nub4 == 0 || nub4 == nub1 || nub4 == nub2 || nub4 == nub3){
			nub4 = Random.Range(1, 10);
		}
		
		bomb1 = transform.GetChild(1).transform.GetChild(nub1 - 1).gameObject;
		bomb2 = transform.GetChild(1).transform.GetChild(nub2 - 1).gameObject;
		bomb3 = transform.GetChild(1).transform.GetChild(nub3 - 1).gameObject;
		bomb4 = transform.GetChild(1).transform.GetChild(nub4 - 1).gameObject;

		Invoke("bombexplode1", starttime1);
		Invoke("bombexplode2", starttime2);
		Invoke("bombexplode3", starttime3);
		Invoke("bombexplode4", starttime4);

		// Child 1 of each bomb holds the tk2dClippedSprite whose clip rect follows the fuse time.
		redbomb1 = bomb1.transform.GetChild(1).gameObject;
		redbomb2 = bomb2.transform.GetChild(1).gameObject;
		redbomb3 = bomb3.transform.GetChild(1).gameObject;
		redbomb4 = bomb4.transform.GetChild(1).gameObject;
	}

	void GameFinish(){
		DataManager.Instance.SaveScore(totaltime * 250f);
	}

	void GameOver(){
		DataManager.Instance.FailIntroduce = failintroduce;
	}

	/// <summary>
	/// The isover check stops a timer that fires after the game has ended from lighting a bomb.
	/// </summary>
	void bombexplode1(){
		if(!isover){
			willexplode1 = true;
			SoundManager.instance.PlayGameSound(startSound);
			timetext.gameObject.SetActive(true);
		}
	}
	void bombexplode2(){
		if(!isover){
			willexplode2 = true;
			SoundManager.instance.PlayGameSound(startSound);
			timetext.gameObject.SetActive(true);
		}
	}
	void bombexplode3(){
		if(!isover){
			willexplode3 = true;
			SoundManager.instance.PlayGameSound(startSound);
			timetext.gameObject.SetActive(true);
		}
	}
	void bombexplode4(){
		if(!isover){
			willexplode4 = true;
			SoundManager.instance.PlayGameSound(startSound);
			timetext.gameObject.SetActive(true);
		}
	}
	
	void Update(){
		explodecontrol(willexplode1, bomb1, redbomb1);
		explodecontrol(willexplode2, bomb2, redbomb2);
		explodecontrol(willexplode3, bomb3, redbomb3);
		explodecontrol(willexplode4, bomb4, redbomb4);
	}

	void explodecontrol(bool willexplode, GameObject bomb, GameObject redbomb){
		if(willexplode && !isover){
			shakescale (bomb);
			// The clip rect's y moves from -1 at time 0 toward 0 at one second; at 0.5 s it is
			// -0.5.
			redbomb.GetComponent<tk2dClippedSprite>().ClipRect =new Rect(0f, -1f + time, 1f, 1f);
			time += Time.deltaTime;
			timetext.text = (time * 1000f).ToString("0.0") + "毫秒";
			// One second without a defuse loses the game. The text above shows the elapsed time in
			// milliseconds.
			if(time >= 1f){
				fail_timeout();
			}
		}
	}

	void shakescale(GameObject bomb){
		if(shakerate == 10){
			bomb.transform.localScale = new Vector3(1.2f, 1f, 1f);
		}
		shakerate++;
		
		if(shakerate == 20){
			bomb.transform.localScale = new Vector3(1f, 1f, 1f);
			shakerate = 0;
		}
	}

	void stopexplode(tk2dUIItem button){
		if(!lockbutton && !isover){
			// Pressing any button while no bomb is lit also loses.
			if(willexplode1 || willexplode2 || willexplode3 || willexplode4){
				willexlodecontrol(button, bomb1, willexplode1, redbomb1);
				willexlodecontrol(button, bomb2, willexplode2, redbomb2);
				willexlodecontrol(button, bomb3, willexplode3, redbomb3);
				willexlodecontrol(button, bomb4, willexplode4, redbomb4);
			}else{
				fail_BombNotLit();
			}
		}
	}

	void willexlodecontrol(tk2dUIItem button, GameObject bomb, bool willexplodee, GameObject redbomb){
		if(willexplodee ){
			// A bomb's own button is its first child. Pressing any other button while this bomb is
			// lit loses the game.
			if(button.gameObject == bomb.transform.GetChild(0).gameObject) {
				StopingBombt (bomb, willexplodee, redbomb);
				stage ++;

				if(stage == 4){
					StartCoroutine(wingame());
				}
			}else{
				fail_WrongBomb();
			}
		}
	}

	void StopingBombt(GameObject bomb, bool willexplode, GameObject redbomb){
		if(SoundManager.instance.GameSound.isPlaying){
			SoundManager.instance.GameSound.Stop();
			SoundManager.instance.PlayAudioClip(overSound);
		}
		bomb.transform.localScale = new Vector3(1f, 1f, 1f);
		bomb.GetComponent<tk2dSprite>().SetSprite(2);
		
		GameObject cloudd = Instantiate(cloud, bomb.transform.position + new Vector3(-0.08f, 0.4f, -0.01f), Quaternion.identity) as GameObject;
		iTween.MoveBy(cloudd, new Vector3(0f, 0.2f, 0f), 0.3f);
		Destroy(cloudd,0.5f);
		
		// Clearing every lit flag stops Update from burning the fuse until the next Invoke lights
		// another bomb.
		willexplode1 = false;
		willexplode2 = false;
		willexplode3 = false;
		willexplode4 = false;
		
		// totaltime sums the reaction times, and the grade receives each one in milliseconds.
		totaltime += time;

		Grade.Instance.ShowGrade(time * 1000f);

		print ("出现评分.传参time");

		StartCoroutine(reset(bomb, redbomb));
	}

	/// <summary>
	/// Half a second later, this restores sprite 1, zeroes the shared fuse time, hides the timer
	/// and empties the fuse clip.
	/// </summary>
	IEnumerator reset(GameObject bomb, GameObject redbomb){
		yield return new WaitForSeconds(0.5f);

		bomb.GetComponent<tk2dSprite>().SetSprite(1);
		time = 0f;
		timetext.gameObject.SetActive(false);
		redbomb.GetComponent<tk2dClippedSprite>().ClipRect =new Rect(0f, -1, 1f, 1f);
	}

	/// <summary>
	/// Input is locked at once, then GameFinish is raised after 0.5 s. The score is totaltime times
	/// 250, so 2 s in total gives 500.
	/// </summary>
	IEnumerator wingame(){
		print ("赢了");

		isover = true;
		lockbutton = true;

		yield return new WaitForSeconds(0.5f);
		
		GameEventManager.TriggerGameFinish();
		DataManager.Instance.SaveScore (totaltime * 250f);
	}

	void fail_WrongBomb(){
		if(SoundManager.instance.GameSound.isPlaying){
			SoundManager.instance.GameSound.Stop();
		}
		
		print ("错误的炸弹");
		
		failintroduce = "点错了…";
		isover = true;
		lockbutton = true;
		GameEventManager.TriggerGameOver();
	}

	void fail_BombNotLit(){
		if(SoundManager.instance.GameSound.isPlaying){
			SoundManager.instance.GameSound.Stop();
		}

		print ("炸弹还没点燃");
	
		isover = true;
		lockbutton = true;
		failintroduce = "炸弹还没点燃";
		GameEventManager.TriggerGameOver();
	}

	/// <summary>
	/// GameOver is raised only after waitover's one-second delay, while explodeeffect scales over
	/// 0.5 s. The boom clip plays only if the game sound was still playing.
	/// </summary>
	void fail_timeout(){
		if(SoundManager.instance.GameSound.isPlaying){
			SoundManager.instance.GameSound.Stop();
			SoundManager.instance.PlayAudioClip(boomSound);
		}

		print ("太慢了");
		
		failintroduce = "手太慢啦！";
		isover = true;
		lockbutton = true;

		iTween.ScaleTo(explodeeffect, new Vector3(1f, 1.3f, 1f), 0.5f);
		StartCoroutine(waitover ());
	}
	
	IEnumerator waitover(){
		yield return new WaitForSeconds(1f);
		GameEventManager.TriggerGameOver();
	}
	

}
