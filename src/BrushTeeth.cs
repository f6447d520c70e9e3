/*
 * Runs a timed round in which a worm appears on one of eight tooth positions, the player steps a
 * toothbrush left or right around them, and the middle button hits the worm. Game events drive it.
 * GameStart places the first worm and unlocks input. Update adds to a single timer that is never
 * reset between worms, and six correct hits lead to GameFinish, which saves that time as the
 * score. A hit on the wrong position, or more than 20 seconds in total, triggers GameOver, whose
 * handler passes the stored failure text to DataManager.
 */
using UnityEngine;
using System.Collections;

public class BrushTeeth : MonoBehaviour {

    public tk2dUIItem button1;
	public tk2dUIItem button2;
	public tk2dUIItem button3;
	public tk2dTextMesh timetext;
	public tk2dSpriteAnimator toothbrush;
    public GameObject worm;
    /// <summary>
    /// World positions of the teeth; InitToothPos copies the first eight into wenziPos, so at least
    /// eight must be assigned.
    /// </summary>
    public Transform[] wenziTrans;

    public AudioClip jidaSound;
    public AudioClip wenziSound;

    /// <summary>
    /// wormpos is the worm's index and nowpos the brush's index into wenziPos, both 0 to 7; nowpos
    /// starts at 0.
    /// </summary>
    private int wormpos;
    private int nowpos;
    /// <summary>
    /// time runs across the whole game for the score and the timeout, while clipTime is reset after
    /// each hit and graded per worm.
    /// </summary>
    private float time;
	private float clipTime;
	
	private bool hasstart;
	private bool lockbutton;

	private string failintroduce;

	/// <summary>
	/// Count of correct hits; the sixth ends the game.
	/// </summary>
	private int stage;

    private Vector3[] wenziPos = new Vector3[8];

	/// <summary>
	/// Handlers are attached here and detached in OnDisable, so a disabled object receives no
	/// clicks or game events.
	/// </summary>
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
		setwormpos ();
		lockbutton = false;
		hasstart = true;
	}
	
	void GameFinish()
	{
		DataManager.Instance.SaveScore(time);

	}
	
	void GameOver()
	{

		DataManager.Instance.FailIntroduce = failintroduce;
	}

	void Start () {

		hasstart = false;
		lockbutton = true;
	
		InitToothPos ();
	}
    private void InitToothPos()
    {
        for (int i = 0; i < wenziPos.Length; i++)
        {
            wenziPos[i] = wenziTrans[i].position;
        }
    }

    /// <summary>
    /// Draws an index from 0 to 7, since the integer Range excludes its upper bound, and redraws
    /// until it differs from nowpos, so the worm never appears under the brush. The worm gets a 0.5
    /// y offset and a -0.01 z offset, smaller than the brush's -0.02.
    /// </summary>
    private void setwormpos()
    {
        wormpos = Random.Range(0, 8);
        while (wormpos == nowpos)
        {
            wormpos = Random.Range(0, 8);
        }
        worm.transform.localPosition = wenziPos[wormpos] + new Vector3(0,0.5f,-0.01f);
        worm.SetActive(true);

        SoundManager.instance.PlayGameSound(wenziSound);
    }
    void Update()
    {
        if (hasstart)
        {
            time += Time.deltaTime;
	        clipTime += Time.deltaTime;
            timetext.text = time.ToString("N2");

            // The limit applies to time summed over all worms, not to each worm; fail_timeout
            // clears hasstart, so this fires once.
            if (time > 20)
            {
                fail_timeout();
            }
        }
    }
	/// <summary>
	/// Waits 0.5 s, so the 0.1 s hide in wormsetfalse has already run before the next worm is
	/// placed, and only then unlocks input.
	/// </summary>
	private IEnumerator setwormposs()
	{
		yield return new WaitForSeconds(0.5f);
        setwormpos();
		lockbutton = false;
		hasstart = true;
	}
	private void buttonclick1()
	{
		if (!lockbutton)
		{
            SoundManager.instance.PlayButtonSound();

			// Steps left with wraparound, so from 0 it goes to 7.
			nowpos--;
            if (nowpos == -1)
            {
                nowpos = 7;
            }
            toothbrush.transform.localPosition = wenziPos[nowpos] + new Vector3(0.2f, 1.2f, -0.02f);
		}
	}
	
	private void buttonclick2()
	{
		if (!lockbutton)
		{
            SoundManager.instance.PlayButtonSound();

			// Pressing at any position other than the worm's ends the game at once.
			if (nowpos == wormpos)
			{
                brushteeth();	
			}
			else
			{
				fail_wrongtooth();
			}
		}
	}
	
	private void buttonclick3()
	{
		if (!lockbutton)
		{
            SoundManager.instance.PlayButtonSound();

			nowpos++;
            if (nowpos == 8)
            {
                nowpos = 0;
            }
            toothbrush.transform.localPosition = wenziPos[nowpos] + new Vector3(0.2f, 1.2f, -0.02f);
		}
	}

    /// <summary>
    /// Locks input and pauses the timer, then schedules either the next worm or the win; hits one
    /// to five respawn the worm, and when stage reaches 6 wingame runs instead.
    /// </summary>
    private void brushteeth()
    {
        lockbutton = true;
        hasstart = false;

        toothbrush.Play("paiwenzi");
        SoundManager.instance.PlayAudioClip(jidaSound);
        if (SoundManager.instance.GameSound.isPlaying)
        {
            SoundManager.instance.GameSound.Stop();
        }

	    stage ++;

	    StartCoroutine(wormsetfalse());
	    if(stage < 6)
	    {
		    StartCoroutine(setwormposs());
	    }
	    else
	    {
		    print ("赢了");
		    wingame ();
	    }

    }

	/// <summary>
	/// Grades the hit on clipTime times 5, so 1.2 s gives 6, then resets clipTime for the next
	/// worm.
	/// </summary>
	private IEnumerator wormsetfalse()
	{
		yield return new WaitForSeconds(0.1f);
		worm.SetActive (false);
		Grade.Instance.ShowGrade (clipTime * 5f);
		clipTime = 0;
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
		yield return new WaitForSeconds(1.0f);
		GameEventManager.TriggerGameFinish();
	}

	private void fail_wrongtooth()
	{
		print("刷错了！");
		lockbutton = true;
		hasstart = false;
		failintroduce = "拍错了！";
		GameEventManager.TriggerGameOver();
        if (SoundManager.instance.GameSound.isPlaying)
        {
            SoundManager.instance.GameSound.Stop();
        }
	}
	
	private void fail_timeout()
	{
		print("时间到了");
		hasstart = false;
		lockbutton = true;
		failintroduce = "手太慢啦";
		GameEventManager.TriggerGameOver();
        if (SoundManager.instance.GameSound.isPlaying)
        {
            SoundManager.instance.GameSound.Stop();
        }
	}
}
