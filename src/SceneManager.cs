/*
 * Creates and tears down screens built from Resources prefabs: the title on Start, level
 * selection, the shop, and an end screen chosen by whether GameOver or GameFinish fired. The title
 * and end screen instances are held in fields so they can be destroyed later. The shop and level
 * selection instances are not kept.
 */
using UnityEngine;

public class SceneManager : MonoBehaviour
{
    GameObject endScene;
    GameObject titleScene;

    /// <summary>
    /// This holds the last instance to run Awake; other scripts reach these screen calls through
    /// it.
    /// </summary>
    public static SceneManager instance;
    void Awake()
    {
        instance = this;
    }
    void OnEnable()
    {
        GameEventManager.GameFinish += GameFinish;
        GameEventManager.GameOver += GameOver;
    }
    void OnDisable()
    {
        GameEventManager.GameFinish -= GameFinish;
        GameEventManager.GameOver -= GameOver;
    }
    void Start()
    {
        CreateTitle();
    }
    //创建商店
    public void CreateShop()
    {
        Instantiate(Resources.Load("Shop") as GameObject, new Vector3(0, 0, -0.1f), Quaternion.identity);
    }
    //创建标题
    public void CreateTitle()
    {
        titleScene = Instantiate(Resources.Load("TitleScenes") as GameObject, Vector3.zero, Quaternion.identity) as GameObject;
    }
    //创建选择画面
    public void CreateSelect()
    {
        Instantiate(Resources.Load("LevelSelect") as GameObject, Vector3.zero, Quaternion.identity);
        if (titleScene!=null)
        {
            Destroy(titleScene);
        }
    }

    /// <summary>
    /// Index 0 destroys the title and 1 destroys the current end screen; any other index, or a
    /// screen that is already gone, does nothing.
    /// </summary>
    public void DestroyScene(int index)
    {
        switch (index)
        {
            case 0:                    //销毁标题
                if (titleScene != null)
                {
                    Destroy(titleScene);
                }
                break;
            case 1:                    //销毁结尾场景
                if (endScene != null)
                {
                    Destroy(endScene);
                }
                break;
            default:
                break;
        }
    }

    void GameOver()
    {
        
        // This is reported as a failed level before the Lose screen is shown; GameFinish makes no
        // such report.
        UmengController.Instance.FailLevel(DataManager.Instance.GetCurrentLevel());




        endScene = Instantiate(Resources.Load("Lose") as GameObject, new Vector3(0, 0, -0.2f), Quaternion.identity) as GameObject;
    }

    void GameFinish()
    {
        // This overwrites endScene, so an end screen held earlier can no longer be removed through
        // DestroyScene.
        endScene = Instantiate(Resources.Load("OverScene") as GameObject, new Vector3(0, 0, -0.2f), Quaternion.identity) as GameObject;
    }
}
