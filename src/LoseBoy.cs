using UnityEngine;

/// <summary>
/// The lose screen's last part (prefab Lose_boy): shows why the level was lost, counts the loss,
/// and offers the menu or a restart.
/// </summary>
public class LoseBoy : MonoBehaviour
{
    public tk2dTextMesh FailText;
    public tk2dUIItem MenuButton;
    public tk2dUIItem RestartButton;

    public static LoseBoy Instance;

    void Awake()
    {
        Instance = this;
    }

    void OnEnable()
    {
        MenuButton.OnClick += BackToMenu;
        RestartButton.OnClick += Restart;
    }

    void OnDisable()
    {
        MenuButton.OnClick -= BackToMenu;
        RestartButton.OnClick -= Restart;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            BackToMenu();
        }
    }

    //游戏失败：显示小游戏给出的原因
    public void ShowFailText()
    {
        FailText.text = DataManager.Instance.FailIntroduce;
        CountLose();
    }

    //得到F
    public void ShowFText()
    {
        FailText.text = "得了F，再来一次吧！";
        CountLose();
    }

    /// <summary>
    /// Counts the loss for the current level; at limitLoseTimes, while the next level is still
    /// locked, the count starts again and the next level is offered.
    /// </summary>
    void CountLose()
    {
        int level = DataManager.Instance.GetCurrentLevel();
        DataManager.Instance.AddLoseTimes(level);
        if (DataManager.Instance.GetLoseTimes(level) >= DataManager.Instance.limitLoseTimes
            && !PlayerPrefsX.GetBool("Level" + (level + 1) + "Unlock"))
        {
            DataManager.Instance.ClearLoseTimes(level);
            DialogManager.instance.ShowDialog(MoveType.buyNextLevel, transform.position + new Vector3(0, 0, -0.1f));
        }
    }

    void BackToMenu()
    {
        SoundManager.instance.PlayButtonSound();
        SceneManager.instance.CreateSelect();
        Destroy(gameObject);
    }

    void Restart()
    {
        SoundManager.instance.PlayButtonSound();
        int currentValue = PlayerPrefs.GetInt("manualvalue", 20);
        if (currentValue > 0)
        {
            currentValue--;
            PlayerPrefs.SetInt("manualvalue", currentValue);
            Instantiate(Resources.Load("Introduction") as GameObject, new Vector3(0, 0, 0), Quaternion.identity);
            Destroy(gameObject);
        }
        else
        {
            DialogManager.instance.ShowDialog(MoveType.buyManualvalue, transform.position + new Vector3(0, 0, -0.1f));
        }
    }
}
