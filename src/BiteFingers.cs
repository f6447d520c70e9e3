/*
 * Runs a three-round reflex test: pressing the button raises the tooth while a 3-2-1 countdown
 * ticks at random 1–4 s intervals, and after 1 the tooth drops and releasing within 0.5 s
 * succeeds. ClickDown starts the rise, and its tween completion calls ChangeNum, which re-arms
 * itself through WaitForTime until the last number starts the timer. ClickUp ends the game if the
 * countdown is still running and otherwise scores through Success, while Update's Check fails the
 * round after 0.5 s. Success restarts the game through GoNext until three rounds have passed, then
 * raises the finish event.
 */
using UnityEngine;
using System.Collections;

public class BiteFingers : MonoBehaviour {

	private static	BiteFingers	instance;

	public static	BiteFingers	Instance//设定单例类的成员:单例（readyonly）
	{
		get
		{
			if ( instance == null )
			{
				instance = FindObjectOfType( typeof( BiteFingers ) ) as BiteFingers;

				if ( instance == null )
				{
					instance = new GameObject ( "BiteFingers" ).AddComponent<BiteFingers>();
				}
			}

			return instance;
		}
	}

	private bool isRun;

	public Transform finger ;

	public tk2dUIItem Button ;

	public Transform tooth ;

	public tk2dTextMesh numTextMesh;

	private int statue;

	public GameObject failedfinger;

	private GameObject temp;

	private bool isClick;

	public AudioClip HeartSound;

	public AudioClip failSound;

	public AudioClip DownSound;

	private bool isTimeController;

	public AudioClip upSound;

	public GameObject blood ;

	private float time;

	private int clipcount;

	private int num;

	private float ClipTime;

	public int count;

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

	private void OnEnable()
	{
		GameEventManager.GameStart += GameStart;
		
		GameEventManager.GameFinish += GameFinish;
	
		Button.OnDown += ClickDown ;

		Button.OnUp += ClickUp;
	}
	
	private void OnDisable()
	{
		GameEventManager.GameStart -= GameStart;
		
		GameEventManager.GameFinish -= GameFinish;

		Button.OnDown -= ClickDown ;

		Button.OnUp -= ClickUp;
	}

	/// <summary>
	/// Tooth positions: index 0 is the start, 1 is the raised target of ToothMoveUp and 2 is the
	/// drop target of ToothMoveDown.
	/// </summary>
	private Vector3[] position = new Vector3[]
	{
		new Vector3( 0f , 5f , -0.035f ) ,
		new Vector3( 0f , 6f , -0.035f ) ,
		new Vector3( 0f , 2.6f , -0.035f )
	};

	/// <summary>
	/// Indexed by count as it falls from 2 to 0, so the countdown shows 3, 2, 1.
	/// </summary>
	private int[] number = new int[]{ 1 , 2 , 3 } ;

	// Use this for initialization
	void Start () {

		clipcount = 0;

		time = 0;

		Button.enabled = false;
	
		numTextMesh.gameObject.GetComponent<MeshRenderer>().enabled = false;

		tooth.transform.position = position[0] ;
	}
	
	// Update is called once per frame
	void Update () {
	
		if( isTimeController ){

			CountTime() ;

			Check();

		}
	
	}

	public void GameStart()
	{
		Button.enabled = true;

		numTextMesh.gameObject.GetComponent<MeshRenderer>().enabled = false;

		tooth.transform.position = position[0] ;

		isRun = false;

		isClick = false;

		isStart = true;

		isTimeController = false;

		// The finger's scale tween loops forever, so it is started only in the first round.
		if( clipcount == 0 ){

			FingerShake();

		}

	}

	private void CountTime()
	{
		ClipTime += Time.deltaTime;		

		time += Time.deltaTime ;
	}

	public void ChangeNum()
	{
		// Guards against the tween callback or a pending WaitForTime arriving after an early
		// release has cleared isRun.
		if( isRun ){

			SoundManager.instance.PlayGameSound( HeartSound ) ;

			numTextMesh.gameObject.GetComponent<MeshRenderer>().enabled = true;
	
			num = number[ count ] ;

			numTextMesh.text = num.ToString();

			numTextMesh.Commit();

			// With count 2 this shows 3, decrements and waits 1–4 s; the call that shows 1 takes
			// the else branch and opens the timed release window.
			if( count > 0 ){

				count--;

				StartCoroutine( WaitForTime() ) ;

			}
			else{
			
				ClipTime = 0;

				isTimeController = true;
			
				isRun = false;

				// Stops the looping shake and any running move so that only the drop tween acts on
				// the tooth.
				iTween.Stop( tooth.gameObject ) ;

				ToothMoveDown();

				StartCoroutine( wait() );
			}


		}
	}

	IEnumerator wait()
	{

		yield return new WaitForSeconds( 0.1f ) ;

		numTextMesh.gameObject.GetComponent<MeshRenderer>().enabled = false;

	}

	public void ToothMoveUp()
	{
		finger.gameObject.GetComponent<MeshRenderer>().enabled = false;

		// Reaching position[1] after 1 s calls ChangeNum by message on this object, which shows
		// the first number.
		iTween.MoveTo( tooth.gameObject , iTween.Hash( "position" , position[1] ,
		                                              "time" , 1f ,
		                                              "easetype" , iTween.EaseType.linear ,
		                                              "looptype" , iTween.LoopType.none,
		                                              "oncomplete" , "ChangeNum" ,
		                                              "oncompletetarget" , gameObject ) ) ;
	}

	public void ToothMoveDown()
	{
		if( SoundManager.instance.GameSound.isPlaying ){

			SoundManager.instance.GameSound.Stop() ;
		}

		SoundManager.instance.PlayAudioClip( DownSound ) ;

		iTween.MoveTo( tooth.gameObject , iTween.Hash( "position" , position[2] ,
                                              "time" , 0.2f ,
                                              "easetype" , iTween.EaseType.linear ,
                                              "looptype" , iTween.LoopType.none ) ) ;

	}

	public void ToothShake()
	{

		iTween.Resume( tooth.gameObject ) ;

		// Offsets the tooth by a random x amount of at most 0.1 units, repeating every 0.1 s.
		iTween.MoveBy( tooth.gameObject , iTween.Hash( "amount" , new Vector3( Random.Range( -0.1f , 0.1f ) , 0f , 0f ) ,
		                                              "time" , 0.1f ,
		                                              "easetype" , iTween.EaseType.linear ,
		                                              "looptype" , iTween.LoopType.loop ) ) ;
	}

	public void Check()
	{
		// Past 0.5 s after the drop with no release, a failed-finger object is spawned under this
		// object at y = -8 and slid to y = -3 in 0.2 s, and GoToFailed ends the game.
		if( ClipTime > 0.5f ) {

			isTimeController = false;

			SoundManager.instance.PlayAudioClip( failSound ) ;

			temp = Instantiate(failedfinger) as GameObject;
			
			temp.transform.position = new Vector3( 0f , -8f , -0.1f );
			
			temp.transform.parent = transform;

			StartCoroutine( GoToFailed() );

			failedMove();

		}
	}
	
	private void ClickDown()
	{
		if( isStart ){
		
			SoundManager.instance.PlayButtonSound() ;
		
			SoundManager.instance.PlayAudioClip( upSound ) ;

			isRun = true;

			count = 2 ;

			ToothShake();

			ToothMoveUp();

		}
	}

	bool isStart;

	private void ClickUp()
	{

		if( isStart ){

			// isRun is still set while the countdown runs, so releasing then counts as early and
			// ends the game; isStart is cleared so further presses are ignored until the next
			// GameStart.
			if( isRun == true ){
		
				isRun = false;

				isStart = false;

				GameEventManager.TriggerGameOver();

				DataManager.Instance.FailIntroduce = "太早了，别害怕！";
			}
			else if( isTimeController == true ){

				StartCoroutine( Success() ) ;

			}

		}
	}

	private void failedMove()
	{
		iTween.MoveTo( temp.gameObject , iTween.Hash( "position" , new Vector3( 0f , -3f , -0.1f ),
		                                              "time" , 0.2f ,
		                                              "easetype" , iTween.EaseType.linear ,
		                                              "looptype" , iTween.LoopType.none) ) ;

	}

	private void ChangeImage()
	{
		temp.gameObject.GetComponent<tk2dSprite>().SetSprite( 0 ) ;
	}

	IEnumerator GoToFailed()
	{
		// Cleared first so that presses during the failure animation do nothing.
		isStart = false;

		yield return new WaitForSeconds( 0.3f ) ;

		ChangeImage();

		yield return new WaitForSeconds( 0.2f ) ;

		GameEventManager.TriggerGameOver();

		DataManager.Instance.FailIntroduce = "哎呀，咬到手指了";
	}

	IEnumerator Success()
	{

		clipcount++;

		isTimeController = false;

		// Graded in milliseconds; for example, releasing 0.23 s after the drop shows 230.
		Grade.Instance.ShowGrade( ClipTime * 1000 ) ;

		yield return new WaitForSeconds( 0.5f ) ;

		// The third success raises the finish event instead of starting another round.
		if( clipcount < 3 ){

			StartCoroutine( GoNext() ) ;

		}
		else{

			GameEventManager.TriggerGameFinish() ;
		}
	}

	private void TimeController()
	{
		
		isTimeController = true;
		
	}

	IEnumerator WaitForTime()
	{
		yield return new WaitForSeconds( Random.Range( 1f , 4f ));

		ChangeNum();

	}

	IEnumerator GoNext()
	{
		yield return new WaitForSeconds( 0.9f) ;
		
		GameStart();
	}

	private void FingerShake()
	{
		Hashtable hashTable = new Hashtable() ;
		
		hashTable.Add( "easeType" , iTween.EaseType.linear ) ;
		
		hashTable.Add( "time" ,  0.2f ) ;

		hashTable.Add( "looptype" , iTween.LoopType.pingPong ) ;

		hashTable.Add( "ignoretimescale" , true ) ;

		hashTable.Add("scale", new Vector3( 1.1f , 1.1f , 1f ) ) ;
		
		iTween.ScaleTo( finger.gameObject , hashTable );


	}

	public void GameFinish()
	{
		// time sums the release times of the rounds, so after three successes this is the mean in
		// milliseconds: 0.2, 0.3 and 0.25 s give 0.75 × 1000 / 3 = 250.
		DataManager.Instance.SaveScore( time * 1000 / 3 ) ;
	}

}
