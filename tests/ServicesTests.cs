/*
 * Drives the title scene through the shared GameTest helpers (Do, Wait, Obj, Text, Logged, Events)
 * and checks music and sound switches, their saved state, the music controllers, analytics events,
 * pause and quit reporting, share, feedback, leaderboard ranking and prefixed prefs. Each test
 * starts from ToTitle or QuitAndStartAgain. It then reads state back through the static accessors
 * below, which look objects up on every access and so see the live scene after a load. Events
 * accumulates across a test, so some asserts clear it first or compare only its tail. APIs that no
 * scene code calls are invoked directly.
 */
using System.Linq;
using Android;
using UnityEngine;
using Xunit;
using static Umeng.AnalyticsService;

/// <summary>Settings and sound, music controllers, analytics, share, leaderboard, prefixed prefs.</summary>
public class ServicesTests : GameTest
{
    /// <summary>
    /// Looked up on every access, so asserts always see whatever activity UnityPlayer reports at
    /// that moment.
    /// </summary>
    static GameActivity Activity { get { return UnityPlayer.currentActivity; } }
    static AudioSource Music { get { return SoundManager.instance.BgMusic; } }
    /// <summary>
    /// Count of clips the tk2d UI audio manager has recorded as played; a before and after
    /// difference of one detects the button click.
    /// </summary>
    static int Clicks { get { return Obj("tk2dUIAudioManager").GetComponent<tk2dUIAudioManager>().played.Count; } }
    static string Sprite(string name) { return Obj(name).GetComponent<tk2dSprite>().spriteName; }

    [Fact]
    public void SettingsSlideSwitchAndSendFeedback()
    {
        while (SoundManager.instance == null) EngineHost.Step();
        Assert.Equal(0f, Music.volume);                           // fades in
        ToTitle();
        Assert.Equal(1f, Music.volume);
        GameObject panel = Obj("ButtonPanel");
        int clicks = Clicks;
        Do("tap SettingButton");
        Wait(0.7f);
        // After the 0.7 s slide the panel rests at y = -3.75 when opened and back at -5.85 when
        // closed, compared to three decimals.
        Assert.Equal(-3.75f, panel.transform.position.y, 3);
        Assert.Equal("settingOn", Sprite("SettingButton"));
        Assert.Equal(clicks + 1, Clicks);                          // button sound
        Do("tap SettingButton");
        Wait(0.7f);
        Assert.Equal(-5.85f, panel.transform.position.y, 3);
        Assert.Equal("settingOff", Sprite("SettingButton"));

        // Both switches off: the sprites flip, music drops to 0 and MusicOn and SoundOn are saved
        // false, the check reading them with true as the default so a missing key would fail.
        Do("tap MusicButton", "tap SoundButton");
        Wait(0.6f);
        Assert.Equal("musicOff", Sprite("MusicButton"));
        Assert.Equal("soundOff", Sprite("SoundButton"));
        Assert.Equal(0f, Music.volume);
        Assert.False(PlayerPrefsX.GetBool("MusicOn", true) || PlayerPrefsX.GetBool("SoundOn", true));
        Do("tap MusicButton", "tap SoundButton");
        Wait(0.6f);
        Assert.Equal("musicOn", Sprite("MusicButton"));
        Assert.Equal("soundOn", Sprite("SoundButton"));
        Assert.Equal(1f, Music.volume);

        Do("tap FeedBackButton");
        Assert.Equal(1, Activity.FeedbackOpened);
        Assert.True(Logged("[feedback] opened"));

        // With sound on, PlayGameSound really plays; the same call after a muted restart must not.
        AudioClip effect = Build.Clip("effect");
        SoundManager.instance.PlayGameSound(effect);
        Assert.True(SoundManager.instance.GameSound.isPlaying);
        Do("tap StartButton");
        Wait(1.5f);
        Assert.Equal(1f, Music.volume);                            // picker
        Do("tap StartButton");
        Wait(1f);
        Assert.Equal(0.3f, Music.volume, 3);                       // dimmed for the level
    }

    [Fact]
    public void SwitchStatesAreSavedAndAppliedOnTheNextStart()
    {
        // The first run mutes both switches, then QuitAndStartAgain starts a fresh run whose title
        // must apply the saved off states without any tap.
        QuitAndStartAgain(() => { ToTitle(); Do("tap MusicButton", "tap SoundButton"); }, ToTitle);
        Assert.Equal("musicOff", Sprite("MusicButton"));
        Assert.Equal("soundOff", Sprite("SoundButton"));
        Assert.Equal(0f, Music.volume);
        Assert.Null(Obj("tk2dUIAudioManager").GetComponent<AudioSource>());   // title and button sounds stayed silent
        Do("tap SettingButton");
        Assert.Null(Obj("tk2dUIAudioManager").GetComponent<AudioSource>());
        SoundManager.instance.PlayGameSound(Build.Clip("effect"));
        Assert.False(SoundManager.instance.GameSound.isPlaying);
        // Controllers spawned in the muted run start at volume 0.
        Do("spawn BackgroundMusicController", "spawn EffectMusicController");
        Assert.Equal(0f, BackgroundMusicController.Instance.audio.volume);
        Assert.Equal(0f, EffectMusicController.Instance.audio.volume);
        Do("tap StartButton");
        Wait(1.5f);
        Do("tap StartButton");
        Wait(1f);
        Assert.Equal(0f, Music.volume);                            // neither picker nor level raise it
    }

    [Fact]
    public void MusicControllersPlayOneClipAtTheCameraWithTheSavedVolume()
    {
        ToTitle();
        // Spawning twice still leaves one controller, as FindObjectsOfType shows; Instance is the
        // survivor.
        Do("spawn BackgroundMusicController", "spawn BackgroundMusicController");
        Wait(0.1f);
        BackgroundMusicController music = BackgroundMusicController.Instance;
        Assert.Single(Object.FindObjectsOfType(typeof(BackgroundMusicController)));
        // Untapped, the controller holds 0.3; the tap starts the looping menu clip at 0.4 and
        // moves the controller onto the main camera.
        Assert.Equal(0.3f, music.audio.volume, 3);
        Do("tap BackgroundMusicController(Clone)");
        Assert.Equal("menuMusic", music.audio.clip.name);
        Assert.True(music.audio.isPlaying && music.audio.loop);
        Assert.Equal(0.4f, music.audio.volume, 3);
        Assert.Equal(Camera.main.transform.position, music.transform.position);
        AudioClip other = Build.Clip("other");
        // Play replaces the current clip with the one given.
        music.Play(other);
        Assert.Equal(other, music.audio.clip);

        Do("spawn EffectMusicController", "tap EffectMusicController(Clone)");
        AudioSource effects = EffectMusicController.Instance.audio;
        Assert.Equal(0.5f, effects.volume, 3);
        // OneShots lists the clips fired through PlayOneShot on that source in order: the click
        // from the tap, then the effect.
        Assert.Equal(new[] { "button_click", "effect" }, EngineHost.OneShots(effects).Select(c => c.name));
    }

    [Fact]
    public void AnalyticsReceiveLevelsPaymentsPurchasesUsesAndBonuses()
    {
        ToTitle();
        // Startup sends exactly one init and one startLevel for the Game scene, in that order;
        // other events are filtered out.
        Assert.Equal(new[] { "agent init", "agent startLevel Game" }, Events.Where(e => e.StartsWith("agent init") || e.StartsWith("agent startLevel")));
        Do("tap StartButton");
        Wait(1.5f);
        // Every later order succeeds, so the picker's cap purchase is confirmed and reported.
        GameActivity.PayNextOrders(true);
        Do("tap BuyManualValueButton");
        Wait(1f);
        Do("tap ConfirmButton");
        // In every Pay event shown, the first number is count times unit price: 5 × 2 = 10.
        Assert.Contains("Pay 10 关卡选择 naipingshangxian x5 @2", Events);
        Wait(1f);
        Do("tap StartButton");
        Wait(7.2f);
        Do("tap StartButton");
        Wait(2f);
        Assert.Contains("StartLevel level_1", Events);
        // Leaving the level through pause and menu reports the level as failed.
        Do("tap PauseButton", "tap MenuButton");
        Assert.Contains("FailLevel level_1", Events);

        // Nothing in the game calls these; called as the program would.
        UmengController.Instance.Buy("yaoshi", 4);
        UmengController.Instance.UseProps("naiping", 0.4);
        UmengController.Instance.BonusCoin(50, Umeng.GA.BonusSource.玩家赠送);
        UmengController.Instance.BonusProps("yaoshi", Umeng.GA.BonusSource.玩家赠送);
        // Only the last four events are compared because earlier steps left their own; Buy and
        // UseProps report a count of 1, and BonusProps a price of 0.
        Assert.Equal(new[] { "Buy yaoshi x1 @4", "Use naiping x1 @0.4", "Bonus 50 玩家赠送", "Bonus yaoshi x1 @0 玩家赠送" }, Events.Skip(Events.Count - 4));
        Assert.True(Logged("[analytics] Bonus 50"));
    }

    [Fact]
    public void PauseAndResumeFollowTheStatusThenQuitIsSent()
    {
        ToTitle();
        Clear();
        Do("resume", "pause", "resume");                   // Unity sends "not paused" once at startup too
        string[] pause = { "agent onPause", "onPause" };
        // On resume the agent line shows null where the other line shows the channel id; the
        // expected list follows the resume, pause, resume order sent.
        string[] resume = { "agent onResume YOUR_UMENG_APP_KEY null", "onResume YOUR_UMENG_APP_KEY YOUR_CHANNEL_ID" };
        Assert.Equal(resume.Concat(pause).Concat(resume), Events);
        Clear();
        // Quit sends onKillProcess on both paths, agent first.
        EngineHost.SendApplicationQuit();
        Assert.Equal(new[] { "agent onKillProcess", "onKillProcess" }, Events);
    }

    /// <summary>
    /// Empties the event list so the next assertion sees only what follows.
    /// </summary>
    static void Clear() { Events.Clear(); }

    [Fact]
    public void ShareAndFeedbackReachTheActivity()
    {
        ToTitle();
        // Reaching the title is enough for the activity to hold the share key, title and content.
        Assert.Equal(("YOUR_UMENG_APP_KEY", "分享标题", "分享内容"), (Activity.ShareAppKey, Activity.ShareTitle, Activity.ShareContent));
        // The Demo's GUI buttons are pressed in order; with no PayNextOrders(true) in this test
        // the MMPay order logs failure.
        Do("spawn Demo", "gui Share", "gui Feedback", "gui MMPay");
        Assert.Equal(("分享内容", "标题"), Activity.Shares.Single());
        Assert.True(Logged("[share] 标题: 分享内容"));
        Assert.Equal(1, Activity.FeedbackOpened);
        Assert.Equal("YOUR_DEMO_PAYCODE", Activity.Orders.Single());
        Assert.True(Logged("[billing] order YOUR_DEMO_PAYCODE: failure"));
        // Shares are stored as (content, title); content alone leaves the title empty.
        EasySDK.CallShare("只有内容");
        Assert.Equal(("只有内容", ""), Activity.Shares[1]);
        EasySDK.CallFeedBack();
        Assert.Equal(2, Activity.FeedbackOpened);
    }

    /// <summary>Nothing in the game calls SSWPlatform: called as the program would.</summary>
    [Fact]
    public void LeaderboardListsReportedScoresInTheAskedOrder()
    {
        ToTitle();
        // InitSSW passes the app id and secret through to the activity.
        SSWPlatform.InitSSW("app", "secret");
        Assert.Equal(("app", "secret"), (Activity.SswAppId, Activity.SswSecret));
        // Scores are reported as strings and listed as numbers.
        foreach (string s in new[] { "20", "35.5", "10" }) SSWPlatform.ReportScore(s);
        // ShowRank with no arguments lists big to small, false lists small to big, an empty mode
        // acts as the default mode, and an unreported mode such as hard lists nothing.
        SSWPlatform.ShowRank();
        Assert.Equal(new[] { 35.5, 20, 10 }, Activity.LastRanking);
        SSWPlatform.ShowRank(false);
        Assert.Equal(new[] { 10, 20, 35.5 }, Activity.LastRanking);
        SSWPlatform.ShowRank(true, "");
        Assert.Equal(new[] { 35.5, 20, 10 }, Activity.LastRanking);
        SSWPlatform.ShowRank(false, "hard");
        Assert.Empty(Activity.LastRanking);
        Assert.True(Logged("[rank] mode \"\", small to big: 10, 20, 35.5"));
    }

    /// <summary>Nothing in the game calls SSWPrefs: called as the program would.</summary>
    [Fact]
    public void SSWPrefsPrefixKeysAndDoNothingBeforeInit()
    {
        ToTitle();
        // A raw key already bearing the 10000_ prefix shows that DeleteAll before Init leaves
        // stored values alone.
        PlayerPrefs.SetInt("10000_score", 7);
        SSWPrefs.SetInt("score", 9);
        SSWPrefs.SetString("name", "x");
        // Before Init the getters ignore their defaults and return 0, 0 and "", and each of the
        // six calls so far logs the init warning.
        Assert.Equal(0, SSWPrefs.GetInt("score", 5));
        Assert.Equal(0f, SSWPrefs.GetFloat("speed", 2f));
        Assert.Equal("", SSWPrefs.GetString("name", "d"));
        SSWPrefs.DeleteAll();
        Assert.Equal(7, PlayerPrefs.GetInt("10000_score"));
        Assert.False(PlayerPrefs.HasKey("10000_name"));
        Assert.Equal(6, EngineHost.LogLines.Count(l => l.Contains("请先初始化随身玩id")));

        // After Init keys are prefixed with the id and an underscore: score is stored as 42_score.
        SSWPrefs.Init("42");
        SSWPrefs.SetInt("score", 9);
        SSWPrefs.SetFloat("speed", 1.5f);
        SSWPrefs.SetString("name", "x");
        Assert.Equal(9, PlayerPrefs.GetInt("42_score"));
        // getString, lower-case g, reads the same stored value as GetString; a missing key returns
        // the default.
        Assert.Equal((9, 1.5f, "x", "d"), (SSWPrefs.GetInt("score"), SSWPrefs.GetFloat("speed"), SSWPrefs.getString("name"), SSWPrefs.GetString("none", "d")));
        SSWPrefs.DeleteKey("score");
        Assert.Equal(5, SSWPrefs.GetInt("score", 5));
        // DeleteAll after Init removes even the 10000_ key, which lies outside the 42_ prefix.
        SSWPrefs.DeleteAll();
        Assert.False(PlayerPrefs.HasKey("10000_score"));
    }
}
