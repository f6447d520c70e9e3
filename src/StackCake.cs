/*
 * Runs the cake-stacking round. Cake 0 sits at Pos at 100%, and each later cake spawns at 30%,
 * slides into view, is grown by the player through its stackClick, then drops onto the cake below.
 * cakeTemp holds the six cakes and scale holds their percentages, while the static num tells
 * stackClick which slot is current. Move starts WaitTime, which branches on isRun: StackSuccess
 * spawns the next cake, and StackFailed ends the game. After slot 5, GetScole shows the final
 * percentage and triggers the finish event, whose handler saves scale[5].
 */
using UnityEngine;
using System.Collections;

public class StackCake : MonoBehaviour
{
    //单例
    static StackCake instance;
    int randomNumber;

    /// <summary>
    /// randomNum and scale need at least six entries, because slots 0 to 5 are written.
    /// </summary>
    public float[] randomNum;
    public int[] scale;
    public GameObject cake;
    public GameObject scole;
    private GameObject temp;
    public Transform cakeParent;
    public Transform Pos;
    /// <summary>
    /// Index of the current slot, shared with stackClick and reset to 1 in Start.
    /// </summary>
    public static int num = 0;
    public AudioClip failDownSound;
    private int count;
    /// <summary>
    /// True while the current cake may be grown. It is set after the entry slide and cleared by
    /// stackClick when a cake outgrows the one below. It also chooses the fail branch in WaitTime
    /// and stops spawning in Wait.
    /// </summary>
    public bool isRun = false;
    private GameObject[] cakeTemp = new GameObject[6];



    //单例
    public static StackCake Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(StackCake)) as StackCake;
                if (instance == null)
                {
                    GameObject go = new GameObject("StackCake");
                    instance = go.AddComponent<StackCake>();
                }
            }
            return instance;
        }
    }

    /// <summary>
    /// Unlike EasySDK, this singleton is not kept across scenes; a second copy destroys its own
    /// GameObject.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
            return;
        }
    }


    /// <summary>
    /// Subscribing in OnEnable and unsubscribing in OnDisable keeps a disabled or destroyed
    /// instance from receiving game events.
    /// </summary>
    void OnEnable()
    {
        GameEventManager.GameStart += GameStart;
        GameEventManager.GameFinish += GameFinish;
    }

    void OnDisable()
    {
        GameEventManager.GameStart -= GameStart;
        GameEventManager.GameFinish -= GameFinish;
    }
	// Use this for initialization
	void Start ()
    {
        num = 1;
        scale[0] = 100;
        // The integer Random.Range excludes its upper bound, so 0, 1 or 2 picks sprite 0, 1 or 5.
        randomNumber = Random.Range(0, 3);
        cakeTemp[0] = Instantiate(cake, Pos.position, Quaternion.identity) as GameObject;

        if (randomNumber == 0)
        {
            cakeTemp[0].GetComponent<tk2dSprite>().SetSprite(0);
        }
        else if (randomNumber == 1)
        {
            cakeTemp[0].GetComponent<tk2dSprite>().SetSprite(1);
        }
        else
        {
            cakeTemp[0].GetComponent<tk2dSprite>().SetSprite(5);
        }


        cakeTemp[0].transform.FindChild("scale").gameObject.GetComponent<tk2dTextMesh>().text = scale[0].ToString() + "%";
        cakeTemp[0].transform.parent = cakeParent.transform;
        // The base cake can't be grown, so its stackClick is disabled immediately.
        CancleSprict(0);
    }

    public void GameStart()
    {
        Init(1);
    }
    public void Init(int i)
    {
        randomNum[i] = 0.30f;
        randomNumber = Random.Range(0, 3);
      
        scale[i] = Mathf.FloorToInt(randomNum[i] * 100);
        // Spawned at y 5, then slid down to y 3 by GotoStart.
        cakeTemp[i] = Instantiate(cake, new Vector3(0, 5, -0.01f), Quaternion.identity) as GameObject;
        if (randomNumber == 0)
        {
            cakeTemp[i].GetComponent<tk2dSprite>().SetSprite(0);
        }
        else if (randomNumber == 1)
        {
            cakeTemp[i].GetComponent<tk2dSprite>().SetSprite(1);
        }
        else
        {
            cakeTemp[i].GetComponent<tk2dSprite>().SetSprite(5);
        }
        cakeTemp[i].gameObject.GetComponent<tk2dSprite>().scale = new Vector3(randomNum[i], randomNum[i], 1);
        cakeTemp[i].transform.FindChild("scale").gameObject.GetComponent<tk2dTextMesh>().text = scale[i].ToString() + "%";
        cakeTemp[i].transform.FindChild("scale").gameObject.GetComponent<tk2dTextMesh>().scale = new Vector3(randomNum[i], randomNum[i], 1);
        cakeTemp[i].transform.parent = cakeParent.transform;
        GotoStart(i);
       
    }

    /// <summary>
    /// isRun becomes true after 0.3 s, the same length as the slide, so input starts once the cake
    /// has arrived.
    /// </summary>
    private void GotoStart(int i)
    {
        iTween.MoveTo(cakeTemp[i].gameObject, iTween.Hash("position", new Vector3(0, 3, -0.01f), "time", 0.3f, "easetype", iTween.EaseType.linear));
        StartCoroutine(WaitForStart());
    }

    public void Move(int i)
    {
        count = i;
        // The target sits on the previous cake. y rises by 0.7 times the sum of both sprite
        // scales: a 0.6 cake below and 0.45 on top give 0.7 * 1.05 = 0.735. z decreases by 0.01
        // per layer.
        iTween.MoveTo(cakeTemp[i].gameObject, iTween.Hash("position", new Vector3(cakeTemp[i - 1].transform.position.x, cakeTemp[i - 1].transform.position.y + 0.7f * (cakeTemp[i].GetComponent<tk2dSprite>().scale.y + cakeTemp[i - 1].GetComponent<tk2dSprite>().scale.y), cakeTemp[i - 1].transform.position.z - 0.01f), "time", 0.2f, "easetype", iTween.EaseType.linear));
        StartCoroutine(WaitTime());
    }

    public void StackSuccess(int i)
    {
        // Every stacked cake bounces, but only one Wait is started, so only one next cake spawns.
        for(int index = 0;index<=i;index++)
        {
            iTween.PunchPosition(cakeTemp[index], iTween.Hash("amount", new Vector3(0, -0.5f, 0), "time", 0.5f, "easetype", iTween.EaseType.easeOutQuart, "looptype", iTween.LoopType.none));
            if (index == 0)
            {
                StartCoroutine(Wait());
            }
            
        }

    }

    public void StackFailed(int i)
    {
        // The tilt alternates direction and grows with height: -2, 2, -6, 6 and -10 degrees, then
        // 10 for slot 5. All cakes then drop by 0.5.
        for (int index = 0; index <= i; index++)
        {
            if (index == 0)
            {
                cakeTemp[index].transform.Rotate(0, 0, -2);
            }
            else if (index == 1)
            {
                cakeTemp[index].transform.Rotate(0, 0, 2);
            }
            else if (index == 2)
            {
                cakeTemp[index].transform.Rotate(0, 0, -6);
            }
            else if (index == 3)
            {
                cakeTemp[index].transform.Rotate(0, 0, 6);
            }
            else if (index == 4)
            {
                cakeTemp[index].transform.Rotate(0, 0, -10);
            }
            else
            {
                cakeTemp[index].transform.Rotate(0, 0, 10);
            }
            iTween.MoveBy(cakeTemp[index].gameObject, iTween.Hash("amount", new Vector3(0, -0.5f, 0), "time", 0.1f, "easetype", iTween.EaseType.linear));
        }
        StartCoroutine(WaitForFailed());
    }

    public void CancleSprict(int i)
    {
        cakeTemp[i].gameObject.GetComponent<stackClick>().enabled = false;
    }


    /// <summary>
    /// The 0.2 s delay matches the move time, so the branch is taken after the cake lands.
    /// </summary>
    IEnumerator WaitTime()
    {
        yield return new WaitForSeconds(0.2f);
        SoundManager.instance.PlayAudioClip(failDownSound);
        if(isRun)
        {
            StackSuccess(count);
        }
        else
        {
            StackFailed(count);
        }
        

    }

    IEnumerator Wait()
    {
        yield return new WaitForSeconds(0.5f);

        if(isRun)
        {
            // Spawning stops at slot 5: count 4 calls Init(5), the last cake.
            if(count<=4)
            {
                Init(count + 1);
            }
        }

    }

    IEnumerator WaitForStart()
    {
        yield return new WaitForSeconds(0.3f);
        isRun = true;
    }

    IEnumerator WaitForFailed()
    {
        yield return new WaitForSeconds(1f);
        GameEventManager.TriggerGameOver();
        DataManager.Instance.FailIntroduce = "箱子太大了";
    }

    IEnumerator WaitForSuccess()
    {
        yield return new WaitForSeconds(1f);
        GameEventManager.TriggerGameFinish();
    }

    public void GetScole()
    {
        GameObject temp = Instantiate(scole) as GameObject;
        temp.transform.parent = cakeParent.transform;
        temp.transform.position = new Vector3(0, 2, -0.1f);
        // Shows the final cake's percentage. The finish event fires 1 s later, and GameFinish
        // saves the same scale[5].
        temp.transform.FindChild("scale").GetComponent<tk2dTextMesh>().text = scale[5].ToString() + "%";
        StartCoroutine(WaitForSuccess());
    }

    public void GameFinish()
    {
        DataManager.Instance.SaveScore(scale[5]);
    }
}
