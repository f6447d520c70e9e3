/*
 * Loops a tutorial forever, going through the three buttons in turn. For each one it shows the
 * paper with sprite 5, 6 or 7, slides it down half this object's height, presses a hand at that
 * button's x, slides the paper down another half, fades it out and puts it back on top. Each
 * HidePaper fade lasts 0.3 seconds and guide waits 0.4, so the fade ends before the paper is
 * moved.
 */
using UnityEngine;
using System.Collections;

public class Guide_ChoosePaper : MonoBehaviour {

    public GameObject paper;
    public GameObject hand;
    public GameObject button1;
    public GameObject button2;
    public GameObject button3;

	// Use this for initialization
	void Start () {
        StartCoroutine(guide());
	}

    IEnumerator guide()
    {
        while (true)
        {
            paper.GetComponent<tk2dSprite>().SetSprite(5);
            paper.renderer.enabled = true;
            // Paper moves are scaled by this object's y scale, so the two half moves together drop
            // it one full height.
            iTween.MoveBy(paper, new Vector3(0,-0.5f * transform.localScale.y,0), 0.3f);
            yield return new WaitForSeconds(0.5f);

            hand.transform.position = new Vector3(button1.transform.position.x, hand.transform.position.y, hand.transform.position.z);
            hand.SetActive(true);
            // Scaling by 0.8 and then 1.25 multiplies to 1, so the hand ends each press at its
            // starting size.
            iTween.ScaleBy(hand, new Vector3(0.8f, 0.8f, 1), 0.2f);
            yield return new WaitForSeconds(0.2f);
            iTween.ScaleBy(hand, new Vector3(1.25f, 1.25f, 1), 0.2f);
            iTween.MoveBy(paper, new Vector3(0, -0.5f * transform.localScale.y, 0), 0.3f);
            yield return new WaitForSeconds(0.2f);
            hand.SetActive(false);

            StartCoroutine(HidePaper());
            yield return new WaitForSeconds(0.4f);
            // Raises the paper one full height to undo the two half moves, centres it at x 0 and
            // keeps it just in front of this object in z.
            paper.transform.position = new Vector3(0, paper.transform.position.y + transform.localScale.y, transform.position.z - 0.01f);
            yield return new WaitForSeconds(0.5f);

            paper.GetComponent<tk2dSprite>().SetSprite(6);
            paper.renderer.enabled = true;
            iTween.MoveBy(paper, new Vector3(0, -0.5f * transform.localScale.y, 0), 0.3f);
            yield return new WaitForSeconds(0.5f);

            hand.transform.position = new Vector3(button2.transform.position.x, hand.transform.position.y, hand.transform.position.z);
            hand.SetActive(true);
            iTween.ScaleBy(hand, new Vector3(0.8f, 0.8f, 1), 0.2f);
            yield return new WaitForSeconds(0.2f);
            iTween.ScaleBy(hand, new Vector3(1.25f, 1.25f, 1), 0.2f);
            iTween.MoveBy(paper, new Vector3(0, -0.5f * transform.localScale.y, 0), 0.3f);
            yield return new WaitForSeconds(0.2f);
            hand.SetActive(false);

            StartCoroutine(HidePaper());
            yield return new WaitForSeconds(0.4f);
            paper.transform.position = new Vector3(0, paper.transform.position.y + transform.localScale.y, transform.position.z - 0.01f);
            yield return new WaitForSeconds(0.5f);

            paper.GetComponent<tk2dSprite>().SetSprite(7);
            paper.renderer.enabled = true;
            iTween.MoveBy(paper, new Vector3(0, -0.5f * transform.localScale.y, 0), 0.3f);
            yield return new WaitForSeconds(0.5f);

            hand.transform.position = new Vector3(button3.transform.position.x, hand.transform.position.y, hand.transform.position.z);
            hand.SetActive(true);
            iTween.ScaleBy(hand, new Vector3(0.8f, 0.8f, 1), 0.2f);
            yield return new WaitForSeconds(0.2f);
            iTween.ScaleBy(hand, new Vector3(1.25f, 1.25f, 1), 0.2f);
            iTween.MoveBy(paper, new Vector3(0, -0.5f * transform.localScale.y, 0), 0.3f);
            yield return new WaitForSeconds(0.2f);
            hand.SetActive(false);

            StartCoroutine(HidePaper());
            yield return new WaitForSeconds(0.4f);
            paper.transform.position = new Vector3(0, paper.transform.position.y + transform.localScale.y, transform.position.z - 0.01f);
            yield return new WaitForSeconds(0.5f);
        }
    }

    /// <summary>
    /// Fades the paper from opaque to clear over 0.3 seconds of elapsed time, giving alpha 0.5 at
    /// 0.15 s. It then hides the renderer and restores opaque white so the paper is visible the
    /// next time it is shown.
    /// </summary>
    IEnumerator HidePaper()
    {
        float time = 0.3f;
        float beginTime = Time.time;
        tk2dSprite sprite = paper.GetComponent<tk2dSprite>();
        Color startColor0 = new Color(1, 1, 1, 1);
        Color lastColor0 = new Color(1, 1, 1, 0);
        for (int i = 0; ; i++)
        {
            // Waits one frame per step and reads the clock each time, so the fade length does not
            // depend on frame rate.
            yield return 1;
            float yTime = Time.time - beginTime;
            if (yTime > time)
                break;
            float smoothval = yTime / time;
            sprite.color = Color.Lerp(startColor0, lastColor0, smoothval);

        }
        paper.renderer.enabled = false;
        sprite.color = new Color(1, 1, 1, 1);
    }
}
