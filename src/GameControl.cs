/*
 * Creates and removes level instances: CreateLevel reports the level start, loads the level prefab
 * named in GameLevelStr plus a PauseRestart prefab, and keeps a reference only to the level.
 * GameFinish or GameOver starts a 1.5 second delay, after which that level is destroyed.
 */
using UnityEngine;
using System.Collections;

public class GameControl : MonoBehaviour
{
    private GameObject PauseRestart;
    private GameObject Grade;
    public string[] GameLevelStr;
    private GameObject CurrentLevel;
    public static GameControl Instance;

    void Awake()
    {
        Instance = this;
    }

    void OnEnable()
    {
        GameEventManager.GameFinish += waitForDestroy;
        GameEventManager.GameOver += waitForDestroy;
    }

    void OnDisable()
    {
        GameEventManager.GameFinish -= waitForDestroy;
        GameEventManager.GameOver -= waitForDestroy;
    }

    public void CreateLevel(int level)
    {
        UmengController.Instance.StartLevel(level);
        CurrentLevel = Instantiate(Resources.Load("Level/" + GameLevelStr[level]) as GameObject, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
        // This instance is not stored, so Destroy leaves it in place.
        Instantiate(Resources.Load("PauseRestart") as GameObject, new Vector3(0, 0, -0.1f), Quaternion.identity);
    }

    public void Destroy()
    {
        // Unity reports a destroyed object as null, so a second delayed call skips it.
        if (CurrentLevel != null)
        {
            Destroy(CurrentLevel);
        }
    }

    private void waitForDestroy()
    {
        StartCoroutine(wait());
    }

    IEnumerator wait()
    {
        yield return new WaitForSeconds(1.5f);
        Destroy();
    }
    
}
