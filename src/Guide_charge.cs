/*
 * Loops a charge demo: guide presses both hands and sets charging, and Update then fills the bar.
 * When the bar tops out, Update stops charging, and guide later resets the bar and reverses the
 * hand and label moves.
 */
using UnityEngine;
using System.Collections;

public class Guide_charge : MonoBehaviour {

    public GameObject hand;
    public GameObject hand1;
    public GameObject hand2;
    public GameObject greenpic;
    public tk2dTextMesh nub;

    private float chargePercent = 0;
    private bool charging = false;
    void Start()
    {
        StartCoroutine(guide());
    }

    IEnumerator guide()
    {
        while (true)
        {
            charging = true;
            iTween.ScaleTo(hand1, new Vector3(0.8f, 0.8f, 1), 0.3f);
            iTween.ScaleTo(hand2, new Vector3(0.8f, 0.8f, 1), 0.3f);
            yield return new WaitForSeconds(0.9f);
            iTween.ScaleTo(hand1, new Vector3(1, 1, 1), 0.3f);
            iTween.ScaleTo(hand2, new Vector3(1, 1, 1), 0.3f);
            yield return new WaitForSeconds(2.1f);

            // After waiting 3 seconds, the bar resets to 0.0%; scaling the label by 2/3 undoes
            // Update's 1.5, and the hand rises by the amount Update lowered it.
            chargePercent = 0;
            nub.text = (chargePercent * 100).ToString("N1") + "%";
            greenpic.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(0, 0, chargePercent, 1);
            iTween.ScaleBy(nub.gameObject, new Vector3(2/3f, 2/3f, 1), 0.3f);

            iTween.MoveBy(hand, new Vector3(0, transform.localScale.y, 0), 0.3f);
            yield return new WaitForSeconds(0.5f);
        }
    }

    void Update()
    {
        if (charging)
        {
            if (chargePercent < 0.99f)
            {
                // Fills at one unit per second with a cap of 0.99, so it tops out after about 0.99
                // s; a value of 0.5 shows 50.0% and clips the green sprite to half its width.
                chargePercent = Mathf.Clamp(chargePercent + Time.deltaTime, 0f, 0.99f);
                nub.text = (chargePercent * 100).ToString("N1") + "%";
                greenpic.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(0, 0, chargePercent, 1);
            }
            else
            {
                chargePercent = 0.99f;
                nub.text = (chargePercent * 100).ToString("N1") + "%";
                greenpic.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(0, 0, chargePercent, 1);
                iTween.ScaleBy(nub.gameObject, new Vector3(1.5f, 1.5f, 1), 0.3f);
                iTween.MoveBy(hand, new Vector3(0, -transform.localScale.y, 0), 0.3f);

                charging = false;
            }
        }
    }
}
