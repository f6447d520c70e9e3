/*
 * Runs the in-level pause and restart controls. Awake stores the instance in a static field and
 * spawns the readyGo and Grade prefabs. When GameStart fires, the pause and restart buttons slide
 * into place. Pausing swaps ButtonPanel for PausePanel and sets Time.timeScale to 0, and each path
 * that leaves the level sets it back to 1. A restart spends one unit of the manualvalue count kept
 * in PlayerPrefs, and when none is left a purchase dialog is shown instead; on GameFinish or
 * GameOver the object removes itself and its Grade instance.
 */
using UnityEngine;

public class PauseRestart : MonoBehaviour
{
    public tk2dUIItem PauseButton;
    public tk2dUIItem RestartButton;
    public tk2dUIItem MenuButton;
    public tk2dUIItem PauseRestartButton;

    public tk2dUIItem ContinueButton;

    public GameObject ButtonPanel;
    public GameObject PausePanel;

    public GameObject Introduction;

    /// <summary>
    /// The Grade instance is created without a parent, so it is kept here for DestroySelf to remove
    /// together with this object.
    /// </summary>
    GameObject Grade;

    private bool isPause;

    public static PauseRestart instance;
    void Awake()
    {
        instance = this;
        Instantiate(Resources.Load("readyGo") as GameObject, new Vector3(6, 0, -0.1f), Quaternion.identity);
        Grade = Instantiate(Resources.Load("Grade") as GameObject, new Vector3(0, 0, -0.1f), Quaternion.identity) as GameObject; //等级
    }
    void OnEnable()
    {
        // Handlers are added here and removed in OnDisable, so the static GameEventManager events
        // stop calling into this object once it is disabled or destroyed.
        PauseButton.OnClick += PauseButtonClick;
        RestartButton.OnClick += RestartButtonClick;
        MenuButton.OnClick += MenuButtonClick;
        PauseRestartButton.OnClick += PauseRestartButtonClick;
        ContinueButton.OnClick += ContinueButtonClick;


        GameEventManager.GameStart += GameStart;
        GameEventManager.GameFinish += DestroySelf;
        GameEventManager.GameOver += DestroySelf;
    }

    void OnDisable()
    {
        PauseButton.OnClick -= PauseButtonClick;
        RestartButton.OnClick -= RestartButtonClick;
        MenuButton.OnClick -= MenuButtonClick;
        PauseRestartButton.OnClick -= PauseRestartButtonClick;
        ContinueButton.OnClick -= ContinueButtonClick;

        GameEventManager.GameStart -= GameStart;
        GameEventManager.GameFinish -= DestroySelf;
        GameEventManager.GameOver -= DestroySelf;
    }

    void Update()
    {
        // Escape toggles the pause state, so one key works as both pause and continue.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (isPause)
            {
                ContinueButtonClick();
            }
            else
            {
                PauseButtonClick();
            }
        }
    }
    void PauseButtonClick()
    {
        isPause = true;
        ButtonPanel.SetActive(false);
        PausePanel.SetActive(true);
        // timeScale is global, so every scaled timer and deltaTime-driven motion halts until it is
        // set back to 1.
        Time.timeScale = 0;

    }
    //重启
    void RestartButtonClick()
    {
        UmengController.Instance.FailLevel(DataManager.Instance.GetCurrentLevel());
        // The count defaults to 20 when nothing has been saved, so a first restart stores 19; once
        // it reaches 0, no restart happens.
        int restartvalue = PlayerPrefs.GetInt("manualvalue", 20);
        if (restartvalue > 0)
        {
            restartvalue--;
            PlayerPrefs.SetInt("manualvalue", restartvalue);

            //重新开始
            Instantiate(Introduction, new Vector3(0, 0, 0), Quaternion.identity);    //重启画面
            DestroySelf();
            GameControl.Instance.Destroy();

            // This is reset even when the level was not paused, since a leftover timeScale of 0
            // would carry into the restarted level.
            Time.timeScale = 1;
        }
        else
        {
            //暂停
            PauseButtonClick();

            // The game is paused first so it stays halted behind the purchase dialog, which is
            // placed 0.1 further along negative z than this object.
            DialogManager.instance.ShowDialog(MoveType.buyManualvalue, transform.position + new Vector3(0, 0, -0.1f));

        }
    }

    void MenuButtonClick()
    {
		// Leaving for level selection is reported as a failed level, just as a restart is.
		UmengController.Instance.FailLevel (DataManager.Instance.GetCurrentLevel ());
        SceneManager.instance.CreateSelect();
        DestroySelf();
        GameControl.Instance.Destroy();

        Time.timeScale = 1;
    }
    //暂停菜单中重启
    void PauseRestartButtonClick()
    {
        
        // This follows the same flow as RestartButtonClick, but the game is already paused here,
        // so with no count left only the dialog is shown.
        UmengController.Instance.FailLevel(DataManager.Instance.GetCurrentLevel());
        int restartvalue = PlayerPrefs.GetInt("manualvalue", 20);

        if (restartvalue > 0)
        {
            restartvalue--;
            PlayerPrefs.SetInt("manualvalue", restartvalue);

            Instantiate(Introduction, new Vector3(0, 0, 0), Quaternion.identity);    //重启画面
            DestroySelf();
            GameControl.Instance.Destroy();
            Time.timeScale = 1;
        }
        else
        {
            //弹出购买界面
            DialogManager.instance.ShowDialog(MoveType.buyManualvalue, transform.position + new Vector3(0, 0, -0.1f));
        }
    }
    void ContinueButtonClick()
    {
        isPause = false;
        ButtonPanel.SetActive(true);
        PausePanel.SetActive(false);
        Time.timeScale = 1;
    }

    void GameStart()
    {
        // This slides the two buttons 1.5 units apart over 0.8 seconds: the pause button moves
        // right and the restart button moves left.
        iTween.MoveAdd(PauseButton.gameObject, new Vector3(1.5f, 0, 0), 0.8f);
        iTween.MoveAdd(RestartButton.gameObject, new Vector3(-1.5f, 0, 0), 0.8f);
    }
    void DestroySelf()
    {
        Destroy(Grade);
		Destroy (gameObject);
    }
}
