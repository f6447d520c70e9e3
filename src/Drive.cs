/*
 * Every 4 seconds, replays a drive demo. The finger presses, the man rises by a third of the
 * background's height, the finger slides from the up arrow to the down arrow and presses again,
 * and the man moves back down. Ymove is computed once in Start, and move restores the finger
 * before each run.
 */
using UnityEngine;
using System.Collections;

public class Drive : MonoBehaviour {

	public GameObject finger;
	public GameObject man;
	
	private Vector3 fingerPos;
	private float Ymove;
	
	// Use this for initialization
	void Start () {
		fingerPos = finger.transform.position;
		InvokeRepeating("move",0.5f,4f);
		tk2dSprite tempspri = transform.FindChild("DriveBG").GetComponent<tk2dSprite>();
		// For example, a bounds height of 6, a sprite scale of 1 and a local scale of 0.5 give 6 ×
		// 1 × 0.5 / 3 = 1 unit.
		Ymove = tempspri.GetBounds().size.y * tempspri.scale.y * transform.localScale.y/3;
	}
	
	void move(){
		finger.transform.position = fingerPos;
		StartCoroutine(Move());
	}
	
	/// <summary>
	/// The waits total 3.5 seconds, and the final 0.5-second move brings the run to exactly 4
	/// seconds. The man's net movement is zero because he returns by the same Ymove.
	/// </summary>
	IEnumerator Move(){
		changefinger();
		yield return new WaitForSeconds(1f);
		yield return new WaitForSeconds(0.2f);
		iTween.MoveBy(man, new Vector3(0f, Ymove, 0f), 0.5f);
		yield return new WaitForSeconds(0.5f);
		Transform uparrow = gameObject.transform.FindChild("upArrow");
		Transform downarrow = transform.FindChild("downArrow");
		iTween.MoveBy(finger, new Vector3(downarrow.transform.position.x - uparrow.transform.position.x, 0f,0f), 0.5f);
		yield return new WaitForSeconds(0.6f);
		changefinger();
		yield return new WaitForSeconds(1.2f);
		iTween.MoveBy(man, new Vector3(0f, -Ymove, 0f), 0.5f);
	}
	
	void changefinger(){
		StartCoroutine("ChangeFinger");	
	}
	
	IEnumerator ChangeFinger(){
		iTween.ScaleTo(finger, new Vector3(0.8f, 0.8f, 1f), 0.3f);
		yield return new WaitForSeconds(0.5f);
		iTween.ScaleTo(finger, new Vector3(1f, 1f, 1f), 0.5f);
	}
}
