/*
 * Runs a sorting game in which a stack of sheets, each showing one of three sprites, moves down,
 * and each button press must match the front sheet. Start positions the stack, the box and the
 * character relative to button2 and builds four sheets. Usingpaper compares a press with the first
 * child of allpapers, sends that sheet away, adds a new one at the back and enlarges the next.
 * Wrong presses only lock input for 0.4 s, so they cost time, and GameFinish saves the elapsed
 * time as the score.
 */
using UnityEngine;
using System.Collections;

public class ChoosePaper : MonoBehaviour {
    public tk2dUIItem button1;
    public tk2dUIItem button2;
    public tk2dUIItem button3;
    public GameObject allpapers;
    public GameObject paper;
    public GameObject PaperBox;
    public tk2dTextMesh timetext;
    public GameObject boy;
    public GameObject BG_Gai;
    public AudioClip WrongSound;

    private Vector3 CreatePos;

    private int TotalNum;

    private bool hasstart;
    private bool lockbutton;

    private string endintroduce;

    private int papernub;
    private float time;


    private GameObject obj;

    void OnEnable()
    {
        // OnDown reacts on press rather than on release.
        this.button1.OnDown += this.buttonclick1;
        this.button2.OnDown += this.buttonclick2;
        this.button3.OnDown += this.buttonclick3;

        GameEventManager.GameStart += GameStart;
        GameEventManager.GameOver += GameOver;
        GameEventManager.GameFinish += GameFinish;
    }

    void OnDisable()
    {
        this.button1.OnDown -= this.buttonclick1;
        this.button2.OnDown -= this.buttonclick2;
        this.button3.OnDown -= this.buttonclick3;

        GameEventManager.GameStart -= GameStart;
        GameEventManager.GameOver -= GameOver;
        GameEventManager.GameFinish -= GameFinish;
    }

    void Start()
    {
        // With papernub starting at 1, the win comes after 39 correct presses.
        TotalNum = 40;
        hasstart = false;
        lockbutton = true;
        papernub = 1;

        // New sheets spawn 7 units above button2.
        CreatePos = new Vector3(0, (button2.transform.position.y + 6 + 1), -0.02f);
        PaperBox.transform.position = CreatePos + new Vector3(-0.6f,0.3f,0.01f);

        boy.transform.position = new Vector3(boy.transform.position.x, (button2.transform.position.y + 3), boy.transform.position.z);

        InitCreate();


    }

    /// <summary>
    /// Each pass shifts the container down 1.2 before adding a sheet at CreatePos, so earlier
    /// sheets end lower. Child 0, the current sheet, sits 3.6 below CreatePos and the fourth sheet
    /// sits at CreatePos.
    /// </summary>
    private void InitCreate()
    {
        for (int i = 0; i < 4; i++)
        {
            allpapers.transform.Translate(new Vector3(0, -1.2f, 0));
            // Gives 1 to 3, mapped to sprite ids 5 to 7, the same ids the buttons pass to
            // Usingpaper.
            int random = Random.Range(1, 4);

            GameObject clone = Instantiate(paper, CreatePos, Quaternion.identity) as GameObject;
            clone.transform.parent = allpapers.transform;
            switch (random)
            {
                case 1:
                    clone.GetComponent<tk2dSprite>().SetSprite(5);
                    break;
                case 2:
                    clone.GetComponent<tk2dSprite>().SetSprite(6);
                    break;
                case 3:
                    clone.GetComponent<tk2dSprite>().SetSprite(7);
                    break;
            }
        }
        iTween.ScaleTo(allpapers.transform.GetChild(0).gameObject, new Vector3(1.5f, 1.5f, 1), 0.3f);

    }

    void Update()
    {
        if (hasstart)
        {
            time += Time.deltaTime;
            timetext.text = time.ToString("N");
        }
    }

    void GameStart()
    {
        lockbutton = false;
        hasstart = true;
    }

    void GameFinish()
    {
        DataManager.Instance.SaveScore(time);
    }

    void GameOver()
    {
        DataManager.Instance.FailIntroduce = endintroduce;
    }
    private void buttonclick1()
    {
        if (!lockbutton )
        {
            Usingpaper(5);
        }
    }
    private void buttonclick2()
    {
        if (!lockbutton)
        {
            Usingpaper(6);
        }
    }
    private void buttonclick3()
    {
        if (!lockbutton)
        {
            Usingpaper(7);
        }
    }


    private void Usingpaper(int spritid)
    {
        SoundManager.instance.PlayButtonSound();
        StartCoroutine(ShakePaperBox());
        

        // Child 0 is always the current sheet, because new sheets are appended as the last child.
        if (allpapers.transform.GetChild(0).GetComponent<tk2dSprite>().spriteId == spritid)
        {
            // Runs before the current sheet is detached; the new sheet is appended at the end, so
            // child 0 stays the same here.
            initpaper();
            papernub++;

            obj = allpapers.transform.GetChild(0).gameObject;
            // Moving the sheet out of allpapers makes the next sheet child 0 and stops this one
            // from following the container's moves.
            obj.transform.parent = this.transform;
            Hashtable args = new Hashtable();
            args.Add("easeType", iTween.EaseType.linear);
            args.Add("time", 0.1f);
            // DestroySelf deletes this sheet when its own tween ends, even if a later correct press
            // inside 0.1 seconds has replaced obj.
            args.Add("oncomplete", "DestroySelf");
            args.Add("oncompletetarget", this.gameObject);
            args.Add("oncompleteparams", obj);
            args.Add("amount", new Vector3(0, -5, 0));

            iTween.MoveAdd(obj, args);

            // After the final correct press allpapers has no children, so this check keeps
            // GetChild(0) from running on an empty container.
            if (papernub < (TotalNum))
            {
                iTween.ScaleTo(allpapers.transform.GetChild(0).gameObject, new Vector3(1.5f, 1.5f, 1), 0.3f);
            }
            if (papernub >= (TotalNum))
            {
                wingame();
            }

        }
        else
        {
            choosewrong();
        }

    }

    private void DestroySelf(GameObject sheet)
    {
        Destroy(sheet);
    }


    /// <summary>
    /// Moves the lid down 0.1, then 0.08 s later back up 0.1, so it ends where it started.
    /// </summary>
    private IEnumerator ShakePaperBox()
    {
        iTween.MoveAdd(BG_Gai, new Vector3(0, -0.1f, 0), 0.1f);
        yield return new WaitForSeconds(0.08f);
        iTween.MoveAdd(BG_Gai, new Vector3(0, 0.1f, 0), 0.1f);
    }

    /// <summary>
    /// Adds a sheet only while papernub is below 36, that is on presses 1 to 35, which gives 39
    /// sheets with the initial four. On press 37 the stack instead shifts down 0.8.
    /// </summary>
    private void initpaper()
    {
        if (papernub < (TotalNum - 4))
        {
            Hashtable args = new Hashtable();
            args.Add("easeType", iTween.EaseType.linear);
            args.Add("time", 0.05f);
            args.Add("amount", new Vector3(0, -1.2f, 0));
            iTween.MoveAdd(allpapers, args);

            int random = Random.Range(1, 4);

            // Spawned 1.2 above CreatePos while the container slides down 1.2, so it lands in the
            // top slot.
            GameObject clone = Instantiate(paper, CreatePos + new Vector3(0, 1.2f, 0), Quaternion.identity) as GameObject;
            clone.transform.parent = allpapers.transform;
            switch (random)
            {
                case 1:
                    clone.GetComponent<tk2dSprite>().SetSprite(5);
                    break;
                case 2:
                    clone.GetComponent<tk2dSprite>().SetSprite(6);
                    break;
                case 3:
                    clone.GetComponent<tk2dSprite>().SetSprite(7);
                    break;
            }
        }
        else if (papernub == (TotalNum-3))
        {
            iTween.MoveAdd(allpapers, new Vector3(0, -0.8f, 0), 0.2f);
        }
    }
    /// <summary>
    /// A wrong press does not end the game; it swaps the character sprite and blocks input until
    /// backnormal runs 0.4 s later.
    /// </summary>
    private  void choosewrong()
    {
        SoundManager.instance.PlayAudioClip(WrongSound);

        boy.GetComponent<tk2dSprite>().SetSprite(4);
        lockbutton = true;
        StartCoroutine(backnormal());
    }

    private IEnumerator backnormal()
    {
        yield return new WaitForSeconds(0.4f);
        boy.GetComponent<tk2dSprite>().SetSprite(1);
        lockbutton = false;
    }

    private void wingame()
    {
        lockbutton = true;
        hasstart = false;
        boy.GetComponent<tk2dSprite>().SetSprite(3);
        print("你赢了");
        endintroduce = "totaltime" + time;

        StartCoroutine(waitwin());
    }

    private IEnumerator waitwin()
    {
        yield return new WaitForSeconds(1.0f);
        GameEventManager.TriggerGameFinish();
    }
	
	
}
