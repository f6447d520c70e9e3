/*
 * Runs a reaction test: after a random 1–4 s delay a timer starts, and pressing the button within
 * 1.5 s is graded, while pressing early or too late ends the game through WaitForOver half a
 * second later. GameStart resets each round and launches WaitTime. Update advances and checks the
 * timer only while isTimeController is set, and ClickBtnMethod judges the press. After five
 * successes, next raises the finish event, whose handler saves the score.
 */
using UnityEngine;
using System.Collections;

public class AnswerPhone : MonoBehaviour {

	private static AnswerPhone instance;
	/// <summary>
	/// Finds an existing instance in the scene or creates one on a new GameObject; Awake destroys
	/// any later duplicate.
	/// </summary>
	public static AnswerPhone Instance //设定单例类的成员:单例（readyonly）
	{
		get
		{
			if ( instance == null )
			{

				instance = FindObjectOfType( typeof( AnswerPhone ) ) as AnswerPhone;
				
				if ( instance == null )
				{

					instance = new GameObject ( "AnswerPhone" ).AddComponent<AnswerPhone>();
                }
                
            }
            
            return instance;
            
        }
        
    }
    
    void Awake()
    {
        if ( instance == null )            //确认唯一性
        {

            instance = this;
        }
        else if ( instance != this )
        {

            Destroy( gameObject );

            return;
        }
    }
   
    public tk2dTextMesh timeTextMesh;

	public tk2dUIItem Button;

	private float ClipTime;

	private float time;

	private Vector3[] positiontemp = 
	{
		new Vector3(-1f,1.5f,-0.05f),
		new Vector3(0f,1f,-0.05f),
		new Vector3(0f,0.5f,-0.05f),
		new Vector3(1f,1,-0.05f)
	};

	public GameObject xiaoji;

	private tk2dSprite xiaojiSprite;

	public GameObject heart;

	public bool isTimeController;

	private float starttime;

	private bool isClick;

	private int playCount;

	/// <summary>
	/// Set by an early press so that WaitTime, when its delay ends, does not start the timer.
	/// </summary>
	private bool isRun;

	public AudioClip jishiSound;

	public AudioClip TimeOverSound;

	public AudioClip WrongSound;

	// Use this for initialization
	void Start () {
	
		time = 0;

		isRun = false;

		timeTextMesh.gameObject.GetComponent<MeshRenderer>().enabled = false;

		xiaojiSprite = xiaoji.GetComponent<tk2dSprite>();

	}

	private void OnEnable()
	{
		GameEventManager.GameStart += GameStart;
		
		GameEventManager.GameFinish += GameFinish;

		Button.OnDown += ButtonClick;
	}
	
	private void OnDisable()
	{
		GameEventManager.GameStart -= GameStart;

		GameEventManager.GameFinish -= GameFinish;

		Button.OnDown -= ButtonClick;

		if( SoundManager.instance.GameSound.isPlaying ){

			SoundManager.instance.GameSound.Stop() ;

		}
	}

	private void ButtonClick()
	{
		ClickBtnMethod();
	}
	
	// Update is called once per frame
	void Update () {
	
		if( isTimeController ){

			timeTextMesh.gameObject.GetComponent<MeshRenderer>().enabled = true;

			CountTime() ;

			// Shows whole milliseconds, truncated: a ClipTime of 0.3456 s displays as 345.
			timeTextMesh.text = ( (int)( ClipTime * 1000 ) ).ToString() ;

			timeTextMesh.Commit();

			CheckTime() ;

		}
	
	}

	private void GameStart()
	{
		SoundManager.instance.PlayGameSound( jishiSound ) ;

		isClick = false;

		Button.enabled = true;

		xiaoji.transform.GetChild(0).renderer.enabled = false ;

		xiaoji.animation.Play("ji_1_Animation") ;

		xiaojiSprite.SetSprite( "ji_1" ) ;

		ClipTime = 0 ;

		timeTextMesh.gameObject.GetComponent<MeshRenderer>().enabled = false;

		// Random delay before the timer starts, drawn from 1 to 4 seconds and consumed by
		// WaitTime.
		starttime = Random.Range( 1f , 4f ) ;

		StartCoroutine( WaitTime( ) ) ;
	}

	public void ClickBtnMethod()
	{
		if( SoundManager.instance.GameSound.isPlaying ){

			SoundManager.instance.GameSound.Stop() ;

		}

		Button.enabled = false;

		// An early press also lands here because ClipTime stays at the 0 set by GameStart;
		// isTimeController tells the two cases apart.
		if( ClipTime <= 1.5f ){

			if( isTimeController ){

				isClick = true;
			
				playCount++;

				xiaoji.animation.Stop();

				xiaoji.transform.eulerAngles = Vector3.zero;

				xiaojiSprite.SetSprite( "ji_3" ) ;

				xiaoji.transform.GetChild(0).renderer.enabled = true ;

				isTimeController = false;

				// A response of 0.55 s or less also plays the heart effect: one heart now and
				// three more from WaitHeart at 0.1 s steps.
				if( ClipTime <= 0.55f ){

					HeartMove( 0 ) ;

					StartCoroutine( WaitHeart() ) ;
				
				}
			
				Grade.Instance.ShowGrade( ClipTime * 1000 ) ;

				StartCoroutine( next() ) ;

			}
			else{

				xiaojiSprite.SetSprite( "ji_4" ) ;

				isRun = true;

				isTimeController = false;
			
				StartCoroutine( WaitForOver() ) ;

				SoundManager.instance.PlayAudioClip( WrongSound );

				DataManager.Instance.FailIntroduce = "还没开始呢！";
			}

		}
	}

	private void CheckTime()
	{
		// Clearing isTimeController stops Update from calling this again once the 1.5 s limit has
		// passed.
		if( ClipTime > 1.5f ){

			if( SoundManager.instance.GameSound.isPlaying ){
				
				SoundManager.instance.GameSound.Stop() ;
				
			}
			
			isTimeController = false;

			xiaojiSprite.SetSprite( "ji_4" ) ;

			StartCoroutine( WaitForOver() ) ;

			Button.enabled = false;

			DataManager.Instance.FailIntroduce = "手太慢啦！";
		}
	}

	private void CountTime()
	{	

		ClipTime += Time.deltaTime ;

		// time keeps accumulating across rounds because GameStart resets only ClipTime; GameFinish
		// turns this total into the score.
		time += Time.deltaTime ;
	}

	private void TimeController()
	{

		isTimeController = true;

	}

	IEnumerator WaitTime()
	{
		yield return new WaitForSeconds(starttime);

		if( !isRun ){

			TimeController();

			xiaoji.animation.Play( "ji_2_Animation" ) ;

			xiaojiSprite.SetSprite( "ji_2" ) ;

			SoundManager.instance.PlayGameSound( TimeOverSound ) ;

		}

	}

	private void HeartMove( int i )
	{

		// Each heart is placed at positiontemp[i], parented to xiaoji, moved up 2 units over 0.6 s
		// and destroyed when that move ends.
		GameObject temp = Instantiate(heart) as GameObject;
		
		temp.transform.position = positiontemp[ i ];

		temp.transform.parent = xiaoji.transform;
		
		iTween.MoveBy( temp.gameObject , iTween.Hash( "amount" , new Vector3( 0f , 2f , 0f ),
                                              		   "time" , 0.6f,
                                                       "easetype" , iTween.EaseType.linear ) );

		Destroy( temp.gameObject ,0.6f );


	}
	
	IEnumerator next()
	{
		yield return new WaitForSeconds(1.0f);

		// playCount is incremented before this check, so the fifth success finishes the game
		// instead of starting a sixth round.
		if( playCount < 5 ){

			GameStart();

		}
		else{

			GameEventManager.TriggerGameFinish();
		}
	}

	IEnumerator WaitHeart()
	{
		yield return new WaitForSeconds(0.1f);
		
		HeartMove( 1 ) ;
		
		yield return new WaitForSeconds(0.1f);
		
		HeartMove( 2 ) ;
		
		yield return new WaitForSeconds(0.1f);
		
		HeartMove( 3 ) ;
	}

	IEnumerator WaitForOver()
	{
		yield return new WaitForSeconds(0.5f);

		GameEventManager.TriggerGameOver();
	}

	public void GameFinish()
	{
		// The score is the summed reaction time in seconds times 200; for example, five 0.3 s
		// responses give 1.5 × 200 = 300.
		DataManager.Instance.SaveScore( time * 200 ) ;
	}
}
