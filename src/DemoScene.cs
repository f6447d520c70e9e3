/*
 * Shows the briefing screen for the current level. It fills text meshes with the level's score
 * bounds, unit, introduction and day number, spawns the level's guide prefab, and drains a load
 * bar before enabling the start button. Start builds the level through GameControl and raises
 * GameInit, which makes this object destroy itself; Escape returns to level select instead.
 */
using UnityEngine;

public class DemoScene : MonoBehaviour
{
    private int Days;
    private string S_Score;
    private string E_Score;
    private string Unit;
    private string introduction;
    private GameData gamedata;

    private int currentLevel;           // 当前关卡
    public tk2dTextMesh daysText;
    public tk2dTextMesh S_ScoreText;    //分数低线 显示
    public tk2dTextMesh E_ScoreText;    //分数高线 显示
    public tk2dTextMesh introductionText;    //关卡简介

    private Goal levelData;
    private float waitTime;
    public tk2dTiledSprite loadBar_y;
    private Vector2 offset;

    public tk2dUIItem StartButton;
    public Transform BG;
    public Transform goalPos;
    public Transform loadBar;
    public Transform IntroPos;

    public string[] DemoStr;

    private float SceenScale;

    void Awake()
    {
        // Screen height/width divided by a 16:9 portrait reference: a 1080×1920 screen gives 1.0,
        // while 1080×2160 gives 2.0/1.778 ≈ 1.125, which stretches the background and scales the
        // marked elements' y positions.
        SceenScale = (float)Screen.height / (float)Screen.width / (16 / 9.0f);
        BG.localScale = new Vector3(1, SceenScale, 1);
        goalPos.localPosition = new Vector3(goalPos.localPosition.x, goalPos.localPosition.y * SceenScale, goalPos.localPosition.z);
        loadBar.localPosition = new Vector3(loadBar.localPosition.x, loadBar.localPosition.y * SceenScale, loadBar.localPosition.z);
        daysText.transform.localPosition = new Vector3(daysText.transform.localPosition.x, daysText.transform.localPosition.y * SceenScale, daysText.transform.localPosition.z);

        offset = new Vector2(1, 0);
        currentLevel = DataManager.Instance.GetCurrentLevel();  //获取当前的关卡   
        levelData = DataManager.Instance.GetLevelGoal(currentLevel);
        gamedata = GameDataInit.Instance.gameData[currentLevel];

        S_Score = gamedata.Level_S;
        E_Score = gamedata.Level_E;
        Unit = gamedata.Unit;
        introduction = gamedata.LevelIntroduce;
        // Level indices start at 0, so level 0 is shown as day 1.
        Days = currentLevel + 1;

        S_ScoreText.text = S_Score + " " + Unit;
        E_ScoreText.text = E_Score + " " + Unit;
        introductionText.text = introduction;
        daysText.text = Days.ToString();
        
        // A non-empty previous grade shortens the bar to 1 second; only an exactly empty string
        // gives the 3 second wait.
        if (levelData.OldGrade != string.Empty)
        {
            waitTime = 1.0f;
        }
        else
        {
            waitTime = 3.0f;
        }
        // DemoStr needs a prefab name under Resources/Guide for every level index; parenting to
        // IntroPos keeps the guide with that anchor.
        GameObject D_show = Instantiate(Resources.Load("Guide/" + DemoStr[currentLevel]) as GameObject, IntroPos.position, Quaternion.identity) as GameObject;
        D_show.transform.parent = IntroPos;
        
        StartButton.enabled = false;
    }

    void OnEnable()
    {
        StartButton.OnClick += StartButtonClick;
        GameEventManager.GameInit += Init;
    }

    void OnDisable()
    {
        StartButton.OnClick -= StartButtonClick;
        GameEventManager.GameInit -= Init;
    }

    void Update()
    {
        if (loadBar_y.dimensions.x > 0)
        {
            // Only the x size shrinks, by 550/waitTime units per second; with waitTime 3 a width
            // of 550 empties in 3 seconds.
            loadBar_y.dimensions -= Time.deltaTime * offset / waitTime * 550;
        }
        else
        {
            StartButton.enabled = true;
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SceneManager.instance.CreateSelect();
            Destroy(gameObject);
        }
    }

    private void Init()
    {
        Destroy(gameObject);
    }

    private void StartButtonClick()
    {
        SoundManager.instance.PlayButtonSound();
        GameControl.Instance.CreateLevel(currentLevel);  //创建关卡
        // Raised after the level exists, so GameInit listeners, including this object's Init, run
        // with it in place.
        GameEventManager.TriggerGameInit();   //开始游戏实例化
    }
}
