/*
 * Runs a picture-matching round. Start shuffles seven sprite numbers, and once GameStart sets
 * presscount to 1, Update hands one picture slot at a time to changepic, which steps that slot
 * through the shuffled sprites every changgerate frames. The first button press records the
 * position on show, and each later press must stop a slot on that same position; a match scores 10
 * down to 3 by how long it took. presscount both picks the active slot and counts progress, and
 * freebutton blocks presses for half a second after each one. Seven matches end the round through
 * wingame, and one mismatch ends it through fail_WrongPic.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ChoosePic : MonoBehaviour {

    public tk2dTextMesh tips;
    public tk2dTextMesh scoretext;
    /// <summary>
    /// Turned by -45 degrees on the pick and on each match, as the active slot moves on to the next
    /// picture.
    /// </summary>
    public GameObject allpic;

    /// <summary>
    /// Slots are used in this order: picture1, then picture8 down to picture2, one for each value
    /// of presscount from 1 to 8.
    /// </summary>
    public GameObject picture1;
    public GameObject picture2;
    public GameObject picture3;
    public GameObject picture4;
    public GameObject picture5;
    public GameObject picture6;
    public GameObject picture7;
    public GameObject picture8;

    public tk2dUIItem button;

    public AudioClip AddScoreSound;
    public AudioClip ChangeSound;
    public AudioClip WrongSound;

    /// <summary>
    /// 0 until GameStart, so nothing cycles before then; 1 during the pick, 2 to 8 during the seven
    /// matches, and 9 after the last match, when Update stops calling changepic.
    /// </summary>
    private int presscount;

    /// <summary>
    /// Holds 1..7 in shuffled order; sprite names are "a" plus one of these values.
    /// </summary>
    private int[] picorder;
    /// <summary>
    /// Counted in frames, not seconds. It starts at 50 and drops by 5 on each accepted press, so
    /// the pick runs at 45 and the seventh match runs at 15.
    /// </summary>
    private int changgerate;
    private int ratecount;
    /// <summary>
    /// Position in picorder of the sprite to show next. changepic advances it past the sprite it
    /// just set, wrapping 6 back to 0.
    /// </summary>
    private int nowpicindex;
    private string choosedpicname;
    private bool isover;
    /// <summary>
    /// Seconds spent in changepic since the pick or the last match. It only grows while a slot is
    /// cycling and isover is false.
    /// </summary>
    private float cliptime;
    private int score;
    /// <summary>
    /// Sum of match scores, at most 7 × 10 = 70, saved on GameFinish.
    /// </summary>
    private int totalscore;

    /// <summary>
    /// Stays null unless the round fails or is won; GameOver passes it on as it is.
    /// </summary>
    private string failintroduce;

    void OnEnable()
    {
        // Each handler added here is removed in OnDisable, so events raised while this object is
        // disabled do not reach it.
        button.OnClick += buttonclick;
        GameEventManager.GameStart += GameStart;
        GameEventManager.GameOver += GameOver;
        GameEventManager.GameFinish += GameFinish;

    }

    void OnDisable()
    {
        button.OnClick -= buttonclick;
        GameEventManager.GameStart -= GameStart;
        GameEventManager.GameOver -= GameOver;
        GameEventManager.GameFinish -= GameFinish;
    }

    void GameStart()
    {
        // Start switches the button off. It comes on only here, and presscount = 1 starts the
        // cycling in Update.
        button.enabled = true;
        presscount = 1;
    }

    void GameFinish()
    {
        DataManager.Instance.SaveScore(totalscore);
        
    }

    void GameOver()
    {
        DataManager.Instance.FailIntroduce = failintroduce;
    }

    void Start()
    {
        
        button.enabled = false;


        score = 0;
        cliptime = 0f;
        totalscore = 0;
        isover = false;
        nowpicindex = 0;
        tips.text = "选择你喜欢的图片";
        changgerate = 50;
        ratecount = 0;
        // Partial Fisher-Yates draw: each pass picks one remaining value from picsleft and removes
        // it, so picorder gets all seven with no duplicate.
        picorder = new int[7];
        List<int> picsleft=new List<int>();
        for (int i = 1;i < 8; i++)
        {
            picsleft.Add(i);
        }
        for(int i=0;i<picorder.Length;i++)
        {
            // The int Range excludes its upper bound, so index stays within the entries left in
            // picsleft: 7 on the first pass and 1 on the last.
            int index = Random.Range(0, (picorder.Length - i));
            picorder[i] = picsleft[index];
            picsleft.RemoveAt(index);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // At most one branch matches per frame, and presscount values outside 1..8 leave every
        // slot still.
        if (presscount == 1)
        {
            changepic(picture1);
        }
        if (presscount == 2)
        {
            changepic(picture8);
        }
        if (presscount == 3)
        {
            changepic(picture7);
        }
        if (presscount == 4)
        {
            changepic(picture6);
        }
        if (presscount == 5)
        {
            changepic(picture5);
        }
        if (presscount == 6)
        {
            changepic(picture4);
        }
        if (presscount == 7)
        {
            changepic(picture3);
        }
        if (presscount == 8)
        {
            changepic(picture2);
        }
    }

    void changepic(GameObject pic)
    {
        if (!isover)
        {
            // Time is added every frame, but the sprite changes only when ratecount reaches
            // changgerate. For example, at 50 and 60 fps a change comes about every 0.83 s.
            cliptime += Time.deltaTime;
            ratecount++;
            if (ratecount >= changgerate)
            {

                pic.GetComponent<tk2dSprite>().SetSprite("a" + picorder[nowpicindex]);
                nowpicindex++;
                if (nowpicindex > 6)
                {
                    nowpicindex = 0;
                }
                ratecount = 0;
                SoundManager.instance.PlayAudioClip(ChangeSound);
            }
        }
    }

    void buttonclick()
    {
        // Each press locks the button for 0.5 s through freebutton, which leaves it off if the
        // round has ended by then.
        button.enabled = false;
        StartCoroutine(freebutton());

        if (presscount == 1)
        {
            presscount++;
            changgerate -= 5;
            // nowpicindex already points one past the sprite on show, so stepping back one, with 0
            // wrapping to 6, gives the position on show. For example, if picorder[3] is on screen,
            // nowpicindex is 4 and becomes 3.
            if (nowpicindex > 0)
            {
                nowpicindex--;
            }
            else
            {
                nowpicindex = 6;
            }
            // This stores "a"+index, not "a"+picorder[index], so the later match compares shuffle
            // positions, not sprite names.
            choosedpicname = "a" + nowpicindex;
            // The first match is timed from this pick, as each later one is from the last match.
            cliptime = 0f;

            // Each new slot starts its cycle at a random position from 0 to 6.
            nowpicindex = UnityEngine.Random.Range(0, 7);
            iTween.RotateAdd(allpic, new Vector3(0f, 0f, -45f), 0.3f);
            tips.text = "选择相同图片";
            Destroy(tips.gameObject, 3f);
        }
        else if (presscount > 1)
        {
            // Same step back as on the pick. Since picorder holds no duplicate, equal positions
            // also mean the same sprite.
            if (nowpicindex > 0)
            {
                nowpicindex--;
            }
            else
            {
                nowpicindex = 6;
            }
            if ("a" + nowpicindex != choosedpicname)
            {
                fail_WrongPic();
            }
            else
            {
                presscount++;

                nowpicindex = UnityEngine.Random.Range(0, 7);

                // Bands one second wide after the first two: 1.5 s scores 10, 2.5 s scores 9, 7.9
                // s scores 4, and 8 s or more scores 3.
                if (cliptime < 2f)
                {
                    score = 10;
                    totalscore += score;
                }

                else if (cliptime < 3f)
                {
                    score = 9;
                    totalscore += score;
                }

                else if (cliptime < 4f)
                {
                    score = 8;
                    totalscore += score;
                }
                else if (cliptime < 5f)
                {
                    score = 7;
                    totalscore += score;
                }
                else if (cliptime < 6f)
                {
                    score = 6;
                    totalscore += score;
                }
                else if (cliptime < 7f)
                {
                    score = 5;
                    totalscore += score;
                }
                else if (cliptime < 8f)
                {
                    score = 4;
                    totalscore += score;
                }
                else
                {
                    score = 3;
                    totalscore += score;
                }

                SoundManager.instance.PlayAudioClip(AddScoreSound);
                scoretext.text = "+" + score;
                scoretext.gameObject.SetActive(true);
                iTween.MoveAdd(scoretext.gameObject, new Vector3(0f, 1f, 0f), 0.5f);
                // resettextpos hides the +score label after 0.6 s and puts it back where the next
                // MoveAdd starts from.
                StartCoroutine(resettextpos());

                // cliptime restarts for the next match. score is only used for the label above.
                score = 0;
                cliptime = 0f;
                changgerate -= 5;
                iTween.RotateAdd(allpic, new Vector3(0f, 0f, -45f), 0.3f);


                // presscount reaches 9 only after the seventh match.
                if (presscount > 8)
                {
                    wingame();
                }
            }
        }

    }

    IEnumerator freebutton()
    {
        yield return new WaitForSeconds(0.5f);
        if (!isover)
        {
            button.enabled = true;
        }
    }

    IEnumerator resettextpos()
    {
        yield return new WaitForSeconds(0.6f);
        scoretext.gameObject.SetActive(false);
        // Fixed reset point, with z 0.2 less than this object's z.
        scoretext.transform.position = new Vector3(1f, -2f, transform.position.z - 0.2f);
    }
    void fail_WrongPic()
    {
        SoundManager.instance.PlayAudioClip(WrongSound);
        print("选错图片了,分数" + totalscore);
        failintroduce = "图片不一样哦";
        // isover freezes changepic, so the slot stops changing, and keeps freebutton from turning
        // the button back on.
        isover = true;
        StartCoroutine(waitover());
    }

    /// <summary>
    /// The button is switched off again, and GameOver is raised 1 s after the wrong press.
    /// </summary>
    IEnumerator waitover()
    {
        button.enabled = false;
        yield return new WaitForSeconds(1f);
        GameEventManager.TriggerGameOver();
    }

    /// <summary>
    /// Raises GameFinish at once, so the GameFinish handler saves totalscore from all seven
    /// matches.
    /// </summary>
    void wingame()
    {
        isover = true;
        button.enabled = false;
        print("你赢了,总分"+ totalscore);
        failintroduce = "total score" + totalscore;
        GameEventManager.TriggerGameFinish();
    }


}
