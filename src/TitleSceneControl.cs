/*
 * Title screen. On every second visit it shows a gift dialog, chosen by a saved purchase flag. It
 * also loads the "LevelSelect" prefab ahead of time. The start button spawns the level select and
 * destroys the title, the shop button spawns the shop, and Escape quits unless isDialogOn is set.
 */
using UnityEngine;
using System.Collections;

public class TitleSceneControl : MonoBehaviour 
{
	
	public tk2dUIItem StartButton ;			//场景跳转按钮,点击跳转到选择场景
	public tk2dUIItem ShopButton ;			//商店按钮 点击购买功能
	private GameObject SelectScene ;
	public static bool isDialogOn ;

	void Awake ()
	{
		StartCoroutine(showGift()) ;
	}

	IEnumerator showGift()
	{
		yield return new WaitForSeconds(0.3f) ;
		DataManager.Instance.TitleSceneShowTimes ++ ;
		// The count lives in DataManager, so it carries across title visits: the first visit shows
		// nothing, the second shows a dialog, and so on.
		if(DataManager.Instance.TitleSceneShowTimes % 2 == 0)
		{
			if(!PlayerPrefsX.GetBool("HasBuyGift_shouChong" , false))
			{
				DialogManager.instance.ShowDialog(MoveType.Gift_shouChong , new Vector3(0,0,-0.2f)) ;
			}
			else
			{
				DialogManager.instance.ShowDialog(MoveType.Gift_chaozhi , new Vector3(0,0,-0.2f)) ;
			}
		}
		yield return new WaitForSeconds(1f) ;
		// Loaded about 1.3 s after Awake; CreateSelect does not wait for it.
		SelectScene = Resources.Load("LevelSelect") as GameObject ;
	}

	void OnEnable()
	{
		StartButton.OnClick += CreateSelect ;
		ShopButton.OnClick += CreateShop ;
	}

	void OnDisable()
	{
		StartButton.OnClick -= CreateSelect ;
		ShopButton.OnClick -= CreateShop ;
	}

	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape) && !isDialogOn)
		{
			Application.Quit() ;
		}
	}

	public void CreateShop()
	{
		SoundManager.instance.PlayButtonSound() ;
		Instantiate(Resources.Load("Shop") as GameObject , new Vector3(0,0,-0.3f) , Quaternion.identity) ;
	}

	public void CreateSelect()
	{
		SoundManager.instance.PlayButtonSound() ;
		// A press before the prefab has loaded loads it right away instead.
		if(SelectScene)
		{
			Instantiate(SelectScene , Vector3.zero , Quaternion.identity) ;
		}
		else
		{
			Instantiate(Resources.Load("LevelSelect") as GameObject , Vector3.zero , Quaternion.identity) ;
		}
		Destroy(this.gameObject) ;
	}
}
