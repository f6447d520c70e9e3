using UnityEngine;
using System.Collections;

public class Win : MonoBehaviour {
	//WIN界面显示
	public tk2dTiledSprite starLeft;
	public tk2dTiledSprite startRigth;
	public Transform letter;
	public Transform loseBg;
	private string gread;
	private int[] tiledNumber=new int[]{5,6,7,8,9,10,12};
	
	private string[] greadArray=new string[]{"F","E","D","C","B","A","S"};
	private int Number;
	tk2dSprite[] lettleArray;
	//结束界面显示
	public tk2dUIItem MenuButton;
	public tk2dUIItem RestartButton;
	public tk2dUIItem NextButton;
	
	
	public AudioClip EndSound;
	public AudioClip GetFSound;
	public AudioClip GetSSound;
    public AudioClip[] ScoreSound;
	
	public static Win instance;
	private int currentLevel;
	
	void Awake(){
		instance=this;
		currentLevel=DataManager.Instance.GetCurrentLevel();
	}
	
	
	void OnEnable(){
		MenuButton.OnClick+=BackToMenu;
		RestartButton.OnClick+=Restart;
		NextButton.OnClick+=NextClick;
	}
	
	void OnDisable(){
		MenuButton.OnClick-=BackToMenu;
		RestartButton.OnClick-=Restart;
		NextButton.OnClick-=NextClick;
	}
	
	//留恋界面“菜单”按钮
	void BackToMenu(){
		SceneManager.instance.CreateSelect();
		GameObject.Destroy(this.gameObject);
	}
	
	void Restart(){
		int currentValue=PlayerPrefs.GetInt("manualvalue",20);
		if(currentValue>0){
			currentValue--;
			PlayerPrefs.SetInt("manualvalue",currentValue);
			Object.Instantiate(Resources.Load("Introduction") as GameObject,new Vector3(0,0,0),Quaternion.identity);
			GameObject.Destroy(this.gameObject);
		}else{
			DialogManager.instance.ShowDialog(MoveType.buyManualvalue,transform.position+(new Vector3(0,0,-0.1f)));
		}
	}
	
	//留恋界面“下一页”按钮
	public void NextClick(){
		SoundManager.instance.PlayButtonSound();
		int currentLevel=DataManager.Instance.GetCurrentLevel();
		if(!PlayerPrefsX.GetBool("Level"+(currentLevel+1)+"Unlock")){
			DialogManager.instance.ShowDialog(MoveType.buyNextLevel,transform.position+(new Vector3(0,0,-0.1f)));
			return;
		}

		int currentValue=PlayerPrefs.GetInt("manualvalue",20);
		if(currentValue>0){
			currentValue--;
			PlayerPrefs.SetInt("manualvalue",currentValue);
			DataManager.Instance.SetCurrentLevel(currentLevel+1);
			Object.Instantiate(Resources.Load("Introduction") as GameObject,new Vector3(0,0,0),Quaternion.identity);
			GameObject.Destroy(this.gameObject);
		}else{
			DialogManager.instance.ShowDialog(MoveType.buyManualvalue,transform.position+(new Vector3(0,0,-0.1f)));
		}
	}
	
	void Start(){
		starLeft=starLeft.GetComponent<tk2dTiledSprite>();
		startRigth=startRigth.GetComponent<tk2dTiledSprite>();
		lettleArray=letter.GetComponentsInChildren<tk2dSprite>();

		GetGread(DataManager.Instance.CurrentGrade);
	}
	
	void Update(){
	#if UNITY_ANDROID
	  if(Input.GetKeyDown(KeyCode.Escape)){
		  BackToMenu();
	  }
	#endif
	}

	//获取字母个数
	private void GetGread(string grade){
		gread=grade;
		for(int i=0;i<greadArray.Length;i++){
			if(gread==greadArray[i]){
				Number=i;
				break;
			}
		}
		ChangeTiledSprite();
		
	}
	//计数
	private void ChangeTiledSprite(){
		StartCoroutine("Change");
	}
	
	private IEnumerator Change(){
		int i=0;
		int j=0;
		lettleArray[5-j].gameObject.renderer.enabled=true;
		while(i<(tiledNumber[Number])){
			if(i>tiledNumber[j]-1)
			{
				if((5-j)>=1)
				{
					lettleArray[5-j].gameObject.renderer.enabled=false;
					j++;
					lettleArray[5-j].gameObject.renderer.enabled=true;
				}
				else
				{
					lettleArray[0].gameObject.renderer.enabled=false;
					j++;
					lettleArray[6].gameObject.renderer.enabled=true;
				}
			}
			starLeft.dimensions+=new Vector2(0,80);
			startRigth.dimensions+=new Vector2(0,80);
			yield return new WaitForSeconds(0.2f);
			i++;
			
			PlaySound(i);
			
		}
		//当数量不超过5个星星时
		if(i<=tiledNumber[0])
		{
			GetFLose();
			StartCoroutine(playSound(GetFSound));
		}
		//当数量大于10个星星时
		else if(i>tiledNumber[5])
		{
			GetSWin();
			StartCoroutine(playSound(GetSSound));
		}
		else
		{
			iTween.ScaleFrom(gameObject,iTween.Hash("scale",new Vector3(1.2f,1.2f,1),"time",0.2f,"easetype",iTween.EaseType.linear));
			MenuButton.gameObject.SetActive(true);
			RestartButton.gameObject.SetActive(true);
			if(currentLevel<DataManager.Instance.LevelCount-2){
				NextButton.gameObject.SetActive(true);
			}
			StartCoroutine(playSound(EndSound));
		}
	}
	
	private IEnumerator playSound(AudioClip sound){
		yield return new WaitForSeconds(0.8f);
		SoundManager.instance.PlayAudioClip(sound);		
	}

    private void PlaySound(int index)
    {
        int arrayIndex=0;
        if (index > 0 && index <= 5)
        {
            arrayIndex = 0;
        }
        else if (index == 6)
        {
            arrayIndex = 1;
        }
        else if (index == 7)
        {
            arrayIndex = 2;
        }
        else if (index == 8)
        {
            arrayIndex = 3;
        }
        else if (index == 9)
        {
            arrayIndex = 4;
        }
        else if (index == 10)
        {
            arrayIndex = 5;
        }
        else if (index == 11 || index == 12)
        {
            arrayIndex = 6;
        }
        
        SoundManager.instance.PlayAudioClip(ScoreSound[arrayIndex]);
    }
	
	//F去掉星星和图标
	private void GetFLose(){
		StartCoroutine("WaiteTimeF");
		
	}
	
	private IEnumerator WaiteTimeF(){
		yield return new WaitForSeconds(0.3f);
		loseBg.gameObject.renderer.enabled=true;
		yield return new WaitForSeconds(1f);
		Object.Instantiate(Resources.Load("Lose_boy") as GameObject, new Vector3(0,0,-0.2f), Quaternion.identity);
		LoseBoy.Instance.ShowFText();
		GameObject.Destroy(this.gameObject);
	}
	
	private void GetSWin(){
		StartCoroutine("WaitTimeS");
		
	}
	
	private IEnumerator WaitTimeS(){
		yield return new WaitForSeconds(0.3f);
		MenuButton.gameObject.SetActive(true);
		RestartButton.gameObject.SetActive(true);
		if(currentLevel<DataManager.Instance.LevelCount-2){
			NextButton.gameObject.SetActive(true);
		}
		Shine.Instance.StartShine();
	}


}
