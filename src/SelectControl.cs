/*
 * Runs the level-select screen. It fills the money, key and stamina counters from DataManager and
 * PlayerPrefs, and slides a level card (the "LevelImg" prefab) into view. The player changes
 * CurrentLevel by swiping the card or pressing the side buttons: the old card slides off, a new
 * card slides in from the other side, and both buttons stay disabled until iTween calls
 * DestroyOldImg. The static events let other code change the level or refresh the counters, and
 * FreshNum is subscribed only while the screen is enabled. ConfirmSelect stores the chosen level,
 * spawns the introduction and destroys the screen.
 */
using UnityEngine;
using System.Collections;

public class SelectControl : MonoBehaviour 
{
	
	private Goal LevelData ;
	/// <summary>
	/// Level index from 0 to DataManager.Instance.LevelCount - 1. The left button is hidden at 0
	/// and the right button at the last index.
	/// </summary>
	public int CurrentLevel ;								//当前提取的关卡代号
	public tk2dTextMesh ManualValue_NumText;				//体力值剩余
	public tk2dTextMesh Keys_NumText;						//钥匙
	public tk2dTextMesh S_NumText;							//钱数	
	public tk2dTextMesh Time_Text;							//恢复体力时间	
	private GameObject head;
	public tk2dUIItem LeftButton;							//选择关卡按钮
	public tk2dUIItem RightButton;
	public tk2dUIItem BackTitle;							//返回按钮
	public tk2dUIItem BuyManualValueButton ;				//购买体力按钮
	public tk2dUIItem BuyKeyButton ;						//购买钥匙按钮
	/// <summary>
	/// Each Trigger method below invokes its event only when something has subscribed to it.
	/// </summary>
	public static event SelectEvent SelectLeft;				//自身事件
	public static event SelectEvent SelectRight;
	public static event SelectEvent FreshNumber;
	private bool isMouseDown = false;
	private Vector3 offset;
	private Vector3 startPos ;
	private Vector3 endPos ;
	public AudioClip SlapSound ;
	private GameObject CurrentImg ;
	public tk2dTextMesh ReduceManual ;
	/// <summary>
	/// Set to true for 0.15 s after each release by waitForSlap, so a new press is ignored during
	/// that time.
	/// </summary>
	private bool UnAccept = false ;							//stop when slaping.

	/// <summary>
	/// Unit x vector, so dragging moves the card horizontally only.
	/// </summary>
	private Vector3 offsetX = new Vector3(1,0,0) ;
	private Vector3 LastMousePostion = Vector3.zero ;
	private Vector3 vector ;

	public static void TriggerSelectLeft()
	{
		if(SelectLeft != null)
		{
			SelectLeft() ;
		}
	}
	
	public static void TriggerSelectRight()
	{
		if(SelectRight != null)
		{
			SelectRight() ;
		}
	}

	/// <summary>
	/// Lets code without a reference to this screen redraw the counters through FreshNum.
	/// </summary>
	public static void TriggerFreshNumber()
	{
		if(FreshNumber != null)
		{
			FreshNumber() ;
		}
	}

	public GameObject KeySprite ;
	
	/// <summary>
	/// The key counter is redrawn about 1.3 s after this call, partway through the animation.
	/// </summary>
	public void AddKey(int Num)
	{
		StartCoroutine(AddKeyMove(Num)) ;
	}

	/// <summary>
	/// Hides the key sprite and its child text and resets them. After 0.3 s it shows the sprite and
	/// tweens it over 1.5 s to a point left of its parent at half scale. One second later it
	/// redraws the counters and shows "+Num" (Num 3 gives "+3"), which rises 0.8 units over 0.5 s
	/// before both are hidden again.
	/// </summary>
	IEnumerator  AddKeyMove(int Num)
	{

		KeySprite.renderer.enabled = false ;
		KeySprite.transform.GetChild(0).renderer.enabled = false ;
		KeySprite.transform.localPosition = new Vector3(-0.3f,-3f,0) ;
		KeySprite.transform.localScale = new Vector3(1f,1f,1f) ;
		KeySprite.transform.GetChild(0).transform.localPosition = new Vector3(1f,-0.5f,-0.01f) ;
		yield return new WaitForSeconds(0.3f) ;
		KeySprite.renderer.enabled = true ;
		Hashtable args = new Hashtable();
		args.Add("easeType",iTween.EaseType.easeOutExpo) ;
		args.Add("time",1.5f);
		args.Add("position",KeySprite.transform.parent.position + new Vector3(-0.55f,0.02f,-0.01f));
		iTween.MoveTo(KeySprite,args) ;
		
		Hashtable args2 = new Hashtable();
		args2.Add("easeType",iTween.EaseType.easeOutExpo) ;
		args2.Add("time",1.5f);
		args2.Add("scale",new Vector3(0.5f,0.5f,1f));
		iTween.ScaleTo(KeySprite,args2) ;
		yield return new WaitForSeconds(1f) ;
		// Keys are read from PlayerPrefs here, so the counter shows whatever value is saved at
		// this moment.
		FreshNum() ;
		KeySprite.transform.GetChild(0).GetComponent<tk2dTextMesh>().text = "+" + Num ;
		KeySprite.transform.GetChild(0).renderer.enabled = true ;
		
		Hashtable args3 = new Hashtable();
		args3.Add("easeType",iTween.EaseType.linear) ;
		args3.Add("time",0.5f);
		args3.Add("amount",new Vector3(0,0.8f,0));
		iTween.MoveAdd(KeySprite.transform.GetChild(0).gameObject,args3) ;
		yield return new WaitForSeconds(0.5f);
		KeySprite.renderer.enabled = false ;
		KeySprite.transform.GetChild(0).renderer.enabled = false ;
	}

	/// <summary>
	/// While this is true, Update ignores every input, Escape included.
	/// </summary>
	public static bool DialogIsOn = false ;

	public static SelectControl instance ;

	/// <summary>
	/// Sets the static instance, refreshes the goal data, fills the counters and starts the plane
	/// and card coroutines.
	/// </summary>
	void Awake ()
	{
		instance = this ;
		DataManager.Instance.FreshGoal() ;
		S_NumText.text = DataManager.Instance.S_Num.ToString();
		Keys_NumText.text = PlayerPrefs.GetInt("keys").ToString() ;
		// Shows stamina as "current/max", for example "15/20". Each value is 20 when its key has
		// not been saved.
		ManualValue_NumText.text = PlayerPrefs.GetInt("manualvalue",20) + "/" + PlayerPrefs.GetInt("maxhealth",20) ;
		StartCoroutine(CreatePlane());
		StartCoroutine(CreateHead());
		SoundManager.instance.ChangePlayBGMusicVolumes(1f) ;
	}

	/// <summary>
	/// The plane appears 1 s after Awake at (6,2) from this object. It is parented here, so it goes
	/// away when this screen is destroyed.
	/// </summary>
	IEnumerator CreatePlane()
	{
		yield return new WaitForSeconds(1f) ;
		GameObject plane = Instantiate(Resources.Load ("plane") as GameObject, transform.position + new Vector3(6,2,-0.02f) , Quaternion.identity) as GameObject ;
		plane.transform.parent = transform ;
	}
	
	/// <summary>
	/// The handlers are attached only while the screen is enabled, and OnDisable detaches the same
	/// set.
	/// </summary>
	void OnEnable()
	{
		LeftButton.OnDown += LeftButtonClick ;					
		RightButton.OnDown += RightButtonClick ;
		BackTitle.OnClick += BackToTitle ;
		BuyKeyButton.OnClick += BuyKeyClick ;
		FreshNumber += FreshNum ;
		BuyManualValueButton.OnDown += BuyManualValueClick ;
		_data.FreshTime +=  settimetext ;
	}
	
	void OnDisable()
	{
		LeftButton.OnDown -= LeftButtonClick ;							
		RightButton.OnDown -= RightButtonClick ;
		BackTitle.OnClick -= BackToTitle ;
		BuyKeyButton.OnClick -= BuyKeyClick ;
		FreshNumber -= FreshNum ;
		BuyManualValueButton.OnDown -= BuyManualValueClick ;
		_data.FreshTime -= settimetext ;
		// Removing the current card here also removes it when BackToTitle or ConfirmSelect
		// destroys the screen.
		Destroy(CurrentImg) ;
	}

	public void FreshNum()
	{
		S_NumText.text = DataManager.Instance.S_Num.ToString();
		Keys_NumText.text = PlayerPrefs.GetInt("keys").ToString() ;
		ManualValue_NumText.text = PlayerPrefs.GetInt("manualvalue",20) + "/" + PlayerPrefs.GetInt("maxhealth",20) ;
	}

	void BuyManualValueClick ()
	{
		// Reloads the cap into the shared _data.maxhealth, the same field settimetext compares
		// against.
		_data.maxhealth = PlayerPrefs.GetInt("maxhealth",20);
		int manualvalue = PlayerPrefs.GetInt("manualvalue",20) ;
		// At or above the cap, the player is offered more maximum stamina. Below it, the dialog
		// offers stamina refills.
		if(manualvalue >= _data.maxhealth)
		{
			DialogManager.instance.ShowDialog(MoveType.buyMaxhealth , transform.position + new Vector3(0,0,-0.1f)) ;
		}
		else
		{
			DialogManager.instance.ShowDialog(MoveType.buyManualvalue_E , transform.position + new Vector3(0,0,-0.1f)) ;
		}
	}

	void BuyKeyClick()
	{
		DialogManager.instance.ShowDialog(MoveType.buyKey_E , transform.position + new Vector3(0,0,-0.1f)) ;
	}

	void BackToTitle()
	{
		SoundManager.instance.PlayButtonSound() ;
		SceneManager.instance.CreateTitle() ;
		// Destroying the screen triggers OnDisable, which detaches the handlers.
		Destroy( gameObject) ;
	}

	/// <summary>
	/// With true, the timer text slides after 1 s to 0.4 left of its parent's x. With false, it
	/// slides in 0.5 s to 2 left of it. For a parent at x 3, the targets are 2.6 and 1.
	/// </summary>
	void CountTimerMove(bool InOut)
	{
		if(InOut)
		{
			Hashtable args = new Hashtable() ;
			args.Add("easeType",iTween.EaseType.easeOutExpo) ;
			args.Add("time",1f) ;
			args.Add("delay",1f) ;
			args.Add("position",new Vector3(Time_Text.transform.parent.position.x - 0.4f , Time_Text.transform.position.y , Time_Text.transform.position.z)) ;
			iTween.MoveTo(Time_Text.gameObject , args) ;
		}
		else
		{
			Hashtable args = new Hashtable() ;
			args.Add("easeType",iTween.EaseType.easeOutExpo) ;
			args.Add("time",0.5f) ;
			args.Add("position",new Vector3(Time_Text.transform.parent.position.x - 2 , Time_Text.transform.position.y , Time_Text.transform.position.z)) ;
			iTween.MoveTo(Time_Text.gameObject , args) ;
		}
	}

	/// <summary>
	/// Sets up the first card. CurrentImg stays null until the prefab has loaded (0.1 s) and been
	/// spawned (another 0.1 s), and until then Update ignores presses. The card starts at y 7 and
	/// drops into place over 0.5 s.
	/// </summary>
	private IEnumerator CreateHead()
	{
		CurrentLevel = DataManager.Instance.GetCurrentLevel() ;
		LevelData = DataManager.Instance.GetLevelGoal(CurrentLevel) ;
		if(CurrentLevel == 0)
		{
			LeftButton.gameObject.SetActive(false) ;
		}
		if(CurrentLevel == DataManager.Instance.LevelCount - 1)
		{
			RightButton.gameObject.SetActive(false) ;
		}
		yield return new WaitForSeconds(0.1f) ;
		head = Resources.Load ("LevelImg") as GameObject ;
		yield return new WaitForSeconds(0.1f) ;
		CurrentImg = Instantiate(head, transform.position + new Vector3(0,0,-0.01f), Quaternion.identity) as GameObject ;
		CurrentImg.transform.parent = transform ;
		CurrentImg.transform.position = new Vector3(0,7,CurrentImg.transform.position.z) ;
		Hashtable args = new Hashtable() ;
		args.Add("easeType",iTween.EaseType.easeOutExpo) ;
		args.Add("time",0.5f) ;
		args.Add("position",transform.position + new Vector3(0,0,-0.01f)) ;
		iTween.MoveTo(CurrentImg , args) ;
	}

	/// <summary>
	/// Spawns the card at once with no animation. It uses the head prefab, which only the coroutine
	/// version loads.
	/// </summary>
	public void CreateHead(int level)
	{
		CurrentLevel = level ;
		LevelData = DataManager.Instance.GetLevelGoal(CurrentLevel) ;
		if(CurrentLevel == 0)
		{
			LeftButton.gameObject.SetActive(false) ;
		}
		if(CurrentLevel == DataManager.Instance.LevelCount - 1)
		{
			RightButton.gameObject.SetActive(false) ;
		}
		CurrentImg = Instantiate(head, transform.position + new Vector3(0,0,-0.01f), Quaternion.identity) as GameObject ;
		CurrentImg.transform.parent = transform ;
	}

	/// <summary>
	/// Shows the stamina-cost text and raises it 1 unit over 1 s.
	/// </summary>
	void ReduceManualvalue()
	{
		ReduceManual.renderer.enabled = true ;
		iTween.MoveAdd(ReduceManual.gameObject , new Vector3(0,1,0),1);
	}

	/// <summary>
	/// This is a coroutine, so callers must start it with StartCoroutine. It lowers the music to
	/// 0.3 and saves the level. Half a second later it spawns the introduction at the origin and
	/// destroys this screen.
	/// </summary>
	public IEnumerator ConfirmSelect()
	{
		SoundManager.instance.ChangePlayBGMusicVolumes(0.3f) ;
		DataManager.Instance.SetCurrentLevel(CurrentLevel) ;
		FreshNum() ;
		ReduceManualvalue() ;
		yield return new WaitForSeconds(0.5f) ;
		Instantiate(Resources.Load("introduction") as GameObject , new Vector3(0,0,0) , Quaternion.identity) ;
		Destroy(this.gameObject) ;
	}
	
	public Goal GetLevelData()
	{
		return LevelData ;
	}
	
	/// <summary>
	/// Drag handling: a press counts only when it lands between world y -1.6 and 3, no dialog is
	/// open and the card has been made, and the card follows the pointer on x only.
	/// </summary>
	void Update()
	{
		if(!DialogIsOn)
		{
			// A press counts only inside the vertical band; a release is handled wherever it
			// happens.
			if(Camera.main.ScreenToWorldPoint(Input.mousePosition).y > -1.6f)
			{
				if(Camera.main.ScreenToWorldPoint(Input.mousePosition).y < 3f)
				{
					// The card must exist and the post-release cooldown must have ended.
					if(Input.GetMouseButtonDown(0) && !UnAccept && CurrentImg != null)
					{
						isMouseDown = true ;
						startPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
						LastMousePostion = Camera.main.ScreenToWorldPoint(Input.mousePosition) ;
					}
				}
			}
			if(Input.GetMouseButtonUp(0) && isMouseDown)
			{
				StartCoroutine(waitForSlap()) ;
				isMouseDown = false ;
				endPos = Camera.main.ScreenToWorldPoint(Input.mousePosition) ;
				// Sorts the release by horizontal travel. Dragging right more than 0.5 shows the
				// previous level, left more than 0.5 the next one; anything else snaps back. For
				// example, a drag from x 0 to 0.8 gives offset 0.8, which calls LeftButtonClick
				// when CurrentLevel > 0.
				offset = endPos - startPos ;


				if(offset.x > 0.5f && CurrentLevel > 0)
				{
					LeftButtonClick() ;
				}
				else if(offset.x < -0.5f && CurrentLevel < DataManager.Instance.LevelCount - 1)
				{
					RightButtonClick() ;
				}
				else
				{
					BackPos() ;
					// A tap within 0.1 in x that ends on the card area (x ±1.6, y -0.8 to 3) opens
					// the card through Head.instance.
					if(endPos.x > -1.6f && endPos.x < 1.6f && endPos.y > -0.8f && endPos.y < 3 && offset.x > -0.1f && offset.x < 0.1f)
					{
						Head.instance.ImgButtonClick();
					}
				}
			}		
			if(isMouseDown)
			{
				// While the button is held, the card follows the pointer's x change since the last
				// frame.
				if(LastMousePostion != Camera.main.ScreenToWorldPoint(Input.mousePosition) )
				{
					vector = Camera.main.ScreenToWorldPoint(Input.mousePosition) - LastMousePostion ;
					CurrentImg.transform.position += vector.x * offsetX ;
				}
				LastMousePostion = Camera.main.ScreenToWorldPoint(Input.mousePosition) ;
			}
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				BackToTitle() ;
			}
		}
	}

	IEnumerator waitForSlap()
	{
		UnAccept = true ;
		yield return new WaitForSeconds(0.15f) ;
		UnAccept = false ;
	}


	/// <summary>
	/// Tweens the card back to rest in 0.2 s.
	/// </summary>
	void BackPos()
	{
		iTween.MoveTo(CurrentImg , transform.position + new Vector3(0,0,-0.01f) , 0.2f) ;
	}
	
	/// <summary>
	/// Callers keep CurrentLevel above 0 first: Update checks it, and the left button is hidden at
	/// 0. Both buttons stay disabled until the old card's tween calls DestroyOldImg. The old card
	/// moves 6.5 to the right while the new card comes in from -6.
	/// </summary>
	void LeftButtonClick()
	{
		LeftButton.enabled = false ;
		RightButton.enabled = false ;
		SoundManager.instance.PlayAudioClip(SlapSound) ;
		CurrentLevel-- ;
		LevelData = DataManager.Instance.GetLevelGoal(CurrentLevel) ;
		if(CurrentLevel == 0)
		{
			LeftButton.gameObject.SetActive(false) ;
		}
		else
		{
			LeftButton.gameObject.SetActive(true) ;
		}

		if(CurrentLevel == DataManager.Instance.LevelCount - 1)
		{
			RightButton.gameObject.SetActive(false) ;
		}
		else
		{
			RightButton.gameObject.SetActive(true) ;
		}

		Hashtable args = new Hashtable() ;
		args.Add("easeType",iTween.EaseType.linear);
		args.Add("time",0.2f) ;
		args.Add("ignoretimescale",true) ;
		args.Add("oncomplete","DestroyOldImg") ;
		args.Add("oncompletetarget",this.gameObject);
		// The old card's tween ignores timescale and calls DestroyOldImg on this object when it
		// ends.
		args.Add("position",transform.position + new Vector3(6.5f,0,-0.01f)) ;
		iTween.MoveTo(CurrentImg , args) ;
		CurrentImg = Instantiate(head, transform.position + new Vector3(-6,0,-0.01f), Quaternion.identity) as GameObject ;
		CurrentImg.transform.parent = transform ;
		Hashtable args1 = new Hashtable() ;
		args1.Add("easeType",iTween.EaseType.linear);
		args1.Add("time",0.2f) ;
		args1.Add("oncompletetarget",this.gameObject);
		args1.Add("position",transform.position+ new Vector3(0,0,-0.01f)) ;
		iTween.MoveTo(CurrentImg , args1) ;
		LeftButton.enabled = false ;
	}


	/// <summary>
	/// Mirror of LeftButtonClick: it moves one level forward. The old card leaves to the left and
	/// the new card comes in from +6.
	/// </summary>
	void RightButtonClick()
	{
		LeftButton.enabled = false ;
		RightButton.enabled = false ;
		SoundManager.instance.PlayAudioClip(SlapSound) ;
		CurrentLevel++ ;
		LevelData = DataManager.Instance.GetLevelGoal(CurrentLevel) ;
		if(CurrentLevel == 0)
		{
			LeftButton.gameObject.SetActive(false) ;
		}
		else
		{
			LeftButton.gameObject.SetActive(true) ;
		}
		
		if(CurrentLevel == DataManager.Instance.LevelCount - 1)
		{
			RightButton.gameObject.SetActive(false) ;
		}
		else
		{
			RightButton.gameObject.SetActive(true) ;
		}
		Hashtable args = new Hashtable() ;
		args.Add("easeType",iTween.EaseType.linear);
		args.Add("time",0.2f) ;
		args.Add("ignoretimescale",true) ;
		args.Add("oncomplete","DestroyOldImg") ;
		args.Add("oncompletetarget",this.gameObject);
		args.Add("position",transform.position + new Vector3(-6.5f,0,-0.01f)) ;
		iTween.MoveTo(CurrentImg , args) ;
		CurrentImg = Instantiate(head, transform.position + new Vector3(6,0,-0.01f), Quaternion.identity) as GameObject ;
		CurrentImg.transform.parent = transform ;
		Hashtable args1 = new Hashtable() ;
		args1.Add("easeType",iTween.EaseType.linear);
		args1.Add("time",0.2f) ;
		args1.Add("oncompletetarget",this.gameObject);
		args1.Add("position",transform.position+ new Vector3(0,0,-0.01f)) ;
		iTween.MoveTo(CurrentImg , args1) ;
	}

	/// <summary>
	/// iTween calls this by its name through "oncomplete", so the method name must match that
	/// string. It only turns the two buttons back on.
	/// </summary>
	public void DestroyOldImg()
	{
		LeftButton.enabled = true ;
		RightButton.enabled = true ;
	}

	/// <summary>
	/// Handles _data.FreshTime. Below the cap, it slides the timer in and shows mm:ss, so 4 min 7 s
	/// shows "04:07". At the cap, it slides the timer out and stores 9:59 as the countdown start.
	/// </summary>
	void settimetext() {
		if(PlayerPrefs.GetInt("manualvalue",20) < _data.maxhealth)
		{
			CountTimerMove(true);
			Time_Text.text = _data.minutee.ToString("00")+":"+_data.secondd.ToString("00");
		}
		else
		{
			CountTimerMove(false);
			PlayerPrefs.SetInt("HealthMinute",9) ;
			PlayerPrefs.SetInt("HealthSecond",59) ;
		}
	}

	public delegate void SelectEvent() ;
}
