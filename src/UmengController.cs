/*
 * Reports game analytics through the Umeng SDK. An instance, created on first access to Instance,
 * sends level, payment, purchase, item-use and bonus events, while static methods drive the Java
 * UMGameAgent lifecycle. The Java class and current activity are fetched once, on first use of
 * Agent or Context, and reused by later calls; InitUmeng initialises the agent and then starts a
 * level named Game.
 */
using UnityEngine;
using UMGameAnalyticsLibForAndroid;
using Umeng;


public class UmengController   {
	private static UmengController instance;
	public static UmengController Instance {
		get {
			if(instance == null)
			{
				instance = new UmengController();
				return instance;
			}
			else {
				return instance;
			}
		}
	}


	#region 统计分析方法，与游戏玩法具体结合
	public static string channel = null;

	public void InitUmeng( string appkey ){
		UMGameAgentInit();
		Agent.CallStatic ("startLevel", "Game");
	}

	//调用umengfeekBack的反馈
	public  void UmengFeedBack(){
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");
		jo.Call ("ShowFeedback");
	}

	#region Level 事件统计分析
	public  void StartLevel(int level)
	{
		// Indices are reported one-based, so level 0 becomes level_1; the parentheses make the
		// addition happen first, since without them level 0 would give level_01.
		Umeng.GA.StartLevel("level_"+(level + 1));
	}

	public  void FinishLevel(int level)
	{
		Umeng.GA.FinishLevel("level_"+(level + 1));
	}

	public  void FailLevel(int level)
	{
		Umeng.GA.FailLevel("level_"+(level + 1));
	}
	#endregion

	#region Pay 充值统计分析
	/**
	 * 充值点，这类事件需要真实的拥有消费选择，以及一个成功的付款过程。
	 * @param cash为真实成功支付的金额
	 * @param item为成功支付的ID
	 * @param amount为实际购买的数量
	 * @param source为支付渠道 
	 * @param price为道具单价
	 */
	public  void PayCashForCoin(double cash, string item, int amount, Umeng.GA.PaySource source, double price)
	{
		// Only iPhone and Android players report; on any other platform, such as the editor, the
		// payment is not sent.
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			Umeng.GA.Pay (cash, source, item, amount, price);
		} else if(Application.platform == RuntimePlatform.Android) {
			Umeng.GA.Pay (cash, source, item, amount, price);
		}


	}

	/**
	 * 请求购买行为，由于玩家往往发生请求行为跳出到第三方支付界面后离开游戏，成功支付的行为无法传出，
	 * 建议玩家发生支付请求此事件，用以收集玩家极有可能会购买的道具和展示位置，进而分析此 II 的点击率
	 * @param item为请求支付的道具标识
	 * @param price为道具的单价，金额均以元为单位
	 */
	public  void  Buy(string item, double price)
	{
		// Quantity is fixed at 1 for each requested purchase.
		Umeng.GA.Buy(item, 1, price);
	}
	#endregion


	#region 道具事件统计分析
	// 使用：
	/**
	 *使用，在玩家使用道具的时候使用，此事件常使用在使用道具的地方
	 *@param item为标识
	 *@param price为单价
	 */
	public  void UseProps(string item, double price)
	{
		Umeng.GA.Use(item, 1, price);
	}

	/**
	 * Bonus 奖励事件
	 * @param money为奖励的游戏数字货币数额
	 */
	public  void BonusCoin(int money, Umeng.GA.BonusSource source)
	{
		Umeng.GA.Bonus (money,source);
	}


	/**
	 * @param item为奖励的道具
	 * @param source为奖励方式 成就或者每日任务
	 */
	public  void BonusProps(string item, Umeng.GA.BonusSource source) 
	{
		// Reports one unit of the item at price 0.
		Umeng.GA.Bonus(item, 1, 0, source);
	}
	#endregion
	#endregion
	protected static AndroidJavaClass Agent {
		get { return SingletonHolder.instance_mobclick; }
	}

	protected static AndroidJavaObject Context {
		get { return SingletonHolder.instance_context; }
	}

	private static class SingletonHolder
	{
		public static AndroidJavaClass instance_mobclick;
		public static AndroidJavaObject instance_context;

		/// <summary>
		/// Runs once, on first access to either field: it creates the UMGameAgent class wrapper,
		/// passes it to UMGameAnalyticsTool.Init, and keeps the current activity; the using block
		/// disposes the UnityPlayer wrapper used to read it.
		/// </summary>
		static SingletonHolder()
		{
			instance_mobclick = new AndroidJavaClass ("com.umeng.analytics.game.UMGameAgent");
			UMGameAnalyticsTool.Init(instance_mobclick);
			using (AndroidJavaClass unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer"))
			{
				instance_context = unityPlayer.GetStatic<AndroidJavaObject> ("currentActivity");
			}
		}
	}

	//初始化友盟
	public static  void UMGameAgentInit() {
		Agent.CallStatic ("init", Context);
	}

	#region UMGameAgent
	//执行这个方法表示MobClickGameAgent自动执行
	public static void onResume() {
		Agent.CallStatic ("onResume", Context);
	}

	//固定格式的参数，调用Anent的onResume
	public static void onResume(string appkey, string channelId) {
		// Same resume call, with the app key and channel passed explicitly.
		Agent.CallStatic ("onResume", Context,  appkey,  channelId);
	}



	

	//Android设备调用这个接口的的目的是消耗发送日志的周期
	public static void onPause() {
		Agent.CallStatic ("onPause", Context);
	}

	//如果系统即将关闭的时候调用这个方法来使SDK将已经统计的内容自动发送到服务器端
	public static void onKillProcess() {
		Agent.CallStatic ("onKillProcess", Context);
	}
	#endregion






}
