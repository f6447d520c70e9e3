/*
 * Runs five timed rounds in which three numbers rise into view and the player must tap the largest
 * or the smallest, as a tip sprite asks. GameStart unlocks input and calls initnub, which fills
 * nub1 to nub3 from a per-round generator, records which index holds the largest and the smallest,
 * and advances stage. A correct tap adds the round's time to totaltime and starts waitresult. That
 * shows the grade, lowers the numbers, and starts either the next round or, after round five, the
 * win; GameFinish then saves totaltime times 200. A wrong tap, or 15 seconds in one round,
 * triggers GameOver.
 */
using UnityEngine;
using System.Collections;

public class ChooseNub : MonoBehaviour 
{
    public tk2dUIItem button1;
	public tk2dUIItem button2;
	public tk2dUIItem button3;
	public GameObject body1;
	public GameObject body2;
	public GameObject body3;
	public GameObject nubtip1;
	public GameObject nubtip2;
	public GameObject nubtip3;
	public tk2dTextMesh nub1text;
	public tk2dTextMesh nub2text;
	public tk2dTextMesh nub3text;
	public tk2dSprite tipSprite;
	public tk2dTextMesh timetext;
	public tk2dTextMesh judgetimetext;

    public AudioClip RightSound;
    public AudioClip WrongSound;
    public AudioClip UpSound;
    public AudioClip ClickSound;   

	private int nub1;
	private int nub2;
	private int nub3;
	
	private float time;
	private float totaltime;
	private bool hasstart;
	private bool lockbutton;
	private string failintroduce;
	/// <summary>
	/// 1 asks for the largest value and 2 for the smallest, per the comments in settipstring.
	/// </summary>
	private int choosesmartest;
	
	/// <summary>
	/// 1-based indexes of the largest and the smallest of nub1 to nub3; every setnub method sets
	/// both.
	/// </summary>
	private int thebestnubin;
	private int theworstnubin;
	
	/// <summary>
	/// Round to set up next. Start sets 1 and initnub increments it after each setup, so it reads 6
	/// once round five is showing.
	/// </summary>
	private int stage;
	void OnEnable()
	{
		this.button1.OnClick += this.buttonclick1;
		this.button2.OnClick += this.buttonclick2;
		this.button3.OnClick += this.buttonclick3;

		GameEventManager.GameStart += GameStart; 
		GameEventManager.GameOver += GameOver;
		GameEventManager.GameFinish += GameFinish;
	}
	
	void OnDisable()
	{
		this.button1.OnClick -= this.buttonclick1;
		this.button2.OnClick -= this.buttonclick2;
		this.button3.OnClick -= this.buttonclick3;
		
		GameEventManager.GameStart -= GameStart; 
		GameEventManager.GameOver -= GameOver;
		GameEventManager.GameFinish -= GameFinish;

        if (SoundManager.instance.GameSound.isPlaying)
        {
            SoundManager.instance.GameSound.Stop();
        }
	}

	void GameStart()
	{
		lockbutton = false;
		hasstart = true;
		
		initnub();
	}
	
	void GameFinish()
	{
		DataManager.Instance.SaveScore(totaltime*200);
	}
	
	void GameOver()
	{
		DataManager.Instance.FailIntroduce = failintroduce;
	}

	void Start () 
	{
		lockbutton = true;
		hasstart = false;
		stage = 1;
	}
	
	/// <summary>
	/// Loops forever, rotating Obj on z to 170 and then 190 degrees over one second each, until the
	/// coroutine is stopped or the object is disabled.
	/// </summary>
	private IEnumerator shake(GameObject Obj)
	{
		while(true)
		{
			Hashtable args = new Hashtable();
			args.Add("easeType", iTween.EaseType.linear);
			args.Add("time", 1f);
			args.Add("rotation", new Vector3(0,0,170));
			iTween.RotateTo(Obj , args);

			yield return new WaitForSeconds(1);
		
			Hashtable args2 = new Hashtable();
			args2.Add("easeType", iTween.EaseType.linear);
			args2.Add("time", 1f);
			args2.Add("rotation", new Vector3(0,0,190));
			iTween.RotateTo(Obj , args2);

			yield return new WaitForSeconds(1);
		}
	}
	
	void Update () 
	{
		if(hasstart)
		{
			// time is per round and reset in initnub; the display shows whole milliseconds, so
			// 1.2345 s shows 1234.
			if(time<15)
			{
				time += Time.deltaTime;
				timetext.text = ((int)(time*1000)).ToString();
			}
			else
			{
				// fail_TooSlow clears hasstart, so this fires once.
				fail_TooSlow();
			}
		}
	}

	private void initnub()
	{
		time = 0;
		timetext.gameObject.SetActive(true);
		// A stage outside 1 to 5 keeps the previous numbers; waitresult only calls initnub while
		// stage is below 6.
		switch (stage)
		{
		case 1:
			setnub1 ();
			break;
		case 2:
			setnub2 ();
			break;
		case 3:
			setnub3 ();
			break;
		case 4:
			setnub4 ();
			break;
		case 5:
			setnub5 ();
			break;
		}
		
		
		nubtip1.SetActive(true);
		nubtip2.SetActive(true);
		nubtip3.SetActive(true);

        SoundManager.instance.PlayAudioClip(UpSound);
        SoundManager.instance.PlayGameSound(ClickSound);

		// Each tip rises by 1 over 0.5 s here and drops by 1 in waitresult, so the tips return to
		// the same place each round.
		iTween.MoveBy(nubtip1,new Vector3(0,1,0),0.5f);
		iTween.MoveBy(nubtip2,new Vector3(0,1,0),0.5f);
		iTween.MoveBy(nubtip3,new Vector3(0,1,0),0.5f);
		
		nub1text.text = nub1.ToString();
		nub2text.text = nub2.ToString();
		nub3text.text = nub3.ToString();
		settipstring();
		// Incremented last, so chooseOK and waitresult see the number of the next round.
		stage ++;
	}
	
	private void settipstring ()
	{
		tipSprite.gameObject.SetActive(true);
		// The integer Range excludes its upper bound, so this gives 1 or 2.
		choosesmartest = Random.Range (1,3);
		if(choosesmartest == 1)
		{
			//max
			tipSprite.SetSprite(14);
		}
		else
		{
			//min
			tipSprite.SetSprite(13);
		}
	}
	
	/// <summary>
	/// Round one puts the largest at 100 to 199, the middle at 10 to 99 and the smallest at 1 to 9,
	/// so the ranges cannot overlap. The smallest always sits one slot before the largest, wrapping
	/// around: largest at 1 puts smallest at 3.
	/// </summary>
	private void setnub1()
	{
		
		//随机是那一个数的最大值
		thebestnubin = Random.Range(1,4);
			
		if(thebestnubin == 1)
		{
			nub1 = Random.Range(100,200);
			theworstnubin = 3;
			nub3 = Random.Range(1,10);
			nub2 = Random.Range(10,100);
		}
		if(thebestnubin == 2)
		{
			nub2 = Random.Range(100,200);
			theworstnubin = 1;
			nub1 = Random.Range(1,10);
			nub3 = Random.Range(10,100);
			
		}
		if(thebestnubin == 3)
		{
			nub3 = Random.Range(100,200);
			theworstnubin = 2;
			nub2 = Random.Range(1,10);
			nub1 = Random.Range(10,100);
		}
	}
	/// <summary>
	/// Round two gives the three values tens digits nubtemp, nubtemp-1 and nubtemp-2 with random
	/// units of 1 to 9, so the tens digit decides the order. For example, nubtemp 5 gives 51-59,
	/// 41-49 and 31-39; nubtemp starts at 3, so the smallest is at least 11.
	/// </summary>
	private void setnub2()
	{
		
		thebestnubin = Random.Range(1,4);
		int nubtemp = Random.Range(3,10);
		if(thebestnubin == 1)
		{
			nub1 = nubtemp * 10 + Random.Range(1,10);
			theworstnubin = 3;
			nub3 = (nubtemp - 2) * 10 + Random.Range(1,10);
			nub2 = (nubtemp - 1) * 10 + Random.Range(1,10);
		}
		if(thebestnubin == 2)
		{
			nub2 = nubtemp * 10 + Random.Range(1,10);
			theworstnubin = 1;
			nub1 = (nubtemp - 2) * 10 + Random.Range(1,10);
			nub3 = (nubtemp - 1) * 10 + Random.Range(1,10);
		}
		if(thebestnubin == 3)
		{
			nub3 = nubtemp * 10 + Random.Range(1,10);
			theworstnubin = 2;
			nub2 = (nubtemp - 2) * 10 + Random.Range(1,10);
			nub1 = (nubtemp - 1) * 10 + Random.Range(1,10);
		}
	}
	/// <summary>
	/// Round three uses three consecutive numbers base, base-1 and base-2, where base is
	/// nubtemp1*10+nubtemp2. A nubtemp2 of at least 3 keeps all three on one tens digit; 4 and 7
	/// give 47, 46 and 45.
	/// </summary>
	private void setnub3()
	{
		
		thebestnubin = Random.Range(1,4);
		
		int nubtemp1 = Random.Range(1,10);
		int nubtemp2 = Random.Range(3,10);
		
		if(thebestnubin == 1)
		{
			nub1 = nubtemp1 * 10 + nubtemp2;
			theworstnubin = 3;
			nub3 = nubtemp1 * 10 + nubtemp2 - 2;
			nub2 = nubtemp1 * 10 + nubtemp2 - 1;
		}
		if(thebestnubin == 2)
		{
			nub2 = nubtemp1 * 10 + nubtemp2;
			theworstnubin = 1;
			nub1 = nubtemp1 * 10 + nubtemp2 - 2;
			nub3 = nubtemp1 * 10 + nubtemp2 - 1;
		}
		if(thebestnubin == 3)
		{
			nub3 = nubtemp1 * 10 + nubtemp2;
			theworstnubin = 2;
			nub2 = nubtemp1 * 10 + nubtemp2 - 2;
			nub1 = nubtemp1 * 10 + nubtemp2 - 1;
		}
	}
	/// <summary>
	/// Round four negates the same consecutive run, so the largest is -base+2; with base 47 the
	/// values are -45, -46 and -47.
	/// </summary>
	private void setnub4()
	{
		
		thebestnubin = Random.Range(1,4);
		int nubtemp1 = Random.Range(1,10);
		int nubtemp2 = Random.Range(3,10);
		if(thebestnubin == 1)
		{	
			nub1 = -(nubtemp1 * 10 + nubtemp2) + 2;
			theworstnubin = 3;
			nub3 = -(nubtemp1 * 10 + nubtemp2);
			nub2 = -(nubtemp1 * 10 + nubtemp2) + 1;
		}
		if(thebestnubin == 2)
		{
			nub2 = -(nubtemp1 * 10 + nubtemp2) + 2;
			theworstnubin = 1;
			nub1 = -(nubtemp1 * 10 + nubtemp2);
			nub3 = -(nubtemp1 * 10 + nubtemp2) + 1;
		}
		if(thebestnubin == 3)
		{
			nub3 = -(nubtemp1 * 10 + nubtemp2) + 2;
			theworstnubin = 2;
			nub2 = -(nubtemp1 * 10 + nubtemp2);
			nub1 = -(nubtemp1 * 10 + nubtemp2) + 1;
		}
	}
	/// <summary>
	/// Round five puts the largest at 20 to 79, the middle 1 to 19 below it and so at least 1, and
	/// the smallest at -1 to -39, so the order is strict. For example: 50, 50-12=38, -7.
	/// </summary>
	private void setnub5()
	{
		
		thebestnubin = Random.Range(1,4);
		if(thebestnubin == 1)
		{
			nub1 = Random.Range(20,80);
			theworstnubin = 3;
			nub3 = -Random.Range(1,40);
			nub2 = nub1 - Random.Range(1,20);
		}
		if(thebestnubin == 2)
		{
			nub2 = Random.Range(20,80);
			theworstnubin = 1;
			nub1 = -Random.Range(1,40);
			nub3 = nub2 - Random.Range(1,20);
		}
		if(thebestnubin == 3)
		{
			nub3 = Random.Range(20,80);
			theworstnubin = 2;
			nub2 = -Random.Range(1,40);
			nub1 = nub3 - Random.Range(1,20);
		}
	}
	private void buttonclick1()
	{
		if (!lockbutton)
		{
            SoundManager.instance.PlayButtonSound();

			ClickJudge(1,body1);
			
            // Stops the GameSound clip that initnub started, once any choice is made.
            if (SoundManager.instance.GameSound.isPlaying)
            {
                SoundManager.instance.GameSound.Stop();
            }
		}
	}
	
	private void buttonclick2()
	{
		if (!lockbutton)
		{
            SoundManager.instance.PlayButtonSound();
            
			ClickJudge(2,body2);

            if (SoundManager.instance.GameSound.isPlaying)
            {
                SoundManager.instance.GameSound.Stop();
            }
		}
	}
	
	private void buttonclick3()
	{
		if (!lockbutton)
		{
            SoundManager.instance.PlayButtonSound();
			
            ClickJudge(3, body3);

            if (SoundManager.instance.GameSound.isPlaying)
            {
                SoundManager.instance.GameSound.Stop();
            }
		}
	}

    /// <summary>
    /// i is the 1-based button index. It is compared with the largest index when the largest is
    /// asked for, and with the smallest index otherwise.
    /// </summary>
    private void ClickJudge(int i,GameObject body)
    {
        if (choosesmartest == 1)
        {
            if (thebestnubin == i)
            {
                chooseOK(body);
                SoundManager.instance.PlayAudioClip(RightSound);
            }
            else
            {
                fail_chooseWrong();
                SoundManager.instance.PlayAudioClip(WrongSound);
            }
        }
        else
        {
            if (theworstnubin == i)
            {
                chooseOK(body);
                SoundManager.instance.PlayAudioClip(RightSound);
            }
            else
            {
                fail_chooseWrong();
                SoundManager.instance.PlayAudioClip(WrongSound);
            }

        }
    }

	private void chooseOK(GameObject body)
	{
        lockbutton = true;
		hasstart = false;

		// Only correct rounds add to totaltime; rounds of 0.8, 1.1, 0.9, 1.2 and 1.0 s sum to 5.0,
		// which is saved as 1000.
		totaltime += time;

		StartCoroutine(waitresult());
		timetext.gameObject.SetActive(false);

		// stage is 6 only after round five was set up, so the final correct tap makes all three
		// bodies jump.
		if(stage ==6)
		{
			jumpbody(body1);
			jumpbody(body2);
			jumpbody(body3);
		}
		else
		{
			jumpbody(body);
		}

		
	}

	/// <summary>
	/// Four 0.08 s moves, each delayed 0.08 s after the last, go up, down, up and down by 0.8. That
	/// gives two hops in 0.32 s that end where the body started.
	/// </summary>
	private void jumpbody(GameObject body)
	{
		Hashtable args = new Hashtable();
		args.Add("time", 0.08f);
		args.Add("amount", new Vector3(0,0.8f,0));
		
		Hashtable args2 = new Hashtable();
		args2.Add("time", 0.08f);
		args2.Add("delay", 0.08f);
		args2.Add("amount", new Vector3(0,-0.8f,0));
		
		Hashtable args3 = new Hashtable();
		args3.Add("time", 0.08f);
		args3.Add("delay", 0.16f);
		args3.Add("amount", new Vector3(0,0.8f,0));
		
		Hashtable args4 = new Hashtable();
		args4.Add("time", 0.08f);
		args4.Add("delay", 0.24f);
		args4.Add("amount", new Vector3(0,-0.8f,0));

		
		iTween.MoveBy(body,args);
		iTween.MoveBy(body,args2);
		iTween.MoveBy(body,args3);
		iTween.MoveBy(body,args4);
	}

	
	/// <summary>
	/// Reads time before initnub resets it, so the shown value and the grade belong to the round
	/// just won, in milliseconds. The waits before the next round add up to 1.2 s.
	/// </summary>
	private IEnumerator waitresult()
	{
		yield return new WaitForSeconds(0.5f);
        print("评级传参time");
		judgetimetext.text = ((int)(time*1000)).ToString();
		Grade.Instance.ShowGrade(time*1000);

		judgetimetext.gameObject.SetActive(true);

		yield return new WaitForSeconds(0.5f);
		iTween.MoveBy(nubtip1,new Vector3(0,-1,0),0.2f);
		iTween.MoveBy(nubtip2,new Vector3(0,-1,0),0.2f);
		iTween.MoveBy(nubtip3,new Vector3(0,-1,0),0.2f);

        tipSprite.gameObject.SetActive(false);

		yield return new WaitForSeconds(0.2f);
		nubtip1.SetActive(false);
        nubtip2.SetActive(false);
        nubtip3.SetActive(false);
		// Input is unlocked only after the new numbers are set, so a tap always judges the current
		// round.
		if(stage<6)
		{	
			initnub();
			lockbutton = false;
			hasstart = true;
			judgetimetext.gameObject.SetActive(false);
		}
		else
		{
			wingame();
		}
	}
	
	private void fail_chooseWrong()
	{
		print("选错了");
		lockbutton = true;
		hasstart = false;
		failintroduce = "要看仔细哦";
		GameEventManager.TriggerGameOver();
	}
	private void fail_TooSlow()
	{
		print ("太慢！");
        lockbutton = true;
        hasstart = false;
		failintroduce = "手速太慢了";
		GameEventManager.TriggerGameOver();
		
        if (SoundManager.instance.GameSound.isPlaying)
        {
            SoundManager.instance.GameSound.Stop();
        }
	}
	
	private void wingame ()
	{
		lockbutton = true;
		hasstart = false;
		
		print ("你赢了");
		
		StartCoroutine(waitwin());
	}
	
	private IEnumerator waitwin()
	{
		yield return new WaitForSeconds(0.5f);
		GameEventManager.TriggerGameFinish();
	}
		
}
