/*
 * Runs a three-clock round. Each button turns its clock's pointer back 30 degrees; a pointer that
 * reaches zero rotation is marked set and animated, and a press on an already-set clock fails the
 * round. initclock resets the pointers and turns them to start angles for the stage, Update times
 * the round while any clock is unset, and stagewin moves through three rounds via waittoinit
 * before wingame. Buttons go through SetButton: off in Start, on from the GameStart event, off in
 * the pause between rounds and off at any end. The saved score is the mean of the three round
 * times.
 */
using UnityEngine;
using System.Collections;
public class SetClock : MonoBehaviour {
	public tk2dUIItem button1;
	public tk2dUIItem button2;
	public tk2dUIItem button3;
	public GameObject clock1;
	public GameObject clock2;
	public GameObject clock3;
	public tk2dTextMesh timetext;
	public GameObject boy1;
	public GameObject boy2;
	public GameObject boy3;
	public GameObject judgementtext;
	/// <summary>
	/// Pivots the pointers turn around, both during setup and on each press.
	/// </summary>
	public GameObject rotatearound1;
	public GameObject rotatearound2;
	public GameObject rotatearound3;
    public AudioClip alarm;
    public AudioClip warning;

	/// <summary>
	/// Child 0 of each clock, found in Start.
	/// </summary>
	private GameObject pointer1;
	private GameObject pointer2;
	private GameObject pointer3;
	private bool hasset1;
	private bool hasset2;
	private bool hasset3;

	/// <summary>
	/// Round number 1 to 3; reaching 4 in stagewin wins the game.
	/// </summary>
	private int stage;
	/// <summary>
	/// Which of the six start layouts initclock uses in rounds 1 and 2.
	/// </summary>
	private int mod;
	/// <summary>
	/// Seconds in the current round. It stops growing once all three clocks are set, and initclock
	/// resets it.
	/// </summary>
	private float time;
	/// <summary>
	/// Sum of the round times, divided by 3 when saved.
	/// </summary>
	private float totaltime;
	private string failintroduce;
	private bool hasstart;
    /// <summary>
    /// Boy start positions, read in Awake before any tween moves them, so waittoinit can put them
    /// back.
    /// </summary>
    Vector3 BoyPos1;
    Vector3 BoyPos2;
    Vector3 BoyPos3;

	void OnEnable()
	{
		button1.OnClick +=button1click;
		button2.OnClick +=button2click;
		button3.OnClick +=button3click;
		GameEventManager.GameStart+=GameStart;
		GameEventManager.GameOver+=GameOver;

	}

	void OnDisable()
	{
		button1.OnClick -=button1click;
		button2.OnClick -=button2click;
		button3.OnClick -=button3click;
		GameEventManager.GameStart-=GameStart;
		GameEventManager.GameOver-=GameOver;
        // Stops any alarm still sounding when the object is disabled.
        SoundManager.instance.StopGameSound();
	}

	void GameStart()
	{
		// Clocks are set up in Start, but nothing is timed or pressable until this event.
		hasstart=true;
		SetButton(true);
	}

	void GameOver()
	{
		DataManager.Instance.FailIntroduce=failintroduce;
	}

    void Awake()
    {
        BoyPos1 = boy1.transform.position;
        BoyPos2 = boy2.transform.position;
        BoyPos3 = boy3.transform.position;
    }
	// Use this for initialization
	void Start () {
		
		pointer1 = clock1.transform.GetChild(0).gameObject;
		pointer2 = clock2.transform.GetChild(0).gameObject;
		pointer3 = clock3.transform.GetChild(0).gameObject;
		
		stage=1;
		initclock();
        SetButton(false);
	}
	
	// Update is called once per frame
	void Update () {
		if(hasstart)
		{
			// The timer only runs while at least one clock is unset. Once all three are set it
			// stops, so waittoinit can show the final time.
			if(hasset1==false||hasset2==false||hasset3==false)
			{
				timetext.gameObject.SetActive(true);
				time+=Time.deltaTime;
				if(time>10f)
				{
					fail_timeout();
				}
				timetext.text=time.ToString("0.00");
			}
			else
			{
				timetext.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Resets pointer position and rotation before setclockk, because RotateAround both moves and
	/// turns the pointer and would otherwise add to the last round's angles.
	/// </summary>
	void initclock()
	{
		hasset1=false;
		hasset2=false;
		hasset3=false;
		time=0f;
        if (stage == 1)
        {
            // The int Range excludes its upper bound, so mod is 1 to 6, one value for each
            // ordering of the three angles.
            mod = Random.Range(1, 7);
        }
        if (stage == 2)
        {
            // Round 2 takes the next layout, with 6 wrapping to 1, so it never repeats round 1.
            if (mod < 6)
            {
                mod = mod + 1;
            }
            else
            {
                mod = 1;
            }
        }

		pointer1.transform.localPosition=new Vector3(0,0,-0.01f);
		pointer2.transform.localPosition=new Vector3(0,0,-0.01f);
		pointer3.transform.localPosition=new Vector3(0,0,-0.01f);

		pointer1.transform.eulerAngles=Vector3.zero;
		pointer2.transform.eulerAngles=Vector3.zero;
		pointer3.transform.eulerAngles=Vector3.zero;


		// Angles are in degrees and each press takes off 30. So 60 needs 2 presses, 120 needs 4,
		// 210 needs 7, and round 3's 180 needs 6 on every clock.
		if(stage<3)
		{
			switch(mod)
			{
			case 1:
				setclockk(60,120,210);
				break;
			case 2:
				setclockk(60,210,120);
				break;
			case 3:
				setclockk(120,60,210);
				break;
			case 4:
				setclockk(120,210,60);
				break;
			case 5:
				setclockk(210,120,60);
				break;
			case 6:
				setclockk(210,60,120);
				break;
			}
		}
		else
		{
			setclockk(180,180,180);
		}
	}

	void setclockk(int a,int b,int c)
	{
		pointer1.transform.RotateAround(rotatearound1.transform.position,new Vector3(0f,0f,1f),a);
		pointer2.transform.RotateAround(rotatearound2.transform.position,new Vector3(0f,0f,1f),b);
		pointer3.transform.RotateAround(rotatearound3.transform.position,new Vector3(0f,0f,1f),c);
	}


	void button1click()
	{
        SoundManager.instance.PlayButtonSound();
		// A clock stays pressable after it is set, and any further press on it ends the round
		// through fail_after12.
		if(hasset1==false)
		{
			
			pointer1.transform.RotateAround(rotatearound1.transform.position,new Vector3(0f,0f,1f),-30);
			// eulerAngles.z lies in 0..360, so after 30 to 0 it reads about 0 or wraps near 360;
			// the tolerance covers float drift on either side of zero.
			if(pointer1.transform.eulerAngles.z<=10||pointer1.transform.eulerAngles.z>=350)
			{
				HassetAnimation(clock1,boy1);
				hasset1=true;
			}
			// Checked after every press, whether or not it set the clock, so the press that sets
			// the last clock ends the round.
			stagewin();
		}
		else
		{
			fail_after12(clock1);
		}
	}

	void button2click()
	{
        SoundManager.instance.PlayButtonSound();
		
		if(hasset2==false)
		{
			pointer2.transform.RotateAround(rotatearound2.transform.position,new Vector3(0f,0f,1f),-30);
			// Clocks 2 and 3 accept within 20 degrees of zero; clock 1 accepts within 10.
			if(pointer2.transform.eulerAngles.z<=20||pointer2.transform.eulerAngles.z>=340)
			{
				HassetAnimation(clock2,boy2);

				hasset2=true;
			}
			stagewin();
		}
		else
		{
			fail_after12(clock2);
		}
	}

	void button3click()
	{
        SoundManager.instance.PlayButtonSound();
		if(hasset3==false)
		{
			pointer3.transform.RotateAround(rotatearound3.transform.position,new Vector3(0f,0f,1f),-30);
			if(pointer3.transform.eulerAngles.z<=20||pointer3.transform.eulerAngles.z>=340)
			{
				HassetAnimation(clock3,boy3);
				hasset3=true;
			}
			stagewin();
		}
		else
		{
			fail_after12(clock3);
		}

	}

	void stagewin()
	{
		// The round time is added once, because this passes only on the press that sets the last
		// clock; later presses go to fail_after12 instead.
		if(hasset1&&hasset2&&hasset3)
		{
			stage++;
			totaltime+=time;
			// Rounds 1 and 2 pause through waittoinit; the press that ends round 3 takes stage to
			// 4 and wins.
			if(stage<4)
			{
				StartCoroutine(waittoinit());
			}
			else
			{
				wingame();
			}
		}
	}

	void wingame()
	{
		SetButton(false);
		// The round's time in seconds, as waittoinit passes it and as the level table grades it.
		Grade.Instance.ShowGrade(time);	
		StartCoroutine(waitwin());
		print("赢啦");
	}

	/// <summary>
	/// GameFinish is raised before SaveScore. The saved value is the mean round time; for example,
	/// rounds of 3.0, 4.5 and 2.7 s save 10.2 / 3 = 3.4.
	/// </summary>
	IEnumerator waitwin()
	{
		yield return new WaitForSeconds(1f);
        SoundManager.instance.StopGameSound();
		GameEventManager.TriggerGameFinish();
		DataManager.Instance.SaveScore(totaltime/3f);
        // Stops the looping shake started in HassetAnimation and levels the clocks.
        iTween.Stop(clock1);
        iTween.Stop(clock2);
        iTween.Stop(clock3);
        clock1.transform.eulerAngles = Vector3.zero;
        clock2.transform.eulerAngles = Vector3.zero;
        clock3.transform.eulerAngles = Vector3.zero;
	}

	/// <summary>
	/// Fails at once with the shown time fixed at 10.00. failintroduce is set before GameOver is
	/// raised because the GameOver handler reads it.
	/// </summary>
	void fail_timeout()
	{
		hasstart=false;
		SetButton(false);
		time=10f;
		timetext.text=time.ToString("0.00");
		failintroduce="手太慢喽！";
		GameEventManager.TriggerGameOver();
		print("太慢了！！！！！！");
	}
	IEnumerator waitover()
	{
		yield return new WaitForSeconds(1f);
        SoundManager.instance.StopGameSound();
        iTween.Stop(clock1);
        iTween.Stop(clock2);
        iTween.Stop(clock3);
        clock1.transform.eulerAngles = Vector3.zero;
        clock2.transform.eulerAngles = Vector3.zero;
        clock3.transform.eulerAngles = Vector3.zero;
		GameEventManager.TriggerGameOver();
	}
	/// <summary>
	/// Ends the round after a press on a set clock. Sound, buttons and timer stop, and that clock's
	/// shake is cleared. The clock is enlarged to 1.6, and clock1 is nudged by +0.3 x or clock3 by
	/// -0.3 x, while clock2 is not moved. GameOver follows 1 s later in waitover.
	/// </summary>
	void fail_after12(GameObject clock)
	{
        SoundManager.instance.PlayAudioClip(warning);
		SetButton(false);
		hasstart=false;
        clock.transform.eulerAngles = Vector3.zero;
        iTween.Stop(clock);
        transform.eulerAngles = Vector3.zero;

        iTween.ScaleTo(clock, iTween.Hash("easeType", iTween.EaseType.easeOutBack, "time", 0.3f,"scale",new Vector3(1.6f,1.6f,1f)));
        if(clock==clock1)
        {
            iTween.MoveAdd(clock, iTween.Hash("easeType", iTween.EaseType.easeOutBack, "time", 0.3f, "amount", new Vector3(0.3f,0, -0.01f))); 
        }
        else if (clock == clock3)
        {
            iTween.MoveAdd(clock, iTween.Hash("easeType", iTween.EaseType.easeOutBack, "time", 0.3f, "amount", new Vector3(-0.3f, 0, -0.01f)));
        }
		print("超过12点了!!!");
		failintroduce="超过12点啦";
		StartCoroutine(waitover());
	}

	/// <summary>
	/// The alarm starts only if the game sound is not already playing, so set clocks share one
	/// alarm. Child 1 is shown and the clock shakes in a loop until iTween.Stop. After the boy
	/// rises 1.2 units, iTween calls moveout on this object with the boy as its argument.
	/// </summary>
	void HassetAnimation(GameObject clock,GameObject boy)
	{
        if (!SoundManager.instance.GameSound.isPlaying)
        {
            SoundManager.instance.PlayGameSound(alarm);
        }
		clock.transform.GetChild(1).gameObject.SetActive(true);
		iTween.ShakeRotation(clock,iTween.Hash("looptype",iTween.LoopType.loop,"time",0.4f,"amount",new Vector3(0,0,30)));
        if (boy == boy1)
            boy.GetComponent<tk2dSprite>().SetSprite(2);
        if (boy == boy2)
            boy.GetComponent<tk2dSprite>().SetSprite(11);
        if (boy == boy3)
            boy.GetComponent<tk2dSprite>().SetSprite(8);
		iTween.MoveAdd(boy,iTween.Hash("time",0.4f,"amount",new Vector3(0,1.2f,0),"oncomplete","moveout","oncompletetarget",this.gameObject,"oncompleteparams",boy));
	}

	void SetButton(bool state)
	{
		if(state)
		{
            button1.enabled = true;
            button2.enabled = true;
            button3.enabled = true;
		}
		else
		{
            button1.enabled = false;
            button2.enabled = false;
            button3.enabled = false;
		}
	}

	/// <summary>
	/// Slides each boy off by 3 units left, 5 up or 3 right after a 0.2 s delay; waittoinit
	/// restores them from the positions saved in Awake.
	/// </summary>
	void moveout(GameObject boy)
	{
		if(boy==boy1)
			iTween.MoveAdd(boy,iTween.Hash("time",0.4f,"delay",0.2f,"amount",new Vector3(-3,0,0)));
		if(boy==boy2)
			iTween.MoveAdd(boy,iTween.Hash("time",0.4f,"delay",0.2f,"amount",new Vector3(0,5,0)));
		if(boy==boy3)
			iTween.MoveAdd(boy,iTween.Hash("time",0.4f,"delay",0.2f,"amount",new Vector3(3,0,0)));
	}

     /// <summary>
     /// Pause between rounds. After 0.5 s the round time is graded and shown with buttons off; 1 s
     /// later the boys, clocks and sound are reset, and initclock sets up the next round. Each step
     /// runs only while hasstart is still true, so a failure during the pause leaves the scene as
     /// the failure left it.
     /// </summary>
     IEnumerator waittoinit()
    {
        yield return new WaitForSeconds(0.5f);
        if (hasstart)
        {
            Grade.Instance.ShowGrade(time);  
            SetButton(false); 
            timetext.text = time.ToString("0.00");
            judgementtext.GetComponent<tk2dTextMesh>().text = time.ToString("0.00");
            judgementtext.SetActive(true);        
        }
        
        yield return new WaitForSeconds(1f);
        if (hasstart)
        {
             boy1.GetComponent<tk2dSprite>().SetSprite(9);
            boy2.GetComponent<tk2dSprite>().SetSprite(10);
            boy3.GetComponent<tk2dSprite>().SetSprite(7);
            boy1.transform.position = BoyPos1;
            boy2.transform.position = BoyPos2;
            boy3.transform.position = BoyPos3;
            clock1.transform.GetChild(1).gameObject.SetActive(false);
            clock2.transform.GetChild(1).gameObject.SetActive(false);
            clock3.transform.GetChild(1).gameObject.SetActive(false);
            iTween.Stop(clock1);
            iTween.Stop(clock2);
            iTween.Stop(clock3);
            clock1.transform.eulerAngles = Vector3.zero;
            clock2.transform.eulerAngles = Vector3.zero;
            clock3.transform.eulerAngles = Vector3.zero;
            judgementtext.SetActive(false);
            initclock();
            SetButton(true);
            SoundManager.instance.StopGameSound();
        }
    }
}
