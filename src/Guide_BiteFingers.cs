/*
 * Loops a demo in which the hand moves onto Yuan and shrinks, UpTooth rises and then snaps down,
 * and Yuan is hidden as the hand grows and returns home. Start caches both home positions before
 * the loop first uses them.
 */
using UnityEngine;
using System.Collections;

public class Guide_BiteFingers : MonoBehaviour {
	public GameObject UpTooth, Yuan, Hand;
	private Vector3 UpToothPos;
	private Vector3 DownToothPos;
	private Vector3 handPos;
	void Start () {
		UpToothPos = UpTooth.transform.position;
		handPos = Hand.transform.position;
		StartCoroutine (BiteFinger ());
	}
	IEnumerator BiteFinger()
	{
		while(true)
		{
			Yuan.renderer.enabled = true;
			UpTooth.transform.position = UpToothPos;
			// Offsets scale with this object's y scale. At scale 1 the hand stops 0.2 right of and
			// 0.3 below Yuan, and one pass of the loop lasts 3.7 s.
			iTween.MoveTo(Hand, Yuan.transform.position + new Vector3 (0.2f * transform.localScale.y, -0.3f * transform.localScale.y, -0.02f), 1);
			yield return new WaitForSeconds(1);
			iTween.ScaleTo(Hand, new Vector3(0.8f, 0.8f, 1), 0.3f);

			iTween.MoveAdd(UpTooth, new Vector3(0f, 1f * transform.localScale.y, 0f), 1.5f);
      
			yield return new WaitForSeconds(1.7f);
			// MoveAdd is relative, so the snap moves straight down; the reset at the top of the loop
			// restores UpToothPos each cycle.
			iTween.MoveAdd(UpTooth, new Vector3(0f, -2.5f * transform.localScale.y, 0f), 0.3f);

			Yuan.renderer.enabled = false;
			iTween.ScaleTo(Hand, new Vector3(1, 1, 1), 0.3f);
			iTween.MoveTo(Hand, handPos, 0.3f);
		
			yield return new WaitForSeconds(1);
		}
	}
 
}
