/*
 * Loops a clock-setting demo every 7 seconds: initguid turns the pointer 270 degrees and starts
 * setclock. setclock presses the hand nine times, turning the pointer back 30 degrees with each
 * press, then shows the result pictures and shakes the clock.
 */
using UnityEngine;
using System.Collections;

public class Guide_SetClock : MonoBehaviour {

    public GameObject hand;
    public GameObject pointer;
    public GameObject shakepic;
    public GameObject rightpic;
    public GameObject clock;

    public GameObject rotatearound;

	// Use this for initialization
	void Start () {
        StartCoroutine(initguid());
	}

    IEnumerator initguid()
    {
        while (true)
        {
            // The nine -30 degree steps in setclock undo this 270, so the pointer starts every
            // round from the same place.
            pointer.transform.RotateAround(rotatearound.transform.position, new Vector3(0, 0, 1), 270);

            StartCoroutine(setclock());

            yield return new WaitForSeconds(7);
            rightpic.SetActive(false);
        }
    }
    IEnumerator setclock()
    {
        hand.SetActive(true);
        for (int i = 0 ;i < 9 ; i ++)
        {
            iTween.ScaleTo(hand, new Vector3(0.8f,0.8f,1),0.2f);
            yield return new WaitForSeconds(0.2f);
            iTween.ScaleTo(hand, new Vector3(1, 1, 1), 0.2f);
            pointer.transform.RotateAround(rotatearound.transform.position, new Vector3(0, 0, 1), -30);
            yield return new WaitForSeconds(0.2f);
        }
        shakepic.SetActive(true);
        rightpic.SetActive(true);
        hand.SetActive(false);

        // Thirty swings between -10 and 10 degrees, 0.04 seconds each, take about 1.2 s; with the
        // 3.6 s of presses, this ends before the 7-second wait.
        for (int i = 0; i < 30; i++)
        {
            Hashtable args = new Hashtable();
            args.Add("easeType", iTween.EaseType.linear);
            args.Add("time", 0.02f);
            args.Add("rotation", new Vector3(0, 0, -10));
            iTween.RotateTo(clock, args);
            yield return new WaitForSeconds(0.02f);

            Hashtable args2 = new Hashtable();
            args2.Add("easeType", iTween.EaseType.linear);
            args2.Add("time", 0.02f);
            args2.Add("rotation", new Vector3(0, 0, 10));
            iTween.RotateTo(clock, args2);

            yield return new WaitForSeconds(0.02f);
        }

        // Leaves the clock upright after the shake.
        Hashtable args3 = new Hashtable();
        args3.Add("easeType", iTween.EaseType.linear);
        args3.Add("time", 0.02f);
        args3.Add("rotation", new Vector3(0, 0,0));
        iTween.RotateTo(clock, args3);

    }
}
