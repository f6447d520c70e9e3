/*
 * Runs a timed round where the player taps, in order from 1 to 15, the button under the line whose
 * bottom octopus shows the next number. Start spawns fifteen numbered octopus prefabs with random
 * sprites and stacks them five per line. A correct tap sends a hand down that line, which takes
 * the bottom octopus and slides the line down one slot; a wrong tap or an empty line ends the
 * round with a fail animation. Input and the timer stay locked until the GameStart event clears
 * the flags, and reaching 8 seconds fails the round. A win saves the elapsed time as the score; a
 * fail stores a fail text that the GameOver handler hands to DataManager.
 */
using UnityEngine;
using System.Collections;

public class BarBecue : MonoBehaviour {

    public tk2dSprite bg1;
    public tk2dSprite bg2;

    public GameObject octopus;

    public GameObject line1;
    public GameObject line2;
    public GameObject line3;
    public GameObject hand1;
    public GameObject hand2;
    public GameObject hand3;
    public GameObject fail1;
    public GameObject fail2;
    public tk2dTextMesh timee;
    public tk2dUIItem button1;
    public tk2dUIItem button2;
    public tk2dUIItem button3;
    public AudioClip fireSound;
    public AudioClip ClickWrong;
    /// <summary>
    /// Octopi placed on each line so far during Start; each count also picks the height of that
    /// line's next slot, and every line ends with exactly five.
    /// </summary>
    private int line1nub;
    private int line2nub;
    private int line3nub;
    private int chooseline;
    private int choosecolor;

    /// <summary>
    /// Number the next correct tap must match; it starts at 1, and reaching 16 means all fifteen
    /// taps were made.
    /// </summary>
    private int currentnub;
    /// <summary>
    /// Elapsed seconds, advanced in Update only while hasover is false, and saved as the score on a
    /// win.
    /// </summary>
    private float time = 0;
    /// <summary>
    /// While true, the timer stops and no win can start; Start, wingame and both fail paths set it,
    /// and only GameStart clears it.
    /// </summary>
    private bool hasover = false;

    /// <summary>
    /// While true, button taps are ignored; it is set and cleared at the same points as hasover.
    /// </summary>
    private bool lockbutton = false;

    /// <summary>
    /// Fail text chosen by whichever fail path ended the round, read when GameOver fires.
    /// </summary>
    private string failintroduce;

    /// <summary>
    /// OnDisable removes exactly these handlers. The events are reached through the type name, so
    /// handlers left attached would keep calling this component after it is disabled.
    /// </summary>
    void OnEnable()
    {
        button1.OnDown += button1click;
        button2.OnDown += button2click;
        button3.OnDown += button3click;

        GameEventManager.GameStart += GameStart;
        GameEventManager.GameOver += GameOver;

        SoundManager.instance.PlayGameSound(fireSound);
    }

    void OnDisable()
    {
        button1.OnDown -= button1click;
        button2.OnDown -= button2click;
        button3.OnDown -= button3click;

        GameEventManager.GameStart -= GameStart;
        GameEventManager.GameOver -= GameOver;

        SoundManager.instance.StopGameSound();
    }

    /// <summary>
    /// Unlocks play and starts an endless cross-fade made of two ping-pong tweens in opposite
    /// phase: while bg1 fades from opaque to alpha 0.1 over 2 seconds, bg2 rises from 0.1 to
    /// opaque, and then they swap.
    /// </summary>
    void GameStart()
    {
        hasover = false;
        lockbutton = false;

        Hashtable hsbg1tween = new Hashtable();
        hsbg1tween.Add("looptype", iTween.LoopType.pingPong);
        hsbg1tween.Add("from", new Color(1,1,1,1));
        hsbg1tween.Add("to", new Color(1, 1, 1, 0.1f));
        hsbg1tween.Add("time", 2);
        hsbg1tween.Add("onupdate", "ChangeColor");
        iTween.ValueTo(gameObject, hsbg1tween);

        Hashtable hsbg1tween2 = new Hashtable();
        hsbg1tween2.Add("looptype", iTween.LoopType.pingPong);
        hsbg1tween2.Add("from", new Color(1, 1, 1, 0.1f));
        hsbg1tween2.Add("to", new Color(1, 1, 1, 1));
        hsbg1tween2.Add("time", 2);
        hsbg1tween2.Add("onupdate", "ChangeColor2");
        iTween.ValueTo(gameObject, hsbg1tween2);
    }

    void ChangeColor(Color ValueColor)
    {
        bg1.color = ValueColor;
    }

    void ChangeColor2(Color ValueColor)
    {
        bg2.color = ValueColor;
    }

    /// <summary>
    /// Copies the fail text, so fail_Timeout and fail_WrongNub must assign it before GameOver is
    /// raised.
    /// </summary>
    void GameOver()
    {
        DataManager.Instance.FailIntroduce = failintroduce;
    }

    /// <summary>
    /// Locks input and the timer until GameStart arrives, then lines up the three lines and builds
    /// the stacks.
    /// </summary>
    void Start()
    {
        lockbutton = true;
        hasover = true;

        // All three lines sit 3.8 units above button2 and keep their own x and z, so their bottom
        // slots share one height.
        line1.transform.position = new Vector3(line1.transform.position.x, button2.transform.position.y +3.8f, line1.transform.position.z);
        line2.transform.position = new Vector3(line2.transform.position.x, button2.transform.position.y + 3.8f, line2.transform.position.z);
        line3.transform.position = new Vector3(line3.transform.position.x, button2.transform.position.y + 3.8f, line3.transform.position.z);
        line1nub = 0;
        line2nub = 0;
        line3nub = 0;
        currentnub = 1;

        time = 0;

        // Numbers 1 to 15 are spawned in order, and each line fills from bottom to top. Numbers
        // therefore rise up every line, and the smallest number left is always at the bottom of
        // some line, so the whole sequence can be tapped.
        for (int i = 0 ; i < 15 ; i ++)
        {
            GameObject go_octopus = Instantiate(octopus) as GameObject;
            // The label is the prefab's first child; the button handlers compare against this same
            // text.
            go_octopus.transform.GetChild(0).transform.GetComponent<tk2dTextMesh>().text = (i + 1).ToString();
            // Random.Range with ints excludes the upper bound, so both picks are 1, 2 or 3.
            chooseline = Random.Range(1, 4);
            choosecolor = Random.Range(1, 4);
            switch (choosecolor)
            {
                case 1:
                    go_octopus.GetComponent<tk2dSprite>().SetSprite(5);
                    break;
                case 2:
                    go_octopus.GetComponent<tk2dSprite>().SetSprite(7);
                    break;
                case 3:
                    go_octopus.GetComponent<tk2dSprite>().SetSprite(9);
                    break;
            }
            if(chooseline == 1)
            {
                // A full line passes the octopus to the next line in the cycle 1, 2, 3. With 15
                // octopi and room for 5 per line, the third choice is reached only when the other
                // two are full, and it still has room then.
                if(line1nub < 5)
                {
                    go_octopus.transform.parent = line1.transform;
                    // Slots are 1.3 apart starting at -2.5, so counts 0 to 4 give y values of
                    // -2.5, -1.2, 0.1, 1.4 and 2.7.
                    go_octopus.transform.localPosition = new Vector3(0, -2.5f + line1nub * 1.3f, 0);
                    line1nub++;
                }
                else if (line2nub < 5)
                {
                    go_octopus.transform.parent = line2.transform;
                    go_octopus.transform.localPosition = new Vector3(0, -2.5f + line2nub * 1.3f, 0);
                    line2nub++;
                }
                else
                {
                    go_octopus.transform.parent = line3.transform;
                    go_octopus.transform.localPosition = new Vector3(0, -2.5f + line3nub * 1.3f, 0);
                    line3nub++;
                }
            }
            if (chooseline == 2)
            {
                if (line2nub < 5)
                {
                    go_octopus.transform.parent = line2.transform;
                    go_octopus.transform.localPosition = new Vector3(0, -2.5f + line2nub * 1.3f, 0);
                    line2nub++;
                }
                else if (line3nub < 5)
                {
                    go_octopus.transform.parent = line3.transform;
                    go_octopus.transform.localPosition = new Vector3(0, -2.5f + line3nub * 1.3f, 0);
                    line3nub++;
                    
                }
                else
                {
                    go_octopus.transform.parent = line1.transform;
                    go_octopus.transform.localPosition = new Vector3(0, -2.5f + line1nub * 1.3f, 0);
                    line1nub++;
                    
                }
            }
            if (chooseline == 3)
            {
                if (line3nub < 5)
                {
                    go_octopus.transform.parent = line3.transform;
                    go_octopus.transform.localPosition = new Vector3(0, -2.5f + line3nub * 1.3f, 0);
                    line3nub++;
                    
                }
                else if (line1nub < 5)
                {
                    go_octopus.transform.parent = line1.transform;
                    go_octopus.transform.localPosition = new Vector3(0, -2.5f + line1nub * 1.3f, 0);
                    line1nub++;
                    
                }
                else
                {
                    go_octopus.transform.parent = line2.transform;
                    go_octopus.transform.localPosition = new Vector3(0, -2.5f + line2nub * 1.3f, 0);
                    line2nub++;
                    
                }
            }
        } 
    }

    /// <summary>
    /// Shows the timer with two decimals while the round runs; an overshoot such as 8.01 is clamped
    /// back to 8.00 by fail_Timeout.
    /// </summary>
    void Update()
    {
        if (!hasover)
        {
            time += Time.deltaTime;
            timee.text = time.ToString("0.00");

            if (time >= 8)
            {
                fail_Timeout();
            }
        }
    }

    void button1click()
    {
        if (!lockbutton)
        {
            SoundManager.instance.PlayButtonSound();

            // An empty line can never hold the next number, so tapping it counts as a wrong tap.
            if (line1.transform.childCount == 0)
            {
                fail_WrongNub();
            }
            else if (line1.transform.GetChild(0).transform.GetChild(0).GetComponent<tk2dTextMesh>().text == currentnub.ToString())
            {
                handani(hand1, line1);
            }
            else
            {
                fail_WrongNub();

                // The fail sprites follow the tapped octopus's sprite: 5 gives 15 and 16, 7 gives
                // 17 and 13, and 9 gives 1 and 14.
                if (line1.transform.GetChild(0).GetComponent<tk2dSprite>().spriteId == 5)
                {
                    fail1.GetComponent<tk2dSprite>().SetSprite(15);
                    fail2.GetComponent<tk2dSprite>().SetSprite(16);
                }
                else if (line1.transform.GetChild(0).GetComponent<tk2dSprite>().spriteId == 7)
                {
                    fail1.GetComponent<tk2dSprite>().SetSprite(17);
                    fail2.GetComponent<tk2dSprite>().SetSprite(13);
                }
                else if (line1.transform.GetChild(0).GetComponent<tk2dSprite>().spriteId == 9)
                {
                    fail1.GetComponent<tk2dSprite>().SetSprite(1);
                    fail2.GetComponent<tk2dSprite>().SetSprite(14);
                }
            }

            // Every accepted tap is counted, right or wrong. If the fifteenth tap is wrong,
            // fail_WrongNub has already set hasover, so currentnub reaching 16 starts no win.
            currentnub++; 

            if(currentnub == 16 && !hasover)
            {
                StartCoroutine(wingame());
            }
        }
    }

    void button2click()
    {
        if (!lockbutton)
        {
            SoundManager.instance.PlayButtonSound();

            if (line2.transform.childCount == 0)
            {
                fail_WrongNub();
            }
            else if (line2.transform.GetChild(0).transform.GetChild(0).GetComponent<tk2dTextMesh>().text == currentnub.ToString())
            {
                handani(hand2, line2);
            }
            else
            {
                fail_WrongNub();

                if (line2.transform.GetChild(0).GetComponent<tk2dSprite>().spriteId == 5)
                {
                    fail1.GetComponent<tk2dSprite>().SetSprite(15);
                    fail2.GetComponent<tk2dSprite>().SetSprite(16);
                }
                else if (line2.transform.GetChild(0).GetComponent<tk2dSprite>().spriteId == 7)
                {
                    fail1.GetComponent<tk2dSprite>().SetSprite(17);
                    fail2.GetComponent<tk2dSprite>().SetSprite(13);
                }
                else if (line2.transform.GetChild(0).GetComponent<tk2dSprite>().spriteId == 9)
                {
                    fail1.GetComponent<tk2dSprite>().SetSprite(1);
                    fail2.GetComponent<tk2dSprite>().SetSprite(14);
                }
            }

            currentnub++;

            if (currentnub == 16 && !hasover)
            {
                StartCoroutine(wingame());
            }
        }
    }

    void button3click()
    {
        if (!lockbutton)
        {
            SoundManager.instance.PlayButtonSound();

            if (line3.transform.childCount == 0)
            {
                fail_WrongNub();
            }
            else if (line3.transform.GetChild(0).transform.GetChild(0).GetComponent<tk2dTextMesh>().text == currentnub.ToString())
            {
                handani(hand3, line3);
            }
            else
            {
                fail_WrongNub();

                if (line3.transform.GetChild(0).GetComponent<tk2dSprite>().spriteId == 5)
                {
                    fail1.GetComponent<tk2dSprite>().SetSprite(15);
                    fail2.GetComponent<tk2dSprite>().SetSprite(16);
                }
                else if (line3.transform.GetChild(0).GetComponent<tk2dSprite>().spriteId == 7)
                {
                    fail1.GetComponent<tk2dSprite>().SetSprite(17);
                    fail2.GetComponent<tk2dSprite>().SetSprite(13);
                }
                else if (line3.transform.GetChild(0).GetComponent<tk2dSprite>().spriteId == 9)
                {
                    fail1.GetComponent<tk2dSprite>().SetSprite(1);
                    fail2.GetComponent<tk2dSprite>().SetSprite(14);
                }
            }

            currentnub++;

            if (currentnub == 16 && !hasover)
            {
                StartCoroutine(wingame());
            }
        }
    }

    /// <summary>
    /// Drops the hand from y 7.7 to y 1 in 0.05 seconds, just in front of this object in z, then
    /// calls HandBack with that hand; the octopus is taken in HandBack.
    /// </summary>
    void handani(GameObject hand, GameObject line)
    {
        hand.transform.position = new Vector3(hand.transform.position.x, 7.7f,transform.position.z - 0.01f);
        hand.GetComponent<tk2dSprite>().SetSprite(12);
        Hashtable hthand1 = new Hashtable();
        hthand1.Add("easeType", iTween.EaseType.linear);
        hthand1.Add("time", 0.05f);
        hthand1.Add("position", new Vector3(hand.transform.position.x, 1, transform.position.z - 0.01f));
        hthand1.Add("oncomplete", "HandBack");
        hthand1.Add("oncompletetarget", this.gameObject);
        hthand1.Add("oncompleteparams", hand);
        iTween.MoveTo(hand.gameObject, hthand1);
    }

    /// <summary>
    /// Moves the matching line's bottom octopus onto the hand and slides the line down 1.3 over 0.1
    /// seconds so the next octopus fills the bottom slot. Reparenting removes the octopus from the
    /// line's children at once, so the next tap's GetChild(0) already sees the next octopus.
    /// </summary>
    void HandBack(GameObject hand)
    {
        if(hand == hand1)
        {
            line1.transform.GetChild(0).parent = hand.transform;           
            Hashtable hshandback = new Hashtable();
            hshandback.Add("easeType", iTween.EaseType.linear);
            hshandback.Add("time", 0.1f);
            hshandback.Add("amount", new Vector3(0,-1.3f,0));
            iTween.MoveAdd(line1, hshandback);
        }
        else if(hand == hand2)
        {
            line2.transform.GetChild(0).parent = hand.transform;    
            Hashtable hshandback = new Hashtable();
            hshandback.Add("easeType", iTween.EaseType.linear);
            hshandback.Add("time", 0.1f);
            hshandback.Add("amount", new Vector3(0, -1.3f, 0));
            iTween.MoveAdd(line2, hshandback);
        }
        else if (hand == hand3)
        {
            line3.transform.GetChild(0).parent = hand.transform;    
            Hashtable hshandback = new Hashtable();
            hshandback.Add("easeType", iTween.EaseType.linear);
            hshandback.Add("time", 0.1f);
            hshandback.Add("amount", new Vector3(0, -1.3f, 0));
            iTween.MoveAdd(line3, hshandback);
        }

        // Removes the hand's first child, which is the octopus just taken when the hand holds
        // nothing else. Then it lifts the hand back to 7.7 over 0.2 seconds, and handpic restores
        // sprite 12 at the end.
        Destroy(hand.transform.GetChild(0).gameObject);
        hand.GetComponent<tk2dSprite>().SetSprite(11);
        Hashtable hthandback1 = new Hashtable();
        hthandback1.Add("easeType", iTween.EaseType.linear);
        hthandback1.Add("time", 0.2f);
        hthandback1.Add("position", new Vector3(hand.transform.position.x, 7.7f, transform.position.z - 0.01f));
        hthandback1.Add("oncomplete", "handpic");
        hthandback1.Add("oncompletetarget", this.gameObject);
        hthandback1.Add("oncompleteparams", hand);
        iTween.MoveTo(hand.gameObject, hthandback1);
    }

    void handpic(GameObject hand)
    {
        hand.GetComponent<tk2dSprite>().SetSprite(12);
    }

    /// <summary>
    /// Locks the round at once so time keeps its finishing value, then after 0.5 seconds raises
    /// GameFinish and saves that time as the score.
    /// </summary>
    IEnumerator wingame()
    {
        print("赢了");
        hasover = true;
        lockbutton = true;
        yield return new WaitForSeconds(0.5f);
        GameEventManager.TriggerGameFinish();
        DataManager.Instance.SaveScore(time);
    }

    /// <summary>
    /// Shows exactly 8.00 rather than the frame's overshoot and raises GameOver at once.
    /// </summary>
    void fail_Timeout()
    {
        time = 8;
        timee.text = time.ToString("0.00");
        failintroduce = "手太慢啦";
        hasover = true;
        lockbutton = true;
        print("超时了");
        GameEventManager.TriggerGameOver();
    }

    /// <summary>
    /// Stops the round at once but raises GameOver only after the fail animation. fail1 grows to
    /// 1.5 over 0.3 s, fail2out shrinks it after 0.2 s and shows fail2 0.1 s later, and waitover
    /// fires 1 s after that, about 1.3 s in all.
    /// </summary>
    void fail_WrongNub()
    {
        SoundManager.instance.PlayAudioClip(ClickWrong);

        failintroduce = "选错喽！";
        print("点错了");
        fail1.SetActive(true);
        iTween.ScaleTo(fail1, new Vector3(1.5f, 1.5f, 1), 0.3f);
        StartCoroutine(fail2out());

        hasover = true;
        lockbutton = true;
    }
    IEnumerator fail2out()
    {
        yield return new WaitForSeconds(0.2f);
        iTween.ScaleTo(fail1, new Vector3(1f, 1f, 1), 0.3f);
        yield return new WaitForSeconds(0.1f);           
        fail2.SetActive(true);
        iTween.ScaleTo(fail2, new Vector3(1, 1, 1), 0.3f);
        StartCoroutine(waitover());
    }

    IEnumerator waitover()
    {
        yield return new WaitForSeconds(1f);
        GameEventManager.TriggerGameOver();
    }
    
}
