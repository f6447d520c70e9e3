/*
 * Runs the shop dialog. On Awake it marks the title and select screens as having a dialog open,
 * shows the stored key and energy counts, and scales and slides the panel in while fading the bg
 * sprite. Tab buttons switch between the gift, key and energy sub-panels, and each buy button
 * passes a pay code to EasySDK.CallPurchases. MMPaySuccess adds the matching amounts to
 * PlayerPrefs and fires the static changetext event, which FreshText (subscribed in OnEnable) uses
 * to redraw the counters. Closing by button or Escape animates the panel out, and the move tween's
 * completion calls DestroySelf, which clears the flags and destroys the object.
 */
using UnityEngine;
using System.Collections;

public class ShopManager : MonoBehaviour
{

    public tk2dTextMesh keyNum;//当前钥匙数文本
    public tk2dTextMesh manualvalue;//当前活力值文本
    public GameObject shop;//商店界面
    public tk2dSprite bg;//背景精灵

    //界面切换按钮
    public tk2dUIItem GiftShopButton;
    public tk2dUIItem KeyShopButton;
    public tk2dUIItem ManualvalueShopButton;

    //大界面子界面集合
    public GameObject GiftInterface;
    public GameObject KeyInterface;
    public GameObject ManualvalueInterface;
    //子界面内部按键
    //礼物界面按键
    public tk2dUIItem buyGift1;
    public tk2dUIItem buyGift2;
    public tk2dUIItem buyGift3;
    //钥匙界面按键
    public tk2dUIItem buyKey1;
    public tk2dUIItem buyKey2;
    public tk2dUIItem buyKey3;
    //活力界面按键
    public tk2dUIItem buyManualvalue1;
    public tk2dUIItem buyManualvalue2;
    public tk2dUIItem buyMaxHealth;
    //界面关闭按钮
    public tk2dUIItem CloseButton;

	/// <summary>
	/// Loaded in Start from the HasBuyGift_shouChong flag; when true, buyGift1 is disabled and
	/// switched to its child 0 look.
	/// </summary>
	bool FirstBuy;

    public delegate void BuyEvent();
    /// <summary>
    /// Static, so code anywhere can ask every enabled shop to redraw through TriggerChangetext
    /// without holding a reference to it.
    /// </summary>
    public static event BuyEvent changetext;
    public static void TriggerChangetext()
    {
        // The null check covers the case where no shop is enabled and nothing is subscribed.
        if (changetext != null)
        {
            changetext();
        }
    }


    void Awake()
    {
        // Set in Awake, before OnEnable and Start; a second shop created later replaces the
        // reference.
        instance = this;
        // These flags stay true until DestroySelf runs after the close animation, so other screens
        // see the dialog as open for the shop's whole lifetime.
        TitleSceneControl.isDialogOn = true;
        SelectControl.DialogIsOn = true;
        // Keys default to 0, while manualvalue and maxhealth both default to 20, so a fresh save
        // shows "0" and "20/20"; FreshText repeats this exact formatting.
        keyNum.text = "" + PlayerPrefs.GetInt("keys", 0);
        manualvalue.text = "" + PlayerPrefs.GetInt("manualvalue", 20) + "/" + PlayerPrefs.GetInt("maxhealth", 20);
        MoveIn();
    }
    #region//商店界面动作
    /// <summary>
    /// Starts the panel at scale 0 and local offset (2,-4), then tweens it over 0.4 s to scale 0.9
    /// and to (0,0). With ignoretimescale set, the tweens still play when timescale is 0.
    /// </summary>
    void MoveIn()
    {
        shop.transform.localPosition = new Vector3(2, -4, -0.01f);
        shop.transform.localScale = new Vector3(0, 0, 1);
        Hashtable param = new Hashtable();
        param.Add("easeType", iTween.EaseType.easeOutExpo);
        param.Add("time", 0.4f);
        param.Add("ignoretimescale", true);
        param.Add("oncompletetarget", this.gameObject);
        param.Add("scale", new Vector3(0.9f, 0.9f, 1));
        iTween.ScaleTo(shop, param);
        Hashtable param2 = new Hashtable();
        param2.Add("easeType", iTween.EaseType.easeOutExpo);
        param2.Add("time", 0.4f);
        param2.Add("ignoretimescale", true);
        param2.Add("oncompletetarget", this.gameObject);
        // Keeps the panel's current z so only x and y move.
        param2.Add("position", new Vector3(0, 0, shop.transform.position.z));
        iTween.MoveTo(shop, param2);
        StartCoroutine(ShowMengban(true));
    }
    /// <summary>
    /// Reverses MoveIn in 0.2 s. Only the position tween names an oncomplete callback, so
    /// DestroySelf runs once, after the move finishes.
    /// </summary>
    void MoveOut()
    {
        Hashtable param = new Hashtable();
        param.Add("easeType", iTween.EaseType.easeOutExpo);
        param.Add("time", .2f);
        param.Add("ignoretimescale", true);
        param.Add("oncompletetarget", this.gameObject);
        param.Add("scale", new Vector3(0, 0, 1));
        iTween.ScaleTo(shop, param);
        Hashtable param2 = new Hashtable();
        param2.Add("easeType", iTween.EaseType.easeOutExpo);
        param2.Add("time", .2f);
        param2.Add("ignoretimescale", true);
        param2.Add("oncomplete", "DestroySelf");
        param2.Add("oncompletetarget", this.gameObject);
        param2.Add("position", new Vector3(2, -4, shop.transform.position.z));
        iTween.MoveTo(shop, param2);
        StartCoroutine(ShowMengban(false));
    }
    /// <summary>
    /// iTween calls this by name on oncompletetarget, so renaming it stops the shop from closing.
    /// </summary>
    void DestroySelf()
    {
        TitleSceneControl.isDialogOn = false;
        SelectControl.DialogIsOn = false;
        Destroy(gameObject);
    }
    /// <summary>
    /// Fades the bg alpha linearly between 0 and 0.8, over 0.4 s when showing and 0.2 s when
    /// hiding, one step per frame. Example: when showing, 0.1 s after the start smoothval is 0.25,
    /// so the alpha is 0.2.
    /// </summary>
    IEnumerator ShowMengban(bool show)
    {
        float time = 0.4f;
        float beginTime = Time.time;
        Color startColor0 = new Color(1, 1, 1, 0);
        Color lastColor0 = new Color(1, 1, 1, 0);
        if (show)
        {
            lastColor0 = new Color(1, 1, 1, 0.8f);
        }
        else
        {
            time = .2f;
            startColor0 = new Color(1, 1, 1, 0.8f);
        }
        int i = 0;
        while (true)
        {
            // The frame is yielded before the first colour is written, so the first visible step
            // already includes one frame of elapsed time.
            yield return 1;
            float yTime = Time.time - beginTime;
            if (yTime > time)
            {
                break;
            }
            else
            {
                float smoothval = (yTime) / (time);
                bg.color = Color.Lerp(startColor0, lastColor0, smoothval);
            }
            i++;
        }
    }
    #endregion

    /// <summary>
    /// Each subscription here has a matching removal in OnDisable. One handler per group serves all
    /// three of its buttons and tells them apart by the button argument. Tabs and buy buttons react
    /// on press-down, while close waits for OnClick.
    /// </summary>
    void OnEnable()
    {
        //界面切换按钮
        GiftShopButton.OnDownUIItem += SwitchInterfaceClick;
        KeyShopButton.OnDownUIItem += SwitchInterfaceClick;
        ManualvalueShopButton.OnDownUIItem += SwitchInterfaceClick;

        //礼物界面按键
        buyGift1.OnDownUIItem += mbuyGift;
        buyGift2.OnDownUIItem += mbuyGift;
        buyGift3.OnDownUIItem += mbuyGift;
        //钥匙界面按键
        buyKey1.OnDownUIItem += mbuyKey;
        buyKey2.OnDownUIItem += mbuyKey;
        buyKey3.OnDownUIItem += mbuyKey;
        //活力界面按键
        buyManualvalue1.OnDownUIItem += mbuyManualvalue;
        buyManualvalue2.OnDownUIItem += mbuyManualvalue;
        buyMaxHealth.OnDownUIItem += mbuyManualvalue;
        CloseButton.OnClick += closeshop;
        // An instance method is added to a static event, so the OnDisable removal is what keeps a
        // destroyed shop from being called.
        changetext += FreshText;

    }
    void OnDisable()
    {
        GiftShopButton.OnDownUIItem -= SwitchInterfaceClick;
        KeyShopButton.OnDownUIItem -= SwitchInterfaceClick;
        ManualvalueShopButton.OnDownUIItem -= SwitchInterfaceClick;
        //礼物界面按键
        buyGift1.OnDownUIItem -= mbuyGift;
        buyGift2.OnDownUIItem -= mbuyGift;
        buyGift3.OnDownUIItem -= mbuyGift;
        //钥匙界面按键
        buyKey1.OnDownUIItem -= mbuyKey;
        buyKey2.OnDownUIItem -= mbuyKey;
        buyKey3.OnDownUIItem -= mbuyKey;
        //活力界面按键
        buyManualvalue1.OnDownUIItem -= mbuyManualvalue;
        buyManualvalue2.OnDownUIItem -= mbuyManualvalue;
        buyMaxHealth.OnDownUIItem -= mbuyManualvalue;
        CloseButton.OnClick -= closeshop;
        changetext -= FreshText;
    }
    public static ShopManager instance;//唯一实例
    void FreshText()
    {
        keyNum.text = "" + PlayerPrefs.GetInt("keys", 0);
        manualvalue.text = "" + PlayerPrefs.GetInt("manualvalue", 20) + "/" + PlayerPrefs.GetInt("maxhealth", 20);
    }
    /// <summary>
    /// Escape closes the shop with the same animation as the close button, but without playing the
    /// button sound.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            MoveOut();
        }
    }

    #region//界面切换
    /// <summary>
    /// Shows exactly one sub-panel and sets the tab visuals. On each tab button, child 0 is the
    /// selected look and child 1 the unselected look, so the chosen tab gets child 0 on and child 1
    /// off. Any index other than 1 to 3 changes nothing.
    /// </summary>
    public void SwitchInterface(int index)
    {
        switch (index)
        {
            case 1://礼物界面
                GiftInterface.SetActive(true);
                KeyInterface.SetActive(false);
                ManualvalueInterface.SetActive(false);
                //界面切换按钮
                GiftShopButton.transform.GetChild(1).gameObject.SetActive(false);
                GiftShopButton.transform.GetChild(0).gameObject.SetActive(true);
                KeyShopButton.transform.GetChild(0).gameObject.SetActive(false);
                KeyShopButton.transform.GetChild(1).gameObject.SetActive(true);
                ManualvalueShopButton.transform.GetChild(0).gameObject.SetActive(false);
                ManualvalueShopButton.transform.GetChild(1).gameObject.SetActive(true);
                break;
            case 2://钥匙界面
                GiftInterface.SetActive(false);
                KeyInterface.SetActive(true);
                ManualvalueInterface.SetActive(false);
                GiftShopButton.transform.GetChild(0).gameObject.SetActive(false);
                GiftShopButton.transform.GetChild(1).gameObject.SetActive(true);
                KeyShopButton.transform.GetChild(1).gameObject.SetActive(false);
                KeyShopButton.transform.GetChild(0).gameObject.SetActive(true);
                ManualvalueShopButton.transform.GetChild(0).gameObject.SetActive(false);
                ManualvalueShopButton.transform.GetChild(1).gameObject.SetActive(true);
                break;
            case 3://活力界面
                GiftInterface.SetActive(false);
                KeyInterface.SetActive(false);
                ManualvalueInterface.SetActive(true);
                GiftShopButton.transform.GetChild(0).gameObject.SetActive(false);
                GiftShopButton.transform.GetChild(1).gameObject.SetActive(true);
                KeyShopButton.transform.GetChild(0).gameObject.SetActive(false);
                KeyShopButton.transform.GetChild(1).gameObject.SetActive(true);
                ManualvalueShopButton.transform.GetChild(1).gameObject.SetActive(false);
                ManualvalueShopButton.transform.GetChild(0).gameObject.SetActive(true);
                break;
        }
    }
    #endregion

	/// <summary>
	/// If the first-purchase gift was already bought, buyGift1 gets the same disabled look that
	/// MMPaySuccess applies right after the purchase.
	/// </summary>
	void Start() {
		FirstBuy = PlayerPrefsX.GetBool ("HasBuyGift_shouChong", false);
		if (FirstBuy) {
			buyGift1.enabled=false;
			buyGift1.transform.GetChild(0).gameObject.SetActive(true);
			buyGift1.transform.GetChild(1).gameObject.SetActive(false);
		}
	}

    void SwitchInterfaceClick(tk2dUIItem button)
    {
        SoundManager.instance.PlayButtonSound();
        if (button == GiftShopButton)
        {
            SwitchInterface(1);
        }
        else if (button == KeyShopButton)
        {
            SwitchInterface(2);
        }
        else if (button == ManualvalueShopButton)
        {
            SwitchInterface(3);
        }
    }

    //按钮处理
    void mbuyGift(tk2dUIItem button)
    {
		SoundManager.instance.PlayButtonSound ();
        // The three gift checks are independent ifs. Credit for any pay code is given only in
        // MMPaySuccess, never here.
        if (button == buyGift1)
        {
			EasySDK.CallPurchases ("YOUR_PAYCODE_01");
        }
        if (button == buyGift2)
        {
			EasySDK.CallPurchases ("YOUR_PAYCODE_02");
        }
        if (button == buyGift3)
        {
			EasySDK.CallPurchases ("YOUR_PAYCODE_03");
        }
    }
    void mbuyKey(tk2dUIItem button)
    {
		SoundManager.instance.PlayButtonSound ();
        if (button == buyKey1)
        {
			EasySDK.CallPurchases ("YOUR_PAYCODE_06");
        }
        else if (button == buyKey2)
        {
			EasySDK.CallPurchases ("YOUR_PAYCODE_07");
        }
        else if (button == buyKey3)
		{
			EasySDK.CallPurchases ("YOUR_PAYCODE_08");
        }

    }
    void mbuyManualvalue(tk2dUIItem button)
    {
		SoundManager.instance.PlayButtonSound ();
        if (button == buyManualvalue1)
        {
			EasySDK.CallPurchases ("YOUR_PAYCODE_10");
        }
        else if (button == buyManualvalue2)
        {
			EasySDK.CallPurchases ("YOUR_PAYCODE_11");
        }
        else if (button == buyMaxHealth)
		{
			EasySDK.CallPurchases ("YOUR_PAYCODE_12");
        }
    }
	
	/// <summary>
	/// Adds the rewards for a pay code, checking each code independently, then fires changetext so
	/// every subscribed shop redraws. Example: code 02 on a fresh save writes keys 0+3=3,
	/// manualvalue 20+5=25 and maxhealth 20+5=25. An unknown code changes nothing but still
	/// triggers the refresh.
	/// </summary>
	public void MMPaySuccess(string paycode)
	{
		if (paycode == "YOUR_PAYCODE_01")
			{
				PlayerPrefs.SetInt("keys", PlayerPrefs.GetInt("keys", 0) + 2);
				// Energy is added without a cap, so it can exceed maxhealth, for example 25/20.
				PlayerPrefs.SetInt("manualvalue", PlayerPrefs.GetInt("manualvalue", 20) + 5);
				// Storing this flag makes Start disable the first gift button every time the shop
				// opens later.
				PlayerPrefsX.SetBool ("HasBuyGift_shouChong", true);
				buyGift1.enabled=false;
				buyGift1.transform.GetChild(0).gameObject.SetActive(true);
				buyGift1.transform.GetChild(1).gameObject.SetActive(false);
			}
			if (paycode == "YOUR_PAYCODE_02")
			{
				PlayerPrefs.SetInt("keys", PlayerPrefs.GetInt("keys", 0) + 3);
				PlayerPrefs.SetInt("manualvalue", PlayerPrefs.GetInt("manualvalue", 20) + 5);
				PlayerPrefs.SetInt("maxhealth", PlayerPrefs.GetInt("maxhealth", 20) + 5);
			}
			if (paycode == "YOUR_PAYCODE_03")
			{
				PlayerPrefs.SetInt("keys", PlayerPrefs.GetInt("keys", 0) + 8);
			}
			if (paycode == "YOUR_PAYCODE_06")
			{
				PlayerPrefs.SetInt("keys", PlayerPrefs.GetInt("keys", 0) + 2);
			}
			if (paycode == "YOUR_PAYCODE_07")
			{
				PlayerPrefs.SetInt("keys", PlayerPrefs.GetInt("keys", 0) + 4);
			}
			if (paycode == "YOUR_PAYCODE_08")
			{
				PlayerPrefs.SetInt("keys", PlayerPrefs.GetInt("keys", 0) + 6);
			}
			if (paycode == "YOUR_PAYCODE_10")
			{
				PlayerPrefs.SetInt("manualvalue", PlayerPrefs.GetInt("manualvalue", 20) + 5);
			}
			if (paycode == "YOUR_PAYCODE_11")
			{
				PlayerPrefs.SetInt("manualvalue", PlayerPrefs.GetInt("manualvalue", 20) + 20);
			}
			if (paycode == "YOUR_PAYCODE_12")
			{
				PlayerPrefs.SetInt("maxhealth", PlayerPrefs.GetInt("maxhealth", 20) + 5);
			}
		TriggerChangetext ();
	}

    /// <summary>
    /// The object is destroyed later, in DestroySelf, once MoveOut's position tween completes.
    /// </summary>
    void closeshop()
    {
        SoundManager.instance.PlayButtonSound();
        MoveOut();
    }
}
