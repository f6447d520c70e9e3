/*
 * Runs a three-reel slot dialog. Each reel is a parent object holding four spawned symbol objects.
 * While a reel's static flag is set, FixedUpdate regularly removes its front child and spawns the
 * next symbol from that reel's fixed sequence. Pressing the spin button in turn starts a paid spin
 * and then stops reels one, two and three. Each stop snaps the reel's symbols to fixed slots and
 * reads the sprite id of child 2. After the third stop, setreward adds keys, diamonds or spins to
 * PlayerPrefs. Opening the dialog sets the title and select scenes' dialog flags, and closing it
 * clears them.
 */
using UnityEngine;

public class PullBarcontrol : MonoBehaviour {
	public tk2dUIItem spinbutton;
	
	public GameObject elements;
	
	public tk2dSpriteAnimator bg;
	/// <summary>
	/// Reset to false in Start; each is true only while its reel is scrolling.
	/// </summary>
	public static bool spinopen1;
	public static bool spinopen2;
	public static bool spinopen3;
	
	
	int spritid1,spritid2,spritid3;
	int presstime;
	public GameObject ScrollableArea_Vertical1;
	public GameObject ScrollableArea_Vertical2;
	public GameObject ScrollableArea_Vertical3;
	
	/// <summary>
	/// The picture numbers each reel cycles through, in order; the index wraps from 9 back to 0.
	/// </summary>
	int[] nub1 = {1,2,4,5,3,6,7,8,9,10};
	int[] nub2 = {4,10,5,7,6,8,9,3,1,2};
	int[] nub3 = {8,10,4,3,7,2,9,1,6,5};
	/// <summary>
	/// Physics-step counters that set when each reel next advances.
	/// </summary>
	int makerate1 = 0,makerate2 = 0,makerate3 =0;
	int nowrandomnub;
	public tk2dTextMesh spinnubtext;
	public tk2dUIItem buybutton;
	public tk2dUIItem CloseButton;
	int spinnub;
	/// <summary>
	/// The current index into nub1, nub2 and nub3; randomised in Start so the reels begin at
	/// different points.
	/// </summary>
	int i1,i2,i3;
	
	public tk2dTextMesh diamondnub;
	public tk2dTextMesh keynub;
	
	public GameObject shopinterfacee;
	
	void OnEnable()
	{
		TitleSceneControl.isDialogOn = true;
		SelectControl.DialogIsOn = true;
		// Handlers are added here and removed in OnDisable, so enabling the dialog again does not
		// subscribe them twice.
		this.spinbutton.OnClick += this.spinctr;
		this.buybutton.OnClick += this.buyspin;
		this.CloseButton.OnClick += CloseButtonClick;
		
	}
	void OnDisable()
	{
		this.spinbutton.OnClick -= this.spinctr;
		this.buybutton.OnClick -= this.buyspin;
		this.CloseButton.OnClick -= CloseButtonClick;
	}
	
	void CloseButtonClick()
	{
		SoundManager.instance.PlayButtonSound();
		TitleSceneControl.isDialogOn = false;
		SelectControl.DialogIsOn = false;
		Destroy(this.gameObject);
	}
	
	void Start () 
	{
		spinnub = PlayerPrefs.GetInt("spinamount",0);
		this.spinnubtext.text = "" + spinnub;

		// The integer Random.Range excludes its maximum, so each value is between 0 and 9.
		i1 = Random.Range(0,10);
		i2 = Random.Range(0,10);
		i3 = Random.Range(0,10);
		
		spinopen1 = false;
		spinopen2 = false;
		spinopen3 = false;
		presstime = 0;
		initpic();
	}
	


	
	//返回键
	void Update ()
	{
		//返回按钮
	    if(Input.GetKeyDown(KeyCode.Escape))
	    {
			// Closes the dialog like the close button does, but without the button sound.
			TitleSceneControl.isDialogOn = false;
			SelectControl.DialogIsOn = false;
	    	Destroy(this.gameObject);
	    }
	}
	
	
	/// <summary>
	/// Reels advance at different rates: every 14, 11 and 8 physics steps, removing the front child
	/// and adding one at the entry position. The front child goes at once, so a stop in the same
	/// frame finds the reel's four symbols at children 0 to 3.
	/// </summary>
	void FixedUpdate()
	{
		updatenubtext();
		
		if(makerate1 < 13)
		{
			makerate1++;
		}else
		{
			makerate1 = 0;
			if(spinopen1)
			{
				DestroyImmediate(	ScrollableArea_Vertical1.transform.GetChild(0).gameObject);
				makepic1(1);
			}
			
		}
		if(makerate2 < 10)
		{
			makerate2++;
		}else
		{
			makerate2 = 0;
			if(spinopen2)
			{
				DestroyImmediate(	ScrollableArea_Vertical2.transform.GetChild(0).gameObject);
				makepic2(1);
			}
		}
		if(makerate3 < 7)
		{
			makerate3++;
		}else
		{
			makerate3 = 0;
			if(spinopen3)
			{
				DestroyImmediate(	ScrollableArea_Vertical3.transform.GetChild(0).gameObject);
				makepic3(1);
			}
		}
		
		
		
	}
	void spinctr()
	{
		SoundManager.instance.PlayButtonSound();
		bg.Stop();
		bg.GetComponent<tk2dSprite>().SetSprite(22);
		// presstime orders the presses: 0 starts a spin, and 1 to 3 stop reels one to three. Each
		// stop case checks its reel's flag, so a press while that reel is still does nothing.
		switch(presstime)
		{
		case(0):
			// With no spins left, the shop opens instead and presstime stays at 0.
			if(spinnub>0)
			{
				spinnub--;
				PlayerPrefs.SetInt("spinamount",spinnub);
				presstime++;
				// Destroy removes the old symbols only at the end of the frame, while initpic adds
				// four new symbols per reel at once.
				destoryformal();
				initpic();
				
				spinopen1 = true;
				// Resetting the counter gives the reel its full interval before its first advance.
				makerate1 = 0;
			}
			else
			{
				Instantiate(shopinterfacee);
			}
			
		break;
		case(1):
			if(spinopen1)
			{
				presstime++;
				spinopen1 = false;
				// Stopping one reel starts the next one.
				makerate2 = 0;
				spinopen2 = true;
				setfinalposition(ScrollableArea_Vertical1);
				// The reward reads child 2, which setfinalposition has just placed at y = -1.4.
				spritid1 = ScrollableArea_Vertical1.transform.GetChild(2).GetComponent<tk2dSprite>().spriteId;
				
			}
		break;
		case(2):
			if(spinopen2)
			{
				presstime++;
				spinopen2 = false;
				makerate3 = 0;
				spinopen3 = true;
				setfinalposition(ScrollableArea_Vertical2);
				spritid2 = ScrollableArea_Vertical2.transform.GetChild(2).GetComponent<tk2dSprite>().spriteId;
				
			}
		break;
		case(3):
			if(spinopen3)
			{
				// Back to 0, so the next press starts a new paid spin.
				presstime = 0;
				spinopen3 = false;
				setfinalposition(ScrollableArea_Vertical3);
				spritid3 = ScrollableArea_Vertical3.transform.GetChild(2).GetComponent<tk2dSprite>().spriteId;
				setreward();
				
				
			}
		break;	
		}
	
	}
	void setreward()
	{
		// The two if-chains are separate, but checked case by case at most one payout applies.
		// Three ids of 16 pay 3 keys and 20 diamonds, and a pair of 16s pays 1 key. Three equal
		// ids other than 16 pay 10 diamonds and a spin, and a pair of such ids pays 1 key and 50
		// diamonds. With no match, nothing is paid and the background stays on the still sprite
		// set in spinctr.
		if(spritid1 == spritid2&&spritid1 == spritid3&&spritid1 == 16)
		{
			print("get 3 keys + 20 diamond");
			PlayerPrefs.SetInt("keys",PlayerPrefs.GetInt("keys",0)+3);
			PlayerPrefs.SetInt("diamondamount",PlayerPrefs.GetInt("diamondamount",0)+20);
			bg.Play();
		}
		else if((spritid1 == spritid2&&spritid1 == 16)||(spritid1 == spritid3&&spritid1 == 16)||(spritid2==spritid3&&spritid2 == 16))
		{
			print("get 1 key");
			PlayerPrefs.SetInt("keys",PlayerPrefs.GetInt("keys",0)+1);
			bg.Play();
		}
		
		if(spritid1 == spritid2&&spritid1 == spritid3&&spritid1 != 16)
		{
			print("get 10 diamonds + 1 laba");
			PlayerPrefs.SetInt("diamondamount",PlayerPrefs.GetInt("diamondamount",0)+10);
			// Written straight to PlayerPrefs; updatenubtext reloads spinnub on the next physics
			// step.
			PlayerPrefs.SetInt("spinamount",PlayerPrefs.GetInt("spinamount",0)+1);
			bg.Play();
		}
		else if((spritid1 == spritid2&&spritid1 != 16)||(spritid1 == spritid3&&spritid1 != 16)||(spritid2 == spritid3&&spritid2 != 16))
		{
			print("get 50 diamonds + 1 key");
			PlayerPrefs.SetInt("keys",PlayerPrefs.GetInt("keys",0)+1);
			PlayerPrefs.SetInt("diamondamount",PlayerPrefs.GetInt("diamondamount",0)+50);
			bg.Play();
		}
	}
	/// <summary>
	/// Spawns a reel-1 symbol at slot i. It advances i1 before reading it, so i1=9 wraps to 0 and
	/// uses nub1[0], and the random starting index is not the first one used.
	/// </summary>
	void makepic1(int i)
	{
		
		GameObject p1 = Instantiate(elements) as GameObject;
		p1.transform.parent = ScrollableArea_Vertical1.transform;
		institateposition(p1,i);
		if(i1<9)
		{
			i1++;
			
		}
		else
		{
			i1 = 0;
		}
		p1.GetComponent<elementmove>().picnub = nub1[i1];
		p1.GetComponent<elementmove>().spinnub = 1;
	}
	
	void makepic2(int i)
	{
		
		GameObject p1 = Instantiate(elements) as GameObject;
		p1.transform.parent = ScrollableArea_Vertical2.transform;
		institateposition(p1,i);
		
		if(i2<9)
		{
			i2++;
			
		}
		else
		{
			i2 = 0;
		}
		p1.GetComponent<elementmove>().picnub = nub2[i2];
		p1.GetComponent<elementmove>().spinnub = 2;
	}
	void makepic3(int i)
	{
		
		GameObject p1 = Instantiate(elements) as GameObject;
		p1.transform.parent = ScrollableArea_Vertical3.transform;
		institateposition(p1,i);
		
		if(i3<9)
		{
			i3++;
			
		}
		else
		{
			i3 = 0;
		}
		p1.GetComponent<elementmove>().picnub = nub3[i3];
		p1.GetComponent<elementmove>().spinnub = 3;
	}
	
	void buyspin()
	{
		SoundManager.instance.PlayButtonSound();
		// Purchases are allowed only while every reel is still; the new shop is switched to its
		// interface 2.
		if(!spinopen1&&!spinopen2&&!spinopen3)
		{
			Instantiate(shopinterfacee);
			ShopManager.instance.SwitchInterface(2);
		}
		
	}
	
	/// <summary>
	/// Runs every physics step, which also keeps spinnub in step with rewards and purchases.
	/// </summary>
	void updatenubtext()
	{
		spinnub = PlayerPrefs.GetInt("spinamount",0);
		this.spinnubtext.text = "" + spinnub;
		diamondnub.text = PlayerPrefs.GetInt("diamondamount",0).ToString("");
		keynub.text = PlayerPrefs.GetInt("keys",0).ToString("");
	}
	/// <summary>
	/// Snaps the four children to slots 1.4 apart, child 0 at the top, and drops whatever position
	/// they had while moving.
	/// </summary>
	void setfinalposition(GameObject g)
	{
		g.transform.GetChild(0).transform.localPosition = new Vector3(0,1.4f,-0.3f);
		g.transform.GetChild(1).transform.localPosition = new Vector3(0,0f,-0.3f);
		g.transform.GetChild(2).transform.localPosition = new Vector3(0,-1.4f,-0.3f);
		g.transform.GetChild(3).transform.localPosition = new Vector3(0,-2.8f,-0.3f);
	}
	
	/// <summary>
	/// Slot 1 is the bottom (-2.8) and slot 4 the top (1.4); any other value leaves the position
	/// unchanged. Symbols added while spinning enter at slot 1.
	/// </summary>
	void institateposition(GameObject p1,int i)
	{
		if(i==1)
		{
			p1.transform.localPosition = new Vector3(0,-2.8f,-0.3f);
		}
		if(i==2)
		{
			p1.transform.localPosition = new Vector3(0,-1.4f,-0.3f);
		}
		if(i==3)
		{
			p1.transform.localPosition = new Vector3(0,0f,-0.3f);
		}
		if(i==4)
		{
			p1.transform.localPosition = new Vector3(0,1.4f,-0.3f);
		}
	}
	/// <summary>
	/// Building slot 4 first makes the child order run from top to bottom, which matches
	/// setfinalposition.
	/// </summary>
	void initpic()
	{
		
		makepic1(4);
		makepic2(4);
		makepic3(4);
		makepic1(3);
		makepic2(3);
		makepic3(3);
		makepic1(2);
		makepic2(2);
		makepic3(2);
		makepic1(1);
		makepic2(1);
		makepic3(1);
		
	}
	/// <summary>
	/// Expects each reel to have at least four children; GetChild throws on a missing index.
	/// </summary>
	void destoryformal()
	{
		Destroy(	ScrollableArea_Vertical1.transform.GetChild(0).gameObject);
		Destroy(	ScrollableArea_Vertical1.transform.GetChild(1).gameObject);
		Destroy(	ScrollableArea_Vertical1.transform.GetChild(2).gameObject);
		Destroy(	ScrollableArea_Vertical1.transform.GetChild(3).gameObject);
		
		Destroy(	ScrollableArea_Vertical2.transform.GetChild(0).gameObject);
		Destroy(	ScrollableArea_Vertical2.transform.GetChild(1).gameObject);
		Destroy(	ScrollableArea_Vertical2.transform.GetChild(2).gameObject);
		Destroy(	ScrollableArea_Vertical2.transform.GetChild(3).gameObject);
		
		Destroy(	ScrollableArea_Vertical3.transform.GetChild(0).gameObject);
		Destroy(	ScrollableArea_Vertical3.transform.GetChild(1).gameObject);
		Destroy(	ScrollableArea_Vertical3.transform.GetChild(2).gameObject);
		Destroy(	ScrollableArea_Vertical3.transform.GetChild(3).gameObject);
	}
	
	

}
