/*
 * Moves a highlight back and forth across five slots. The lit slot is yellow and marked clickable;
 * Gapchange1 advances it, Gapchange2 moves it back, and slot labels keep counting up across
 * sweeps. While isTimeController is set, Update shows an elapsed timer, flashes the slots red once
 * between 7 and 8 s, and ends the game past 10 s. Gapchange2 raises the finish event at count 30,
 * and GameFinish saves the elapsed seconds. pencilAppear is a separate failure path that sends a
 * pencil to fingerClick.pos, spawns a bud and ends the game.
 */
using UnityEngine;
using System.Collections;

public class GoldenFingers : MonoBehaviour {

	private static	GoldenFingers	instance;

	public static	GoldenFingers	Instance//设定单例类的成员:单例（readyonly）
	{
		get
		{
			if ( instance == null )
			{
				
				instance = FindObjectOfType( typeof( GoldenFingers ) ) as GoldenFingers;
				
				if ( instance == null )
				{
					
					instance = new GameObject ( "GoldenFingers" ).AddComponent<GoldenFingers>();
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

	public Transform[] gap;
	
	public GameObject pencil;
	
	private GameObject temp;

	/// <summary>
	/// Records the sweep direction: Gapchange1 sets it to 1 when slot 4 is reached, and Gapchange2
	/// sets it back to 0 at i == 2.
	/// </summary>
	public static int statue;

	private int clickcount = 0 ;

	/// <summary>
	/// Reset only in Start within this class; Gapchange2 ends the game once it reaches 30.
	/// </summary>
	public static int count = 0;

	public bool isTimeController;

	public GameObject bud ;

	private float time;
	
	public tk2dTextMesh timeTextMesh;

	public bool[] isCanClick;

	/// <summary>
	/// Ensures TimeError runs only once while time is between 7 and 8 s.
	/// </summary>
	private bool isClick ;

	public bool isRun ;

	private void OnEnable()
	{
		GameEventManager.GameStart += GameStart;
		
		GameEventManager.GameFinish += GameFinish;
	}
	
	private void OnDisable()
	{
		GameEventManager.GameStart -= GameStart;
		
		GameEventManager.GameFinish -= GameFinish;
	}

	// Use this for initialization
	void Start () {

		isClick = false;

		isRun = false;

		statue = 0;

		clickcount = 0;

		count = 0;

		for( int i = 0 ; i < 5 ; i ++ ){
		
			isCanClick[i] = false;
		
		}

		GameStart();

	}
	
	// Update is called once per frame
	void Update () {

		if( isTimeController ){

			timeTextMesh.gameObject.SetActive( true ) ;

			CountTime();

			timeTextMesh.text = time.ToString("#0.00") ;

			timeTextMesh.Commit() ;

			CheckTime();

		}

	}

	public void GameStart()
	{

		isCanClick[ 0 ] = true ;

		for( int i = 0 ; i < 5 ; i++ ){
		
			gap[i].transform.FindChild( "num" ).gameObject.SetActive( true ) ;

		}

		// Yellow (1,1,0) marks the active slot and cyan (0,1,1) the others; the active slot's
		// number badge and text turn cyan.
		gap[ 0 ].gameObject.GetComponent<tk2dSprite>().color = new Color( 1 , 1 , 0 , 1 ) ;
		
		gap[ 0 ].gameObject.transform.FindChild( "num" ).gameObject.GetComponent<tk2dSprite>().color = new Color( 0 , 1 , 1 , 1 ) ;

		gap[ 0 ].gameObject.transform.FindChild( "num" ).gameObject.transform.FindChild( "TextMesh" ).gameObject.GetComponent<tk2dTextMesh>().color = new Color( 0 , 1 , 1 , 1 ) ;

		for( int i = 1 ; i < 5 ; i++ ){

			gap[i].gameObject.GetComponent<tk2dSprite>().color = new Color( 0,1,1,1 ) ;
		}

		NumInit1();
	}
	
	public void NumInit1()
	{
		for( int i = 0 ; i < 5 ; i ++ ){

			// Labels rise left to right from 4 × clickcount + 1: with clickcount 0 the slots read
			// 1–5, and with clickcount 2 they read 9–13.
			gap[ i ].gameObject.transform.FindChild( "num" ).gameObject.transform.FindChild( "TextMesh" ).gameObject.GetComponent<tk2dTextMesh>().text = ( 4 * clickcount + ( i + 1 ) ).ToString();
		}
	}

	public void NumInit2()
	{
		for( int i = 0 ; i < 5 ; i ++ ){
			
			// Labels fall left to right; for example, clickcount 1 gives 9, 8, 7, 6, 5, so the
			// return sweep counts upward as it moves toward slot 0.
			gap[ i ].gameObject.transform.FindChild( "num" ).gameObject.transform.FindChild( "TextMesh" ).gameObject.GetComponent<tk2dTextMesh>().text = ( 4 * clickcount + ( 5 - i ) ).ToString();
		}
	}

	/// <summary>
	/// i is the index of the slot being lit, so valid values are 1 to 4; gap[i - 1] goes back to
	/// cyan.
	/// </summary>
	public void Gapchange1( int i )
	{
		gap[ i - 1 ].gameObject.GetComponent<tk2dSprite>().color = new Color( 0 , 1 , 1 , 1 );
		
		gap[ i ].gameObject.GetComponent<tk2dSprite>().color = new Color( 1 , 1 , 0 , 1 );

		isCanClick[ i ] = true ;

		gap[ i ].gameObject.transform.FindChild( "num" ).gameObject.GetComponent<tk2dSprite>().color = new Color( 0 , 1 , 1 , 1 ) ;

		gap[ i ].gameObject.transform.FindChild( "num" ).gameObject.transform.FindChild( "TextMesh" ).gameObject.GetComponent<tk2dTextMesh>().color = new Color( 0 , 1 , 1 , 1 ) ;
		// At the second slot of a forward sweep, the slots ahead get white badges and fresh labels
		// from NumInit1.
		if( i == 1 ){

			for( int j = 2 ; j < 5 ; j ++ ){
				
				gap[ j ].gameObject.transform.FindChild( "num" ).gameObject.GetComponent<tk2dSprite>().color = new Color( 1 , 1 , 1 , 1 ) ;
				
				gap[ j ].gameObject.transform.FindChild( "num" ).gameObject.transform.FindChild( "TextMesh" ).gameObject.GetComponent<tk2dTextMesh>().color = new Color( 1 , 1 , 1 , 1 ) ;

			}
			NumInit1();

		}

		if( i == 4){

			statue = 1 ;

			clickcount ++;
		}
	}

	/// <summary>
	/// i is one past the index of the slot being left, so gap[i - 1] is cleared and gap[i - 2] is
	/// lit; i must be at least 2.
	/// </summary>
	public void Gapchange2( int i )
	{
		gap[ i - 1 ].gameObject.GetComponent<tk2dSprite>().color = new Color( 0 , 1 , 1 , 1 );

		// At count 30 no slot is lit; instead the timer stops, isRun is set and the finish event
		// fires.
		if( count < 30 ){

			gap[ i - 2 ].gameObject.GetComponent<tk2dSprite>().color = new Color( 1 , 1 , 0 , 1 );
			
			isCanClick[ i - 2 ] = true ;
			
			gap[ i - 2 ].gameObject.transform.FindChild( "num" ).gameObject.GetComponent<tk2dSprite>().color = new Color( 0 , 1 , 1 , 1 ) ;
			
			gap[ i - 2 ].gameObject.transform.FindChild( "num" ).gameObject.transform.FindChild( "TextMesh" ).gameObject.GetComponent<tk2dTextMesh>().color = new Color( 0 , 1 , 1 , 1 ) ;
		
		}
		else{

			isTimeController = false;

			isRun = true;
			GameEventManager.TriggerGameFinish();
		}

		if( i == 2){
			statue = 0;

			clickcount ++;
		}

		// Leaving the last slot starts a return sweep: below count 29 the first three badges turn
		// white and NumInit2 relabels them, otherwise only gap[3] gets 4 × clickcount + 2.
		if( i == 5 ){

			if( count < 29 ){

				for( int j = 0 ; j < 3 ; j ++ ){
					
					gap[ j ].gameObject.transform.FindChild( "num" ).gameObject.GetComponent<tk2dSprite>().color = new Color( 1 , 1 , 1 , 1 ) ;
					
					gap[ j ].gameObject.transform.FindChild( "num" ).gameObject.transform.FindChild( "TextMesh" ).gameObject.GetComponent<tk2dTextMesh>().color = new Color( 1 , 1 , 1 , 1 ) ;
					
				}
				NumInit2();

			}
			else{

				gap[ 3 ].gameObject.transform.FindChild("num").gameObject.transform.FindChild( "TextMesh" ).gameObject.GetComponent<tk2dTextMesh>().text = ( 4 * clickcount + 2 ).ToString() ;
			}

		}
	}

	public void pencilAppear()
	{
		temp = Instantiate(pencil) as GameObject;

		temp .transform.position = new Vector3( 9 , 9 , -0.3f );

		// The pencil flies from (9, 9) to fingerClick.pos in 0.2 s, while WaitTime, started
		// alongside, pulls it back after its own 0.2 s delay.
		iTween.MoveTo( temp.gameObject , iTween.Hash( "position" , fingerClick.pos ,
		                                              "time" , 0.2f ,
		                                              "easetype" , iTween.EaseType.linear ,
		                                              "oncomplete" , "TimeController" ,
		                                              "oncompletetarget" , gameObject ) ) ;

		StartCoroutine( WaitTime() ) ;
	}

	private void CountTime()
	{
		time += Time.deltaTime ;
	}

	private void CheckTime()
	{
		// Between 7 and 8 s the slots flash once as a warning; past 10 s the game ends, and
		// clearing isTimeController stops further checks.
		if( time < 8f && time > 7f ){

			if( !isClick ){

				isClick = true;

				StartCoroutine( TimeError() );
			}

		}
		else if( time > 10f ){

			isTimeController = false;
			
			isRun = true;

			GameEventManager.TriggerGameOver();

			DataManager.Instance.FailIntroduce = "时间到！";
		}
	}

	private void ChangeR()
	{
		for( int i = 0 ; i < 5 ; i ++){

			gap[i].gameObject.GetComponent<tk2dSprite>().color = new Color(1,0,0,1) ;

		}
	}

	/// <summary>
	/// Restores normal colours: each slot whose isCanClick entry is set is painted yellow, and the
	/// rest cyan.
	/// </summary>
	private void ChangeP()
	{
		for( int i = 0 ; i < 5 ; i ++ ){
		
			if( isCanClick[i] ){
				
				gap[i].gameObject.GetComponent<tk2dSprite>().color = new Color( 1,1,0,1  ) ;
			}
			else{
				
				gap[i].gameObject.GetComponent<tk2dSprite>().color = new Color( 0,1,1,1  ) ;
			}
		}
	}

	public void GameFinish()
	{
		DataManager.Instance.SaveScore( time ) ;
	}

	 IEnumerator WaitTime()
	{
		yield return new WaitForSeconds( 0.2f ) ;

		// The bud is spawned at fingerClick.mousePos, parented here and grown to scale 2 over 1 s
		// while the pencil retreats; PencilDestory then ends the game.
		GameObject temp1 = Instantiate( bud ) as GameObject;
	
		temp1.transform.position = new Vector3( fingerClick.mousePos.x , fingerClick.mousePos.y , -0.3f );
		
		temp1.transform.parent = transform;
		
		iTween.ScaleTo( temp1.gameObject ,iTween.Hash( "scale" , new Vector3( 2 , 2 , 2 ) ,
		                                                "time" , 1f ,
		                                                "easetype" , iTween.EaseType.linear ,
		                                               	"oncompletetarget" , gameObject ) );

		iTween.MoveTo( temp.gameObject , iTween.Hash( "position" , new Vector3( 9 , 9 , -0.3f ) ,
                                              "time" , 0.2f ,
                                             "easetype" , iTween.EaseType.linear ,
                                             "oncomplete" , "PencilDestory" ,
                                             "oncompletetarget" , gameObject ) ) ;
	}

	private void PencilDestory()
	{
		Destroy( temp.gameObject ) ;
		GameEventManager.TriggerGameOver();
		DataManager.Instance.FailIntroduce = "不要戳到自己！";
	}

	/// <summary>
	/// Alternates red and normal colours at 0.2 s steps, giving three flashes in about 1 s.
	/// </summary>
	IEnumerator TimeError()
	{
		ChangeR();
		yield return new WaitForSeconds( 0.2f ) ;
		ChangeP() ;
		yield return new WaitForSeconds( 0.2f ) ;
		ChangeR();
		yield return new WaitForSeconds( 0.2f ) ;
		ChangeP() ;
		yield return new WaitForSeconds( 0.2f ) ;
		ChangeR();
		yield return new WaitForSeconds( 0.2f ) ;
		ChangeP() ;
	}
}
