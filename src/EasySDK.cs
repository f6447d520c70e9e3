/*
 * Persistent singleton that connects the game to native share, feedback, analytics and purchase
 * services. Start sets up UmengController and SocialSdkController from the inspector fields.
 * Pause, resume and quit events are forwarded so analytics sessions follow the app's lifecycle.
 * Game code calls the static Call methods, which route through the singleton to the controller
 * classes. Replies come back through the public methods in the callback region: PaySuccess passes
 * the pay code to whichever purchase screen is open and records the sale, and PayFail closes that
 * screen.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class EasySDK : MonoBehaviour {
    public const string paycode_1 = "YOUR_PAYCODE_1";
    public const string paycode_2 = "YOUR_PAYCODE_2";
    public const string paycode_3 = "YOUR_PAYCODE_3";
    public const string paycode_4 = "YOUR_PAYCODE_4";
    public const string paycode_5 = "YOUR_PAYCODE_5";
    public const string paycode_6 = "YOUR_PAYCODE_6";
    public const string paycode_7 = "YOUR_PAYCODE_7";
    public const string paycode_8 = "YOUR_PAYCODE_8";
    public const string paycode_9 = "YOUR_PAYCODE_9";
    public const string paycode_10 = "YOUR_PAYCODE_10";
    public const string paycode_11 = "YOUR_PAYCODE_11";
    public const string paycode_12 = "YOUR_PAYCODE_12";
    


    /// <summary>
    /// Backing field shared by Instance, Awake and the static Call methods. The Call methods read
    /// it directly, so they need an EasySDK that has already run Awake or been fetched through
    /// Instance.
    /// </summary>
    static EasySDK instance;

    //定义单例
    public static EasySDK Instance{
        // Looks for an existing EasySDK in the scene first. If none exists, it creates a
        // GameObject named EasySDK with the component attached, so the getter returns a non-null
        // instance.
        get{
            if (instance == null){
                instance = FindObjectOfType(typeof(EasySDK)) as EasySDK;
                if (instance == null){
                    GameObject go = new GameObject("EasySDK");
                    instance = go.AddComponent<EasySDK>();
                }
            }
            return instance;
        }
    }

    //友盟
    [DllImport ("__Internal", EntryPoint = "_umengShare")]public static extern void _umengShare(string shareContent);//分享
    /// <summary>
    /// These imports and the share import above use the "__Internal" library name. They bind to
    /// functions statically linked into the native player, so they resolve only in builds where
    /// that native code is linked in.
    /// </summary>
    [DllImport ("__Internal", EntryPoint = "_umengFeedBack")]public static extern void _umengFeedBack();//反馈
    [DllImport ("__Internal", EntryPoint = "_initAds")]public static extern void _initAds(int adsPoint);//初始化
    [DllImport ("__Internal", EntryPoint = "_showAds")]public static extern void _showAds();//显示
    [DllImport ("__Internal", EntryPoint = "_hideAds")]public static extern void _hideAds();//隐藏
    [DllImport ("__Internal", EntryPoint = "_purchases")]public static extern void _purchases(string productID);//购买

    /// <summary>
    /// Application key passed to UmengController in Start and again on every resume.
    /// </summary>
    public string umengAppKey = "YOUR_UMENG_APP_KEY";

    /// <summary>
    /// The share toggles, title, content and URL are read only in Start, so changes made later are
    /// not forwarded by this class.
    /// </summary>
    public bool shareUseQQ = true;
    public bool shareUseWeixin = true;
    public bool shareUseWeibo = true;

    public string weixinAppId = "YOUR_WEIXIN_APP_ID";
    public string weixinAppSecret = "YOUR_WEIXIN_APP_SECRET";
    public string qqAppId = "YOUR_QQ_APP_ID";
    public string qqAppSecret = "YOUR_QQ_APP_SECRET";
    public string shareTitle = "分享标题";
    /// <summary>
    /// Default share text given to InitSocial at startup; the text for each share comes from the
    /// CallShare arguments instead.
    /// </summary>
    private string shareContent = "分享内容";
    public string shareUrl = "http://www.baidu.com";

    public string mmPayAppId = "YOUR_MMPAY_APP_ID";
    public string mmPayAppSecret = "YOUR_MMPAY_APP_SECRET";


    private string adsMogoKey = "YOUR_ADSMOGO_KEY";

    private bool isPause = true;
    public Texture2D shareimg;
    private string baiduChannel = "testmarket";


    /// <summary>
    /// Keeps the first EasySDK alive across scene loads and destroys the whole GameObject of any
    /// later copy, so static calls and native replies reach a single object.
    /// </summary>
    void Awake(){

        if (instance == null){
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != this){
            Destroy(gameObject);
            return;
        }
    }
	/// <summary>
	/// Initializes analytics and opens a session with the key and the controller's channel. It then
	/// configures sharing with the inspector settings.
	/// </summary>
	void Start () {
        UmengController.Instance.InitUmeng(umengAppKey);
        UmengController.onResume(umengAppKey, UmengController.channel);
        SocialSdkController.InitSocial(umengAppKey, shareTitle, shareContent, shareUrl, shareUseQQ, shareUseWeixin, shareUseWeibo);

    }

    /// <summary>
    /// A true pauseStatus means the app went to the background, so the analytics session pauses. A
    /// false value means it returned, and the session resumes with the same key and channel used in
    /// Start.
    /// </summary>
    void OnApplicationPause(bool pauseStatus){
        if (pauseStatus){
            UmengController.onPause();
        }else{
            UmengController.onResume(umengAppKey, UmengController.channel);
        }
        isPause = pauseStatus;
    }

    void OnApplicationQuit(){
        UmengController.onKillProcess();
    }

    //分享
    void UmengShare(string shareContent){
        SocialSdkController.OpenShare(shareContent);
    }

    void UmengShare(string shareContent, string shareTitle)
    {
        SocialSdkController.OpenShare(shareContent, shareTitle);
    }

    //反馈
    void UmengFeedBack(){
        UmengController.Instance.UmengFeedBack();
    }
    //购买
    void MMOrder(string paycode)
    {
        MMPayController.MMOrder (paycode);
    }


    //友盟分享
    static public void CallShare (string shareContent){
        // The static entry points forward to the private instance methods through the instance
        // field, so callers need no reference to the component.
        instance.UmengShare(shareContent);
    }
    static public void CallShare(string shareContent, string shareTitle)
    {
        instance.UmengShare(shareContent, shareTitle);
    }

    //反馈
    static public void CallFeedBack(){
        instance.UmengFeedBack();
    }
    static public void CallInitAds(int adsPoint) {
    }
    
    static public void CallShowAds() {
    }
    static public void CallHideAds() {
    }
    
    //购买
    static public void CallPurchases(string payCode)
    {
        // Nothing is returned here; the outcome of the order is handled later by PaySuccess and
        // PayFail.
        instance.MMOrder(payCode);
    }



    #region IOS返回数据

    //配置SDK方向
    public void SSWSdkConfig(string orientationStr){
        
    }

    //分享成功回调
    public void ShareCallBackSuccess(){
        Debug.Log("UnityShareCallBackSuccess");
    }

    //分享失败回调
    public void ShareCallBackFailed(){
        Debug.Log("UnityShareCallBackFailed");
    }

    //初始化完成
    public void InitSuccess(string callback) {
        // Only the exact string "true" counts as success. Any other value, including null or
        // "True", is logged as a failure.
        if (callback == "true") {
            Debug.Log("InitSuccess-"+callback);
        }else {
            Debug.Log("InitFail-" + callback);
        }
    }
        
    /// <summary>
    ///  对应脚本     JS--yidong 电信  联通
    ///  返回参数     成功返回计费点
    ///  移动参数     success
    ///  电信 联通    paycode:计费点
    /// </summary>
    /// <param name="paycode">Paycode.</param>
	public void PaySuccess (string paycode){


        // All three lookups run before branching. The priority is the shop, then the object tagged
        // "dialog", then the object tagged "gift", and only the first one found receives the pay
        // code and an analytics record. Find and FindWithTag see only active objects, so an
        // inactive screen is skipped.
        GameObject shop = GameObject.Find("Shop(Clone)");
        GameObject gameoverDialog = GameObject.FindWithTag("dialog");
        GameObject endlessGift = GameObject.FindWithTag("gift");
        if (shop)
        {

            shop.GetComponent<ShopManager>().MMPaySuccess(paycode);

            if(paycode == paycode_1)
            {
                // PayCashForCoin receives the cash amount, item label, item count, purchase source
                // and per-item price. For single packs the last value is 1 * price, for example 6.
                UmengController.Instance.PayCashForCoin(6, "shouchonglibao", 1, Umeng.GA.PaySource.商店, 1*6);
            }
            else if (paycode == paycode_2)
            {
                UmengController.Instance.PayCashForCoin(20, "chaozhilibao", 1, Umeng.GA.PaySource.商店, 1 * 20);
            }
            else if (paycode == paycode_3)
            {
                UmengController.Instance.PayCashForCoin(29, "changwanlibao", 1, Umeng.GA.PaySource.商店, 1 * 29);
            }
            else if (paycode == paycode_4)
            {

                // The per-item price is cash divided by count, computed with integers: 8 / 2 = 4.
                UmengController.Instance.PayCashForCoin(8, "yaoshi", 2, Umeng.GA.PaySource.商店, (8/2));
            }
            else if (paycode == paycode_5)
            {
                UmengController.Instance.PayCashForCoin(16, "yaoshi", 4, Umeng.GA.PaySource.商店, (16/4));
            }
            else if (paycode == paycode_6)
            {
                UmengController.Instance.PayCashForCoin(24, "yaoshi", 6, Umeng.GA.PaySource.商店, (24/6));
            }
            else if (paycode == paycode_7)
            {
                // The f suffix forces float division, so 2 / 5f gives 0.4, whereas integer 2 / 5
                // would give 0.
                UmengController.Instance.PayCashForCoin(2, "naiping", 5, Umeng.GA.PaySource.商店, (2/5f));
            }
            else if (paycode == paycode_8)
            {
                UmengController.Instance.PayCashForCoin(8, "naiping", 20, Umeng.GA.PaySource.商店, (8/20f));
            }
            else if (paycode == paycode_9)
            {
                // paycode_9 is also handled by the dialog branch, where it is logged with a
                // different source.
                UmengController.Instance.PayCashForCoin(10, "naipingshangxian", 5, Umeng.GA.PaySource.商店, (10/5));
            }


        }
        else if(gameoverDialog)
        {

            // The dialog logs only paycode_9 to paycode_12. Other codes still reach
            // ObjMove.MMPaySuccess but are not recorded.
            gameoverDialog.GetComponent<ObjMove>().MMPaySuccess(paycode);
            if (paycode == paycode_9)
            {
                UmengController.Instance.PayCashForCoin(10, "naipingshangxian", 5, Umeng.GA.PaySource.关卡选择, (10 / 5));
            }
            else if (paycode == paycode_10)
            {
                UmengController.Instance.PayCashForCoin(12, "yaoshi", 3, Umeng.GA.PaySource.关卡选择, (12 / 3));
            }
            else if (paycode == paycode_11)
            {
                UmengController.Instance.PayCashForCoin(2, "naiping", 1, Umeng.GA.PaySource.关卡选择, (2 / 1));
            }
            else if (paycode == paycode_12)
            {
                UmengController.Instance.PayCashForCoin(4, "naiping", 1, Umeng.GA.PaySource.关卡选择, (4 / 1));
            }
        }
        else if (endlessGift)
        {
            // The gift logs only the three bundle codes, using the gift source instead of the shop
            // source.
            endlessGift.GetComponent<GiftControl>().MMPaySuccess(paycode);
            if (paycode == paycode_1)
            {
                UmengController.Instance.PayCashForCoin(6, "shouchonglibao", 1, Umeng.GA.PaySource.礼包, 1 * 6);
            }
            else if (paycode == paycode_2)
            {
                UmengController.Instance.PayCashForCoin(20, "chaozhilibao", 1, Umeng.GA.PaySource.礼包, 1 * 20);
            }
            else if (paycode == paycode_3)
            {
                UmengController.Instance.PayCashForCoin(29, "changwanlibao", 1, Umeng.GA.PaySource.礼包, 1 * 29);
            }
        }

        
	}
    
    
    /// <summary>
    /// 对应脚本     移动
    /// 移动参数     返回cancel或者failure
    /// </summary>
    /// <param name="callback">Callback.</param>
	public void PayFail(string callback){
		
        // No shop lookup is made here. If neither the dialog nor the gift is active, a failure or
        // cancel leaves the screen unchanged.
        GameObject gameoverDialog = GameObject.FindWithTag("dialog");
        GameObject endlessGift = GameObject.FindWithTag("gift");
        if (gameoverDialog)
        {

            gameoverDialog.GetComponent<ObjMove>().MoveOut();
        }
        else if (endlessGift)
        {
            endlessGift.GetComponent<GiftControl>().CloseClick();
        }
    }


    #endregion


   

}
