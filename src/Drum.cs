/*
 * Runs a drumming round. The player must land exactly 24 taps, alternating sides within each
 * stage, on halves of the screen within 10 seconds of open play. change_stage moves the drum
 * through four placements. For each one it opens input (lockbutton false) and the timer (hasstart
 * true), and it closes both during the 0.2 s moves between placements. Update reads each click,
 * picks the halves that count for the current stage and hands valid taps to hitokay, which counts
 * down hitnub and starts wingame at zero. A tap past zero or a timer over 10 s fails the round,
 * and the elapsed time is saved on GameFinish.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Drum : MonoBehaviour
{
    public tk2dTextMesh hitnubtext;
    public tk2dTextMesh timetext;
    public GameObject wholedrum;
    public GameObject leftdrumstick;
    public GameObject rightdrumstick;
    public GameObject realdrum;

    /// <summary>
    /// Taps still needed, starting at 24; below zero means an over-hit.
    /// </summary>
    private int hitnub;
    /// <summary>
    /// Seconds of open play only. It does not grow during the locked moves between stages, and it
    /// is capped at 10.
    /// </summary>
    private float time;
    private bool hasstart;
    /// <summary>
    /// While true, clicks are ignored in Update.
    /// </summary>
    private bool lockbutton;
    private string failintroduce;
    /// <summary>
    /// Placement 1 to 4, which chooses the halves that count in Update. change_stage raises it at
    /// each move.
    /// </summary>
    private int stage;
    private Vector3 mousepos;
    /// <summary>
    /// Set from hitokay's isleft: true after taps that move rightdrumstick and false after taps
    /// that move leftdrumstick. Within a stage, the next tap must be on the other side.
    /// </summary>
    private bool touchleft;
    /// <summary>
    /// False until the first tap of a stage, and while false either side is accepted. change_stage
    /// clears it at each move.
    /// </summary>
    private bool hastouch;
    /// <summary>
    /// Set once, so change_stage starts at most once.
    /// </summary>
    private bool hasstaged;

    void OnEnable()
    {
        GameEventManager.GameStart += GameStart;
        GameEventManager.GameOver += GameOver;
        GameEventManager.GameFinish += GameFinish;
    }
    void OnDisable()
    {
        GameEventManager.GameStart -= GameStart;
        GameEventManager.GameOver -= GameOver;
        GameEventManager.GameFinish -= GameFinish;
    }

    void GameStart()
    {
        // Start begins the stages; the GameStart event after ready-go must not run a second set
        // beside them.
        if (hasstaged) return;
        hasstaged = true;
        // Started by name so that StopCoroutine("change_stage") in wingame and fail_overhit can
        // stop it; the string form of StopCoroutine only stops coroutines started by string.
        StartCoroutine("change_stage");
    }

    void GameFinish()
    {
        // Saves the open-play seconds counted until wingame cleared hasstart.
        DataManager.Instance.SaveScore(time);

    }

    void GameOver()
    {
        DataManager.Instance.FailIntroduce = failintroduce;
    }

    void Start()
    {
        // Input and timer stay off until change_stage opens the first stage 0.2 s in.
        lockbutton = true;
        hasstart = false;
        stage =1;
        hitnub = 24;
        hitnubtext.text = hitnub.ToString();
        timetext.text = time.ToString("N2");
        // The stage sequence starts here, not on the GameStart event.
        GameStart();
    }

    /// <summary>
    /// Each stage follows the same pattern. A 0.2 s iTween move brings the drum in, input and timer
    /// then stay open for 1.6, 1.5 or 1.6 s, and a 0.2 s move takes it out with input locked,
    /// hastouch cleared and stage advanced. Open play across the first three stages totals 4.7 s,
    /// so stage 4, which has no closing step, keeps up to 5.3 s of the 10 s budget.
    /// </summary>
    IEnumerator change_stage()
    {
        iTween.MoveBy(wholedrum, new Vector3(0, 7, 0), 0.2f);
        yield return new WaitForSeconds(0.2f);
        hasstart = true;
        lockbutton = false;
     
        yield return new WaitForSeconds(1.6f);
        iTween.MoveBy(wholedrum, new Vector3(0, 9, 0), 0.2f);
        hasstart = false;
        lockbutton = true;
        hastouch = false;
        stage++;
        yield return new WaitForSeconds(0.2f);
        // Between stages the drum is placed directly and then slid in: stage 2 at (-5, 0) turned
        // -90 degrees, stage 3 at (5, 0) turned 90 degrees, and stage 4 at (0, 7) turned 180
        // degrees.
        wholedrum.transform.eulerAngles = new Vector3(0, 0, -90);
        wholedrum.transform.position = new Vector3(-5, 0, -0.01f);
        iTween.MoveBy(wholedrum, new Vector3(0, 5.8f, 0), 0.2f);
        hasstart = true;
        lockbutton = false;
        yield return new WaitForSeconds(1.5f);
        iTween.MoveBy(wholedrum, new Vector3(0, 5.8f, 0), 0.2f);
        hasstart = false;
        lockbutton = true;
        hastouch = false;
        stage++;
        
        yield return new WaitForSeconds(0.2f);
        wholedrum.transform.position = new Vector3(5, 0, -0.01f);
        wholedrum.transform.eulerAngles = new Vector3(0, 0, 90);
        iTween.MoveBy(wholedrum, new Vector3(0, 6, 0), 0.2f);
        hasstart = true;
        lockbutton = false;
        yield return new WaitForSeconds(1.6f);
        iTween.MoveBy(wholedrum, new Vector3(0, 3, 0), 0.2f);
        hasstart = false;
        lockbutton = true;
        hastouch = false;
        stage++;
        yield return new WaitForSeconds(0.2f);
        wholedrum.transform.position = new Vector3(0, 7, -0.01f);
        wholedrum.transform.eulerAngles = new Vector3(0, 0, 180);
        iTween.MoveBy(wholedrum, new Vector3(0, 7, 0), 0.2f);
        hasstart = true;
        lockbutton = false;


    }


    /// <summary>
    /// Squashes the stick to 0.9 and swells the drum to 1.1 over 0.3 s, then tweens both back to 1.
    /// </summary>
    IEnumerator hitstick(GameObject hitstick)
    {
        iTween.ScaleTo(hitstick, new Vector3(0.9f, 0.9f, 1f), 0.3f);
        iTween.ScaleTo(realdrum, new Vector3(1.1f, 1.1f, 1f), 0.3f);
        yield return new WaitForSeconds(0.3f);
        iTween.ScaleTo(realdrum, new Vector3(1f,1f,1f), 0.3f);
        iTween.ScaleTo(hitstick, new Vector3(1, 1, 1), 0.3f);

    }

    /// <summary>
    /// Counts one tap. Reaching 0 only starts wingame, which waits 0.5 s; a further tap in that
    /// window takes hitnub to -1 and fails at once.
    /// </summary>
    void hitokay(bool isleft,GameObject stick)
    {
        hitnub--;
        if (hitnub == 0)
        {
            StartCoroutine(wingame());
        }
        if (hitnub<0)
        {
            fail_overhit();
        }
        // The label updates on every tap, so an over-hit shows -1.
        hitnubtext.text = hitnub.ToString();
        hastouch = true;
        touchleft = isleft;
        StartCoroutine(hitstick(stick));
    }

    // Update is called once per frame
    void Update()
    {
        if (hasstart)
        {
            time += Time.deltaTime;
            timetext.text = time.ToString("N2");
            // Caps the shown time at 10.00 before failing.
            if (time > 10f)
            {
                time = 10f;
                timetext.text = time.ToString("N2");
                fail_timeout();
            }
        }
        if (Input.GetKeyDown(KeyCode.Mouse0)&&!lockbutton)
        {
            // World position of the click. Only its signs are used, so a click exactly on an axis
            // matches no half.
            mousepos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            if (stage == 1)//vertical -left right
            {
                if (!hastouch)
                {

                    // Stage 1 accepts only the lower half, split left and right by x. After the
                    // first tap, only the half opposite the last tap counts.
                    if (mousepos.y < 0 && mousepos.x < 0)
                    {
                        hitokay(false, leftdrumstick);
                    }
                    if (mousepos.y < 0 && mousepos.x > 0)
                    {
                        hitokay(true, rightdrumstick);
                    }
                }
                else
                {
                    if (mousepos.y < 0 && mousepos.x < 0 && touchleft==true)
                    {
                        hitokay(false, leftdrumstick);
                    }
                    if (mousepos.y < 0 && mousepos.x > 0 && touchleft==false)
                    {
                        hitokay(true, rightdrumstick);
                    }
                }


            }

           if (stage == 2)//horizontal -up down
            {
                if (!hastouch)
                {
                    // Stage 2 splits by y: the upper half moves leftdrumstick and the lower half
                    // moves rightdrumstick.
                    if (mousepos.y > 0)
                    {
                        hitokay(false, leftdrumstick);
                    }
                    if (mousepos.y < 0)
                    {
                        hitokay(true, rightdrumstick);

                    }
                }
                else
                {
                    if (mousepos.y > 0 && touchleft == true)
                    {
                        hitokay(false, leftdrumstick);
                    }
                    if (mousepos.y < 0 && touchleft == false)
                    {
                        hitokay(true, rightdrumstick);

                    }
                }

            }

            if (stage == 3)
            {
                if (!hastouch)
                {
                    // Stage 3 also splits by y but swaps the sides, so the lower half moves
                    // leftdrumstick.
                    if (mousepos.y < 0)
                    {
                        hitokay(false, leftdrumstick);
                    }
                    if (mousepos.y > 0)
                    {
                        hitokay(true, rightdrumstick);

                    }
                }
                else
                {
                    if (mousepos.y < 0 && touchleft == true)
                    {
                        hitokay(false, leftdrumstick);
                    }
                    if (mousepos.y > 0 && touchleft == false)
                    {
                        hitokay(true, rightdrumstick);

                    }
                }
               
            }

            if (stage == 4)
            {
                if (!hastouch)
                {
                    // Stage 4 splits by x with the right half moving leftdrumstick, the reverse of
                    // stage 1.
                    if (mousepos.x > 0)
                    {
                        hitokay(false, leftdrumstick);
                    }
                    if (mousepos.x < 0)
                    {
                        hitokay(true, rightdrumstick);

                    }
                }
                else
                {
                    if (mousepos.x > 0 && touchleft == true)
                    {
                        hitokay(false, leftdrumstick);
                    }
                    if (mousepos.x < 0 && touchleft == false)
                    {
                        hitokay(true, rightdrumstick);

                    }
                }

            }
        }
    }

    IEnumerator wingame()
    {
        yield return new WaitForSeconds(0.5f);
        // Re-checks after 0.5 s, so a win needs no extra tap in that window; a tap past zero fails
        // the round before this runs.
        if(hitnub==0)
        {
            lockbutton = true;
            hasstart = false;
            StopCoroutine("change_stage");
            print("你赢了");
            // waitraises GameFinish 1 s after input is locked.
            StartCoroutine(waitwin());

        }
    }

    IEnumerator waitwin()
    {
        yield return new WaitForSeconds(1f);
        GameEventManager.TriggerGameFinish();
    }
    /// <summary>
    /// Stops timer, input and the stage sequence. failintroduce is set before GameOver is raised
    /// because the GameOver handler reads it.
    /// </summary>
    void fail_overhit()
    {
        print("点多了");
        hasstart = false;
        lockbutton = true;
        StopCoroutine("change_stage");
        failintroduce = "over hit";
        GameEventManager.TriggerGameOver();
    }
    /// <summary>
    /// Ends the round with failintroduce set before GameOver is raised, as in fail_overhit.
    /// </summary>
    void fail_timeout()
    {
        print("时间到了");
        hasstart = false;
        lockbutton = true;
        failintroduce = "time out";
        GameEventManager.TriggerGameOver();
    }

}
